/*
 * Runs a mode selection screen. On the frame the mouse is first pressed, it tests the cursor
 * against each button, records the choice, starts an async scene load, sets the loading flag and
 * plays a sound. After any choice, Update returns at once, so no further clicks are handled. Start
 * runs HideInfiniteLocks, which hides the lock objects and clears isLocked, so the three mode
 * buttons accept clicks from then on.
 */
using UnityEngine;

public class InfiniteModeSelectionScreen : MonoBehaviour {
	public GameObject ExtremeButton;
	public GameObject CasualButton;
	public GameObject ClusterButton;
	public Camera activeCamera;
	public GameObject BackButton;
	public GameObject OptionsButton;
	public GameObject[] Locks;
	
	private bool isLocked = true;
	
	private bool isMouseDownLastFrame;
	
	private MouseData mouseData;
	
	private bool isModeSelected;
	
	public AudioSource[] DrawerSounds;
	public AudioSource MainMenuSound;
	public AudioSource GoForwardSound;
	
	void Start () 
	{
		mouseData = MouseHelper.GetMouseInput();
		// Seeding the flag from the current state means a button still held when the scene opens
		// does not count as a click.
		isMouseDownLastFrame = mouseData.mouseDown;
		
		HideInfiniteLocks();
	}
	
	private void PlayRandomDrawerSound()
	{
		// Random.Range's int maximum is exclusive, so any entry can be picked, but the array needs
		// at least one entry.
		DrawerSounds[Random.Range(0, DrawerSounds.Length)].Play();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(isModeSelected)
			return;
		
		mouseData = MouseHelper.GetMouseInput();
		if(mouseData.mouseDown == true) {
			
			// Only the frame where the press begins acts, so holding the button does nothing more.
			if(isMouseDownLastFrame == true) {
				return;
			}
			
			// The mode buttons are tested with the values 2000 and 500, and the Back and Options
			// buttons with 800 and 800.
			if( MouseHelper.IsMouseOverGameObject(activeCamera, mouseData.mouseX, mouseData.mouseY, ExtremeButton, 2000, 500) == true && !isLocked) {
				Debug.Log("Extreme Button Clicked");
				LevelLoader.levelType = LevelType.Extreme;
				Application.LoadLevelAsync("MainGameplayScene");
				isModeSelected = true;
				Loading.isLoading = true;
				PlayRandomDrawerSound();
			}
			if( MouseHelper.IsMouseOverGameObject(activeCamera, mouseData.mouseX, mouseData.mouseY, CasualButton, 2000, 500) == true&& !isLocked) {
				Debug.Log("Casual Button Clicked");
				LevelLoader.levelType = LevelType.Matching;
				Application.LoadLevelAsync("MainGameplayScene");
				isModeSelected = true;
				Loading.isLoading = true;
				PlayRandomDrawerSound();
			}
			if( MouseHelper.IsMouseOverGameObject(activeCamera, mouseData.mouseX, mouseData.mouseY, ClusterButton, 2000, 500) == true&& !isLocked) {
				Debug.Log("Chaos Button Clicked");
				LevelLoader.levelType = LevelType.Cluster;
				Application.LoadLevelAsync("MainGameplayScene");
				isModeSelected = true;
				Loading.isLoading = true;
				PlayRandomDrawerSound();
			}
			if( MouseHelper.IsMouseOverGameObject(activeCamera, mouseData.mouseX, mouseData.mouseY, BackButton, 800, 800) == true) {
				Debug.Log("Back Button Clicked");
				Application.LoadLevelAsync("ModeScreen");
				isModeSelected = true;
				Loading.isLoading = true;
				MainMenuSound.Play();
			}
			if( MouseHelper.IsMouseOverGameObject(activeCamera, mouseData.mouseX, mouseData.mouseY, OptionsButton, 800, 800) == true) {
				// This records that the player came from this screen before the Options screen
				// loads.
				OptionsScreen.whereDidPlayerComeFrom = "Infinite";
				Application.LoadLevelAsync("OptionsScreen");
				isModeSelected = true;
				Loading.isLoading = true;
				GoForwardSound.Play();
			}
			
			isMouseDownLastFrame = true;
		}
		else {
			isMouseDownLastFrame = false;
		}
	}
	 
	private void HideInfiniteLocks()
	{
		foreach(GameObject obj in Locks)
		{
			// Each lock and its children are deactivated and hidden from the editor hierarchy.
			obj.SetActiveRecursively(false);
			obj.hideFlags = HideFlags.HideInHierarchy;
		}
		
		isLocked = false;
	}
}
