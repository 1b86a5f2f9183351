/*
 * Edits the control type, its sensitivity and the cat popup flag, and writes them to
 * PlayerSettings only on Save or Audio. Start reads stored values into private copies, measures
 * the slider bar in viewport space and places the nub. Update acts on clicks only on the frame the
 * button goes down, and drags the nub while it stays held. Nub position and sensitivity convert
 * both ways through the same linear map over the bar's ends, clamped by CheckIfToggleReachLimit.
 * Leaving through Cancel discards the copies.
 */
using UnityEngine;

public class OptionsScreen : MonoBehaviour {
	/// <summary>
	/// Set by other screens before loading this one; ReturnPlayerToWhereTheyCame matches it against
	/// four fixed strings.
	/// </summary>
	public static string whereDidPlayerComeFrom = "PackSelection"; 
	
	//game object references
	public GameObject[] Controls;
	public GameObject[] ControlsText;
	public Material[] TextColors;
	public GameObject SensitivityNub;
	public Camera activeCamera;
	public GameObject CancelButton;
	public GameObject SaveButton;
	public GameObject AudioButton;
	public GameObject SliderBar;
	public GameObject CatPopupButton;
	public TextMesh CatPopupMessage;
	
	public AudioSource GoBackSound;
	public AudioSource GoForwardSound;
	
	//other instance variables
	private float currentButtonSenitivity;
	private float currentScrollSensitivity;
	private float currentTiltSenitivity;
	private GameControlSettings currentGameControlSettings;
	/// <summary>
	/// Bar centre and ends in viewport x (0 to 1), fixed in Start. Both slider maps depend on them,
	/// so the bar must not move after Start.
	/// </summary>
	private float relativeXPositionOfSliderBar;
	private float lowEndOfSliderBar;
	private float highEndOfSliderBar;
	private bool currentCatPopupStatus;
	
	public TextMesh currentSenitivityDataText;
	
	/// <summary>
	/// Compared with this frame's press so that click buttons fire once per press instead of every
	/// frame the button is held.
	/// </summary>
	private bool wasMouseDownLastFrame;
	
	/// <summary>
	/// Set only on the press frame over the nub and cleared on release, so a drag has to start on
	/// the nub.
	/// </summary>
	private bool isSensitivityNubHeld;
	private MouseData data;
	private bool isLoadingLevel;
	// Use this for initialization
	void Start () {
		Vector3 SliderBarPos = activeCamera.WorldToViewportPoint(SliderBar.transform.position); //convert the vector3 position from transform to mouse position scale 0.0-1.0
		// Round to two decimals, then ±0.16, so the bar spans 0.32 of the screen width; for
		// example, centre 0.5 gives ends 0.34 and 0.66.
		relativeXPositionOfSliderBar = (float)System.Math.Round(SliderBarPos.x, 2); //make a copy of the slider bar's x position, rounded to 2 decimals 
		lowEndOfSliderBar = relativeXPositionOfSliderBar - .16f; //calculate the boundaries of the slider bar
		highEndOfSliderBar = relativeXPositionOfSliderBar + .16f;
		Debug.Log("Low End = " + lowEndOfSliderBar);
		Debug.Log("High End = " + highEndOfSliderBar);
		
		currentGameControlSettings = PlayerSettings.GetPlayerControlSettings();
		Debug.Log("Current player control is " + currentGameControlSettings);
		currentButtonSenitivity = PlayerSettings.GetButtonControlSensitivity();
		currentScrollSensitivity = PlayerSettings.GetScrollControlSensitivity();
		currentTiltSenitivity = PlayerSettings.GetTiltControlSensitivity();
		
		// Mouse control has no sensitivity, so the slider is hidden instead of placed.
		if(currentGameControlSettings != GameControlSettings.Mouse)
		{
		 PositionSensitivityNub();
		}
		else
		{
			HideSensitivityNub();
		}
		
		currentCatPopupStatus = PlayerSettings.GetCatPopup();
		SetStatusTag();
		HighlightCurrentControlType();
		data = MouseHelper.GetMouseInput();
		// Seeds the edge flag with the current state, so a press already held when the scene opens
		// isn't taken as a click.
		wasMouseDownLastFrame = data.mouseDown;
	}
	
	// Update is called once per frame
	void Update () {
		if (isLoadingLevel) {
			return;	
		}
		data = MouseHelper.GetMouseInput();
		if(data.mouseDown) {
			if(wasMouseDownLastFrame) {
				// Drag branch: the button was already down last frame; pointer x outside the
				// screen is ignored.
				if((data.mouseX <= Screen.width) && (data.mouseX >= 0) && isSensitivityNubHeld) {
				//drag slider
				Vector3 CurrentNubPos = activeCamera.WorldToViewportPoint(SensitivityNub.transform.position);
				// Pointer x over screen width gives viewport x. It is clamped to the bar, then
				// stored as sensitivity; for example, with ends 0.34/0.66, x = 0.42 gives (0.42 −
				// 0.34) / 0.32 = 0.25.
				CurrentNubPos.x = data.mouseX/Screen.width;
				CurrentNubPos.x = CheckIfToggleReachLimit(CurrentNubPos.x); //if boundaries are reached, limit the nub travel of that sensitivity
				Vector3 newWorldPos = activeCamera.ViewportToWorldPoint(CurrentNubPos);
				SensitivityNub.transform.position = newWorldPos;
				SetSensitivity(CurrentNubPos.x);
				}
			}
			else if(!wasMouseDownLastFrame) {
				// Press-edge branch: every hit test below runs independently, so one press can
				// trigger more than one handler if their areas overlap.
				if(MouseHelper.IsMouseOverGameObject(activeCamera, data.mouseX, data.mouseY, CancelButton, 800, 800)) { //Cancel
				Debug.Log("Cancel was clicked");
					// Leaves without SaveCurrentConfig, so unsaved slider and popup changes are
					// dropped.
					ReturnPlayerToWhereTheyCame();
					isLoadingLevel = true;
					Loading.isLoading = true;
					GoBackSound.Play();
				}
				if(MouseHelper.IsMouseOverGameObject(activeCamera, data.mouseX, data.mouseY, SaveButton, 800, 800)) { //Save
				Debug.Log("Save was clicked");
					SaveCurrentConfig();
					ReturnPlayerToWhereTheyCame();
					isLoadingLevel = true;
					Loading.isLoading = true;
					GoForwardSound.Play();
				}
				
				if(MouseHelper.IsMouseOverGameObject(activeCamera, data.mouseX, data.mouseY, AudioButton, 800, 800)) { //Audio
				Debug.Log("Audio was clicked");
					SaveCurrentConfig();
					Application.LoadLevel("AudioOptionsScreen");
					isLoadingLevel = true;
					Loading.isLoading = true;
					GoForwardSound.Play();
				}
				
				// Controls[i] is handed to GetControlTypeClicked by index, so array order must
				// match its cases: 0 Mouse, 1 Button, 2 Scroll, 3 Accelerometer.
				for(int i = 0; i < Controls.Length; i++)
				{
				if(MouseHelper.IsMouseOverGameObject(activeCamera, data.mouseX, data.mouseY, 
				                                     Controls[i], 1000, 500)) { //Something was clicked
				Debug.Log("Something was clicked");
					GetControlTypeClicked(i);
					HighlightCurrentControlType();
					}
				}
				
				if(MouseHelper.IsMouseOverGameObject(activeCamera, data.mouseX, data.mouseY, SensitivityNub, 1000, 1000)) { //Nub Held Down
				Debug.Log("Nub Held Down");
					isSensitivityNubHeld = true;
				}
				
				if(MouseHelper.IsMouseOverGameObject(activeCamera, data.mouseX, data.mouseY, CatPopupButton, 1000, 1000)) { //Cat Popup button
				Debug.Log("Cat Popup was clicked");
					currentCatPopupStatus = !currentCatPopupStatus;
					SetStatusTag();
				}
			}
			// Release clears both flags, which ends any drag and lets the next press count as a
			// new click.
			wasMouseDownLastFrame = true;
		}
		else {
			wasMouseDownLastFrame = false;
			isSensitivityNubHeld = false;
		}
	}
	
	
	/// <summary>
	/// Stores the chosen control type, but only the sensitivity field that belongs to it, then the
	/// popup flag.
	/// </summary>
	private void SaveCurrentConfig() {
		PlayerSettings.SetPlayerControlSettings(currentGameControlSettings);
		switch(currentGameControlSettings)
		{
		case GameControlSettings.Button:
		{
			PlayerSettings.SetButtonControlSensitivity(currentButtonSenitivity);	
			break;
		}
		case GameControlSettings.Slider:
		{
			PlayerSettings.SetSliderControlSensitivity(currentScrollSensitivity);	
			break;
		}
		case GameControlSettings.Accelerometer:
		{
			PlayerSettings.SetTiltControlSensitivity(currentTiltSenitivity);	
			break;	
		}
		case GameControlSettings.Scroll: {
			PlayerSettings.SetScrollControlSensitivity(currentScrollSensitivity);	
			break;
		}
		}
		PlayerSettings.SetCatPopup(currentCatPopupStatus);
	}
	private void ReturnPlayerToWhereTheyCame() {
		// If the value matches none of the four strings, no scene load is started here.
		if (whereDidPlayerComeFrom == "PackSelection")
		{
			Application.LoadLevelAsync("PackSelectScreen");
		}
		if (whereDidPlayerComeFrom == "LevelSelection")
		{
			Application.LoadLevelAsync("LevelSelectionScene");
		}
		if (whereDidPlayerComeFrom == "Infinite")
		{
			Application.LoadLevelAsync("InfiniteModeScreen");
		}
		if (whereDidPlayerComeFrom == "ModeSelect")
		{
			Application.LoadLevelAsync("ModeScreen");	
		}
		
	}
	
	//use the current sensitivity to set the SensitivityNub position
	private void PositionSensitivityNub() {
		// Start from the nub's own viewport point so its y and depth stay put and only x changes.
		Vector3 currentNubPos = activeCamera.WorldToViewportPoint(SensitivityNub.transform.position);
		//set scale to current nub position using the same formula as SetSensitivity
		switch(currentGameControlSettings) {
			case GameControlSettings.Button:
			// Inverse of SetSensitivity: low + (high − low) × s; for example, s = 0.25 with ends
			// 0.34/0.66 gives 0.42.
			currentNubPos.x = ((highEndOfSliderBar-lowEndOfSliderBar)*currentButtonSenitivity)+lowEndOfSliderBar;
			break;
			case GameControlSettings.Slider:
			currentNubPos.x = ((highEndOfSliderBar-lowEndOfSliderBar)*currentScrollSensitivity)+lowEndOfSliderBar;
			break;	
			case GameControlSettings.Accelerometer:
			currentNubPos.x = ((highEndOfSliderBar-lowEndOfSliderBar)*currentTiltSenitivity)+lowEndOfSliderBar;
			break;
		case  GameControlSettings.Scroll: 
		currentNubPos.x = ((highEndOfSliderBar-lowEndOfSliderBar)*currentScrollSensitivity)+lowEndOfSliderBar;
			break;

		}
		//also limit boundaries
		currentNubPos.x = CheckIfToggleReachLimit(currentNubPos.x);
		
		Vector3 worldPosition = activeCamera.ViewportToWorldPoint(currentNubPos);
		
		SensitivityNub.transform.position = worldPosition;
	}
	
	private void SetSensitivity(float relativeXPos) {
		//set the sensitivity based directly on its position
		float sensitivity = (relativeXPos-lowEndOfSliderBar)/(highEndOfSliderBar-lowEndOfSliderBar);
		// The relative position is already clamped by the caller, so sensitivity stays between 0
		// and 1.
		switch(currentGameControlSettings) {
			case GameControlSettings.Button:
			currentButtonSenitivity = sensitivity;
			break;
			
			case GameControlSettings.Slider:
			currentScrollSensitivity = sensitivity;
			break;
			
			case GameControlSettings.Accelerometer:
			currentTiltSenitivity = sensitivity;
			break;
			
			case GameControlSettings.Scroll:
			currentScrollSensitivity = sensitivity;
			break;
		}
	}
	
	/// <summary>
	/// Clamps a viewport x to the bar ends; values inside pass through unchanged.
	/// </summary>
	private float CheckIfToggleReachLimit(float relativeXPos) {
		//make sure the nub doesn't go past boudaries
		if(relativeXPos < lowEndOfSliderBar) {
		return lowEndOfSliderBar;	
		}
		else if(relativeXPos > highEndOfSliderBar) {
		return highEndOfSliderBar;	
		}
		else {
		return relativeXPos;	
		}
	}
	
	/// <summary>
	/// Switching type reloads that type's stored sensitivity, so an unsaved drag made under another
	/// type is not carried over. Indices outside 0–3 change nothing.
	/// </summary>
	private void GetControlTypeClicked(int control) {
		//Mouse = 0,
		//Button = 1,
		//Scroll = 2,
		//Accelerometer = 3
		//set instance variables accordingly
		switch(control) {
			case 0:
			currentGameControlSettings = GameControlSettings.Mouse;
			HideSensitivityNub();
			Debug.Log("Current Playstyle is Mouse");
			break;
			
			case 1:
			currentGameControlSettings = GameControlSettings.Button;
			currentButtonSenitivity = PlayerSettings.GetButtonControlSensitivity();
			ShowSensitivityNub();
			PositionSensitivityNub();
			Debug.Log("Current Playstyle is Button");
			break;
			
			case 2:
			currentGameControlSettings = GameControlSettings.Scroll;
			currentScrollSensitivity = PlayerSettings.GetScrollControlSensitivity();
			ShowSensitivityNub();
			PositionSensitivityNub();
			Debug.Log("Current Playstyle is " + currentGameControlSettings.ToString());
			break;
			
			case 3:
			currentGameControlSettings = GameControlSettings.Accelerometer;
			currentTiltSenitivity = PlayerSettings.GetTiltControlSensitivity();
			ShowSensitivityNub();
			PositionSensitivityNub();
			Debug.Log("Current Playstyle is Accelerometer");
			break;
		}
	}
	
	///Control Type  ControlsText index
	///Mouse 	0
	///Button 	1
	///Scroll 	2
	///Accelerometer 3
	private void HighlightCurrentControlType() {
		//set colors according to the current control type
		switch(currentGameControlSettings) {
			// TextColors[0] marks the selected entry and TextColors[1] the rest; a type with no
			// case here leaves the colours unchanged.
			case GameControlSettings.Mouse:
				ControlsText[0].renderer.material.CopyPropertiesFromMaterial(TextColors[0]);
				ControlsText[1].renderer.material.CopyPropertiesFromMaterial(TextColors[1]);
				ControlsText[2].renderer.material.CopyPropertiesFromMaterial(TextColors[1]);
				ControlsText[3].renderer.material.CopyPropertiesFromMaterial(TextColors[1]);
				break;
			case GameControlSettings.Button:
				ControlsText[0].renderer.material.CopyPropertiesFromMaterial(TextColors[1]);
				ControlsText[1].renderer.material.CopyPropertiesFromMaterial(TextColors[0]);
				ControlsText[2].renderer.material.CopyPropertiesFromMaterial(TextColors[1]);
				ControlsText[3].renderer.material.CopyPropertiesFromMaterial(TextColors[1]);
				break;
			case GameControlSettings.Scroll:
				ControlsText[0].renderer.material.CopyPropertiesFromMaterial(TextColors[1]);
				ControlsText[1].renderer.material.CopyPropertiesFromMaterial(TextColors[1]);
				ControlsText[2].renderer.material.CopyPropertiesFromMaterial(TextColors[0]);
				ControlsText[3].renderer.material.CopyPropertiesFromMaterial(TextColors[1]);
				break;
			case GameControlSettings.Accelerometer:
				ControlsText[0].renderer.material.CopyPropertiesFromMaterial(TextColors[1]);
				ControlsText[1].renderer.material.CopyPropertiesFromMaterial(TextColors[1]);
				ControlsText[2].renderer.material.CopyPropertiesFromMaterial(TextColors[1]);
				ControlsText[3].renderer.material.CopyPropertiesFromMaterial(TextColors[0]);
				break;
		}
	}
	
	/// <summary>
	/// Toggles both nub and bar together, setting the active state and the hierarchy visibility
	/// flags as a pair.
	/// </summary>
	private void ShowSensitivityNub() {
		SensitivityNub.SetActiveRecursively(true);
		SensitivityNub.hideFlags = HideFlags.None;
		SliderBar.SetActiveRecursively(true);
		SliderBar.hideFlags = HideFlags.None;
	}
	
	private void HideSensitivityNub() {
		SensitivityNub.SetActiveRecursively(false);
		SensitivityNub.hideFlags = HideFlags.HideInHierarchy;
		SliderBar.SetActiveRecursively(false);
		SliderBar.hideFlags = HideFlags.HideInHierarchy;
	}
	
	private void HideAllControlSettings() {
		HideSensitivityNub();
		currentSenitivityDataText.text = "";
	}
	
	/// <summary>
	/// Shows the unsaved popup choice, which is why it is called after each toggle as well as in
	/// Start.
	/// </summary>
	private void SetStatusTag() {
		if (!currentCatPopupStatus) {
			CatPopupMessage.text = "Hidden";
		}
		else {
			CatPopupMessage.text = "Visible";
		}
	}
}
