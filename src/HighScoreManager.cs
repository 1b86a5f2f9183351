using UnityEngine;

/// <summary>
/// Manages the storing of high scores directly to the user's device rather than to
/// online where it can be edited.
/// </summary>
public class HighScoreManager {

	/// <summary>
	/// The cached best score and time for extreme mode.
	/// </summary>
	private static int ExtremeModeBestScore;
	private static float ExtremeModeBestTime;

	/// <summary>
	/// The cached best score and time for cluster mode.
	/// </summary>
	private static int ClusterModeBestScore;
	private static float ClusterModeBestTime;
	
	private static float RandomModeBestTime;

	/// <summary>
	/// Lets LoadHighScores read the stored values and submit them only once per run.
	/// </summary>
	private static bool hasHighScoresBeenLoaded = false;

	public static void LoadHighScores(){
		if(!hasHighScoresBeenLoaded){
			GetAllHighScores ();
			// Scores are submitted after loading so the leaderboard gets what the device holds,
			// and the submit is skipped when no user is logged in. Random mode is not loaded here.
			SubmitClusterModeHighScores ();
			SubmitExtremeModeHighScores ();
			hasHighScoresBeenLoaded = true;
		}
	}

	/// <summary>
	/// Gets the high scores for EXTREME game and CLUSTER game
	/// </summary>
	private static void GetAllHighScores(){
		GetExtremeModeHighScores ();
		GetClusterModeHighScores ();
	}

	/// <summary>
	/// Gets the extreme mode high scores.
	/// </summary>
	private static void GetExtremeModeHighScores(){
		ExtremeModeBestScore = InfiniteModeTimeHelper.GetExtremeModeBestScore ();
		ExtremeModeBestTime = InfiniteModeTimeHelper.GetExtremeModeBestTime ();
	}

	/// <summary>
	/// Gets the cluster mode high scores.
	/// </summary>
	private static void GetClusterModeHighScores(){
		ClusterModeBestScore = InfiniteModeTimeHelper.GetClusterModeBestScore ();
		ClusterModeBestTime = InfiniteModeTimeHelper.GetClusterModeBestTime ();
	}
	
	private static void GetRandomModeHighScores(){
		RandomModeBestTime = InfiniteModeTimeHelper.GetRandomModeBestTime ();
	}

	/// <summary>
	/// Sets the extreme mode high scores.
	/// </summary>
	/// <param name="time">Time.</param>
	/// <param name="score">Score.</param>
	public static void SetExtremeModeHighScores(float time, int score){
		InfiniteModeTimeHelper.SetExtremeModeBestTime (time);
		InfiniteModeTimeHelper.SetExtremeModeBestScore (score);
		// Reads the values back from storage after writing, so the cache matches whatever
		// InfiniteModeTimeHelper kept.
		GetExtremeModeHighScores ();
		SubmitExtremeModeHighScores ();
	}

	/// <summary>
	/// Sets the cluster mode high scores.
	/// </summary>
	/// <param name="time">Time.</param>
	/// <param name="score">Score.</param>
	public static void SetClusterModeHighScores(float time, int score){
		InfiniteModeTimeHelper.SetClusterModeBestTime (time);
		InfiniteModeTimeHelper.SetClusterModeBestScore (score);
		GetClusterModeHighScores ();
		// Time is in seconds and dividing by 60 gives minutes. For example, 250 s is about 4.17
		// min and awards HotPotato3 and HotPotato4, because each threshold is checked on its own.
		if (ClusterModeBestTime / 60f >= 3.0f) {
			AchievementManager.AddNewAchievement (Achievements.HotPotato3);
		}

		if (ClusterModeBestTime / 60f >= 4.0f) {
			AchievementManager.AddNewAchievement (Achievements.HotPotato4);
		}

		if (ClusterModeBestTime / 60f >= 5.0f) {
			AchievementManager.AddNewAchievement (Achievements.HotPotato5);
		}

		if (ClusterModeBestTime / 60f >= 6.0f) {
			AchievementManager.AddNewAchievement (Achievements.HotPotato6);
		}

		SubmitClusterModeHighScores ();
	}
	
	public static void SetRandomModeHighScores(float time){
		InfiniteModeTimeHelper.SetRandomModeBestTime (time);
		GetRandomModeHighScores ();
		SubmitRandomModeHighScores();
	}

	/// <summary>
	/// Submits the extreme mode high scores.
	/// </summary>
	private static void SubmitExtremeModeHighScores(){
		if (OpenFeintAndroidHelper.getInstance ().isUserLoggedIn ()) {
			// Times are sent as whole hundredths of a second with the fraction cut off, so 12.345
			// s becomes 1234. Scores are sent unchanged.
			OpenFeintAndroidHelper.getInstance ().submitScore(743957.ToString(), (int)(ExtremeModeBestTime * 100));
			OpenFeintAndroidHelper.getInstance ().submitScore(718837.ToString(), (int)(ExtremeModeBestScore));

		}
	}

	/// <summary>
	/// Submits the cluster mode high scores.
	/// </summary>
	private static void SubmitClusterModeHighScores(){
		if (OpenFeintAndroidHelper.getInstance ().isUserLoggedIn ()) {
			OpenFeintAndroidHelper.getInstance ().submitScore(743967.ToString(), (int)(ClusterModeBestTime * 100));
			OpenFeintAndroidHelper.getInstance ().submitScore(743947.ToString(), (int)(ClusterModeBestScore));
			
		}
	}
	
	private static void SubmitRandomModeHighScores(){
		if (OpenFeintAndroidHelper.getInstance ().isUserLoggedIn ()) {
			OpenFeintAndroidHelper.getInstance ().submitScore(844446.ToString(), (int)(RandomModeBestTime * 100));
		}
	}
}
