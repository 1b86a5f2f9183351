/*
 * Builds the level-select grid with one Bottle per unlocked level of the current pack, at most 24,
 * in rows of 12. Each bottle links back to this layout so that a click makes the others fly off
 * with a clang.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LayoutBottles : MonoBehaviour {
	public GameObject bottlePrefab;
	public Camera activeCamera;
	private List<GameObject> bottles;

	public AudioSource bottleClang;
	// Use this for initialization
	void Start () {
		bottles = new List<GameObject>();
		int lastPackUnlocked = LevelUnlockHelper.GetLastLevelUnlocked(LevelLoader.levelType, LevelLoader.levelPack);
		Debug.Log("Level Loader Type "+LevelLoader.levelType);
		Debug.Log("Last Level Unlocked "+lastPackUnlocked);
		// Shows levels 0 through the last unlocked one, so a stored value of 5 gives six bottles.
		for (int i = 0; i <= Mathf.Min(lastPackUnlocked, 23); i++) {
			GameObject bottle = (GameObject) Instantiate(bottlePrefab);
			((Bottle)bottle.GetComponent("Bottle")).SetLevelPack(LevelLoader.levelPack);
			((Bottle)bottle.GetComponent("Bottle")).SetLevelType(LevelLoader.levelType);
			// SetAsLastBottle has to precede SetLevelNumber so that the sprite and rank choices
			// see mIsLastBottle.
			if (i == lastPackUnlocked) {
				((Bottle)bottle.GetComponent("Bottle")).SetAsLastBottle();
			}
			((Bottle)bottle.GetComponent("Bottle")).SetLevelNumber(i);
			((Bottle)bottle.GetComponent("Bottle")).activeCamera = activeCamera;
			((Bottle)bottle.GetComponent("Bottle")).setBottleLayout(this);
			// Columns are 340 apart starting at x=-1850, and rows are 990 apart starting at z=880;
			// for example, i=13 sits at x=-1510, z=-110.
			bottle.transform.position = new Vector3((i % 12)*340 - 1850,50,880 - Mathf.Floor(i/12)*990);
			bottles.Add(bottle);
		}
	}
	
	public void MakeThemFly(GameObject bottleToStayStill) {
		for (int i = 0; i < bottles.Count; i++) {
			if (bottles[i] != bottleToStayStill) {
				((Bottle)bottles[i].GetComponent("Bottle")).StartFlying();
			}
		}
		bottleClang.Play();
		
	}
	
	// Update is called once per frame
	void Update () {	
	}
}
