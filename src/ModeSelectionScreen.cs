/*
 * Runs the main mode menu. Each click on a button records the choice in static fields of
 * LevelPackDrawer, LevelLoader, UpsellScreen or OptionsScreen and starts an asynchronous load of
 * the matching scene. Infinite mode opens its own screen when unlocked and the upsell screen
 * otherwise. After any load starts, isModeSelected makes Update ignore further input.
 */
using UnityEngine;

public class ModeSelectionScreen : MonoBehaviour 
{
	public GameObject StoryButton;
	public GameObject InfiniteButton;
	public GameObject PuzzleButton;
	public GameObject OptionsButton;
	public GameObject GalleryButton;
	public GameObject CreditsButton;
	
	public GameObject InfiniteLock;
	
	public AudioSource GoForwardSound;
	public AudioSource[] DrawerSounds;
	
	private bool isInfiniteModeUnlocked;
	
	void Start()
	{
		mouseData = MouseHelper.GetMouseInput();
		isMouseDownLastFrame = mouseData.mouseDown;

        // When infinite levels are unlocked, the lock overlay is hidden from the hierarchy and
        // deactivated; otherwise it is shown and active.
        if (LevelUnlockHelper.AreInfiniteLevelsUnlocked()){
			isInfiniteModeUnlocked = true;
			InfiniteLock.hideFlags = HideFlags.HideInHierarchy;
			InfiniteLock.SetActiveRecursively(false);
		}
		else{
			isInfiniteModeUnlocked = false;
			InfiniteLock.hideFlags = HideFlags.None;
			InfiniteLock.SetActiveRecursively(true);			
		}		
	}
	
	private void PlayRandomDrawerSound(){
		// Random.Range with int arguments excludes the upper bound, so every index in the array
		// can be chosen.
		DrawerSounds[Random.Range(0, DrawerSounds.Length)].Play();
	}

	public Camera activeCamera;
	private bool isMouseDownLastFrame;
	private MouseData mouseData;
	private bool isModeSelected;
	
	void Update()
	{
		if(isModeSelected == true)
		{
			return;
		}
		
		mouseData = MouseHelper.GetMouseInput();
		
		if(mouseData.mouseDown == true)
		{
			// Only the first frame of a press counts as a click, and holding the button does
			// nothing further.
			if(isMouseDownLastFrame == true)
			{
				return;
			}
			
			if(MouseHelper.IsMouseOverGameObject(activeCamera, mouseData.mouseX, mouseData.mouseY, StoryButton, 2000, 500))
			{
				Debug.Log("Story Button Clicked");
				// PackSelection reads this gameMode to choose its title, its unlock check and the
				// mode offered on the upsell screen.
				LevelPackDrawer.gameMode = GameModes.Story;
				LevelLoader.levelType = LevelType.Campaign;
				LevelLoader.levelPack = 5;
				Application.LoadLevelAsync("PackSelectScreen");
				isModeSelected = true;
				Loading.isLoading = true;
				PlayRandomDrawerSound();
			}
			
			if(MouseHelper.IsMouseOverGameObject(activeCamera, mouseData.mouseX, mouseData.mouseY, InfiniteButton, 2000, 500))
			{
				
				if(isInfiniteModeUnlocked == true){
					Debug.Log("Infinite Button Clicked");
					LevelPackDrawer.gameMode = GameModes.Infinite;
					Application.LoadLevelAsync("InfiniteModeScreen");
					isModeSelected = true;
					Loading.isLoading = true;
				}
				else{
					// Tells the upsell screen which mode the player tried to open.
					UpsellScreen.mModeToBuy = GameModes.Infinite;
					Application.LoadLevelAsync("UpsellScreen");
					isModeSelected = true;	
					Loading.isLoading = true;
				}
				// The level number is reset to 0 whether the mode itself opened or the upsell
				// screen did.
				LevelLoader.levelNumber = 0;			
				PlayRandomDrawerSound();
			}

			if (MouseHelper.IsMouseOverGameObject(activeCamera, mouseData.mouseX, mouseData.mouseY, PuzzleButton, 2000, 500))
			{
				Debug.Log("Puzzle Button Clicked");
				LevelPackDrawer.gameMode = GameModes.Puzzle;
				LevelLoader.levelType = LevelType.Puzzle;
				LevelLoader.levelPack = 5;
				Application.LoadLevelAsync("PackSelectScreen");
				isModeSelected = true;
				Loading.isLoading = true;
				PlayRandomDrawerSound();
			}
			
			
			if(MouseHelper.IsMouseOverGameObject(activeCamera, mouseData.mouseX, mouseData.mouseY, OptionsButton, 800, 800))
			{
				Debug.Log("Options Button Clicked");
				
				// Recorded so the options screen knows which scene opened it.
				OptionsScreen.whereDidPlayerComeFrom = "ModeSelect";
				Application.LoadLevelAsync("OptionsScreen");
				isModeSelected = true;
				Loading.isLoading = true;
				GoForwardSound.Play();
			}
			
			if(MouseHelper.IsMouseOverGameObject(activeCamera, mouseData.mouseX, mouseData.mouseY, GalleryButton, 800, 800))
			{
				Debug.Log("Gallery Button Clicked");
				Application.LoadLevelAsync("GalleryScene");
				isModeSelected = true;
				Loading.isLoading = true;
				GoForwardSound.Play();
			}
			
			
			
			if(MouseHelper.IsMouseOverGameObject(activeCamera, mouseData.mouseX, mouseData.mouseY, CreditsButton, 800, 800))
			{
				Debug.Log("Credits Button Clicked");
				Application.LoadLevelAsync("CreditsScreen");
				isModeSelected = true;
				GoForwardSound.Play();
			}
			
			
			
			
			isMouseDownLastFrame = true;

		}
		else
		{
			isMouseDownLastFrame = false;
		}
	}
}
