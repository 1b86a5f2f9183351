/*
 * Turns mouse and touch input into rotation of the BallManager's main group, using whichever
 * control scheme the player chose: mouse circling, turn buttons, a flickable scroll bar or tilt.
 * It also drives the shared BallManager.currentState through Tutorial, Embark and Gameplay, and
 * shows or hides the matching UI. Pressing embark calls spinner.Stop. The next frames then wait
 * for spinner.isDone before switching to Gameplay. A press is a tap only on its first frame; drag
 * input needs the previous frame's position.
 */
using UnityEngine;
 
public class GameplayInputHandler : MonoBehaviour {
	
	public BallManager ballManager;
	public static GameControlSettings playerControlSetting = GameControlSettings.Mouse;
	public Camera activeCamera;
	public BackgroundGearRotation backgroundGears;
	public float scrollWheelMultipler = 20.0f;
	public GameObject embarkButton;
	public PauseMenu pauseMenu;
	public CatPopup popup;
	public FirstBallSpinner spinner;
	
	private bool poppedUp = false;
	private bool isTutorialUp = false;
	public TutorialManager tutorialManager;
	
	public bool isGameButtonsVisible = false;
	public GameObject LeftTurnButton;
	public GameObject RightTurnButton;
	
	public bool isSliderVisible = false;
	
	public GameObject SliderBar;
	
	private bool wasSliderDownLastFrame;
	
	private float RotatingSpeed;
	
	private float lastYDifference;
	private float rotatingTimeSliderDown;
	private float rotatingTimeSliderUp;
	
	public float buttonSensitivity;
	
	private float buttonPressAcceleration;
	
	private bool isButtonDown = false;
	private float timeButtonWasPressed;
	
	public float sliderSensitivity;
	public float tiltSensitivity;
	public float scrollSensitivity;
	
	public GameObject calibrateButton;
	
	private bool shouldCatPopup;
	
	private bool wasMouseDownLastFrame;
	
	private Vector3 previousMousePosition;
	
	private Vector3 embarkScale;
	
//	Tilt fields
	private float accelerationTare;
	
	void Start () {
		
		// These level types skip the colour spinner entirely. The embark tap later marks it done
		// at once.
		if(LevelLoader.levelType == LevelType.Extreme || LevelLoader.levelType == LevelType.Casual)
		{
			spinner.hide();
		}
		
		embarkScale = embarkButton.transform.localScale;
		isTutorialUp = false;
		// Seeds the press state, so a finger already down when the scene loads is not read as a
		// fresh tap.
		wasMouseDownLastFrame = Input.GetMouseButton (0) || Input.touchCount > 0;
		poppedUp = false;
		displayTutorial();
		playerControlSetting = PlayerSettings.GetPlayerControlSettings();
		
		buttonSensitivity = PlayerSettings.GetButtonControlSensitivity();
		sliderSensitivity = PlayerSettings.GetSliderControlSensitivity();
		tiltSensitivity = PlayerSettings.GetTiltControlSensitivity();
		scrollSensitivity = PlayerSettings.GetScrollControlSensitivity();
		
		if(playerControlSetting == GameControlSettings.Accelerometer)
		{
			accelerationTare = PlayerSettings.GetTiltCalibration();
		}
		else
		{
			HideCalibrateButton();
		}
		
		if(playerControlSetting != GameControlSettings.Button)
		{
			HideControlButtons();
		}
		
		if(playerControlSetting != GameControlSettings.Scroll)
		{
			HideSlider();
		}
		
		isButtonDown = false;
		buttonPressAcceleration = 0.01f;
		RotatingSpeed = 0;
		shouldCatPopup = PlayerSettings.GetCatPopup();
		
		Debug.Log("(Gameplay Input)The Current Gameplay state is " + BallManager.currentState);
	}
	
	/// <summary>
	/// Campaign pack 0 or 5 shows tutorials 1 to 7 on levels 0, 1, 3, 5, 7, 9 and 15. Pack 1, level
	/// 0 shows tutorial 8. Any tutorial puts the scene in Tutorial with the embark button and
	/// spinner hidden; otherwise play starts in Embark.
	/// </summary>
	void displayTutorial()
	{
		bool showTutorial = false;
		if(LevelLoader.levelType == LevelType.Campaign)
		{
			if(LevelLoader.levelPack == 0 || LevelLoader.levelPack == 5)
			{
				if(LevelLoader.levelNumber == 0)
				{
					tutorialManager.showTutorial1();
					showTutorial = true;
				}
				if(LevelLoader.levelNumber == 1)
				{
					tutorialManager.showTutorial2();
					showTutorial = true;
				}
				if(LevelLoader.levelNumber == 3)
				{
					tutorialManager.showTutorial3();
					showTutorial = true;
				}
				if(LevelLoader.levelNumber == 5)
				{
					tutorialManager.showTutorial4();
					showTutorial = true;
				}
				if(LevelLoader.levelNumber == 7)
				{
					tutorialManager.showTutorial5();
					showTutorial = true;
				}
				if(LevelLoader.levelNumber == 9)
				{
					tutorialManager.showTutorial6();
					showTutorial = true;
				}
				if(LevelLoader.levelNumber == 15)
				{
					tutorialManager.showTutorial7();
					showTutorial = true;
				}
			}
			else if(LevelLoader.levelPack == 1)
			{
				if(LevelLoader.levelNumber == 0)
				{
					tutorialManager.showTutorial8();
					showTutorial = true;
				}
			}
		}
		
		if(showTutorial)
		{
			BallManager.currentState = GameplaySceneState.Tutorial;
			embarkButton.SetActiveRecursively(false);
			embarkButton.hideFlags = HideFlags.HideInHierarchy;
			isTutorialUp = true;
			spinner.hide();
		}
		else
		{
			BallManager.currentState = GameplaySceneState.Embark;
		}
		
		Debug.Log("(Gameplay Input)The Current Gameplay state is " + BallManager.currentState);
	}
	
	void Update () {
		
		if(shouldCatPopup)
		{
			if(poppedUp)
			{
				// Pulses the embark button between 0.9 and 1.1 times its base scale once the popup
				// has been shown.
				embarkButton.transform.localScale = embarkScale * (Mathf.Sin((Time.timeSinceLevelLoad +2) * 2.5f) / 10.0f) + embarkScale;
			}
			
			// The popup appears once, after three seconds spent in Embark.
			if(poppedUp == false && BallManager.currentState == GameplaySceneState.Embark && Time.timeSinceLevelLoad > 3)
			{
				poppedUp = true;
				popup.displayPopup("FIRE UP THE","MACHINE!");
			}
		}
		
		if(BallManager.currentState == GameplaySceneState.Gameplay)
		{
			if(playerControlSetting == GameControlSettings.Button && isGameButtonsVisible == false)
			{
				UnHideControlButtons();	
			}
			else if(playerControlSetting == GameControlSettings.Slider || playerControlSetting == GameControlSettings.Scroll && isSliderVisible == false)
			{
				UnHideSlider();
			}
		}
		
		if(BallManager.currentState == GameplaySceneState.Paused)
		{
			HideControlButtons();
			HideSlider();
		}
		
		MouseData mouseData = MouseHelper.GetMouseInput();
		
		if(playerControlSetting == GameControlSettings.Accelerometer)
		{
			if(BallManager.currentState == GameplaySceneState.Gameplay || BallManager.currentState == GameplaySceneState.Embark)
			{
				int multiplier = 1;
				// Applied every frame, from tilt relative to the calibration tare. With y = 0.3,
				// tare 0.1 and sensitivity 0.5, it rotates (0.2 / 4) × 1.5 = 0.075.
				ballManager.RotateMainGroup(((Input.acceleration.y * multiplier) - accelerationTare)/4 * (tiltSensitivity*2 + 0.5f));
			}
		}
		
		if(mouseData.mouseDown == true)
		{
			// Drag rotation needs the previous frame's position, so it runs only while a press
			// continues. Its first frame goes to the tap handling below.
			if(wasMouseDownLastFrame == true)
			{
				if(BallManager.currentState == GameplaySceneState.Gameplay || BallManager.currentState == GameplaySceneState.Embark)
				{
					float rotationAmount = 0;
					
					if(playerControlSetting == GameControlSettings.Button)
					{
						if(MouseHelper.IsMouseOverGameObject(activeCamera, mouseData.mouseX, mouseData.mouseY, LeftTurnButton,800,800))
						{
							// The first held frame records the press time. Every further 0.25
							// seconds adds 0.01 of acceleration, capped at 0.2. With sensitivity 1
							// held for one second, this gives 0.1 + 0.05 = 0.15 per frame.
							if(isButtonDown == false)
							{
								Debug.Log("The time the button was press was " + Time.time);
								timeButtonWasPressed = Time.time;
							}
		
							if(isButtonDown == true && Time.time - timeButtonWasPressed >= 0.25f)
							{
								timeButtonWasPressed = Time.time;
								buttonPressAcceleration = buttonPressAcceleration + 0.01f;
							
								if(buttonPressAcceleration >= 0.2f)
								{
									buttonPressAcceleration = 0.2f;
								}
							}
							
							rotationAmount = -0.1f * buttonSensitivity - buttonPressAcceleration;
							isButtonDown = true;
						}
						else if(MouseHelper.IsMouseOverGameObject(activeCamera, mouseData.mouseX, mouseData.mouseY, RightTurnButton,800,800))
						{
							if(isButtonDown == false)
							{
								Debug.Log("The time the button was press was " + Time.time);
								timeButtonWasPressed = Time.time;
							}
							
							if(isButtonDown == true && Time.time - timeButtonWasPressed >= 0.25f)
							{
								timeButtonWasPressed = Time.time;
								buttonPressAcceleration = buttonPressAcceleration + 0.01f;
							
								if(buttonPressAcceleration >= 0.2f)
								{
									buttonPressAcceleration = 0.2f;
								}
							}
							
							rotationAmount = 0.1f * buttonSensitivity + buttonPressAcceleration;
							isButtonDown = true;
							
						}
					}
					
					else if(playerControlSetting == GameControlSettings.Scroll)
					{
							// Only drags that began on the slider bar count. Holding for 0.2
							// seconds or more clears any fling, so a slow drag does not coast.
							if(wasSliderDownLastFrame == true)
							{
								if(Time.time - rotatingTimeSliderDown >= 0.2f)
								{
									RotatingSpeed = 0;
									lastYDifference = 0;
								}
								
								// Vertical movement as a fraction of screen height, scaled by
								// sensitivity. With a 54 px move on a 1080 px screen and
								// sensitivity 0.5, this gives 0.05 × 4 = 0.2.
								rotationAmount = (mouseData.mouseY - previousMousePosition.y) / Screen.height * ((scrollSensitivity * 6) + 1);
								
								// RotatingSpeed carries the opposite sign to the drag, as set on
								// release. If the two share a sign, the drag has reversed, so the
								// speed flips and the accumulated fling restarts.
								if(RotatingSpeed < 0 && rotationAmount < 0)
								{
									RotatingSpeed = RotatingSpeed * -1;
									lastYDifference = 0;
								}
								else if(RotatingSpeed > 0 && rotationAmount > 0)
								{
									RotatingSpeed = RotatingSpeed * -1;
									lastYDifference = 0;
								}
								
								// Builds up a quarter of each frame's movement; the release code
								// turns this into the fling speed.
								lastYDifference = lastYDifference + (rotationAmount/4);
								
							}
					}
					else if(playerControlSetting == GameControlSettings.Mouse)
					{
						// Rotation follows the change in the pointer's angle around the screen
						// centre.
						float rad  =	Mathf.Atan2( (previousMousePosition.y - Screen.height/2) , (previousMousePosition.x - Screen.width/2));
						float rad2 =	Mathf.Atan2( (mouseData.mouseY - Screen.height/2) , (mouseData.mouseX - Screen.width/2));
						rotationAmount =  rad - rad2;
						
						// Wraps the jump across ±π. From 3.1 to −3.1 the raw difference of 6.2
						// becomes 6.2 − 6.28 = −0.08.
						if(rotationAmount > Mathf.PI)
						{
							rotationAmount = rotationAmount - 6.28f;
						}
						if(rotationAmount < -Mathf.PI)
						{
							rotationAmount = rotationAmount + 6.28f;
						}
					}
					
					// The sign is inverted here, so the left button's negative amount turns the
					// group in the positive direction.
					ballManager.RotateMainGroup(-rotationAmount);
					
				}
			}
			else
			{
				if(BallManager.currentState == GameplaySceneState.Embark)
				{
					// The embark hit area is wider than it is tall. Stopping the spinner starts
					// its slowdown; Update then waits for isDone before entering Gameplay.
					if(MouseHelper.IsMouseOverGameObject(activeCamera, mouseData.mouseX,mouseData.mouseY,embarkButton,1600,500))
					{
						embarkButton.SetActiveRecursively(false);
						embarkButton.hideFlags = HideFlags.HideInHierarchy;
						
						spinner.Stop();
						
						if(LevelLoader.levelType == LevelType.Extreme || LevelLoader.levelType == LevelType.Casual)
						{
							spinner.setDone();
						}
						
						if(playerControlSetting == GameControlSettings.Accelerometer)
						{
							HideCalibrateButton();
						}
						
						popup.hidePopup();
					}
					
					if(playerControlSetting == GameControlSettings.Accelerometer)
					{
						if(MouseHelper.IsMouseOverGameObject(activeCamera, mouseData.mouseX,mouseData.mouseY,calibrateButton,800,800))
						{
						// Stores the current tilt as the new zero, both for later sessions and for
						// this one.
						PlayerSettings.SetTiltCalibration(Input.acceleration.y);	
							accelerationTare = Input.acceleration.y;
						}
					}
				}
				
				else if(BallManager.currentState == GameplaySceneState.Tutorial)
				{
					// Any tap dismisses a tutorial and returns to the embark stage with the
					// spinner visible again.
					tutorialManager.hideAll();
					embarkButton.SetActiveRecursively(true);
					embarkButton.hideFlags = HideFlags.None;
					spinner.show();
					BallManager.currentState = GameplaySceneState.Embark;
					Debug.Log("(Gameplay Input)The Current Gameplay state is " + BallManager.currentState);
				}
				
				else if(BallManager.currentState == GameplaySceneState.Paused)
				{
					if(isGameButtonsVisible)
					{
						HideControlButtons();
					}
					
					if(isSliderVisible)
					{
						HideSlider();
					}
				}
				
				// The next held frame sees isButtonDown false and records a fresh press time.
				isButtonDown = false;
				buttonPressAcceleration = 0.01f;
			}
			
			// Checked after the drag code, so a press that starts on the bar drives scrolling from
			// the next frame.
			if(MouseHelper.IsMouseOverGameObject(activeCamera, mouseData.mouseX,mouseData.mouseY,SliderBar,2000,3500) && wasMouseDownLastFrame == false)
			{	
				wasSliderDownLastFrame = true;	
				if(playerControlSetting == GameControlSettings.Scroll)
				{
					rotatingTimeSliderDown = Time.time;
				}
			}
			
			// Saved for the next frame's drag delta; z becomes 0.
			previousMousePosition = new Vector2(mouseData.mouseX,mouseData.mouseY);
			wasMouseDownLastFrame = true;
		}
		
		else
		{
			
			buttonPressAcceleration = 0.1f;
			
			if(wasSliderDownLastFrame == true)
			{
				// Converts the accumulated drag into a coasting speed. lastYDifference 0.2 at
				// sensitivity 0.5 gives −0.2 × π × 1 / 6 ≈ −0.105 per frame.
				RotatingSpeed = -lastYDifference * Mathf.PI * (scrollSensitivity + 0.5f)/6.0f;
				Debug.Log("Rotating Speed When Released is " + RotatingSpeed);
				rotatingTimeSliderUp = Time.time;
			}
			
			wasMouseDownLastFrame = false;
			wasSliderDownLastFrame = false;
		}
		
		if(playerControlSetting == GameControlSettings.Scroll)
		{
			if(BallManager.currentState == GameplaySceneState.Gameplay)
			{
				ballManager.RotateMainGroup(RotatingSpeed);

				// Every 0.1 seconds the speed shrinks by a quarter and snaps to zero within
				// ±0.001. From 0.105, that takes 17 steps, about 1.7 seconds.
				if(Time.time - rotatingTimeSliderUp >= 0.1f)
				{
					RotatingSpeed = RotatingSpeed * 0.75f;
					lastYDifference = lastYDifference * 0.75f;
					rotatingTimeSliderUp = Time.time;
					
					if(RotatingSpeed >= -0.001f && RotatingSpeed <= 0.001f)
					{
						RotatingSpeed = 0;
						lastYDifference = 0;
					}
				}
			}
		}
		
		// Completes the embark stage once the spinner reports done, then shows the pause button
		// and the chosen controls.
		if(BallManager.currentState == GameplaySceneState.Embark)
		{
			if(spinner.isDone() == true)
			{
				BallManager.currentState = GameplaySceneState.Gameplay;
				
				pauseMenu.showPauseButton();
				Debug.Log("(Gameplay Input)The Current Gameplay state is " + BallManager.currentState);
				
				if(playerControlSetting == GameControlSettings.Button)
				{
					UnHideControlButtons();	
				}
				else if(playerControlSetting == GameControlSettings.Slider || playerControlSetting == GameControlSettings.Scroll)
				{
					UnHideSlider();
				}
			}
		}
		// The background gears copy the main group's rotation every frame, whatever the input.
		backgroundGears.setRotation( ballManager.GetMainGroupRotation() );
	}
	
	/// <summary>
	/// Clamps a relative position to the range 0.08 to 0.92.
	/// </summary>
	float CheckIfNubReachLimit(float relativeYPos)
	{
		if(relativeYPos > 0.92f)
		{
			return 0.92f;
		}
		else if(relativeYPos < 0.08f)
		{
			return 0.08f;
		}
		return relativeYPos;
	}
	
	/// <summary>
	/// These helpers keep the visibility flags matched to the objects, so Update's show checks stay
	/// accurate.
	/// </summary>
	void HideControlButtons()
	{
		LeftTurnButton.SetActiveRecursively(false);
		LeftTurnButton.hideFlags = HideFlags.HideInHierarchy;
		RightTurnButton.SetActiveRecursively(false);
		RightTurnButton.hideFlags = HideFlags.HideInHierarchy;
		isGameButtonsVisible = false;
	}
	
	void UnHideControlButtons()
	{
		LeftTurnButton.SetActiveRecursively(true);
		LeftTurnButton.hideFlags = HideFlags.None;
		RightTurnButton.SetActiveRecursively(true);
		RightTurnButton.hideFlags = HideFlags.None;
		isGameButtonsVisible = true;
	}
	
	void HideSlider()
	{
		SliderBar.SetActiveRecursively(false);
		SliderBar.hideFlags = HideFlags.HideInHierarchy;
		isSliderVisible = false;
	}
	
	void UnHideSlider()
	{
		SliderBar.SetActiveRecursively(true);
		SliderBar.hideFlags = HideFlags.None;
		isSliderVisible = true;
	}
	
	void HideCalibrateButton()
	{
		calibrateButton.SetActiveRecursively(false);
		calibrateButton.hideFlags = HideFlags.HideInHierarchy;
	}
}
