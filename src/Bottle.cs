/*
 * Drives one level-select bottle. The level number picks its bottle and label sprite regions, and
 * stars decide which rank markers show. On a fresh click it records the chosen level in
 * LevelLoader and asks LayoutBottles to send every other bottle flying. Setup depends on call
 * order: SetAsLastBottle and SetLevelType must both run before SetLevelNumber, because
 * SetLevelNumber reads their fields. Each frame Update checks for a new press on the bottle and
 * animates flight once StartFlying has been called. For the clicked bottle only, it also starts an
 * asynchronous scene load just after the click.
 */
using UnityEngine;
using System;

public class Bottle : MonoBehaviour {
	public Camera activeCamera;
	public GameObject bottle;
	public GameObject rank1;
	public GameObject rank2;
	public GameObject rank3;
	public TextMesh levelNumberText;
	public GameObject label;
	private LevelType mLevelType;
	private int mPackNum;
	private int mLevelNum;
	private bool isFlying;
	/// <summary>
	/// Time.timeSinceLevelLoad at the click or at StartFlying; both the flight delay and the load
	/// delay in Update are measured from it.
	/// </summary>
	private float flyStart;
	private LayoutBottles bottleLayout;
	private float rotateAmount;
	private float flySpeed;
	
	private float lowerLeftUVX;
	private float lowerLeftUVY;
	private float upperRightUVX;
	private float upperRightUVY;
	
	private float labelLowerLeftUVX;
	private float labelLowerLeftUVY;
	private float labelUpperRightUVX;
	private float labelUpperRightUVY;
	private bool mIsLastBottle = false;
	
	private float ySpeed;
	
	private bool loadedLevel;
	
	/// <summary>
	/// A click counts only on the frame the press begins, so holding the button does not retrigger
	/// it.
	/// </summary>
	private bool wasMouseDownLastFrame;
	
	private float flyDelay;
	
	/// <summary>
	/// shouldLoadLevel is set only on the clicked bottle; once isLoadingLevel is set, Update
	/// returns at once on every later frame.
	/// </summary>
	private bool shouldLoadLevel;
	private bool isLoadingLevel;
	
	public void setBottleLayout(LayoutBottles layout) {
		bottleLayout = layout;
	}
	
	void Start () {
	loadedLevel = false;
	shouldLoadLevel = false;
	// Ranges: ySpeed in [-20,0], flyDelay in [0,0.1] s, rotateAmount in [-100,150] degrees per
	// second, flySpeed in [4000,6000].
	ySpeed = UnityEngine.Random.value * - 20;
	flyDelay = UnityEngine.Random.value * 0.1f;
	rotateAmount = UnityEngine.Random.value * 250 - 100;
	flySpeed = UnityEngine.Random.value * 2000 + 4000;
	isFlying = false;
	// Starting from the current press state stops a press held over from the previous screen from
	// counting as a click.
	wasMouseDownLastFrame = Input.GetMouseButton(0) || Input.touchCount > 0;
	}
	
	public void SetAsLastBottle() {
		mIsLastBottle = true;
		hideAllRanks();
	}
	
	// Update is called once per frame
	void Update () {
		if (isLoadingLevel) {
			return;
		}
	MouseData mouse = MouseHelper.GetMouseInput();	
	if (mouse.mouseDown && !wasMouseDownLastFrame && MouseHelper.IsMouseOverGameObject(activeCamera, mouse.mouseX, mouse.mouseY, bottle, 300, 700))  {
		bottleClicked();
	}
	if (mouse.mouseDown) {
		wasMouseDownLastFrame = true;
	} else {
		wasMouseDownLastFrame = false;
	}
		// ySpeed gains 50 per second, so a start of -10 reaches zero after 0.2 s and the local y
		// step turns from negative to positive, while z advances about flySpeed units per second.
		if (isFlying && (Time.timeSinceLevelLoad) > flyStart +flyDelay) {
			ySpeed += Time.deltaTime * 50;
			transform.Translate(new Vector3(0,Time.deltaTime*(flySpeed/10)*ySpeed,Time.deltaTime*flySpeed));
			transform.Rotate(new Vector3(0,0,Time.deltaTime*rotateAmount));
		
		}
		// The load waits until 0.01 s after the click, and loadedLevel keeps this branch to a
		// single run.
		if (shouldLoadLevel && !loadedLevel && ((Time.timeSinceLevelLoad) > flyStart + 0.01f)) {
			loadedLevel = true;
			// The first level of pack 0 in Campaign or Puzzle mode goes through ComicScene with
			// the comic chosen here; any other level opens MainGameplayScene directly.
			if (LevelLoader.levelType == LevelType.Campaign  && LevelLoader.levelPack == 0  && LevelLoader.levelNumber == 0) {
				ComicControls.SetComicToPlay(ComicControls.comicType.Train, false);
				Application.LoadLevelAsync("ComicScene");
			}
			else if (LevelLoader.levelType == LevelType.Puzzle  && LevelLoader.levelPack == 0  && LevelLoader.levelNumber == 0) {
				ComicControls.SetComicToPlay(ComicControls.comicType.PuzzleComic, false);
				Application.LoadLevelAsync("ComicScene");
			} else {
				Application.LoadLevelAsync("MainGameplayScene");
			}
			isLoadingLevel = true;
			Loading.isLoading = true;
		}
	}
	
	public void SetLevelType(LevelType type) {
		mLevelType = type;
	}
	/// <summary>
	/// hideRanks here runs with whatever mLevelType holds at that moment; SetLevelNumber recomputes
	/// the ranks afterwards.
	/// </summary>
	public void SetLevelPack(int packNum) {
		mPackNum = packNum;
		hideRanks();
	}
	
	public void SetLevelNumber(int levelNum) {
		// The shown number is one-based, while mLevelNum stays zero-based.
		levelNumberText.text = (levelNum + 1).ToString();
		mLevelNum = levelNum;
		getUVsForBottleNum();
		setUVs();
		hideRanks();
	}
	
	private void showRanks() {
		rank1.hideFlags = 0;
		rank1.SetActiveRecursively(true);
		rank2.hideFlags = 0;
		rank2.SetActiveRecursively(true);
		rank3.hideFlags = 0;
		rank3.SetActiveRecursively(true);
	}
	
	private void hideRank3() {
		rank3.hideFlags = HideFlags.HideInHierarchy;
		rank3.SetActiveRecursively(false);
	}
	private void hideRank2() {
		rank2.hideFlags = HideFlags.HideInHierarchy;
		rank2.SetActiveRecursively(false);
	}
	private void hideRank1() {
		rank1.hideFlags = HideFlags.HideInHierarchy;
		rank1.SetActiveRecursively(false);
	}
	private void hideAllRanks() {
		hideRank1();
		hideRank2();
		hideRank3();
	}
	
	/// <summary>
	/// All three ranks are made visible first, then hidden by rating. The last bottle and
	/// non-Campaign bottles show none. A Campaign rating of 2 hides only rank3, and any rating
	/// below 2 leaves only rank1.
	/// </summary>
	private void hideRanks() {
		showRanks();
		if (mIsLastBottle) {
			hideAllRanks();
			return;
		}
		if (mLevelType == LevelType.Campaign) {
			int starRating = LevelTimeHelper.getStarRatingForCampaignLevel(mPackNum, mLevelNum);
			if (starRating < 3) {
				hideRank3();
			}
			if (starRating < 2) {
				hideRank2();
			}
		} else {
			hideAllRanks();
		}
	}

	/// <summary>
	/// Reseeds the shared UnityEngine.Random generator and discards mLevelNum values, so a given
	/// level number always draws the same value and so the same sprite. Later draws from
	/// UnityEngine.Random continue from this reseeded sequence.
	/// </summary>
	public void getUVsForBottleNum() {
		lowerLeftUVX = 0.3359375f;
		lowerLeftUVY = 0.7412109f;
		upperRightUVX = 0.4335938f;
		upperRightUVY = 1.0f;
		int seed = mLevelNum;
		UnityEngine.Random.seed = 420;
		for (int i = 0; i < seed; i++) {
			float skipped = UnityEngine.Random.value;
		}
		float r = UnityEngine.Random.value;

		// r*7 floored gives 0..6; for example r=0.5 gives 3. Random.value can return 1.0, which
		// gives 7, matches no case and keeps the defaults above.
		int modValue = Mathf.FloorToInt(r*7);
			switch (modValue) {
				case 0:
					if (mIsLastBottle) {
					
						lowerLeftUVX = 0.3359375f;
						lowerLeftUVY = 0.7412109f;
						upperRightUVX = 0.4335938f;
						upperRightUVY = 1.0f;
					} else {
						lowerLeftUVX = 0.0976563f;
						lowerLeftUVY = 0.4824219f;
						upperRightUVX = 0.1953125f;
						upperRightUVY = 0.7412109f;
					}
					break;
				case 1:
					if (mIsLastBottle) {
					
						lowerLeftUVX = 0.4335938f;
						lowerLeftUVY = 0.7412109f;
						upperRightUVX = 0.5312500f;
						upperRightUVY = 1.0f;
					} else {
						lowerLeftUVX = 0.1953125f;
						lowerLeftUVY = 0.4824219f;
						upperRightUVX = 0.2929688f;
						upperRightUVY = 0.7412109f;
					}
					break;
				case 2:
					if (mIsLastBottle) {
						lowerLeftUVX = 0.5312500f;
						lowerLeftUVY = 0.7412109f;
						upperRightUVX = 0.6289063f;
						upperRightUVY = 1.0f;
					} else {
						lowerLeftUVX = 0.2929688f;
						lowerLeftUVY = 0.4824219f;
						upperRightUVX = 0.3906250f;
						upperRightUVY = 0.7412109f;
					}
					break;
				case 3:
					if (mIsLastBottle) {
						lowerLeftUVX = 0.6289063f;
						lowerLeftUVY = 0.7431641f;
						upperRightUVX = 0.7265625f;
						upperRightUVY = 1.0f;
					} else {
						lowerLeftUVX = 0.3906250f;
						lowerLeftUVY = 0.4843750f;
						upperRightUVX = 0.4882813f;
						upperRightUVY = 0.7412109f;
					}
					break;
				case 4:
					if (mIsLastBottle) {
						lowerLeftUVX = 0.7265625f;
						lowerLeftUVY = 0.7412109f;
						upperRightUVX = 0.8242188f;
						upperRightUVY = 1.0f;
					} else {
						lowerLeftUVX = 0.4882813f;
						lowerLeftUVY = 0.4824219f;
						upperRightUVX = 0.5859375f;
						upperRightUVY = 0.7412109f;
					}
					break;
				case 5:
					if (mIsLastBottle) {
						lowerLeftUVX = 0.8242188f;
						lowerLeftUVY = 0.7431641f;
						upperRightUVX = 0.9218750f;
						upperRightUVY = 1.0f;
					} else {
						lowerLeftUVX = 0.5859375f;
						lowerLeftUVY = 0.4843750f;
						upperRightUVX = 0.6835938f;
						upperRightUVY = 0.7412109f;
					}
					break;
				case 6:
					if (mIsLastBottle) {
						lowerLeftUVX = 0.0000000f;
						lowerLeftUVY = 0.5058594f;
						upperRightUVX = 0.0976563f;
						upperRightUVY = 0.7412109f;
					} else {
						lowerLeftUVX = 0.6835938f;
						lowerLeftUVY = 0.5058594f;
						upperRightUVX = 0.781250f;
						upperRightUVY = 0.74121090f;
					}
					break;
			}
			
		// A second fixed seed gives the label its own sequence; level 5 takes the sixth value
		// after seeding with 69.
		int secondSeed = 69;
		UnityEngine.Random.seed = secondSeed;
		for (int i = 0; i < mLevelNum; i++) {
			float skipped = UnityEngine.Random.value;
		}
		float second = UnityEngine.Random.value;
		// 0..3 selects a label region; an r of 1.0 gives 4, which matches no case and leaves the
		// label fields unchanged.
		int labelRand = Mathf.FloorToInt(second*4);
		switch (labelRand) {
			case 0:
				labelLowerLeftUVX = 0.0f;
				labelLowerLeftUVY = 0.8916016f;
				labelUpperRightUVX = 0.0800781f;
				labelUpperRightUVY = 1.0f;
				break;
			case 1:
				labelLowerLeftUVX = 0.0800781f;
				labelLowerLeftUVY = 0.8662109f;
				labelUpperRightUVX = 0.1660156f;
				labelUpperRightUVY = 1.0f;
				break;
			case 2:
				labelLowerLeftUVX = 0.1660156f;
				labelLowerLeftUVY = 0.8896484f;
				labelUpperRightUVX = 0.2519531f;
				labelUpperRightUVY = 1.0f;
				break;
			case 3:
				labelLowerLeftUVX = 0.2519531f;
				labelLowerLeftUVY = 0.8779297f;
				labelUpperRightUVX = 0.3359375f;
				labelUpperRightUVY = 1.0f;
				break;
		}
		// Translate is relative, so each call moves the label a further 80 units down for bottle
		// styles 0, 2 and 3.
		if (modValue == 3 || modValue == 2 || modValue == 0) {
			label.transform.Translate(new Vector3(0,-80,0));
		}
	}
	
	public void setUVs() {
		// MeshFilter.mesh returns this object's own mesh instance, so changing these UVs affects
		// only this bottle.
		Mesh mesh = ((MeshFilter) bottle.GetComponent(typeof(MeshFilter))).mesh;
		// The corners run lower-left, upper-left, upper-right, lower-right, and the uv array
		// length must match the mesh's vertex count.
		Vector2[] uvs = new Vector2[4];
		
		uvs[0] = new Vector2(lowerLeftUVX,lowerLeftUVY);
		uvs[1] = new Vector2(lowerLeftUVX,upperRightUVY);
		uvs[2] = new Vector2(upperRightUVX,upperRightUVY);
		uvs[3] = new Vector2(upperRightUVX,lowerLeftUVY);
		mesh.uv = uvs;
		
		Mesh labelMesh = ((MeshFilter) label.GetComponent(typeof(MeshFilter))).mesh;
		Vector2[] labelUVs = new Vector2[4];
		labelUVs[0] = new Vector2(labelLowerLeftUVX, labelLowerLeftUVY);
		labelUVs[1] = new Vector2(labelLowerLeftUVX, labelUpperRightUVY);
		labelUVs[2] = new Vector2(labelUpperRightUVX, labelUpperRightUVY);
		labelUVs[3] = new Vector2(labelUpperRightUVX, labelLowerLeftUVY);
		labelMesh.uv = labelUVs;
	}
	
	/// <summary>
	/// Publishes the choice through LevelLoader's static fields, which Update then reads for the
	/// comic check. MakeThemFly skips this bottle, so it keeps isFlying false and stays in place.
	/// </summary>
	private void bottleClicked() {
		LevelLoader.levelType = mLevelType;
		LevelLoader.levelPack = mPackNum;
		LevelLoader.levelNumber = mLevelNum;
		flyStart = Time.timeSinceLevelLoad;
		shouldLoadLevel = true;
		bottleLayout.MakeThemFly(gameObject);
	}
	
	/// <summary>
	/// Called by LayoutBottles on every bottle except the clicked one; movement begins flyDelay
	/// seconds after this time.
	/// </summary>
	public void StartFlying() {
		isFlying = true;
		flyStart = Time.timeSinceLevelLoad;
	}
}
