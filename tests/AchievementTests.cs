/*
 * Checks that an achievement earned while logged out reaches the social network only later: it is
 * saved under NotLoggedAchievement, a repeat adds nothing, and once a relaunch finds the player
 * logged in it is submitted once, moved to the Achievement key, and later ones go straight out.
 */
using UnityEngine;
using Xunit;

public class AchievementTests
{
	[Fact]
	public void AnAchievementEarnedLoggedOutIsKeptAndSentOnceLoggedIn()
	{
		Phone.Fresh("SplashScreen");
		Phone.Wait(0.1f);
		AchievementManager.AddNewAchievement(Achievements.Stars25);
		Assert.Empty(OpenFeintFacade.achievements);
		Assert.Equal("964132A", PlayerPrefs.GetString("NotLoggedAchievement"));

		AchievementManager.AddNewAchievement(Achievements.Stars25);
		Assert.Equal("964132A", PlayerPrefs.GetString("NotLoggedAchievement"));

		Phone.Relaunch("SplashScreen");
		OpenFeintFacade.loggedIn = true;
		Phone.Wait(0.1f);
		Assert.Equal(new[] { 964132 }, OpenFeintFacade.achievements);
		Assert.Equal("964132A", PlayerPrefs.GetString("Achievement"));
		Assert.Equal("", PlayerPrefs.GetString("NotLoggedAchievement"));

		AchievementManager.AddNewAchievement(Achievements.Extreme1);
		Assert.Equal(new[] { 964132, 964332 }, OpenFeintFacade.achievements);
	}
}
