/*
 * Stores unlock progress in PlayerPrefs as integers: a flag per pack, the highest unlocked level
 * per pack, and three mode flags. Pack and level keys are built from the LevelType name and pack
 * number; for example, Campaign pack 2 uses "Campaign2" and "Campaign2LastLevel".
 */
using UnityEngine;

public class LevelUnlockHelper  {
	private const string mPuzzleModeKey = "puzzleModeUnlocked";
	private const string mStoryModeKey = "storyModeUnlocked";
	private const string mInfiniteModeKey = "infiniteModeUnlocked";
	
	public static bool IsLevelPackUnlocked(LevelType type, int packNum) {
		string key = GetLevelPackUnlockKey(type, packNum);
		// Pack 0 counts as unlocked whatever is stored.
		if (packNum == 0) {
			return true;
		}
		if (PlayerPrefs.HasKey(key)) {
				return PlayerPrefs.GetInt(key) == 1;
		} else {
			return packNum == 0;
		}
	}
	
	public static void UnlockLevelPack(LevelType type, int packNum) {
		string key = GetLevelPackUnlockKey(type, packNum);
		PlayerPrefs.SetInt(key, 1);
	}
	
	public static string GetLevelPackUnlockKey(LevelType type, int packNum) {
		return type.ToString()+packNum;
	}
	
	/// <summary>
	/// With nothing stored, this returns 0, so level 0 is treated as the last unlocked level.
	/// </summary>
	public static int GetLastLevelUnlocked(LevelType type, int packNum) {
		string key = GetLevelNumUnlockKey(type, packNum);
		if (!PlayerPrefs.HasKey(key)) {
			return 0;
		} else {
			return PlayerPrefs.GetInt(key);
		}
	}
	
	/// <summary>
	/// A level is unlocked when it is at or below the stored highest level; with nothing stored,
	/// only level 0 is.
	/// </summary>
	public static bool IsLevelUnlocked(LevelType type, int packNum, int levelNum) {
		string key = GetLevelNumUnlockKey(type, packNum);
		if (!PlayerPrefs.HasKey(key)) {
			if (levelNum == 0) {
				return true;
			}
		} else if (levelNum <= PlayerPrefs.GetInt(key)) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// The stored value only ever goes up: unlocking level 3 after level 7 leaves 7.
	/// </summary>
	public static void UnlockLevel(LevelType type, int packNum, int levelNum) {
		string key = GetLevelNumUnlockKey(type, packNum);

		if (!PlayerPrefs.HasKey(key)) {
			PlayerPrefs.SetInt(key, levelNum);
		} else if (levelNum > PlayerPrefs.GetInt(key)) {
			PlayerPrefs.SetInt(key, levelNum);	
		}
	}
	
	private static string GetLevelNumUnlockKey(LevelType type, int packNum) {
		return type.ToString()+packNum +"LastLevel";
	}
	
	/// <summary>
	/// A mode reads false until it is unlocked, and a 0 stored by a Lock call also reads false.
	/// </summary>
	public static bool ArePuzzleLevelsUnlocked() {
		if (!PlayerPrefs.HasKey(mPuzzleModeKey)) {
			return false;
		}
		return PlayerPrefs.GetInt(mPuzzleModeKey) == 1;
	}
	
	public static void UnlockPuzzleLevels() {
		PlayerPrefs.SetInt(mPuzzleModeKey, 1);
	}
	
	public static void LockPuzzleLevels() {
		PlayerPrefs.SetInt(mPuzzleModeKey, 0);
	}
	
	public static bool AreStoryLevelsUnlocked() {
		if (!PlayerPrefs.HasKey(mStoryModeKey)) {
			return false;
		}
		return PlayerPrefs.GetInt(mStoryModeKey) == 1;
	}
	
	public static void UnlockStoryModeLevels() {
		PlayerPrefs.SetInt(mStoryModeKey, 1);
	}
	
	public static void LockStoryModeLevels() {
		PlayerPrefs.SetInt(mStoryModeKey, 0);
	}
	
	public static bool AreInfiniteLevelsUnlocked() {
		if (!PlayerPrefs.HasKey(mInfiniteModeKey)) {
			return false;
		}
		return PlayerPrefs.GetInt(mInfiniteModeKey) == 1;
	}
	
	public static void UnlockInfiniteLevels() {
		PlayerPrefs.SetInt(mInfiniteModeKey, 1);
	}
	
	public static void LockInfiniteLevels() {
		PlayerPrefs.SetInt(mInfiniteModeKey, 0);
	}
}
