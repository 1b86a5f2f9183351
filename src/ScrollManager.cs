/*
 * Drives a menu screen with two horizontally scrolling rows of buttons, one campaign and one
 * puzzle, each with next/previous arrows, plus a toggle for two special-mode buttons and several
 * link buttons. Start picks each row's side from LevelLoader's pack and type and places both rows
 * at the left position. Update reacts only on the frame a press begins, tests each button's hit
 * area, flips row sides or starts scene loads, and then eases every row toward its side's X each
 * frame. The hide/show helpers keep the arrows and special buttons in step with those side flags.
 */
using UnityEngine;


public class ScrollManager : MonoBehaviour {
	public GameObject CampaignButtons;
	public GameObject PuzzleButtons;
	public GameObject CampaignPrevious;
	public GameObject CampaignNext;
	public GameObject PuzzlePrevious;
	public GameObject PuzzleNext;
	public GameObject ExtremeButton;
	public GameObject CasualButton;
	public GameObject SpecialModeButton;
	public GameObject OpenFeintButton;
	public GameObject FacebookButton;
	public GameObject TwitterButton;
	public const float puzzleLeftX = 500f;
	public const float PuzzleRightX = -3600.6f;
	public const float campaignLeftX = 500f;
	public const float campaignRightX = -3600.6f;
	/// <summary>
	/// Counts down by frame time on every Update and is set to 0.1 s when a row starts to scroll.
	/// Between presses it can go below zero.
	/// </summary>
	float timeSinceScroll;
	public GameObject OptionButton;
	public GameObject TouchEffect;
	public Camera activeCamera;


	float mouseX;
	float mouseY;


	public bool isCampaignLeft;
	public bool isPuzzleLeft;
	public static bool isScrolling;

	/// <summary>
	/// Lets Update act only on the first frame of a press, so a held press does not fire a button
	/// on every frame.
	/// </summary>
	bool wasMouseDownLastFrame;

	public static bool isSpecialModesVisible;

	#region basic methods

	/// <summary>
	/// Each hide helper deactivates the object and its children and also hides it from the editor
	/// hierarchy. The show helpers undo both steps.
	/// </summary>
	void hideCampaignPrevious() {
		CampaignPrevious.SetActiveRecursively(false);
		CampaignPrevious.hideFlags = HideFlags.HideInHierarchy;
	}

	void hidePuzzlePrevious() {
		PuzzlePrevious.SetActiveRecursively(false);
		PuzzlePrevious.hideFlags = HideFlags.HideInHierarchy;
	}

	void hideCampaignNext() {
		CampaignNext.SetActiveRecursively(false);
		CampaignNext.hideFlags = HideFlags.HideInHierarchy;
	}

	void hidePuzzleNext() {
		PuzzleNext.SetActiveRecursively(false);
		PuzzleNext.hideFlags = HideFlags.HideInHierarchy;
	}


	void showCampaignNext() {
		CampaignNext.SetActiveRecursively(true);
		CampaignNext.hideFlags = HideFlags.None;
	}

	void showPuzzleNext() {
		PuzzleNext.SetActiveRecursively(true);
		PuzzleNext.hideFlags = HideFlags.None;
	}

	void showCampaignPrevious() {
		CampaignPrevious.SetActiveRecursively(true);
		CampaignPrevious.hideFlags = HideFlags.None;
	}

	void showPuzzlePrevious() {
		PuzzlePrevious.SetActiveRecursively(true);
		PuzzlePrevious.hideFlags = HideFlags.None;
	}

	void showSpecialGameModes() {
		ExtremeButton.SetActiveRecursively(true);
		ExtremeButton.hideFlags = HideFlags.None;
		
		CasualButton.SetActiveRecursively(true);
		CasualButton.hideFlags = HideFlags.None;

		isSpecialModesVisible = true;
	}

	void hideSpecialGameModes() {
		ExtremeButton.SetActiveRecursively(false);
		ExtremeButton.hideFlags = HideFlags.HideInHierarchy;
		
		CasualButton.SetActiveRecursively(false);
		CasualButton.hideFlags = HideFlags.HideInHierarchy;

		isSpecialModesVisible = false;
	}
	#endregion 

	// Use this for initialization
	void Start () {
		isLoadingAScreen = false;
		Debug.Log("Player's total stars: " + LevelTimeHelper.getPlayersTotalNumStars());

		// Seeded from the current input so that a press still held when the scene starts is not
		// taken as a new click.
		wasMouseDownLastFrame = Input.GetMouseButton(0) || Input.touchCount > 0;

		isSpecialModesVisible = false;
		hideSpecialGameModes();
		// A campaign pack above 2 starts the campaign row on its right side, so only Previous is
		// useful and Next is hidden. Otherwise the row starts on the left and Previous is hidden.
		// The puzzle row below follows the same rule.
		if (LevelLoader.levelType == LevelType.Campaign
		    && LevelLoader.levelPack > 2 ){
			hideCampaignNext();
			isCampaignLeft = false;
		}else
		{
			isCampaignLeft = true;
			hideCampaignPrevious();
			
		}
		
		if (LevelLoader.levelType == LevelType.Puzzle
		    && LevelLoader.levelPack > 2 )
		{
			isPuzzleLeft = false;
			hidePuzzleNext();
		}else
		{
			isPuzzleLeft = true;
			hidePuzzlePrevious();
		}

		// Both rows start at the left X whatever side was chosen, so a row set to the right slides
		// there through the easing in Update.
		CampaignButtons.transform.position = new Vector3(ScrollManager.campaignLeftX,
		                                                 CampaignButtons.transform.position.y,
		                                                 CampaignButtons.transform.position.z);

		PuzzleButtons.transform.position = new Vector3(ScrollManager.puzzleLeftX,
		                                               PuzzleButtons.transform.position.y,
		                                               PuzzleButtons.transform.position.z);

		OpenFeintAndroidHelper helper = OpenFeintAndroidHelper.getInstance ();
		helper.initializeOpenFeint ();

	}

	/// <summary>
	/// Uses a 320×200 hit area, or 320×900 for the tall arrow buttons. Any hit spawns a TouchEffect
	/// copy at the button's position, even when the caller then ignores the click.
	/// </summary>
	bool checkButton(GameObject button, MouseData data, bool isLongButton) {
		float buttonWidth = 320f;
		float buttonHeight = 200f;
		if (isLongButton) {
			buttonHeight = 900f;
		}
		if (MouseHelper.IsMouseOverGameObject (activeCamera, data.mouseX, data.mouseY, button, buttonWidth, buttonHeight)) {
			
			GameObject newTouchEffect = (GameObject) Instantiate (TouchEffect);
			newTouchEffect.transform.position = button.transform.position;
			
			return true;
		} else {
			return false;
		}
		
	}

	/// <summary>
	/// Set once a scene load has started, so later clicks cannot start a second load.
	/// </summary>
	bool isLoadingAScreen;

	void Update () {
		timeSinceScroll -= Time.deltaTime;

		MouseData data = MouseHelper.GetMouseInput ();
		
		if (data.mouseDown && !wasMouseDownLastFrame) {
			
			// Casual is tested before Extreme. If Casual starts a load, the flag makes the Extreme
			// test fail in the same frame.
			if (checkButton (CasualButton, data, false) && !isLoadingAScreen){
				Debug.Log("Special CLicked: " + isSpecialModesVisible);
				LevelLoader.levelType = LevelType.Casual;
				
				Application.LoadLevelAsync ("MainGameplayScene");
				
				isLoadingAScreen = true;
			}
			
			if (checkButton (ExtremeButton, data, false) && !isLoadingAScreen){
				LevelLoader.levelType = LevelType.Extreme;
				
				Application.LoadLevelAsync ("MainGameplayScene");
				
				isLoadingAScreen = true;
			}
			
			if (checkButton (SpecialModeButton, data, false)){
		

				if (!isSpecialModesVisible){
					showSpecialGameModes();
				}else
				{
					hideSpecialGameModes();
				}
			}
			
			// While the special-mode buttons are shown, the row arrows ignore clicks. Each row
			// reacts only to the arrow that matches its current side.
			if (!isSpecialModesVisible){
				if (isCampaignLeft && checkButton(CampaignNext, data, true)) {
					hideCampaignNext();
					showCampaignPrevious();
					
					isCampaignLeft = false;
					timeSinceScroll = .1f;
					isScrolling = true;
				}
				else if (!isCampaignLeft && checkButton(CampaignPrevious, data, true)){
					showCampaignNext();
					hideCampaignPrevious();
					isCampaignLeft = true;
					timeSinceScroll = .1f;
					isScrolling = true;
				}
				
				if (isPuzzleLeft && checkButton(PuzzleNext, data, true)) {
					hidePuzzleNext();
					showPuzzlePrevious();
					
					isPuzzleLeft = false;
					timeSinceScroll = .1f;
					isScrolling = true;
				}
				else if (!isPuzzleLeft && checkButton(PuzzlePrevious, data, true)){
					showPuzzleNext();
					hidePuzzlePrevious();
					isPuzzleLeft = true;
					timeSinceScroll = .1f;
					isScrolling = true;
				}
				
			}
			
			// Checked only on press frames. Right after a scroll it holds 0.1, so the flag stays
			// true. On a later press more than 0.1 s on, it turns false and the counter is reset
			// to 0.
			if (timeSinceScroll > 0) {
				isScrolling = true;
			} else {
				isScrolling = false;
				timeSinceScroll = 0;
			}
			
			if (checkButton (OpenFeintButton, data, false)) {
				OpenFeintAndroidHelper.getInstance().openDashBoard();

			}
			
			if (checkButton (TwitterButton, data, false)) {
				Application.OpenURL("http://www.twitter.com");

			}
			
			if (checkButton (FacebookButton, data, false)) {
				Application.OpenURL("http://www.facebook.com");
			}

			// The origin string is stored as the asynchronous load starts. The load flag blocks
			// repeat loads.
			if (checkButton(OptionButton, data, false) && !isLoadingAScreen){
                    Application.LoadLevelAsync("OptionsScreen");
					OptionsScreen.whereDidPlayerComeFrom = "PackSelection";
                    isLoadingAScreen = true;
			}
		}
		
		if (data.mouseDown) {
			wasMouseDownLastFrame = true;
		} else {
			wasMouseDownLastFrame = false;
		}
		
		// Each frame moves a row one fifth of the way to its target. From x = 500 toward −3600.6,
		// the next x is (−3600.6 + 2000)/5 = −320.12, so the remaining gap falls from 4100.6 to
		// 3280.48 and shrinks by a factor of 0.8 per frame without ever quite reaching zero.
		if (isCampaignLeft) {
			CampaignButtons.transform.position = new Vector3((campaignLeftX + CampaignButtons.transform.position.x * 4) / 5,
			                                                 CampaignButtons.transform.position.y, CampaignButtons.transform.position.z);
		} else {
			CampaignButtons.transform.position = new Vector3((campaignRightX + CampaignButtons.transform.position.x * 4) / 5,
			                                                 CampaignButtons.transform.position.y, CampaignButtons.transform.position.z);
		}
		if (isPuzzleLeft) {
			PuzzleButtons.transform.position = new Vector3((puzzleLeftX + PuzzleButtons.transform.position.x * 4) / 5,
			                                               PuzzleButtons.transform.position.y, PuzzleButtons.transform.position.z);
		} else {
			PuzzleButtons.transform.position = new Vector3((PuzzleRightX + PuzzleButtons.transform.position.x * 4) / 5,
			                                               PuzzleButtons.transform.position.y, PuzzleButtons.transform.position.z);
		}
	}
}
