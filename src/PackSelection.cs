/*
 * Runs the pack selection screen. Start titles the screen from LevelPackDrawer.gameMode, records
 * that mode for the upsell screen, and locks or unlocks every drawer in drawersToLock according to
 * the mode's unlock state. Update handles the options and back buttons: it starts an asynchronous
 * scene load and then ignores further input.
 */
using UnityEngine;
using System.Collections.Generic;

public class PackSelection : MonoBehaviour 
{
	public TextMesh titleBar;
	public Camera activeCamera;

	public GameObject optionsButton;
	public GameObject backButton;

	public AudioSource GoForwardSound;
	public AudioSource MainMenuSound;

	
	void Start()
	{
		mouseData = MouseHelper.GetMouseInput();
		isMouseDownLastFrame = mouseData.mouseDown;
		
		if(LevelPackDrawer.gameMode == GameModes.Story)
		{
			titleBar.text = "Story";
			areLevelsUnlocked = LevelUnlockHelper.AreStoryLevelsUnlocked();
			UpsellScreen.mModeToBuy = GameModes.Story;
		}
		else if (LevelPackDrawer.gameMode == GameModes.Puzzle)
		{
			titleBar.text = "Puzzle";
			areLevelsUnlocked = LevelUnlockHelper.ArePuzzleLevelsUnlocked();
			UpsellScreen.mModeToBuy = GameModes.Puzzle;
		}
		
		// For a mode other than Story or Puzzle, areLevelsUnlocked keeps its default of false and
		// every drawer is locked.
		if(areLevelsUnlocked == false)
        {	
            Debug.Log("Locking.");
			lockDrawers();
		}else{
		    
            Debug.Log("Unlocking.");
			unlockDrawers();
		}
	}
	
	private void unlockDrawers(){
		// Each drawer refreshes its UVs after its flag changes so that its look matches its locked
		// state.
		for (int i = 0; i < drawersToLock.Count; i++){
            drawersToLock[i].isLocked = false;
			drawersToLock[i].setUpUVsBasedOnLockedStatus();
		}
	}
	
	private void lockDrawers(){
		for (int i = 0; i < drawersToLock.Count; i++){
            drawersToLock[i].isLocked = true;
			drawersToLock[i].setUpUVsBasedOnLockedStatus();
		}	
	}
	
	private bool isMouseDownLastFrame;
	private MouseData mouseData;
	private bool isModeSelected;
	private bool areLevelsUnlocked;
	public List<LevelPackDrawer> drawersToLock;
	
	void Update()
	{
		if(isModeSelected == true){
			return;
		}
		
		mouseData = MouseHelper.GetMouseInput();
		
		if(mouseData.mouseDown == true)
		{
			// Only the first frame of a press counts as a click.
			if(isMouseDownLastFrame == true)
			{
				return;
			}
			
			if(MouseHelper.IsMouseOverGameObject(activeCamera, mouseData.mouseX, mouseData.mouseY, optionsButton, 800, 800))
			{
				Debug.Log("Options Button Clicked");
				// Recorded so the options screen knows this scene opened it.
				OptionsScreen.whereDidPlayerComeFrom = "PackSelection";
				Application.LoadLevelAsync("OptionsScreen");
				GoForwardSound.Play();
				isModeSelected = true;
				Loading.isLoading = true;
			}
			
			if(MouseHelper.IsMouseOverGameObject(activeCamera, mouseData.mouseX, mouseData.mouseY, backButton, 800,800))
			{
				Debug.Log("Back Button Clicked");
				MainMenuSound.Play();
				Application.LoadLevelAsync("ModeScreen");
				isModeSelected = true;
				Loading.isLoading = true;
			}
			isMouseDownLastFrame = true;

		}
		else
		{
			isMouseDownLastFrame = false;
		}
		
	}
}
