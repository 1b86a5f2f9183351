// A stand-in for the social network's phone plug-in (sign-in, achievements, leaderboards); the network itself is not rebuilt.
// Nobody is logged in unless a test logs in. What is submitted is kept so a test can read it, and each call writes a line.
using System;
using System.Collections.Generic;

public class OpenFeintFacade
{
	public static bool loggedIn;
	// Made on first use, so a test's reset of the statics (to null) starts them empty again.
	static List<int> sentAchievements;
	static List<KeyValuePair<string, int>> sentScores;
	public static List<int> achievements { get { return sentAchievements ?? (sentAchievements = new List<int>()); } }
	public static List<KeyValuePair<string, int>> scores { get { return sentScores ?? (sentScores = new List<KeyValuePair<string, int>>()); } }

	public void Init(string name, string key, string secret, string id) { Console.WriteLine("social network: init " + id); }

	public bool isUserLoggedIn() { return loggedIn; }

	public void OpenDashboard() { Console.WriteLine("social network: dashboard"); }

	public void SubmitAchievement(int achievementId)
	{
		Console.WriteLine("social network: achievement " + achievementId);
		achievements.Add(achievementId);
	}

	public void SubmitScore(string leaderboardId, int score)
	{
		Console.WriteLine("social network: score " + score + " to " + leaderboardId);
		scores.Add(new KeyValuePair<string, int>(leaderboardId, score));
	}
}
