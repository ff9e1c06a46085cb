using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class MainMenuScript : MonoBehaviour {

	public const int Version = -991;

	public bool isMain;
	public GameObject levelSelect, mainMenu, options, pauseMenu, gameOver, levelWon, HUD, credits;

	public AudioMixer mixer;

	private PlayerScript player;
	private bool end;
	private LevelWonScript wonScript;

	float endTimer = 0.84f;

	private static float tScale = 1f;
	public static float TimeScale { get { return tScale; } }

	// Use this for initialization
	void Start () {
		
		SetTScale (1f);

		if (Application.loadedLevelName != "MainMenu") {
			player = GameObject.Find ("player").GetComponent<PlayerScript>();
			wonScript = levelWon.GetComponent<LevelWonScript>();
		}
		
		if (player != null) {
			player.AtExit += HandleAtExit;
		}

		if (Game.current == null) {

			try {
				SaveLoad.Load();
			}catch (System.Exception) {
				Debug.Log("Saved games from old version cleared.");
				SaveLoad.savedGames.Clear();
			}

			if (Game.current == null) {
				if (SaveLoad.savedGames.Count > 0) {
					if(SaveLoad.savedGames[0].Version == Version)
						Game.current = SaveLoad.savedGames[0];
					else {
						Debug.Log("Saved games from old version cleared.");
						ClearSaveData();
					}
				} else {
					Debug.Log("newGame");
					ClearSaveData();
				}
			}

			if (mixer != null) {
				mixer.SetFloat("SFXvol", Game.current.sfxVol);
				mixer.SetFloat("MusicVol", Game.current.musicVol);
			}

		}
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Input.GetKey (KeyCode.LeftShift) || Input.GetKey (KeyCode.RightShift)) {
			if (Input.GetKeyDown (KeyCode.Backspace)) {
				Game.current.UnlockLevels(); 
			}
		}
		
		if (Input.GetKeyDown (KeyCode.P) && !levelWon.activeInHierarchy && !gameOver.activeInHierarchy) {
			GoToPauseMenu (); 
		}
		
		if (Input.GetButtonDown("Cancel")) {
			
			if (!mainMenu.activeInHierarchy && (Time.timeScale == 0 || Application.loadedLevel == 0))
				GoToMenu();
			else if (Application.loadedLevel != 0)
				LoadMainMenu ();
		}
		
		if (Input.GetKeyDown(KeyCode.R))
			Restart();
		
		if(player == null && gameOver != null && !levelWon.activeInHierarchy && !end) {
			gameOver.SetActive(true);
			mainMenu.SetActive(true);
			end = true;
			HUD.SetActive(false);
			pauseMenu.transform.GetChild(0).FindChild("ResumeButton").gameObject.SetActive(false);
			pauseMenu.transform.GetChild(0).FindChild("NextLevelButton").gameObject.SetActive(false);
			pauseMenu.transform.GetChild(0).FindChild("Panel").gameObject.SetActive(false);
			pauseMenu.transform.GetChild(0).FindChild("Panel 1").gameObject.SetActive(true);
		}
		
		if (end)
		{
			if (endTimer > 0)
			{
				endTimer -= Time.deltaTime;
			}
			else
			{
				SetTScale(0f);
			}
		}
	}

	
	// Load any level from the level button.
	public void Load(LevelButton b) {
		Application.LoadLevel (b.levelIndex);
	}
	
	// Go back to the main menu.
	public void LoadMainMenu() {
		Application.LoadLevel(0);
	}
	
	// Play the game from the level after the last one won.
	public void Play() {

		if (Application.levelCount > Game.current.lastLevelWon + 1) {
			Application.LoadLevel(Game.current.lastLevelWon + 1);
		} else {
			LoadMainMenu();
		}
	}
	
	// If it's the next level, load the next level. Else, load the previous level.
	public void LoadAdjacent(bool next) {
		if (next)
			Application.LoadLevel(Application.loadedLevel + 1);
		else
			Application.LoadLevel(Application.loadedLevel - 1);
	}
	
	// Quit.
	public void ExitGame() {
		Application.Quit();
	}
	
	// Called by buttons to switch to specific menus.
	public void GoToOptions() {
		if (options != null)
			options.SetActive(true);

		if (levelSelect != null)
			levelSelect.SetActive(false);
		
		if (mainMenu != null)
			mainMenu.SetActive(false);
	}
	
	public void GoToLevelSelect() {
		if (levelSelect != null)
			levelSelect.SetActive(true);

		if (mainMenu != null)
			mainMenu.SetActive(false);
		
		if (options != null)
			options.SetActive(false);
	}

	public void GoToMenu() {
		if (mainMenu != null)
			mainMenu.SetActive(true);
		else
			Application.LoadLevel ("MainMenu");
		
		if (levelSelect != null)
			levelSelect.SetActive(false);
		
		if (options != null)
			options.SetActive(false);

		if (credits != null)
			credits.SetActive(false);

		SaveLoad.Save ();
	}

	public void GoToPauseMenu() {
		
		if (mainMenu != null)
		{
			if (mainMenu.activeInHierarchy)
			{
				SetTScale(1f);
				mainMenu.SetActive (false);
				if (player != null)
				{
					player.StopMovement(false);
				}
			}
			else
			{
				if (player != null)
				{
					player.StopMovement(true);
				}
				if (!end)
				{
					SetTScale(0f);
				}
				mainMenu.SetActive (true);
			}
		
			if (levelSelect != null)
				levelSelect.SetActive(false);
		
			if (options != null)
				options.SetActive(false);

			if (credits != null)
				credits.SetActive(false);

			SaveLoad.Save ();
		}
	}
	
	public void Restart() {
		Application.LoadLevel(Application.loadedLevel);
	}
	
	public void GoToCredits() {
		
		if (credits != null)
		{
			credits.SetActive(true);
			
			if (levelSelect != null)
				levelSelect.SetActive(false);
			if (options != null)
				options.SetActive(false);
			if (mainMenu != null)
				mainMenu.SetActive(false);
		}
	}
	
	// When you beat a level.
	public void HandleAtExit() {
		int bonusStars = 0;

		levelWon.SetActive(true);
		
		// Update current game's saved data.
		Game.current.lastLevelWon = Application.loadedLevel;
		Game.current.UnlockLevel(Application.loadedLevel + 1);
		Game.current.MarkLevelWon(Application.loadedLevel);
		
		// Check if the player finished the level without getting hurt.
		if (!player.GetComponent<HealthScript>().WasHurt) {
			Game.current.MarkLevelHearted(Application.loadedLevel);
			levelWon.transform.GetChild(0).GetChild(0).FindChild("checkmark 2").gameObject.SetActive(true);
			bonusStars++;
		}
		
		// Check if the player beat a star boss time. 
		if (wonScript != null) {
			bool starBT = wonScript.UpdateTimes();
			if (starBT) {
				levelWon.transform.GetChild(0).GetChild(0).FindChild("checkmark").gameObject.SetActive(true);
				bonusStars++;
			}
		}
		
		// Display how well the player did on the level.
		switch (bonusStars) {
		case 0:
			levelWon.transform.GetChild(0).GetChild(0).FindChild("markC").gameObject.SetActive(true);
			break;
		case 1:
			levelWon.transform.GetChild(0).GetChild(0).FindChild("markB").gameObject.SetActive(true);
			break;
		case 2:
			levelWon.transform.GetChild(0).GetChild(0).FindChild("markA").gameObject.SetActive(true);
			break;

		}

		end = true;


		// Save once again, then show the pause menu, but with a quite different UI. Remove the player and its weapons.
		SaveLoad.Save();
		GoToPauseMenu();
		pauseMenu.transform.GetChild(0).FindChild("ResumeButton").gameObject.SetActive(false);
		pauseMenu.transform.GetChild(0).FindChild("NextLevelButton").gameObject.SetActive(true);
		Destroy (player.gameObject);

		foreach (GameObject g in player.PlayerWeapons.weapons) {
			Destroy(g);
		}
		HUD.SetActive (false);
		
	}
	
	// Make sure the time scale is updated and that tScale is ready.

	private void SetTScale(float t) {
		Time.timeScale = t;
		tScale = t;
	}
	
	// Clear all saved data and reset it. This shouldn't be called anywhere other than within this file or OptionsManager. It is "HEAVILY DISCOURAGED" to use this in other files. It is public for niceity only.
	// This doesn't reset preferences, though, and will transfer them to the new game.
	// This is also a static function. Use MainMenuScript.ClearSaveData()
	public static void ClearSaveData() {
		float sVol = -100;
		float mVol = -100;
		bool showTips = true;
		
		// Transfer the defaults from the current game, if it were to exist. Just to make sure.
		if (Game.current != null){
			sVol = Game.current.sfxVol;
			mVol = Game.current.musicVol;
			showTips = Game.current.ShowTooltips;
		}
		
		// Clear, call constructor, add new (clear) save data, and apply defaults.
		SaveLoad.savedGames.Clear ();
		Game.current = new Game (Version);
		if (sVol != -100) {
			Game.current.sfxVol = sVol;
			Game.current.musicVol = mVol;
			Game.current.ShowTooltips = showTips;
		}
		SaveLoad.savedGames.Add (Game.current);
		SaveLoad.Save ();
	}
	
	public void ShowTooltips(bool show) {
		if (show) Game.current.ShowTooltips = true;
		else Game.current.ShowTooltips = false;
	}
	
}
