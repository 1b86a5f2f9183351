using UnityEngine;

/// <summary>
/// The level pack which determines the levels that the drawer will run.
/// </summary>
public class LevelPackDrawer : MonoBehaviour {
	
	//The camera.
	public Camera activeCamera;
	
	//the drawer UVs.
	private float lowerLeftUVX = 0f;
	private float lowerLeftUVY = 0f;
	private float upperRightUVX = 1f;
	private float upperRightUVY = 1f;
	
	//whether the drawer has been locked.
	public bool isLocked = false;

	//the game mode of this drawer.
	public static GameModes gameMode = GameModes.Story;
	public LevelType levelType;

	public GameObject drawer;

	//The level pack.
	public int packNum;

	//Whether to ignore clicks on the user.
	public bool ignoreClicks = false;

	//whether the mouse was down before.
	private bool wasMouseDownLastFrame = false;

	//whether the level was loading.
	private bool isLoadingLevel = false;
	
	/// <summary>
	/// The audio sources for the drawer sounds. when an drawer is closed, a random sound
	/// will be played from the audio sources list.
	/// </summary>
	public AudioSource[] DrawerSounds;
	
	/// <summary>
	/// Start this instance. Sets the levelType. Could be either Puzzle or normal.
	/// </summary>
	void Start () {
		if (gameMode == GameModes.Story) {
			levelType = LevelType.Campaign;
		} else if (gameMode == GameModes.Puzzle) {
			levelType = LevelType.Puzzle;
		}
		
		setUpUVsBasedOnLockedStatus();
		// Input already held when the scene loads counts as down, so a press carried over from the
		// last scene does not open a drawer.
		wasMouseDownLastFrame = Input.GetMouseButton(0) || Input.touchCount > 0;
	}
	
	/// <summary>
	/// Plays a random drawer sounds when the draweris closed.
	/// </summary>
	private void PlayRandomDrawerSound(){
		// DrawerSounds needs at least one entry.
		DrawerSounds[Random.Range(0, DrawerSounds.Length)].Play();
	}
	
	/// <summary>
	/// Sets up the UVs based on locked status.
	/// The UV offsets are changed to that of the documents in the drawer.
	/// </summary>
	public void setUpUVsBasedOnLockedStatus(){
		if(isLocked){
			// Both UV rectangles pick a region of a shared texture, and locked and unlocked differ
			// only in their x range.
			lowerLeftUVX = 0.1655273f;
			lowerLeftUVY = 0.7753906f;
			upperRightUVX = 0.3310547f;
			upperRightUVY = 1f;
		}else{
			lowerLeftUVX = 0f;
			lowerLeftUVY = 0.7753906f;
			upperRightUVX = 0.1655273f;
			upperRightUVY = 1f;
		}
		
		setUVs();
	}
	
	/// <summary>
	/// Sets the UVs.
	/// </summary>
	private void setUVs(){
		Mesh mesh = ((MeshFilter)gameObject.GetComponent(typeof(MeshFilter))).mesh;
		// The corner order (lower-left, upper-left, upper-right, lower-right) must match the
		// mesh's vertex order.
		Vector2[] newUVs = new Vector2[] {
			new Vector2(lowerLeftUVX, lowerLeftUVY),
			new Vector2(lowerLeftUVX, upperRightUVY),
			new Vector2(upperRightUVX, upperRightUVY),
			new Vector2(upperRightUVX, lowerLeftUVY)
		};
		mesh.uv = newUVs;
	}

	/// <summary>
	/// Checks for a click on the drawer.
	/// </summary>
	void Update(){
		
		if(isLoadingLevel){
			return;
		}
		
		if(!ignoreClicks){
			MouseData mousePosition = MouseHelper.GetMouseInput();
			// A click fires only on the frame the press begins, inside a 900 by 900 world-unit box
			// around the drawer.
			if(mousePosition.mouseDown && !wasMouseDownLastFrame && 
				MouseHelper.IsMouseOverGameObject(activeCamera, mousePosition.mouseX, mousePosition.mouseY, drawer, 900, 900)){
				drawerClicked();
			}

			if(mousePosition.mouseDown){
				wasMouseDownLastFrame = true;
			}else{
				wasMouseDownLastFrame = false;
			}
		}
	}

	/// <summary>
	/// Method called when the drawer is clicked.
	/// </summary>
	private void drawerClicked(){
		if(!isLocked){
			LevelLoader.levelType = levelType;
			LevelLoader.levelPack = packNum;
			Application.LoadLevelAsync("LevelSelectionScene");
		}else{
			Application.LoadLevelAsync("UpsellScreen");	
		}
		PlayRandomDrawerSound();
		// Blocks further clicks while the async scene load runs.
		isLoadingLevel = true;
		Loading.isLoading = true;
	}
}
