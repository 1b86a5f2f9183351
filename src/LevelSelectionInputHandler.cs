using UnityEngine;

public class LevelSelectionInputHandler : MonoBehaviour {
	public GameObject backButton;
	public Camera activeCamera;
	
	// for doing touch events, if wasMouseDownLastFrame we know this is a new touch, if was down last frame we know its a hold
	private bool wasMouseDownLastFrame;
	public GameObject optionsButton;
	
	public TextMesh starsText;
	
	public AudioSource GoBackSound;
	public AudioSource GoForwardSound;
	private bool isLoadingLevel;
	// Use this for initialization
	void Start () {
		// Treats a press held over from the previous screen as old, so it cannot hit a button
		// here.
		wasMouseDownLastFrame = Input.GetMouseButton(0) || Input.touchCount > 0;
		if (LevelLoader.levelType == LevelType.Campaign) {
		// 72 is 24 levels times three stars, matching the 24 bottles LayoutBottles shows.
		starsText.text = LevelTimeHelper.getNumberOfStarsForPack(LevelLoader.levelPack)+ "/72 Stars";
		} else {
			if (LevelLoader.levelType == LevelType.Puzzle) {
				starsText.text = "Puzzle Pack "+(LevelLoader.levelPack + 1);
			}
			starsText.hideFlags = HideFlags.HideInHierarchy;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (isLoadingLevel) {
			return;
		}
	MouseData mouse = MouseHelper.GetMouseInput();	
	if (mouse.mouseDown && !wasMouseDownLastFrame)  {
		// The button's x and z are the center of a world-space box on the y = 0 plane, 500 to each
		// side, 700 below and 160 above. Its corners are projected to screen space, and the test
		// assumes larger x and z map to larger screen x and y.
		Vector3 colliderPosition = backButton.transform.position;
		float lowerLeftCornerX = colliderPosition.x;
		float lowerLeftCornerY = colliderPosition.z;
		
		// Work out the bounding box around the back button, these are mouse coordinates for a given touch
		float leftXCoordinate = lowerLeftCornerX - 500;
		float rightXCoordinate = lowerLeftCornerX + 500;
		float lowerYCoordinate = lowerLeftCornerY - 700;
		float upperYCoordinate = lowerLeftCornerY + 160;
		
		Vector2 lowerLeft = (Vector2)activeCamera.WorldToScreenPoint(new Vector3(leftXCoordinate,0,lowerYCoordinate));
		Vector2 upperRight = (Vector2)activeCamera.WorldToScreenPoint(new Vector3(rightXCoordinate, 0, upperYCoordinate));
		if (mouse.mouseX > lowerLeft.x && mouse.mouseX < upperRight.x && mouse.mouseY > lowerLeft.y && mouse.mouseY < upperRight.y) {
			Application.LoadLevelAsync("PackSelectScreen");
				isLoadingLevel = true;
			Loading.isLoading = true;
			GoBackSound.Play();
			}
		if (MouseHelper.IsMouseOverGameObject(activeCamera, mouse.mouseX, mouse.mouseY, optionsButton,800,800)) {
			// Tells the options screen which scene to return to.
			OptionsScreen.whereDidPlayerComeFrom = "LevelSelection";
			Application.LoadLevelAsync("OptionsScreen");
			GoForwardSound.Play();
			isLoadingLevel = true;
			Loading.isLoading = true;
		}
	}
	if (mouse.mouseDown) {
		wasMouseDownLastFrame = true;
	} else {
		wasMouseDownLastFrame = false;
	}
	}
}
