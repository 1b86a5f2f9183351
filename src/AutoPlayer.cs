/*
 * Drives the splash scene: on start it runs the level-unlock calls, sets the Splash gameplay state
 * and unpauses the main ball group. Each frame it slowly sways that group. A press over the play
 * button picks the next scene from campaign progress and then stops all further input.
 */
using UnityEngine;

public class AutoPlayer : MonoBehaviour
{
	public BallManager mainBallGroup;
	public LevelType levelType;
	public Camera mainCamera;
	public GameObject PlayButton;
	public AudioSource PlayButtonSound;
	
	/// <summary>
	/// Set once a scene load begins, so later presses can't start a second load; the early return
	/// in Update also stops the sway.
	/// </summary>
	private bool isLoadingLevel;
	// Use this for initialization
	private void Start ()
	{
		LevelUnlockHelper.UnlockInfiniteLevels();
		LevelUnlockHelper.UnlockStoryModeLevels();
		LevelUnlockHelper.UnlockPuzzleLevels();
		iPhoneSettings.screenCanDarken = false;
		levelType = LevelType.Splash;
		mainBallGroup.UnPause();
		LevelLoader.levelType = levelType;
		BallManager.currentState = GameplaySceneState.Splash;
		Debug.Log ("(AutoPlayer)The Current Gameplay state is " + BallManager.currentState.ToString());
		ComicControls.unlockedComics = ComicControls.GetLastComicSeen();
	}
	
	// Update is called once per frame
	private void Update ()
	{
		if (isLoadingLevel) {
			return;	
		}
		
		// Play button logic
		MouseData data = MouseHelper.GetMouseInput();
		if(data.mouseDown) {
			// The 1600 and 500 are passed to the hit test with the play button; their meaning
			// lives in MouseHelper.
			if(MouseHelper.IsMouseOverGameObject(mainCamera, data.mouseX, data.mouseY, PlayButton, 1600, 500)) { //PlayButton
				PlayButtonSound.Play();
				Debug.Log("Last Level Completed was " + LevelUnlockHelper.GetLastLevelUnlocked(LevelType.Campaign, 0));
				// Routing by last campaign level unlocked: 12 or more opens the mode screen, below
				// 2 plays comic 0 and forces the first level, and anything between opens level
				// selection.
				if (LevelUnlockHelper.GetLastLevelUnlocked(LevelType.Campaign, 0) >= 12) {
					Application.LoadLevelAsync("ModeScreen");
				}
				else {
					LevelLoader.levelType = LevelType.Campaign;
					LevelLoader.levelPack = 0;
					LevelLoader.levelNumber = 0;
					
					if (LevelUnlockHelper.GetLastLevelUnlocked(LevelType.Campaign, 0) < 2) {
						LevelLoader.forceFirstLevel = true;
						ComicControls.SetComicToPlay(0, false);
						Application.LoadLevelAsync("ComicScene");	
					}
					else {
						Application.LoadLevelAsync("LevelSelectionScene");	
					}
				}
				
				isLoadingLevel = true;
				Loading.isLoading = true;
			}
		}
		
		//group rotation
		float movementx = Mathf.Sin(Time.timeSinceLevelLoad) * Time.deltaTime / 1.5f;
		float movementy = Mathf.Sin(Time.timeSinceLevelLoad / 2.25f) * Time.deltaTime;
		// Two sine waves with periods of about 6.3 s and 14.1 s, scaled by frame time so the sway
		// doesn't speed up with frame rate. For example, with sin at 1 and 60 fps, the x part is 1
		// × 0.0167 / 1.5 ≈ 0.011.
		mainBallGroup.RotateMainGroup(movementx + (movementy / 2));
	}
}
