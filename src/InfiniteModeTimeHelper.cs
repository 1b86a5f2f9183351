using UnityEngine;

/// <summary>
/// Each record lives in its own PlayerPrefs key, and a record is only kept when a new value is
/// strictly greater than the stored one.
/// </summary>
public class InfiniteModeTimeHelper {
	public InfiniteModeTimeHelper ()
	{
	}
	
	public static void SetExtremeModeBestTime(float time) {		
		// This key name must match the one in GetExtremeModeBestTime.
		string mExtremeTimeKey = "ExtremeTime";
		
		// if we don't have it stored, just save time as the time
		if (!PlayerPrefs.HasKey(mExtremeTimeKey)) {
			// Here the first value is saved as it is given, not as 0. The comparison below is then
			// false, so the first time counts as the record even if it is negative.
			PlayerPrefs.SetFloat (mExtremeTimeKey, time);
		}
		// if time is greater than current time, set time as new record
		if (time > GetExtremeModeBestTime()) {
			PlayerPrefs.SetFloat(mExtremeTimeKey, time);
			Debug.Log ("Extreme Mode New Best Time: " + PlayerPrefs.GetFloat (mExtremeTimeKey));
		}
	}
	
	public static float GetExtremeModeBestTime() {		
		string mExtremeTimeKey = "ExtremeTime";
		if(!PlayerPrefs.HasKey(mExtremeTimeKey)) {
			// Reading a missing record writes 0, so a later HasKey check finds the key already
			// present.
			PlayerPrefs.SetFloat (mExtremeTimeKey, 0);
		}
		
		Debug.Log ("Extreme Mode Best Time: " + PlayerPrefs.GetFloat (mExtremeTimeKey));
		return PlayerPrefs.GetFloat(mExtremeTimeKey);
	}
	
	public static void SetExtremeModeBestScore(int score) {		
		string mExtremeScoreKey = "ExtremeScore";
		
		// if we don't have it stored, just save score as the score
		if (!PlayerPrefs.HasKey(mExtremeScoreKey)) {
			// The first score is saved as it is given, unlike Cluster, which seeds 0. So in
			// Extreme mode even a negative first score becomes the record.
			PlayerPrefs.SetInt (mExtremeScoreKey, score);
		}
		// if score is greater than current score, set score as new record
		if (score > GetExtremeModeBestScore()) {
			PlayerPrefs.SetInt(mExtremeScoreKey, score);
		}
	}
	
	public static int GetExtremeModeBestScore() {		
		string mExtremeScoreKey = "ExtremeScore";
		
		if(!PlayerPrefs.HasKey(mExtremeScoreKey)) {
			PlayerPrefs.SetInt (mExtremeScoreKey, 0);
		}
		return PlayerPrefs.GetInt(mExtremeScoreKey);
	}
	
	public static void SetClusterModeBestTime(float time) {		
		string mClusterTimeKey = "ClusterTime";
		
		// if we don't have it stored, start from 0
		if (!PlayerPrefs.HasKey(mClusterTimeKey)) {
			// Seeding 0 means a time of 0 or below is never stored as a record.
			PlayerPrefs.SetFloat (mClusterTimeKey, 0);
		}
		// if time is greater than current time, set time as new record
		if (time > GetClusterModeBestTime()) {
			PlayerPrefs.SetFloat(mClusterTimeKey, time);
		}
	}
	
	public static float GetClusterModeBestTime() {		
		string mClusterTimeKey = "ClusterTime";
		if(!PlayerPrefs.HasKey(mClusterTimeKey)) {
			PlayerPrefs.SetFloat (mClusterTimeKey, 0);
		}
		
		return PlayerPrefs.GetFloat(mClusterTimeKey);
	}
	
	public static void SetClusterModeBestScore(int score) {		
		string mClusterScoreKey = "ClusterScore";
		
		// if we don't have it stored, start from 0
		if (!PlayerPrefs.HasKey(mClusterScoreKey)) {
			PlayerPrefs.SetInt (mClusterScoreKey, 0);
		}
		// if score is greater than current score, set score as new record
		if (score > GetClusterModeBestScore()) {
			PlayerPrefs.SetInt(mClusterScoreKey, score);
		}
	}
	
	public static int GetClusterModeBestScore() {		
		string mClusterScoreKey = "ClusterScore";
		
		if(!PlayerPrefs.HasKey(mClusterScoreKey)) {
			PlayerPrefs.SetInt (mClusterScoreKey, 0);
		}
		return PlayerPrefs.GetInt(mClusterScoreKey);
	}
	
	public static void SetRandomModeBestTime(float time) {		
		string mRandomModeTimeKey = "RandomModeTime";
		
		// if we don't have it stored, start from 0
		if (!PlayerPrefs.HasKey(mRandomModeTimeKey)) {
			// This works the same way as Cluster mode: times at or below 0 are never recorded.
			PlayerPrefs.SetFloat (mRandomModeTimeKey, 0);
		}
		// if time is greater than current time, set time as new record
		if (time > GetRandomModeBestTime()) {
			PlayerPrefs.SetFloat(mRandomModeTimeKey, time);
		}
	}
	
	public static float GetRandomModeBestTime() {		
		string mRandomModeTimeKey = "RandomModeTime";
		
		if(!PlayerPrefs.HasKey(mRandomModeTimeKey)) {
			PlayerPrefs.SetFloat (mRandomModeTimeKey, 0);
		}
		return PlayerPrefs.GetFloat(mRandomModeTimeKey);
	}
	
	public static void SetCasualModeRoundsCleared(int cleared) {		
		string mCasualClearedKey = "CasualCleared";
		
		// if we don't have it stored, start from 0
		if (!PlayerPrefs.HasKey(mCasualClearedKey)) {
			// Equalling the old count does not update the record. Only a higher number of rounds
			// cleared is saved.
			PlayerPrefs.SetInt (mCasualClearedKey, 0);
		}
		// if more rounds were cleared than before, set it as new record
		if (cleared > GetCasualModeRoundsCleared()) {
			PlayerPrefs.SetInt(mCasualClearedKey, cleared);
		}
	}
	
	public static int GetCasualModeRoundsCleared() {		
		string mCasualClearedKey = "CasualCleared";
		
		if(!PlayerPrefs.HasKey(mCasualClearedKey)) {
			PlayerPrefs.SetInt (mCasualClearedKey, 0);
		}
		
		return PlayerPrefs.GetInt(mCasualClearedKey);
	}
}
