/*
 * Stamps completed level packs and saves which packs have already been stamped, so the stamp
 * drop-in animation plays only once per pack. Start loads the three flag arrays from PlayerPrefs
 * into shared static fields. It then hides the stamps of packs that fail the IsLevelUnlocked check
 * with 24, picks a material for each visible stamp, and may call StartAnimateStamping for the
 * current pack. That method enlarges the stamp fourfold, plays the sound, saves the flag and
 * raises animating. Update then runs Animate each frame until the stamp shrinks back to the scale
 * recorded in Start.
 */
using UnityEngine;
using System;

public class CompletionStamps : MonoBehaviour {

	/// <summary>
	/// PlayerPrefs keys; each holds one mode's per-pack flags as digits joined by IDSplitter.
	/// </summary>
	private const string storyStampedKey = "StampStory";
	private const string storyGoldStampedKey = "GoldStampStory";
	private const string puzzleStampedKey = "StampPuzzle";
	private const Char IDSplitter = 'A';

	public GameObject[] PackStamps;

	public Material Complete;
	public Material FullyComplete;

	public AudioSource stampingSound;
	
	/// <summary>
	/// Resting scale, copied from the first stamp in Start and used as the shrink target for every
	/// stamp, so any animated stamp ends at PackStamps[0]'s scale.
	/// </summary>
	private float stampMinScaleX;
	private float stampMinScaleY;
	private float stampMinScaleZ;
	/// <summary>
	/// Shrink rate in scale units per second, multiplied by 1.2 each frame in Animate, so the stamp
	/// speeds up as it falls: at 100 with a 0.02 s frame the first step is 2 units and the next is
	/// 2.4.
	/// </summary>
	public float stampingSpeed = 100f;
	private bool animating = false;
	private int packStampAnimating;
	
	/// <summary>
	/// Shared per-pack flags indexed by pack number, where 1 means that pack's stamp has already
	/// animated.
	/// </summary>
	public static int[] stampedStory; 
	public static int[] stampedGoldStory; 
	public static int[] stampedPuzzle; 
	
	void  Start ()  {
		stampMinScaleX = PackStamps[0].transform.localScale.x;
		stampMinScaleY = PackStamps[0].transform.localScale.y;
		stampMinScaleZ = PackStamps[0].transform.localScale.z;
		#region Stamp Lookup
		stampedStory = GetStampedStoryPacks ();
		stampedGoldStory = GetStampedGoldStoryPacks();
		stampedPuzzle = GetStampedPuzzlePacks();
		#endregion

		#region Stamp Animations
		for(int i = 0; i < 6; i++){ //lock/unlock stamps
			if(!LevelUnlockHelper.IsLevelUnlocked(LevelLoader.levelType, i , 24)){ 
				PackStamps[i].SetActiveRecursively(false);
				PackStamps[i].hideFlags = HideFlags.HideInHierarchy;
			}else if(LevelLoader.levelType == LevelType.Campaign){
				if(LevelTimeHelper.getNumberOfStarsForPack(i) == 72){
					PackStamps[i].renderer.material.CopyPropertiesFromMaterial(FullyComplete);
				}else{
					PackStamps[i].renderer.material.CopyPropertiesFromMaterial(Complete);	
				}
			} else{
				PackStamps[i].renderer.material.CopyPropertiesFromMaterial(FullyComplete);
			}
		}
		if(LevelLoader.levelNumber == 23 && LevelUnlockHelper.IsLevelUnlocked(LevelLoader.levelType, LevelLoader.levelPack, 24))
			StartAnimateStamping(LevelLoader.levelPack);			

		// Calling this again for the same pack does nothing, because StartAnimateStamping has
		// already set that pack's flag to 1.
		if(LevelLoader.levelType == LevelType.Campaign)
			if(LevelUnlockHelper.IsLevelUnlocked(LevelType.Campaign, LevelLoader.levelPack, 24))
				StartAnimateStamping(LevelLoader.levelPack);
		#endregion
	}
	
	/// <summary>
	/// Animates pack only while its flag is 0, then sets the flag to 1 and saves it at once so the
	/// animation never replays. In Campaign mode a 72-star pack uses the gold flags and also sets
	/// the plain story flag, so the ordinary stamp will not play for it later.
	/// </summary>
	private void StartAnimateStamping(int pack){
		if(LevelLoader.levelType == LevelType.Campaign){
			if(LevelTimeHelper.getNumberOfStarsForPack(pack) == 72){
				if(stampedGoldStory[pack] == 0){
					packStampAnimating = pack;
					animating = true;
					// Scaling by 4 gives Animate a large stamp to shrink back down to the stored
					// resting scale.
					PackStamps[packStampAnimating].transform.localScale *= 4;
					stampingSound.Play();
					stampedGoldStory[pack] = 1;
					SetStampedGoldStoryPacks(stampedGoldStory);		
					if(stampedStory[pack] == 0){
						stampedStory[pack] = 1;
						SetStampedStoryPacks(stampedStory);	
					}
				}
			} else {
				if(stampedStory[pack] == 0){
					packStampAnimating = pack;
					animating = true;
					PackStamps[packStampAnimating].transform.localScale *= 4;
					stampingSound.Play();
					stampedStory[pack] = 1;
					SetStampedStoryPacks(stampedStory);	
				}
			}
		} else { // Puzzle Mode
			if(stampedPuzzle[pack] == 0){
				packStampAnimating = pack;
				animating = true;
				PackStamps[packStampAnimating].transform.localScale *= 4;
				stampingSound.Play();
				stampedPuzzle[pack] = 1;
				SetStampedPuzzlePacks(stampedPuzzle);		
			}
		}
	}
	
	private void Animate(){
		// MoveTowards never overshoots, so each axis stops exactly at its resting value.
		float stampX = Mathf.MoveTowards(PackStamps[packStampAnimating].transform.localScale.x, stampMinScaleX, Time.deltaTime * stampingSpeed);
		float stampY = Mathf.MoveTowards(PackStamps[packStampAnimating].transform.localScale.y, stampMinScaleY, Time.deltaTime * stampingSpeed);
		float stampZ = Mathf.MoveTowards(PackStamps[packStampAnimating].transform.localScale.z, stampMinScaleZ, Time.deltaTime * stampingSpeed);
		stampingSpeed *= 1.2f;
		PackStamps[packStampAnimating].transform.localScale = new Vector3(stampX, stampY, stampZ);
		// Only x is tested. Setting the scale exactly to the resting values and clearing animating
		// stops Update from calling Animate again.
		if(PackStamps[packStampAnimating].transform.localScale.x <= stampMinScaleX){
			PackStamps[packStampAnimating].transform.localScale = new Vector3(stampMinScaleX, stampMinScaleY, stampMinScaleZ);	
			animating = false;
		}
	}
	
	#region Story stamps
	/// <summary>
	/// Joins the flags with IDSplitter and no trailing separator, so {1,0,1} becomes "1A0A1". A
	/// missing key is seeded with the default first.
	/// </summary>
	private void SetStampedStoryPacks(int[] stampedFlags){
		if(!PlayerPrefs.HasKey(storyStampedKey)){
			PlayerPrefs.SetString(storyStampedKey, "0A0A0A0A0A0");
		}
		
		String stampedString = String.Empty;
		for(int i = 0; i < stampedFlags.Length; i++){
			if(i != stampedFlags.Length - 1){
				stampedString += stampedFlags[i].ToString() + IDSplitter;
			}else{
				stampedString += stampedFlags[i].ToString();
			}
		}
		PlayerPrefs.SetString(storyStampedKey, stampedString);
	}
	
	// Returns int[] of 0s and 1s. 0 = unstamped, 1 = stamped. [0] = Pack 1, [1] = Pack2, etc...
	private int[] GetStampedStoryPacks(){
		// A missing key is seeded with six zeros, so a fresh install yields an int[6] of 0s.
		if(!PlayerPrefs.HasKey(storyStampedKey)){
			PlayerPrefs.SetString(storyStampedKey, "0A0A0A0A0A0");
		}
			
		// Split returns one entry per segment, and int.Parse throws FormatException if a stored
		// segment is not a whole number.
		String[] storyStampedFlags = PlayerPrefs.GetString(storyStampedKey).Split(IDSplitter);
		foreach(String s in storyStampedFlags){
			Debug.Log("Story packs = " + s );
		}
		int[] numerically = new int[storyStampedFlags.Length];
		
		for(int i = 0; i < storyStampedFlags.Length; i++){
			numerically[i] = int.Parse(storyStampedFlags[i]);
		}
		return numerically;
	}
	
	/// <summary>
	/// Uses the same encoding as SetStampedStoryPacks, stored under the gold key.
	/// </summary>
	private void SetStampedGoldStoryPacks(int[] stampedFlags){
		if(!PlayerPrefs.HasKey(storyGoldStampedKey)){
			PlayerPrefs.SetString(storyGoldStampedKey, "0A0A0A0A0A0");
		}
		
		String stampedString = String.Empty;
		for(int i = 0; i < stampedFlags.Length; i++){
			if(i != stampedFlags.Length - 1){
				stampedString += stampedFlags[i].ToString() + IDSplitter;
			}else{
				stampedString += stampedFlags[i].ToString();
			}
		}
		PlayerPrefs.SetString(storyGoldStampedKey, stampedString);
	}
	
	// Returns int[] of 0s and 1s. 0 = unstamped, 1 = stamped. [0] = Pack 1, [1] = Pack2, etc...
	private int[] GetStampedGoldStoryPacks(){
		if(!PlayerPrefs.HasKey(storyGoldStampedKey)){
			PlayerPrefs.SetString(storyGoldStampedKey, "0A0A0A0A0A0");
		}
			
		String[] storyStampedFlags = PlayerPrefs.GetString(storyGoldStampedKey).Split(IDSplitter);
		
		int[] numerically = new int[storyStampedFlags.Length];
		
		for(int i = 0; i < storyStampedFlags.Length; i++){
			numerically[i] = int.Parse(storyStampedFlags[i]);
		}
		return numerically;
	}
	#endregion
	
	#region Puzzle Stamps
	/// <summary>
	/// Uses the same encoding, stored under the puzzle key; puzzle mode keeps a single flag per
	/// pack.
	/// </summary>
	private void SetStampedPuzzlePacks(int[] stampedFlags){
		if(!PlayerPrefs.HasKey(puzzleStampedKey)){
			PlayerPrefs.SetString(puzzleStampedKey, "0A0A0A0A0A0");
		}
		
		String stampedString = String.Empty;
		for(int i = 0; i < stampedFlags.Length; i++){
			if(i != stampedFlags.Length - 1){
				stampedString += stampedFlags[i].ToString() + IDSplitter;
			}else{
				stampedString += stampedFlags[i].ToString();
			}
		}
		PlayerPrefs.SetString(puzzleStampedKey, stampedString);
	}
	
	// Returns int[] of 0s and 1s. 0 = unstamped, 1 = stamped. [0] = Pack 1, [1] = Pack2, etc...
	private int[] GetStampedPuzzlePacks(){
		if(!PlayerPrefs.HasKey(puzzleStampedKey)){
			PlayerPrefs.SetString(puzzleStampedKey, "0A0A0A0A0A0");
		}
			
		String[] puzzleStampedFlags = PlayerPrefs.GetString(puzzleStampedKey).Split(IDSplitter);
		
		int[] numerically = new int[puzzleStampedFlags.Length];
		
		for(int i = 0; i < puzzleStampedFlags.Length; i++){
			numerically[i] = int.Parse(puzzleStampedFlags[i]);
		}
		return numerically;
	}
	#endregion	
	/// <summary>
	/// Runs the shrink only while StartAnimateStamping has raised animating; Animate clears it when
	/// done.
	/// </summary>
	void  Update (){
		if(animating)
			Animate();
	}

}
