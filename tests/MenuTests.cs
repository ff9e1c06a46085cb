// Start-up and saved progress, menus, level select, options, unlock keys, level end.
using System.IO;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// The same path SaveLoad writes to.
    /// </summary>
    static string SaveFile { get { return Application.persistentDataPath + "/savedGames.gd"; } }
    static AudioMixer Mixer { get { return Play.Get<MainMenuScript>("Canvas").mixer; } }
    /// <summary>
    /// GetFloat leaves v at 0 when the mixer has no value under that name.
    /// </summary>
    static float Mix(string name) { Mixer.GetFloat(name, out float v); return v; }
    static bool Active(string name) { return GameObject.Find(name) != null; }

    [Fact]
    public void StartMakesASaveThatTheNextStartLoads()
    {
        Play.Start("frames 1");
        Assert.True(File.Exists(SaveFile));
        // A fresh save has one entry per level scene, two here, and only level 1 unlocked.
        Assert.Equal(new[] { true, false }, Game.current.levelsUnlocked);
        Game.current.sfxVol = -20;
        SaveLoad.Save();
        Game.current = null;
        // Clearing Game.current and starting again makes the menu read the file, so the -20 comes
        // back from disk and is also sent to the mixer; MusicVol keeps its default of -10.
        Program.Start();
        Play.Run("frames 1");
        Assert.Equal(-20, Game.current.sfxVol);
        Assert.Equal(-20, Mix("SFXvol"));
        Assert.Equal(-10, Mix("MusicVol"));
    }

    [Fact]
    public void SaveOfAnotherVersionOrUnreadableIsReplaced()
    {
        Play.Start("frames 1");
        // A save from another version is thrown away and replaced, so the level won here does not
        // survive.
        Game.current.Version = 3;
        Game.current.levelsWon[0] = true;
        SaveLoad.Save();
        Game.current = null;
        Program.Start();
        Play.Run("frames 1");
        Assert.Equal(MainMenuScript.Version, Game.current.Version);
        Assert.False(Game.current.levelsWon[0]);
        // A file that cannot be read is replaced with a new single save of the current version.
        File.WriteAllText(SaveFile, "not a save");
        Game.current = null;
        Program.Start();
        Play.Run("frames 1");
        Assert.Single(SaveLoad.savedGames);
        Assert.Contains(MainMenuScript.Version.ToString(), File.ReadAllText(SaveFile));
    }

    [Fact]
    public void MenuButtonsSwitchPanelsAndGoToMenuSaves()
    {
        Play.Start("frames 1", "click Canvas GoToOptions");
        Assert.True(Active("Options") && !Active("MainMenu"));
        Play.Run("click Canvas GoToCredits");
        Assert.True(Active("Credits") && !Active("Options"));
        Play.Run("click Canvas GoToLevelSelect");
        Assert.True(Active("LevelSelect"));
        // Deleting the file first shows that going back to the menu writes a new save.
        File.Delete(SaveFile);
        Play.Run("click Canvas GoToMenu");
        Assert.True(Active("MainMenu") && !Active("LevelSelect") && !Active("Credits"));
        Assert.True(File.Exists(SaveFile));
        Play.Run("click Canvas ExitGame");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void PauseHoldsThePlayerAndEscapeLeavesTheLevel()
    {
        Play.Level(1, "press P", "hold D", "frames 10");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Active("PauseMenu"));
        // While paused, holding D does not move the hero from his start at x = 3.
        Assert.Equal(3, Play.Find("player").transform.position.x, 2);
        Play.Run("press P", "frames 30");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Play.Find("player").transform.position.x > 3.5f);
        Play.Run("press R", "frames 1");
        Assert.Equal(3, Play.Find("player").transform.position.x, 1);
        Play.Run("press Escape", "frames 1");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void LevelButtonsFollowProgress()
    {
        Play.Start("frames 1", "click Canvas GoToLevelSelect", "frames 1");
        // There are only two levels, so no third button exists, and level 2 stays locked until
        // UnlockLevel.
        Assert.False(Active("Level3Button"));
        Assert.Equal(38, Play.Get<RectTransform>("Level1Button").anchoredPosition.y);
        Assert.False(Play.Get<UnityEngine.UI.Button>("Level2Button").interactable);
        Assert.False(Active("heart"));
        Game.current.UnlockLevel(2);
        Game.current.MarkLevelHearted(1);
        // Buttons and hearts are refreshed from Game.current on the next frame.
        Play.Run("frames 1");
        Assert.True(Play.Get<UnityEngine.UI.Button>("Level2Button").interactable);
        Assert.True(Active("heart"));
        Play.Run("click Canvas Load Level2Button", "frames 1");
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void PlayOpensTheLevelAfterTheLastWonOrTheMenu()
    {
        Play.Start("frames 1");
        Game.current.lastLevelWon = 1;
        // Play opens the level after the last one won; past the last level it goes to the menu,
        // scene 0.
        Play.Run("click Canvas Play", "frames 1");
        Assert.Equal(2, Application.loadedLevel);
        // LoadAdjacent false goes back one level and true goes forward one.
        Play.Run("click MenuCanvas LoadAdjacent false", "frames 1");
        Assert.Equal(1, Application.loadedLevel);
        Play.Run("click MenuCanvas LoadAdjacent true", "frames 1");
        Assert.Equal(2, Application.loadedLevel);
        Game.current.lastLevelWon = 2;
        Play.Run("click MenuCanvas Play", "frames 1");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void OptionsSetTheMixerAndResetDefaults()
    {
        Play.Start("frames 1", "click Canvas GoToOptions", "frames 1", "click Options SetSFXLevel -60", "click Options SetMusicLevel -20");
        // The slider value is not stored as given: -60 on the slider is stored as -80 in both the
        // save and the mixer.
        Assert.Equal(-80, Game.current.sfxVol);
        Assert.Equal(-80, Mix("SFXvol"));
        Assert.Equal(-20, Mix("MusicVol"));
        Assert.True(Play.Get<AudioSource>("Options").isPlaying);
        // A value changed behind the menu's back is put back from the save on the next frame.
        Mixer.SetFloat("MusicVol", 0);
        Play.Run("frames 1");
        Assert.Equal(-20, Mix("MusicVol"));
        Play.Run("click Canvas ShowTooltips false", "frames 1");
        Assert.False(Play.Get<UnityEngine.UI.Toggle>("TooltipToggle").isOn);
        // Reset brings back the Game field defaults: 0, -10 and tooltips on.
        Play.Run("click Options ResetDefaults", "frames 1");
        Assert.Equal(0, Play.Get<UnityEngine.UI.Slider>("SFXSlider").value);
        Assert.Equal(-10, Play.Get<UnityEngine.UI.Slider>("MusicSlider").value);
        Assert.True(Play.Get<UnityEngine.UI.Toggle>("TooltipToggle").isOn);
    }

    [Fact]
    public void ClearProgressWipesProgressAndKeepsVolumes()
    {
        Play.Start("frames 1", "click Canvas GoToOptions", "frames 1", "click Options SetMusicLevel -30");
        Game.current.UnlockLevels();
        Play.Run("click Options ConfirmClearProgress");
        Assert.True(Active("ClearSaveSlate") && Active("BlockSelection"));
        // Cancel hides the confirmation and keeps the unlocked levels.
        Play.Run("click Options CancelClearProgress");
        Assert.False(Active("ClearSaveSlate") || Active("BlockSelection"));
        Assert.True(Game.current.levelsUnlocked[1]);
        // Clearing resets progress but keeps the chosen music volume.
        Play.Run("click Options ConfirmClearProgress", "click Options ClearProgress");
        Assert.False(Active("ClearSaveSlate"));
        Assert.False(Game.current.levelsUnlocked[1]);
        Assert.Equal(-30, Game.current.musicVol);
    }

    [Fact]
    public void ShiftBackspaceUnlocksEveryLevel()
    {
        Play.Start("frames 1", "press Backspace");
        Assert.False(Game.current.levelsUnlocked[1]);
        // Backspace unlocks every level only while right Shift is held.
        Play.Run("hold RightShift", "press Backspace");
        Assert.True(Game.current.levelsUnlocked[1]);
    }

    [Fact]
    public void ReachingTheEndWinsTheLevel()
    {
        Play.Level(1);
        // The file is deleted first, so its return shows that winning saved the game.
        File.Delete(SaveFile);
        Play.Run("hold A", "frames 20", "hold Space", "frames 60");
        Assert.True(Active("LevelWon") && Active("markA") && Active("checkmark") && Active("checkmark 2"));
        Assert.True(Game.current.levelsWon[0] && Game.current.levelsUnlocked[1] && Game.current.levelsHearted[0]);
        Assert.Equal(1, Game.current.lastLevelWon);
        Assert.StartsWith("Time: ", Play.Get<UnityEngine.UI.Text>("WonTime").text);
        // The best time shown has two decimals.
        Assert.Equal("Best: " + Game.current.levelTimes[0].ToString("0.00"), Play.Get<UnityEngine.UI.Text>("RecordTime").text);
        Assert.True(Active("NextLevelButton") && !Active("ResumeButton"));
        Assert.False(Active("player") || Active("Pistol(Clone)") || Active("Canvas - HUD"));
        Assert.True(File.Exists(SaveFile));
    }

    [Fact]
    public void HurtAndSlowWinGetsGradeCAndKeepsTheRecord()
    {
        Play.Level(1);
        // A best time of 0.01 seconds cannot be beaten, and a hurt hero gets grade C and no heart.
        Game.current.levelTimes[0] = 0.01f;
        Play.Get<HealthScript>("player").WasHurt = true;
        Play.Run("hold A", "frames 20", "hold Space", "frames 60");
        Assert.True(Active("markC") && !Active("markA") && !Active("checkmark"));
        Assert.False(Game.current.levelsHearted[0]);
        Assert.Equal(0.01f, Game.current.levelTimes[0]);
    }

    [Fact]
    public void DeathShowsGameOverThenStopsTime()
    {
        Play.Level(1);
        // Destroying all active enemies leaves the hero's move to (60, -9) as the only way he can
        // die.
        foreach (GameObject go in Host.Objects)
            if (go.activeInHierarchy && go.GetComponent<Enemy>() != null) Object.Destroy(go);
        Play.Find("player").transform.position = new Vector3(60, -9, 0);
        Play.Run("frames 150");
        Assert.False(Active("player"));
        Assert.True(Active("GameOver") && Active("PauseMenu") && Active("Panel 1") && !Active("ResumeButton"));
        // A new save starts with no time for level 1, so no record is shown.
        Assert.Equal("No Record", Play.Get<UnityEngine.UI.Text>("RecordTime").text);
        // The game-over screen plays with time running, and only then is time stopped.
        Play.Run("frames 60");
        Assert.Equal(0, Time.timeScale);
    }
}
