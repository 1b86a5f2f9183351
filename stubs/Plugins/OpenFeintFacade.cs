// A stand-in for the social network's phone plug-in (sign-in, achievements, leaderboards); the network itself is not rebuilt.
// Nobody is logged in unless a test logs in. What is submitted is kept so a test can read it, and each call writes a line.
using System;
using System.Collections.Generic;

public class OpenFeintFacade
{
	public static bool loggedIn;
	public static readonly List<int> achievements = new List<int>();
	public static readonly List<KeyValuePair<string, int>> scores = new List<KeyValuePair<string, int>>();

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
