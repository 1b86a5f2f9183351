using UnityEngine;

public class LevelTimeHelper {

	public LevelTimeHelper ()
	{
	}
	
	// The purpose of these methods is to be able to record the level times for each level so that players can view and compare how they did on the levels
	// that they've already completed. The player can decide after seeing their time on a level whether they want to try and beat their time and use that information
	// to navigate the level to get a better time.
	
	public static bool hasTimeForCampaignLevel(int packNum, int levelNum) {
		// Times are kept in PlayerPrefs, so a level counts as completed once this key exists,
		// whatever value it holds.
		return PlayerPrefs.HasKey(GetLevelTimeKey(packNum, levelNum));
	}
	
	public static float getTimeForCampaignLevel(int packNum, int levelNum) {
		if (hasTimeForCampaignLevel(packNum, levelNum)) {
			return PlayerPrefs.GetFloat(GetLevelTimeKey(packNum, levelNum));
		}
		
		// A return of -1 means no time has been recorded, and getStarRatingForCampaignLevel checks
		// for exactly that value.
		return -1;
	}
	
	public static int getNumberOfStarsForPack(int packNum) {
		
		int numStars = 0;
		
		// This assumes 24 levels per pack, numbered 0 to 23. Levels with no saved time add nothing
		// to the total.
		for(int levelCount = 0; levelCount < 24; levelCount++) {
			if(LevelTimeHelper.hasTimeForCampaignLevel(packNum, levelCount)) {
				numStars += getStarRatingForCampaignLevel(packNum, levelCount);
			}
		}
		
		return numStars;
	}
	
	public static int getPlayersTotalNumStars() {
		
		int numTotalStars = 0;
		
		// This counts packs 0 to 4 only. With 24 levels each, the most it can return is 5 * 24 * 3
		// = 360.
		for(int packCount = 0; packCount < 5; packCount++) {
			for(int levelCount = 0; levelCount < 24; levelCount++) {
				if(LevelTimeHelper.hasTimeForCampaignLevel(packCount, levelCount)) {
					numTotalStars += getStarRatingForCampaignLevel(packCount, levelCount);
				}
			}
		
		}
		
		return numTotalStars;		
	}
	
	public static void setTimeForCampaignLevel(int packNum, int levelNum, float time) {
		// Any earlier time is overwritten even if it was faster, so callers must decide whether
		// the new time is better.
		PlayerPrefs.SetFloat(GetLevelTimeKey(packNum, levelNum), time);
	}

	public static int getStarRatingForCampaignLevel(int packNum, int levelNum) {
		float playerTime = getTimeForCampaignLevel(packNum, levelNum);
		// A level with no saved time reports 1 star here, but the star counting loops skip such
		// levels before calling this.
		if(playerTime == -1) {
			return 1;
		}
		StarRating ratings = StarRatingHelper.getStarRatingForCampaignLevel(packNum, levelNum);
		// A lower time is better and the bounds are inclusive. With limits of 30 and 45, a time of
		// 30.0 earns 3 stars and 45.5 earns 1.
		if(playerTime <= ratings.threeStarTime) {
			return 3;
		}
		if(playerTime <= ratings.twoStarTime) {
			return 2;
		}
		return 1;	
	}
	
	private static string GetLevelTimeKey(int packNum, int levelNum) {
		// The key puts the level first and the pack second, so level 3 of pack 1 is stored as
		// "levelTime3-1". Changing this order loses every saved time.
		return "levelTime" + levelNum + "-" + packNum;
	}
}
