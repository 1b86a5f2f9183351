/*
 * Lets the player set music and sound-effect volume by dragging two slider nubs, and toggle the
 * cat popup setting, then save or cancel. Start reads the saved values from PlayerSettings and
 * places the nubs. Update polls the mouse each frame: the first frame of a press is treated as a
 * click, and later held frames as a drag. Both nubs share one viewport-x range set from the music
 * slider bar, and a volume is the nub's fraction of that range. Music volume reaches
 * GameplayMusicManager live while dragging, but nothing is written to PlayerSettings until Save.
 */
using UnityEngine;

public class AudioOptionsScreen : MonoBehaviour 
{
	public GameObject MusicVolumeNub;
	public GameObject SFXVolumeNub;
	public Camera activeCamera;
	
	public GameObject CancelButton;
	public GameObject SaveButton;
	public GameObject MusicSliderBar;

	public GameObject CatPopupButton;
	public TextMesh CatPopupMessage;
	private bool currentCatPopupStatus;

	public AudioSource TestPopSFX;
	public AudioSource GoBackSound;
	public AudioSource GoForwardSound;
	
	private float currentGameMusicVolume;
	private float currentSFXVolume;
	/// <summary>
	/// Viewport x (0 to 1) of the music slider bar, rounded to two decimals; the SFX nub is clamped
	/// to this same range.
	/// </summary>
	private float relativeXPositionOfSliderBars;
	private float lowEndOfSliderBar;
	private float highEndOfSliderBar;
	
	private bool wasMouseDownLastFrame;
	private bool isMusicVolumeNubHeld;
	private bool isSFXVolumeHeld;
	private MouseData data;
	
	private bool isLoadingLevel;
	
	void Start()
	{
		Vector3 testVec = activeCamera.WorldToViewportPoint(MusicSliderBar.transform.position);
		relativeXPositionOfSliderBars = (float)System.Math.Round(testVec.x, 2);
		// The slider spans 0.16 of the viewport width either side of the bar, so a bar at 0.5
		// gives a range of 0.34 to 0.66.
		lowEndOfSliderBar = relativeXPositionOfSliderBars - 0.16f;
		highEndOfSliderBar = relativeXPositionOfSliderBars + 0.16f;
		
		Debug.Log("Low End = " + lowEndOfSliderBar);
		Debug.Log("High End = " + highEndOfSliderBar);
	
		currentGameMusicVolume = PlayerSettings.GetGameMusicVolume();
		currentSFXVolume = PlayerSettings.GetGameSFXVolume();
		
		PositionVolumeNubs();	
		
		currentCatPopupStatus = PlayerSettings.GetCatPopup();
		SetStatusTag();
		
		// Seeding the previous-frame state means a press still held when the scene opens is not
		// taken as a new click.
		data = MouseHelper.GetMouseInput();
		wasMouseDownLastFrame = data.mouseDown;
	}
	
	
	void Update()
	{
		// Once a scene load has started, input is ignored so that another click cannot start a
		// second load.
		if(isLoadingLevel){
			return;
		}
		
		data = MouseHelper.GetMouseInput();
		
		if(data.mouseDown == true)
		{
			if(wasMouseDownLastFrame == true)
			{
				// Drag updates are skipped while the pointer is horizontally off screen, and the
				// nub keeps its last position.
				if(data.mouseX >= 0 && data.mouseX <= Screen.width)
				{
					if (isMusicVolumeNubHeld){
						// Only x is replaced, so the nub keeps its current y and camera depth and
						// stays on its bar.
						Vector3 relativeMouseCoordinates = activeCamera.WorldToViewportPoint(MusicVolumeNub.transform.position);
						
						relativeMouseCoordinates.x = (data.mouseX) / Screen.width;
						relativeMouseCoordinates.x = CheckIfToggleReachLimit(relativeMouseCoordinates.x);
						
						Vector3 newWorldCoordinates = activeCamera.ViewportToWorldPoint(relativeMouseCoordinates);
						
						MusicVolumeNub.transform.position = newWorldCoordinates;
						SetGameMusicVolume(relativeMouseCoordinates.x);
					}
					
					if (isSFXVolumeHeld){
						Vector3 relativeMouseCoordinates = activeCamera.WorldToViewportPoint(SFXVolumeNub.transform.position);
						
						relativeMouseCoordinates.x = (data.mouseX) / Screen.width;
						relativeMouseCoordinates.x = CheckIfToggleReachLimit(relativeMouseCoordinates.x);
						
						Vector3 newWorldCoordinates = activeCamera.ViewportToWorldPoint(relativeMouseCoordinates);
						
						SFXVolumeNub.transform.position = newWorldCoordinates;
						
						SetSFXVolume(relativeMouseCoordinates.x);
					}
					
				}
			}
			else if(wasMouseDownLastFrame == false)
			{
				Debug.Log("MousePosition X = " + data.mouseX / Screen.width);
				
				// On the first frame of a press each control is hit-tested, so a drag only starts
				// when the press begins on a nub.
				if(MouseHelper.IsMouseOverGameObject(activeCamera, data.mouseX, data.mouseY, CancelButton, 800,800))
				{
					Debug.Log("Cancel was clicked");
					ReturnPlayerToWhereTheyCame();
					isLoadingLevel = true;
					Loading.isLoading = true;
					// Cancel restores the saved music volume, which undoes any live change made
					// while dragging.
					GameplayMusicManager.UpdatedMusicVolume(PlayerSettings.GetGameMusicVolume());
					GoBackSound.Play();
				}
				
				if(MouseHelper.IsMouseOverGameObject(activeCamera, data.mouseX, data.mouseY, SaveButton, 800,800))
				{
					Debug.Log("Save was clicked");
					SaveCurrentConfig();
					ReturnPlayerToWhereTheyCame();
					isLoadingLevel = true;
					Loading.isLoading = true;
					GoForwardSound.Play();
				}
				
				if (MouseHelper.IsMouseOverGameObject(activeCamera, data.mouseX, data.mouseY, MusicVolumeNub, 800, 400))
				{
					Debug.Log("Music Volume held down");
					isMusicVolumeNubHeld = true;
				}
				
				if (MouseHelper.IsMouseOverGameObject(activeCamera, data.mouseX, data.mouseY, SFXVolumeNub, 800, 400))
				{
					Debug.Log("SFX Volume held down");
					isSFXVolumeHeld = true;
				}
				if(MouseHelper.IsMouseOverGameObject(activeCamera, data.mouseX, data.mouseY, CatPopupButton, 1000,1000)){
					Debug.Log("Cat Popup was clicked");
					currentCatPopupStatus = !currentCatPopupStatus;
					SetStatusTag();
				}
			}
			
			// Marks the press as ongoing so the following frames take the drag branch.
			wasMouseDownLastFrame = true;
		}
		else{
			wasMouseDownLastFrame = false;
			isMusicVolumeNubHeld = false;
			// On release after dragging the SFX nub, a test sound plays at the new volume as
			// feedback.
			if(isSFXVolumeHeld){
				TestPopSFX.volume = currentSFXVolume;
				TestPopSFX.Play();
			}
			isSFXVolumeHeld = false;
		}
	}
	
	private void PositionVolumeNubs()
	{
		Vector3 musicVector = activeCamera.WorldToViewportPoint(MusicVolumeNub.transform.position);
		Vector3 SFXVector = activeCamera.WorldToViewportPoint(SFXVolumeNub.transform.position);

		// This is the inverse of SetGameMusicVolume: with a range of 0.34 to 0.66, volume 0.25
		// places the nub at 0.25*0.32+0.34 = 0.42.
		musicVector.x = (float)currentGameMusicVolume * (highEndOfSliderBar - lowEndOfSliderBar) + lowEndOfSliderBar;
		musicVector.x = CheckIfToggleReachLimit(musicVector.x);
		
		SFXVector.x = (float)currentSFXVolume * (highEndOfSliderBar - lowEndOfSliderBar) + lowEndOfSliderBar;	
		SFXVector.x = CheckIfToggleReachLimit(SFXVector.x);
		Debug.Log("Music X = "+musicVector.x);
		Vector3 musicWorld = activeCamera.ViewportToWorldPoint(musicVector);
		Vector3 SFXWorld = activeCamera.ViewportToWorldPoint(SFXVector);

		MusicVolumeNub.transform.position = musicWorld;
		SFXVolumeNub.transform.position = SFXWorld;
	}
	
	private void SetGameMusicVolume(float volume)
	{
		// Maps the clamped nub x back to 0..1; x 0.42 in the range 0.34 to 0.66 gives 0.08/0.32 =
		// 0.25.
		currentGameMusicVolume = (volume - lowEndOfSliderBar)/(highEndOfSliderBar - lowEndOfSliderBar);
		
		Debug.Log("Current Music Volume = " + currentGameMusicVolume);
		GameplayMusicManager.UpdatedMusicVolume(currentGameMusicVolume);
	}
	
	private void SetSFXVolume(float volume)
	{
		// The value is only stored here; it is applied to the test sound on release and persisted
		// on Save.
		currentSFXVolume = (volume - lowEndOfSliderBar)/(highEndOfSliderBar - lowEndOfSliderBar);
		
		Debug.Log("Current SFX Volume = " + currentSFXVolume);
	}
	
	/// <summary>
	/// Starts an asynchronous scene load; callers set isLoadingLevel and Loading.isLoading
	/// themselves.
	/// </summary>
	private void ReturnPlayerToWhereTheyCame(){
		Application.LoadLevelAsync("OptionsScreen");
	}
	
	private void SaveCurrentConfig(){
		PlayerSettings.SetGameMusicVolume(currentGameMusicVolume);
		PlayerSettings.SetGameSFXVolume(currentSFXVolume);
		GameplayMusicManager.UpdatedMusicVolume(currentGameMusicVolume);
		PlayerSettings.SetCatPopup(currentCatPopupStatus);
	}
	
	
	/// <summary>
	/// Clamps a viewport x to the slider range so that volumes derived from it stay within 0 to 1.
	/// </summary>
	private float CheckIfToggleReachLimit(float relativeXPos){
		if (relativeXPos < lowEndOfSliderBar){
			return lowEndOfSliderBar;
		}
		else if (relativeXPos > highEndOfSliderBar){
			return highEndOfSliderBar;
		}
		return relativeXPos;
	}

	private void SetStatusTag(){
	 	if(!currentCatPopupStatus){
			CatPopupMessage.text = "Hidden";
		}
		else{
			CatPopupMessage.text = "Visible";
		}
	}
}
