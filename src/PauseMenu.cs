/*
 * Runs the in-level pause overlay: Update watches for new presses on the pause button and toggles
 * between pausing the BallManager with the menu shown and hiding the menu and unpausing. While the
 * menu is up, the same Update also handles the restart, level select and next level buttons, each
 * of which starts an async scene load. hideFlags doubles as the visibility record: Update reads
 * the pause and next level buttons' flags to decide whether they can be pressed, so every show or
 * hide must set the flags along with the active state.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour {
	
	public GameObject pauseButton;
	public GameObject restartButton;
	public GameObject nextLevelButton;
	public GameObject levelSelectButton;
	public GameObject backgroundImage;
	public Camera activeCamera;
	
	public BallManager ballManager;
	
	private bool mWasMouseDownLastFrame = false;
	private bool mIsMenuVisible = false;
	
	public GameObject LeftTurnButton;
	public GameObject RightTurnButton;
	
	public GameObject catImage;
	
	public AudioSource GoBackSound;
	public AudioSource GoForwardSound;
	public AudioSource PauseSound;
	/// <summary>
	/// Static, so one value is shared across instances; Start clears it each time a scene with this
	/// component loads.
	/// </summary>
	public static bool didPlayerWin = false;
	
	// Use this for initialization
	void Start () {
		didPlayerWin = false;
		hideAll();
		// Seeds the edge detection with the current input, so a press still held from the previous
		// scene is not taken as a fresh click on the first frame.
		mWasMouseDownLastFrame = (Input.GetMouseButton(0) || Input.touchCount > 0);
		mIsMenuVisible = false;
	}
	
	public bool isPauseMenuVisible() {
		return mIsMenuVisible;
	}
	
	public void hideAll() {
		hidePauseButton();
		hideMenu();
	}
	
	public void hidePauseButton() {
		pauseButton.SetActiveRecursively(false);
		pauseButton.hideFlags = HideFlags.HideInHierarchy;
	}
	
	public void showPauseButton() {
		pauseButton.SetActiveRecursively(true);
		pauseButton.hideFlags = HideFlags.None;
	}
	
	public void showAngryCat() {
		// Points the cat at the texture region from x 0.49 to 1; showHappyCat uses the region from
		// 0 to 0.49, so the two calls flip between the halves of one texture.
		UVModifier uvMod = catImage.GetComponent("UVModifier") as UVModifier;
		uvMod.lowerLeftUVX = 0.4900000f;
		uvMod.lowerLeftUVY = 0.0000000f;
		uvMod.upperRightUVX = 1.0000000f;
		uvMod.upperRightUVY = 1.0000000f;
		uvMod.setUVs();
	}
	
	public void showHappyCat() {
		UVModifier uvMod = catImage.GetComponent("UVModifier") as UVModifier;
		uvMod.lowerLeftUVX = 0.0000000f;
		uvMod.lowerLeftUVY = 0.0000000f;
		uvMod.upperRightUVX = 0.4900000f;
		uvMod.upperRightUVY = 1.0000000f;
		uvMod.setUVs();
	}
	
	public void showMenu() {
		mIsMenuVisible = true;
		
		// The on-screen turn buttons are only hidden under the Button control setting; other
		// settings leave them as they are.
		if(GameplayInputHandler.playerControlSetting == GameControlSettings.Button) {
			LeftTurnButton.SetActiveRecursively(false);
			LeftTurnButton.hideFlags = HideFlags.HideInHierarchy;
		
			RightTurnButton.SetActiveRecursively(false);
			RightTurnButton.hideFlags = HideFlags.HideInHierarchy;
		}
		restartButton.SetActiveRecursively(true);
		restartButton.hideFlags = HideFlags.None;
		
		// Next level is offered only when the following level is unlocked and the current level
		// number is at most 23; otherwise the button stays hidden with HideInHierarchy, which
		// Update checks before accepting a press on it.
		if((LevelUnlockHelper.IsLevelUnlocked(LevelLoader.levelType, LevelLoader.levelPack, LevelLoader.levelNumber + 1)) && LevelLoader.levelNumber <= 23) {
			nextLevelButton.SetActiveRecursively(true);
			nextLevelButton.hideFlags = HideFlags.None;
		}
		
		levelSelectButton.SetActiveRecursively(true);
		levelSelectButton.hideFlags = HideFlags.None;
		
		backgroundImage.SetActiveRecursively(true);
		backgroundImage.hideFlags = HideFlags.None;
		
		(pauseButton.GetComponent("UVModifier") as UVModifier).lowerLeftUVX = 0.6329114f;
		(pauseButton.GetComponent("UVModifier") as UVModifier).lowerLeftUVY = 0.3778715f;
		(pauseButton.GetComponent("UVModifier") as UVModifier).upperRightUVX = 0.8218472f;
		(pauseButton.GetComponent("UVModifier") as UVModifier).upperRightUVY = 0.5700891f;
		(pauseButton.GetComponent("UVModifier") as UVModifier).setUVs();
	}
	
	public void hideMenu() {
		mIsMenuVisible = false;
		
		restartButton.SetActiveRecursively(false);
		restartButton.hideFlags = HideFlags.HideInHierarchy;
		
		nextLevelButton.SetActiveRecursively(false);
		nextLevelButton.hideFlags = HideFlags.HideInHierarchy;
		
		levelSelectButton.SetActiveRecursively(false);
		levelSelectButton.hideFlags = HideFlags.HideInHierarchy;
		
		backgroundImage.SetActiveRecursively(false);
		backgroundImage.hideFlags = HideFlags.HideInHierarchy;
		
		(pauseButton.GetComponent("UVModifier") as UVModifier).lowerLeftUVX = 0.4360056f;
		(pauseButton.GetComponent("UVModifier") as UVModifier).lowerLeftUVY = 0.3778715f;
		(pauseButton.GetComponent("UVModifier") as UVModifier).upperRightUVX = 0.6221285f;
		(pauseButton.GetComponent("UVModifier") as UVModifier).upperRightUVY = 0.5700891f;
		(pauseButton.GetComponent("UVModifier") as UVModifier).setUVs();
	}
	
	private bool isLoadingLevel;
	
	// Update is called once per frame
	void Update () {
		// Once a scene load has started, all further input is ignored so a second press cannot
		// queue another load.
		if (isLoadingLevel) {
			return;
		}
		
		MouseData mouseData = MouseHelper.GetMouseInput();
		
		if(mouseData.mouseDown) {
			
			// Acts only on the frame a press begins; holding the button down does not repeat the
			// action.
			if(!mWasMouseDownLastFrame) {
				
				if (isMouseOverPauseButton(mouseData.mouseX, mouseData.mouseY) && pauseButton.hideFlags == HideFlags.None) {
					if(!mIsMenuVisible) {
						ballManager.Pause();
						showMenu();
					}
					else {
						hideMenu();
						ballManager.UnPause();
					}
					PauseSound.Play();
				}
				
				// Reads the flag after the pause toggle above, so on the press that opens the menu
				// the menu buttons are also tested against the same position.
				if(mIsMenuVisible) {
					if(isMouseOverLevelSelectButton(mouseData.mouseX, mouseData.mouseY)) {
						// Extreme, Casual, Cluster and Matching levels return to
						// InfiniteModeScreen; every other level type returns to
						// LevelSelectionScene.
						if(LevelLoader.levelType != LevelType.Extreme && LevelLoader.levelType != LevelType.Casual && LevelLoader.levelType != LevelType.Cluster && LevelLoader.levelType != LevelType.Matching) {
							Application.LoadLevelAsync("LevelSelectionScene");
						}
						else {
							Application.LoadLevelAsync("InfiniteModeScreen");
						}
						GoBackSound.Play();
						isLoadingLevel = true;
						Loading.isLoading = true;
					}
					if(isMouseOverRestartButton(mouseData.mouseX, mouseData.mouseY)) {
						Application.LoadLevelAsync("MainGameplayScene");
						isLoadingLevel = true;
						Loading.isLoading = true;
					}
					if(nextLevelButton.hideFlags == HideFlags.None && isMouseOverNextLevelButton(mouseData.mouseX, mouseData.mouseY)) {
						Debug.Log("LevelType = " + LevelLoader.levelType);
						Debug.Log("The last level unlocked in the first pack is " + LevelUnlockHelper.GetLastLevelUnlocked(LevelType.Campaign, 0));
						if(LevelLoader.levelType == LevelType.Campaign) {
							// After the last level of a campaign pack, packs 0 and 2 go to pack
							// select, packs 1, 3 and 4 play comics 3, 4 and 5, and pack 5 goes to
							// the credits.
							if(LevelLoader.levelNumber == 23) {
								if(LevelLoader.levelPack == 0 || LevelLoader.levelPack == 2) {
									Application.LoadLevelAsync("PackSelectScreen");
								}
								else if(LevelLoader.levelPack == 1){
									ComicControls.SetComicToPlay(3, false);
									Application.LoadLevelAsync("ComicScene");
								}
								else if(LevelLoader.levelPack == 3){
									ComicControls.SetComicToPlay(4, false);
									Application.LoadLevelAsync("ComicScene");
								}
								else if(LevelLoader.levelPack == 4){
									ComicControls.SetComicToPlay(5, false);
									Application.LoadLevelAsync("ComicScene");
								}
								else if(LevelLoader.levelPack == 5){
									CreditsPage.finishedPack = true;
									Application.LoadLevelAsync("CreditsScreen");
								}
							}
							else if(LevelTimeHelper.getNumberOfStarsForPack(LevelLoader.levelPack) == 72 && CompletionStamps.stampedStory[LevelLoader.levelPack] == 0) { // A pack has been 100% completed
								Application.LoadLevelAsync("PackSelectScreen");
							}
							else {
								LevelLoader.levelNumber ++;
								Debug.Log("Going to MainGameplay Scene (Pause)");
								Application.LoadLevelAsync("MainGameplayScene");
							}
						}
						else if(LevelLoader.levelType == LevelType.Puzzle) {
							// Puzzle packs 0 to 3 go to pack select after their last level, pack 4
							// plays comic 7 and pack 5 goes to the credits.
							if(LevelLoader.levelNumber == 23) {
								if(LevelLoader.levelPack == 0 || LevelLoader.levelPack == 1 || LevelLoader.levelPack == 2 ||LevelLoader.levelPack == 3){
									Application.LoadLevelAsync("PackSelectScreen");
								}
								else if(LevelLoader.levelPack == 4){
									ComicControls.SetComicToPlay(7, false);
									Application.LoadLevelAsync("ComicScene");
								}
								else if(LevelLoader.levelPack == 5){
									CreditsPage.finishedPack = true;
									Application.LoadLevelAsync("CreditsScreen");
								}
							}
							else {
								LevelLoader.levelNumber ++;
								Debug.Log("Going to MainGameplay Scene (Pause)");
								Application.LoadLevelAsync("MainGameplayScene");
							}
						}
						
						GoForwardSound.Play();
						isLoadingLevel = true;
						Loading.isLoading = true;
					}
				}
				
			}
						
			// Set after handling, so the press that was just processed counts as held on the next
			// frame.
			mWasMouseDownLastFrame = true;
		}
		else {
			mWasMouseDownLastFrame = false;
		}
	}
	
	/// <summary>
	/// The hit test for the pause button passes 450 for both size values; the three menu buttons
	/// pass 900.
	/// </summary>
	private bool isMouseOverPauseButton(float mouseX, float mouseY) {
		return MouseHelper.IsMouseOverGameObject(activeCamera, mouseX, mouseY, pauseButton, 450f, 450f);
	}
	
	private bool isMouseOverRestartButton(float mouseX, float mouseY) {
		return MouseHelper.IsMouseOverGameObject(activeCamera, mouseX, mouseY, restartButton, 900f, 900f);
	}
	
	private bool isMouseOverNextLevelButton(float mouseX, float mouseY) {
		return MouseHelper.IsMouseOverGameObject(activeCamera, mouseX, mouseY, nextLevelButton, 900f, 900f);
	}
	
	private bool isMouseOverLevelSelectButton(float mouseX, float mouseY) {
		return MouseHelper.IsMouseOverGameObject(activeCamera, mouseX, mouseY, levelSelectButton, 900f, 900f);
	}
}
