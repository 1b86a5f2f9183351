/*
 * Lazily creates one shared wrapper around the OpenFeint facade. The first getInstance call builds
 * it and initializes OpenFeint with the OpenFeintHelper constants. Later score, achievement and
 * dashboard calls all go through that instance.
 */
using UnityEngine;

public class OpenFeintAndroidHelper {

	private static OpenFeintAndroidHelper instance;
	private OpenFeintFacade openFeint;

	public OpenFeintAndroidHelper(){
		openFeint = new OpenFeintFacade ();
		initializeOpenFeint ();
	}

	public static OpenFeintAndroidHelper getInstance(){
		if(instance == null){
			instance = new OpenFeintAndroidHelper();
		}
		return instance;
	}

	public void initializeOpenFeint(){
		openFeint.Init (OpenFeintHelper.name, 
		                OpenFeintHelper.key, 
		                OpenFeintHelper.secret, 
		                OpenFeintHelper.id);
	}

	public bool isUserLoggedIn(){
		return openFeint.isUserLoggedIn ();
	}

	public void openDashBoard(){
		openFeint.OpenDashboard ();
	}

	public void submitAchievement(int achievementID){
		openFeint.SubmitAchievement (achievementID);
	}

	public void submitScore(string leaderboardId, int score){
		openFeint.SubmitScore (leaderboardId, score);
	}
}
