/*
 * Saved progress: one entry a level (level n at index n - 1) for its best time and whether it is
 * won, unlocked and hearted, the last level won, and the player's options. Game.current is the
 * one in play; SaveLoad writes it to disk.
 */
using System;
using UnityEngine;

[Serializable]
public class Game {

	public static Game current;

	public int Version;
	public float sfxVol = 0;
	public float musicVol = -10;
	public bool ShowTooltips = true;
	public float[] levelTimes;
	public bool[] levelsWon;
	public bool[] levelsUnlocked;
	public bool[] levelsHearted;
	public int lastLevelWon;

	// Scene 0 is the main menu, so every other scene is a level; level 1 starts unlocked.
	public Game(int version) {
		Version = version;
		int levels = Application.levelCount - 1;
		levelTimes = new float[levels];
		levelsWon = new bool[levels];
		levelsUnlocked = new bool[levels];
		levelsHearted = new bool[levels];
		UnlockLevel(1);
	}

	public void UnlockLevel(int level) {
		Mark(levelsUnlocked, level);
	}

	public void MarkLevelWon(int level) {
		Mark(levelsWon, level);
	}

	public void MarkLevelHearted(int level) {
		Mark(levelsHearted, level);
	}

	public void UnlockLevels() {
		for (int i = 0; i < levelsUnlocked.Length; i++)
			levelsUnlocked[i] = true;
	}

	// A level past the last one is ignored.
	void Mark(bool[] levels, int level) {
		if (level >= 1 && level <= levels.Length)
			levels[level - 1] = true;
	}
}
