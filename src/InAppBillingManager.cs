/*
 * Starts Google Play purchases for the unlock products and polls the billing plugin each frame,
 * applying the unlock once a purchase succeeds. Each Buy method queues its product id in
 * waitingIds when InAppBilling.Buy accepts the request. Update then checks that queue against the
 * plugin's successful and failed id lists. Start must run first, because it creates the queue and
 * initializes the plugin.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manages In app billing on the android platform.
/// </summary>

public class InAppBillingManager : MonoBehaviour {
	
	//IDs from google play.
	private const string FullUnlockProductId = "full_game";
	private const string InfiniteUnlockProductId = "infinite_mode";
	private const string PuzzleUnlockProductId = "puzzle_levels_unlock";
	private const string StoryUnlockProductId = "cranky_cat_story_levels";
	
	public static string getFullUnlockId(){
		return FullUnlockProductId;
	}
	
	public static string getInfiniteUnlockId(){
		return InfiniteUnlockProductId;
	}
	
	public static string getPuzzleUnlockId(){
		return PuzzleUnlockProductId;
	}
	
	public static string getStoryUnlockId(){
		return StoryUnlockProductId;
	}
	
	
	//Whether a response was recieved.
	private bool mSuccess;
	
	//List of purchase item ids.
	private List<string> waitingIds;
	/// <summary>
	/// Cleared in Start and whenever Update sees a purchase succeed or fail; nothing here sets it
	/// true.
	/// </summary>
	public static bool isWaitingOnUnlock = false;
	
	#region Functions
	public bool AreWaitingForResponse(){
		return waitingIds.Count > 0;
	}
	
	public bool WasLastResponseSuccess(){
		return mSuccess;
	}
	
	// Use this for initialization
	void Start () {
		waitingIds = new List<string>();
		mSuccess = false;
		
		InAppBilling.Init();
		isWaitingOnUnlock = false;
	}
	
	public bool BuyFullUnlock(){
		// Only an accepted request is queued, so Update polls only for purchases the plugin has
		// started.
		if(InAppBilling.Buy(FullUnlockProductId)){
			waitingIds.Add(FullUnlockProductId);
			return true;
		}else{
			return true;
		}
	}
	
	public bool BuyInfiniteUnlock(){
		if(InAppBilling.Buy(InfiniteUnlockProductId)){
			waitingIds.Add(InfiniteUnlockProductId);
			return true;
		}else{
			return true;
		}
	}
	
	
	public bool BuyStoryUnlock(){
		if(InAppBilling.Buy(StoryUnlockProductId)){
			waitingIds.Add(StoryUnlockProductId);
			return true;
		}else{
			return true;
		}
	}
	
	
	public bool BuyPuzzleUnlock(){
		if(InAppBilling.Buy(PuzzleUnlockProductId)){
			waitingIds.Add(PuzzleUnlockProductId);
			return true;
		}else{
			return true;
		}
	}
	
	/// <summary>
	/// Update this instance. This method checks to see whether a products payment has been accepted
	/// when aan inapp purcheae has been initiated.
	/// Then the game will unlock the payed for game mode.
	/// </summary>
	void Update () {
		if(waitingIds.Count > 0){
			string[] successIds = InAppBilling.getSuccessfulIds();
			string[] failedIds = InAppBilling.getFailedIds();
			
			List<string> successList = new List<string>(successIds);
			List<string> failedList = new List<string>(failedIds);
			
			// Walks the queue backwards so that RemoveAt on a failed id does not skip the next
			// entry.
			for(int i = waitingIds.Count - 1; i >= 0; i--){
				if(successList.Contains(waitingIds[i])){
					mSuccess = true;
					
					// The full product unlocks all three modes, while each other product unlocks
					// only its own mode.
					if(waitingIds[i] == FullUnlockProductId){
						LevelUnlockHelper.UnlockPuzzleLevels();
						LevelUnlockHelper.UnlockStoryModeLevels();
						LevelUnlockHelper.UnlockInfiniteLevels();
					}
					
					if(waitingIds[i] == StoryUnlockProductId){
						LevelUnlockHelper.UnlockStoryModeLevels();
					}

					if(waitingIds[i] == PuzzleUnlockProductId){
						LevelUnlockHelper.UnlockPuzzleLevels();
					}

					if(waitingIds[i] == InfiniteUnlockProductId){
						LevelUnlockHelper.UnlockInfiniteLevels();
					}
					
					Debug.Log("HAD SUCCESSFUL PURCHASE");
					// A single success clears every queued id and ends the loop, so any other
					// pending purchases are no longer polled.
					waitingIds.Clear();
					isWaitingOnUnlock = false;
					break;
				}else{
					if(failedList.Contains(waitingIds[i])){
						Debug.Log("HAD FAILED PURCHASE");
						mSuccess = false;
						// A failure drops only that id and leaves any other pending purchases
						// queued.
						waitingIds.RemoveAt(i);
						isWaitingOnUnlock = false;
					}
				}
			}
		}
	}
	void OnDestroy(){
	}
	#endregion
}
