/*
 * Runs one gameplay scene: it builds the ball pool and the main ball group, then each frame spawns
 * incoming groups on a timer chosen by the level type, updates every group, resolves collisions,
 * prunes dead groups and checks for a win or loss. Incoming groups start far off to the left or
 * right and accelerate toward the main group; on contact they merge into it, and matching colours
 * pop for score. The static currentState gates the frame loop: only Gameplay and Splash run the
 * simulation, while Win and Lose trigger the end handlers after a 0.75 second delay. The static
 * score, ballPool and numOfBallDestroyedAtOnce are shared beyond this instance, and Start must run
 * before any spawn because GetNewBall reads the pool it creates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BallManager : MonoBehaviour {
	
	// **** PUBLICS ****
	public GameObject ballPrefab;
	public GameObject bombExplosionPrefab;
	public GameObject chainPopPrefab;
	public GameObject popAnimPrefab;

	public TextMesh numSecondsText;
    
	public TextMesh starRatingText;
	public TextMesh yourBestText;
	public TextMesh scoreText;
	public GameObject scoreTextUnderLay;
	
    public GameplaySoundManager soundManager;

    public CatPopup popup;
	
	public int numGroups;
	/// <summary>
	/// Created in Start and shared statically; every ball this class spawns comes from GetNewBall,
	/// which reads this pool.
	/// </summary>
	public static ObjectPool ballPool;
	
	public PauseMenu pauseMenu;
	
	public Camera activeCamera;
	
	
	// **** PRIVATES/PROTECTED ****
	
	private const int NUM_BALLS_TO_PRE_SEED = 200;
	/// <summary>
	/// Applies when the furthest ball of the main group is farther than this from its centre: a
	/// loss in most modes, a full rebuild in Casual.
	/// </summary>
	private const float DISTANCE_FROM_CENTER_RESULTING_IN_LOSS = 1550.0f;
	
	
	private bool mIsPaused = false;
	private float mTimePassed = 0;
	/// <summary>
	/// A one-shot override consumed by the next SpawnNewRandomBall that gets past its early
	/// returns, which then resets it to BallType.None.
	/// </summary>
	private BallType mFirstBallToSpawn;
	
	//all ball groups, including the main one at the center
	private List<BallGroup> mBallGroups;
	private BallGroup mMainBallGroup;
    
    /// <summary>
    /// Starts at 2 in Start and is divided by 1.005 after every timed spawn, down to a floor of 0.4
    /// (Extreme, Cluster) or 0.35 (Matching).
    /// </summary>
    private float mSpawnRate; //seconds
    
    /// <summary>
    /// Public, but Start overwrites it with (-20,45); incoming groups use it as the centre they
    /// rotate around.
    /// </summary>
    public Vector2 mMainGroupPos;
    // Ball will spawn every x seconds
    private float lastTime = 0;

    /// <summary>
    /// The colour of the last ball spawned by SpawnNewRandomBall, kept so the next spawn can reroll
    /// once instead of repeating it.
    /// </summary>
    private BallType previousColourToSpawn;
    /// <summary>
    /// Reset to zero at the start of each CheckCollisions pass and multiplied into the pop score;
    /// nothing in this class increments it.
    /// </summary>
    public static int numOfBallDestroyedAtOnce;
    public static int score=0;
    /// <summary>
    /// The Time.time at which Win or Lose was set; Update waits 0.75 seconds past it before running
    /// the end handler.
    /// </summary>
    private float timeFinished;
    private float timeToSwitch;
    /// <summary>
    /// Lets the first Update re-apply mMainGroupPos to the main group once, after Start has run.
    /// </summary>
    private bool done = false;
    
	// **** IMPLEMENTATION ****
	
	
	//game state
	public static GameplaySceneState currentState = 0;
	
	/// <summary>
	/// Returns to Gameplay so Update resumes the simulation; the score is shown again in every mode
	/// except Casual.
	/// </summary>
	public void UnPause()
	{
		Debug.Log("UNPAUSE");
		mIsPaused = false;
		currentState = GameplaySceneState.Gameplay;
		Debug.Log ("(BallManager)The Current Gameplay state is "+currentState.ToString());
		if(LevelLoader.levelType != LevelType.Casual){
			ShowScore();
		}
	}
	
	/// <summary>
	/// Setting Paused makes Update hide the score and return before any group moves.
	/// </summary>
	public void Pause()
	{
		Debug.Log("PAUSE");
		mIsPaused = true;
		currentState = GameplaySceneState.Paused;
		Debug.Log ("(BallManager)The Current Gameplay state is "+currentState.ToString());

	}
	
	public bool isPaused()
	{
		return mIsPaused;
	}
	

    /// <summary>
    /// A coroutine that yields until the WWW request finishes, then logs either the response data
    /// or the error.
    /// </summary>
    private System.Collections.IEnumerator WaitForRequest(WWW www) 
    {
        yield return www;

        // check for errors
        if (www.error == null)
        {
            Debug.Log("WWW Ok!: " + www.data);
        }
        else {
            Debug.Log("WWW Error: "+ www.error);
        }
    }



	/// <summary>
	/// Achievement and high score data are loaded before anything else, so the end handlers can
	/// compare against stored values.
	/// </summary>
	void Start () {
        AchievementManager.LoadAchievements();
		HighScoreManager.LoadHighScores();
		
		if(LevelLoader.levelType == LevelType.Campaign || LevelLoader.levelType == LevelType.Puzzle)
		{
			// In Campaign and Puzzle the score label shows the level name instead of a score.
			scoreText.text = LevelNameHelper.getLevelName(LevelLoader.levelType, LevelLoader.levelPack, LevelLoader.levelNumber);
		}
		else if(LevelLoader.levelType != LevelType.Extreme || LevelLoader.levelType != LevelType.Casual)
		{
			yourBestText.gameObject.SetActiveRecursively(false);
			yourBestText.hideFlags = HideFlags.HideInHierarchy;
			UnShowScore();
		}
		
		// The main group's anchor; Update re-applies it on the first frame through the done flag.
		mMainGroupPos = new Vector2(-20,45);
		mTimePassed = 0;
		ResetScore();
		previousColourToSpawn = BallType.None;
		lastTime = 0;
		mSpawnRate = 2;
		
		// The pool is made with CreateInstance, as ObjectPool is created as a ScriptableObject,
		// and 200 balls are preseeded so early spawns can draw from it.
		ballPool = ScriptableObject.CreateInstance<ObjectPool>();
		ballPool.setBallPrefab(ballPrefab);
		ballPool.PreseedBalls(NUM_BALLS_TO_PRE_SEED);
		
		mBallGroups = new List<BallGroup>();
		// The central player-controlled group starts as a 1x1 grid rotated by PI radians and is
		// kept in mBallGroups along with the incoming groups.
		mMainBallGroup = new BallGroup(1,1,this);
		mMainBallGroup.SetActiveCamera(activeCamera);
		mMainBallGroup.SetPosition(mMainGroupPos);
		mMainBallGroup.SetAsMainGroup();
		mMainBallGroup.SetRotation(Mathf.PI);
        mBallGroups.Add(mMainBallGroup);
        done = false;
		
		Debug.Log ("(Ball Manager)The Current Gameplay state is "+currentState.ToString());
	}

	/// <summary>
	/// Used by the Extreme spawn: a one-ball group is placed at the main group's position as its
	/// own group, so collision handling, not AddBall, joins it to the main group.
	/// </summary>
	void AddRandomBallToCenter() {
	
		Ball b = GetNewBall(LevelLoader.GetRandomBallColour());
		b.SetComboCount(1);
		
		BallGroup newGroup = new BallGroup(1,1,this);
		newGroup.SetActiveCamera(activeCamera);
		newGroup.SetPosition(mMainGroupPos);
		
		newGroup.AddBall(b, 0, 0);
		mBallGroups.Add(newGroup);
	}

	void Update ()
	{
		if(!done){
            mMainBallGroup.SetPosition(mMainGroupPos);
            done = true;
		}


		// A pause hides the score every frame; only Extreme and Cluster force it back on while
		// unpaused.
		if (currentState == GameplaySceneState.Paused) {
			UnShowScore();
		} else if (LevelLoader.levelType == LevelType.Extreme || LevelLoader.levelType == LevelType.Cluster) {
			ShowScore();
		}

		// The 0.75 second delay lets the final pop play out; the Campaign and Puzzle win handling
		// ends in Pause, which moves the state off Win so the handler fires only once.
		if(currentState == GameplaySceneState.Win && Time.time - timeFinished >= 0.75f){
			GameplayMusicManager.shouldPlayWinJingle = true;
			HandleWinCondition();
		}

		if(currentState == GameplaySceneState.Lose && Time.time - timeFinished >= 0.75f){
			GameplayMusicManager.shouldPlayLoseJingle = true;
			HandleLoseCondition();
		}

		// Win, Lose and Paused stop here, so no group moves or collides and the timer is frozen.
		if(currentState != GameplaySceneState.Gameplay && currentState != GameplaySceneState.Splash)
		{
			return;
		}


		// Cluster groups spin at their own rate; the main group is skipped because player input
		// rotates it through RotateMainGroup.
		if(LevelLoader.levelType == LevelType.Cluster) {
			// Rotate each group
			for(int i = 0; i < mBallGroups.Count; i++)
			{
				if(mBallGroups[i].IsMainGroup())
				{
					continue;
				}
				RotateGroup(mBallGroups[i],mBallGroups[i].GetGroupRotationRate());
			}
		}
		
		mTimePassed += Time.deltaTime;
		numSecondsText.text = mTimePassed.ToString("0.00") + " seconds";

		// Each timed spawn divides the interval by 1.005, so it drops from 2 s to about 1.99 s
		// after the first spawn and hits the 0.4 s floor after about 323 spawns.
		if(LevelLoader.levelType == LevelType.Extreme && (mTimePassed) > ((lastTime) + (mSpawnRate))) {
			lastTime = (mTimePassed); 
			mSpawnRate /= 1.005f;
			if(mSpawnRate < 0.4f) {
				mSpawnRate = 0.4f;
			}
			AddRandomBallToCenter();
			SpawnNewRandomBall();
		}

		// Cluster uses the same timer as Extreme but spawns multi-ball groups that spin.
		if(LevelLoader.levelType == LevelType.Cluster && (mTimePassed) > ((lastTime) + (mSpawnRate))) {
			lastTime = (mTimePassed); 
			mSpawnRate /= 1.005f;
			if(mSpawnRate < 0.4f) {
				mSpawnRate = 0.4f;
			}
			
			SpawnNewRandomGroup();
		}

		// With a 0.35 s floor, this timer reaches its minimum after about 350 spawns.
		if(LevelLoader.levelType == LevelType.Matching && (mTimePassed) > (lastTime) + (mSpawnRate)) {
			lastTime = mTimePassed;
			mSpawnRate /= 1.005f;
			if(mSpawnRate < 0.35f)
			{
				mSpawnRate = 0.35f;
			}
			
			if(mTimePassed > 30) {
				// Uses time since level load, not mTimePassed: at 65 s, floor(65/30)=2 gives
				// 1-0.04=0.96, so roughly 4% of spawns become line groups; between 30 and 60 s the
				// value is 1.0 and Random.value never exceeds it.
				float percentLineGroups = 1 - (0.04f * (Mathf.Floor(Time.timeSinceLevelLoad/30)-1)); 
				if(UnityEngine.Random.value > percentLineGroups) {
					SpawnNewMatchingLineGroup();
				} else {
					SpawnNewRandomBall();
				}
			} else {
				SpawnNewRandomBall();
			}
		}

		// Groups move first so collisions are tested at their new positions.
		for(int i = 0;i < mBallGroups.Count; i++)
		{
			mBallGroups[i].Update ();
		}
		
		CheckCollisions();
		
		// Dead or empty groups are dropped before the disconnection pass so it only visits live
		// groups.
		ClearDeadGroups();
		
		// dissaporatize regions whose associations we've just swolled (but only after collisions have been devoured and digested, digested)
		for(int i = 0;i < mBallGroups.Count; i++)
		{
			mBallGroups[i].PerformDisconnectionCheck();
		}
		
		for(int i = 0;i < mBallGroups.Count; i++)
		{
			if(mBallGroups[i].IsMainGroup())
			{
				// The combo count restarts every frame; in Matching, a main group holding more
				// than 7 balls that fails RandomModeGroupCheck is a loss.
				mBallGroups[i].ResetComboCount();
				if(LevelLoader.levelType == LevelType.Matching) {
					if(mBallGroups[i].GetNumBalls() > 7 && mBallGroups[i].RandomModeGroupCheck() == false) {
						currentState = GameplaySceneState.Lose;
						timeFinished = Time.time;
					}
				}
			}
		}
		
		// Out of balls?
		if(mMainBallGroup.GetBallCounts().Count < 1)
		{
			// Is the play done?
			if(mBallGroups.Count < 2)
			{
				// A win needs the main group to hold no ball types and no incoming group to be
				// left, i.e. mBallGroups holds only the main group; Casual rebuilds a fresh level
				// instead.
				if(LevelLoader.levelType != LevelType.Casual){
					Debug.Log("Time Passed: "+mTimePassed);
					currentState = GameplaySceneState.Win;
					timeFinished = Time.time;
				}
				else{
					mMainBallGroup.RemoveBlackBall();
					RegenerateLevel();
				}
			}
			// While the main group is empty, the distance check and the refill spawn below are
			// skipped.
			return;
		}
		else
		{
			// Is the main ball group out of bounds?
			float distanceFromCenter = mMainBallGroup.GetDistanceOfFurthestBallFromCenter();
			// For example, a ball drifting to 1600 units from the centre exceeds 1550 and ends the
			// run.
			if(distanceFromCenter > DISTANCE_FROM_CENTER_RESULTING_IN_LOSS)
			{
				if(LevelLoader.levelType != LevelType.Casual)
				{
					Debug.Log("Time Passed: " + mTimePassed);
					currentState = GameplaySceneState.Lose;
					timeFinished = Time.time;
				}
				else
				{
					// Casual clears the board, loads a new random casual layout and updates the
					// main group at once so it shows the new layout this frame.
					mMainBallGroup.RemoveAllBalls();
					mMainBallGroup.RemoveBlackBall();
					RegenerateLevel();
					mMainBallGroup.Update();
				}
			}
		}
		
		// Keeps at least numGroups groups on the board; SpawnNewRandomBall returns without
		// spawning while the main group has fewer than two balls.
		if(mBallGroups.Count < numGroups)
		{
			SpawnNewRandomBall();
		}
	}

	/// <summary>
	/// Splash goes back to the splash scene; Campaign and Puzzle unlock the next level and show
	/// results; for other level types neither branch runs and the state stays Win.
	/// </summary>
	void HandleWinCondition() 
	{
		if (LevelLoader.levelType == LevelType.Splash) {

		    Application.LoadLevel("SplashScreen");

			ResetScore ();

		}
		else if (LevelLoader.levelType == LevelType.Campaign || LevelLoader.levelType == LevelType.Puzzle)
		{
			Debug.Log ("You win!");
			LevelUnlockHelper.UnlockLevel(
			        LevelLoader.levelType,
					LevelLoader.levelPack,
					LevelLoader.levelNumber + 1);
			
			if(LevelLoader.levelType == LevelType.Campaign)
			{
				yourBestText.gameObject.SetActiveRecursively(true);
				yourBestText.hideFlags = 0;
				
				StarRating levelStarTime = StarRatingHelper.getStarRatingForCampaignLevel(LevelLoader.levelPack, LevelLoader.levelNumber);
				
				// Lower time is better: with a three-star time of 20 and a two-star time of 35,
				// finishing in 28 s shows "2 stars!" plus the 20 s target.
				if(mTimePassed <= levelStarTime.threeStarTime)
				{
					starRatingText.text = "3 stars!";
				}
				else if(mTimePassed <= levelStarTime.twoStarTime)
				{
					starRatingText.text = "2 stars!\n(3 stars at "+levelStarTime.threeStarTime.ToString("0.00")+" seconds)";
				}
				else
				{
				    starRatingText.text = "1 star!\n(2 stars at "+levelStarTime.twoStarTime.ToString("0.00")+" seconds)";
				}
				
				// The stored best is replaced only when this run is strictly faster; a first clear
				// always stores the time.
				if(LevelTimeHelper.hasTimeForCampaignLevel(LevelLoader.levelPack, LevelLoader.levelNumber))
				{
					
				    float previousTime = LevelTimeHelper.getTimeForCampaignLevel(LevelLoader.levelPack, LevelLoader.levelNumber);
					
					if(previousTime > mTimePassed)
					{
						LevelTimeHelper.setTimeForCampaignLevel(LevelLoader.levelPack, LevelLoader.levelNumber, mTimePassed);
						yourBestText.text = "Your Best: "+mTimePassed.ToString("0.00");
					}
					else{
					    
						yourBestText.text = "Your Best: "+previousTime.ToString("0.00");
					}
				}
				else{
				    yourBestText.text = "Your Best: "+mTimePassed.ToString("0.00");
					LevelTimeHelper.setTimeForCampaignLevel(LevelLoader.levelPack, LevelLoader.levelNumber, mTimePassed);
				}			
				
			}
			else//puzzle
			{
				yourBestText.text = String.Empty;
			}
			
			
			
			// Winning passes 0 elapsed time because only the loss path checks time-based
			// achievements.
			CheckAchievements(true, 0.0f);
			
			PauseMenu.didPlayerWin = true;
			pauseMenu.showHappyCat();
			pauseMenu.showMenu();
			pauseMenu.hidePauseButton();
			
			// Pause moves the state to Paused, which stops Update from calling this handler again.
			Pause();
			mIsPaused = true;
			popup.hidePopup();
			ResetScore();
			UnShowScore();
		}
	}
	
	void HandleLoseCondition()
	{
		// Cleared first so modes with no best-time text don't show a stale value.
		yourBestText.text = string.Empty;
		
		
		if(LevelLoader.levelType != LevelType.Splash)
		{
			if(LevelLoader.levelType == LevelType.Extreme 
	        || LevelLoader.levelType == LevelType.Cluster 
	        || LevelLoader.levelType == LevelType.Casual
	        || LevelLoader.levelType == LevelType.Matching)
	        {
				
				//Making it into an int will floor it, so the displayed time will match what is stored
				UpdateScore((int)mTimePassed, true);
					
				Debug.Log("Time: "+mTimePassed + " Score: "+score);
				// The unfloored time is passed here, so minute thresholds use the exact survival
				// time.
				CheckAchievements(false, mTimePassed);
				
				if(LevelLoader.levelType == LevelType.Extreme)
				{
					// Each endless mode records time and score under its own table, then shows the
					// stored bests next to this run's score.
					HighScoreManager.SetExtremeModeHighScores(mTimePassed, score);
					
					yourBestText.gameObject.SetActiveRecursively(true);
					yourBestText.hideFlags = 0;
					yourBestText.text = "Best Time: " + InfiniteModeTimeHelper.GetExtremeModeBestTime() +
						                "\nBest Score: " + InfiniteModeTimeHelper.GetExtremeModeBestScore();
					starRatingText.text = "Score: "+score.ToString();
				}
				else if(LevelLoader.levelType == LevelType.Cluster)
				{
					HighScoreManager.SetClusterModeHighScores(mTimePassed, score);
					
					yourBestText.gameObject.SetActiveRecursively(true);
					yourBestText.hideFlags = 0;
					yourBestText.text = "Best Time: " + InfiniteModeTimeHelper.GetClusterModeBestTime() +
						                "\nBest Score: " + InfiniteModeTimeHelper.GetClusterModeBestScore();
					
					starRatingText.text = "Score: " + score.ToString();
				}
				else if(LevelLoader.levelType == LevelType.Matching) {
					// Matching records only a time; its best time is written into starRatingText
					// rather than yourBestText.
					HighScoreManager.SetRandomModeHighScores(mTimePassed);
					
					yourBestText.gameObject.SetActiveRecursively(true);
					yourBestText.hideFlags = 0;
					starRatingText.text = "Best Time: "+ InfiniteModeTimeHelper.GetRandomModeBestTime();
				}
			}
			
			Debug.Log ("You Lose.");

			ResetScore();
			
			// Puzzle restarts by reloading the gameplay scene and returns before the lose menu is
			// shown.
			if(LevelLoader.levelType == LevelType.Puzzle)
			{
				Application.LoadLevel("MainGameplayScene");
				return;
			}
		}
		else
		{
			// A loss on the splash screen simply returns to the splash scene.
			Application.LoadLevel("SplashScreen");
			ResetScore();
		}
		
		// Every other mode shows the end menu; only Campaign shows the angry cat, and Pause stops
		// further Lose handling.
		pauseMenu.showMenu();
		if(LevelLoader.levelType == LevelType.Campaign)
		{
			pauseMenu.showAngryCat();
		}
		pauseMenu.hidePauseButton();
		UnShowScore();
		Pause();
	}
	
	/// <summary>
	/// Empties each non-main group in place without taking it out of the list; a later
	/// ClearDeadGroups pass drops it because it then has no balls.
	/// </summary>
	void ClearNonMainGroups()
	{
		for(int i = (mBallGroups.Count - 1); i >= 0; --i)
		{
			if(!mBallGroups[i].IsMainGroup())
			{
				mBallGroups[i].RemoveAllBalls();
			}
		}
	}
	
	/// <summary>
	/// Walks backwards so removing an entry does not shift the next one to be checked.
	/// </summary>
	void ClearDeadGroups()
	{
		// Weed out dead groups
		for(int i = (mBallGroups.Count - 1); i >= 0; --i)
		{
			if(!mBallGroups[i].IsAlive() || mBallGroups[i].GetNumBalls() < 1)
			{
				mBallGroups.Remove(mBallGroups[i]);
			}
		}
	}
	
	/// <summary>
	/// Every group, the main one included, clears the given colour, and the reaction adds a flat 20
	/// points.
	/// </summary>
	public void ChainReact(BallType colour)
	{
		for(int i = 0; i < mBallGroups.Count; i++)
		{
			mBallGroups[i].ChainReact(colour);
		}
		UpdateScore(20, false);
	}
	
	/// <summary>
	/// Spawns the chain effect prefab where the given object currently sits; nothing here destroys
	/// the instance.
	/// </summary>
	public void showChainReactAnim(GameObject obj) {
	    GameObject g = (GameObject)Instantiate(chainPopPrefab);
	    g.transform.position = obj.transform.position;
    }
    
	/// <summary>
	/// Spawns the pop effect prefab at the given object's position.
	/// </summary>
	public void showPopAnim(GameObject obj) {
	    GameObject g = (GameObject)Instantiate(popAnimPrefab);
	    g.transform.position = obj.transform.position;
    }
	
	/// <summary>
	/// The bomb's position is read once and used both for the kill radius in every group and for
	/// placing the explosion.
	/// </summary>
	public void DetonateBomb(Ball bombBall)
	{
		Vector3 position = bombBall.transform.position;
		
		for(int i = 0; i < mBallGroups.Count; i++)
		{
			mBallGroups[i].KillBallsWithinBombRadius(position);
		}
		UpdateScore(20, false);
		

		GameObject g = (GameObject)Instantiate(bombExplosionPrefab);
		g.transform.position = position;
	}

	
	/// <summary>
	/// If both balls are bombs, only object1 detonates in this call.
	/// </summary>
	bool CheckForBombCollision(CollisionData collObj, int i, int j)
	{
		if(collObj.didCollisionOccur)
		{
			if(collObj.object1.GetColour() == BallType.Bomb)
			{
				DetonateBomb(collObj.object1);
				return true;
			}
			else if (collObj.object2.GetColour() == BallType.Bomb)
			{
				DetonateBomb(collObj.object2);
				return true;
			}
		}
		return false;
	}
	
    /// <summary>
    /// A chain ball only reacts with a plain colour; RemoveBallByBall is called on both groups so
    /// the chain ball is removed from whichever group holds it.
    /// </summary>
    bool CheckForChainReactionCollision(CollisionData collObj, int i, int j)
	{
		if(collObj.didCollisionOccur)
		{
			if(collObj.object1.GetColour() == BallType.ChainReaction && Ball.IsColour(collObj.object2.GetColour()))
			{
				ChainReact(collObj.object2.GetColour());
				mBallGroups[i].RemoveBallByBall(collObj.object1);
				mBallGroups[j].RemoveBallByBall(collObj.object1);
				return true;
			}
			else if(collObj.object2.GetColour() == BallType.ChainReaction && Ball.IsColour(collObj.object1.GetColour()))
			{
				ChainReact(collObj.object1.GetColour());
				mBallGroups[i].RemoveBallByBall(collObj.object2);
				mBallGroups[j].RemoveBallByBall(collObj.object2);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The wild card takes the colour of the plain-coloured ball it touched, and both groups are
	/// told, since either may hold it.
	/// </summary>
	void CheckForWildCardCollision(CollisionData collObj, int i, int j)
	{
		if(collObj.didCollisionOccur)
		{
			if(collObj.object1.GetColour() == BallType.WildCard 
			  && collObj.object2.GetColour() != BallType.WildCard 
			  && Ball.IsColour(collObj.object2.GetColour()))
			{
				mBallGroups[i].SwitchWildCardToColour(collObj.object1, collObj.object2.GetColour());
				mBallGroups[j].SwitchWildCardToColour(collObj.object1, collObj.object2.GetColour());
			}
			
            if(collObj.object2.GetColour() == BallType.WildCard && Ball.IsColour(collObj.object1.GetColour()))
			  
			{
				mBallGroups[i].SwitchWildCardToColour(collObj.object2, collObj.object1.GetColour());
				mBallGroups[j].SwitchWildCardToColour(collObj.object2, collObj.object1.GetColour());
			}
		}
	}

	/// <summary>
	/// Bomb and chain checks can both fire in one call; a wild card switch alone does not count, so
	/// that collision still plays the plain hit sound.
	/// </summary>
	bool CheckForSpecialBallCollision(CollisionData collObj, int i, int j) {
		bool returnValue = false;

		// Bomb Collision
		if(CheckForBombCollision(collObj, i, j)) {
			soundManager.playBombSound();
			returnValue = true;
		}

		// Chain Reaction Collision
		if(CheckForChainReactionCollision(collObj, i, j)) {
			soundManager.playChainSound();
			returnValue = true;
		}

		// Wild Card Collision
		CheckForWildCardCollision(collObj, i, j);
		
		return returnValue;
	}

	/// <summary>
	/// Visits every ordered pair of groups, so a main-to-incoming contact is handled when i is the
	/// main group and j is the incoming one; the three flags are declared outside the loops, so
	/// they build up over the whole pass.
	/// </summary>
	void CheckCollisions()
	{
		bool hasPopped = false;
		bool hasPoppedDouble = false;
		numOfBallDestroyedAtOnce = 0;
		bool ifIsInfinite = false;

		for(int i = 0;i < mBallGroups.Count; i++)
		{
			for(int j = 0;j < mBallGroups.Count; j++)
			{
				if(j == i)
				{
					continue;
				}
				
				if(!mBallGroups[i].IsAlive() || !mBallGroups[j].IsAlive())
				{
					continue;
				}

				// Special balls are resolved first, even when j is the main group, which is
				// otherwise skipped below.
				CollisionData collObj = mBallGroups[i].CheckCollision(mBallGroups[j]);	
				
				bool specialBallCollided = CheckForSpecialBallCollision(collObj, i, j);
				
				// if something's happening...
				if(collObj.didCollisionOccur && !mBallGroups[j].IsMainGroup())
				{
					// handle collision between group I and J.
					// ball themselves may actually pop in this invocation, but ball-adding and group merging occur

					//get all the ball positions in i's group
					List<Vector2> potenStart = HexHelpers.GetPositionsOfBallsInGroup(mBallGroups[i].GetBalls());
					// Positions and grid size are taken before Attach, so the old cells can be
					// shifted if merging grows the grid.
					int oldI_Width = mBallGroups[i].GetWidth();
					int oldI_Height = mBallGroups[i].GetHeight();

					// Resetting the offsets makes the later offset getters report only the shift
					// caused by this Attach.
					mBallGroups[i].ResetOffsets();

					if(LevelLoader.levelType == LevelType.Matching) 
					{
						// special case for random mode, we actually want to bounce colides in some cases
						if(!mBallGroups[i].IsMainGroup() && !mBallGroups[j].IsMainGroup()) 
						{
							// Collision from oposite directions
							Vector2 impact = new Vector2(mBallGroups[i].GetVelocity().x + mBallGroups[j].GetVelocity().x, mBallGroups[i].GetVelocity().y + mBallGroups[j].GetVelocity().y);

							// Two incoming groups bounce instead of merging: with velocities (3,0)
							// and (-5,0) the sum (-2,0) becomes the impulse (-10,0), and since 3 >
							// -5 group i gets the true flag.
							impact = impact.normalized * (10.0f);						
							
							Debug.Log ("Group I uV = "+mBallGroups[i].GetVelocity().normalized);
							Debug.Log ("Group J uV = "+mBallGroups[j].GetVelocity().normalized);

							if(mBallGroups[i].GetVelocity().x > mBallGroups[j].GetVelocity().x) {
								mBallGroups[i].AddVelocity(impact, true);
								mBallGroups[j].AddVelocity(impact, false);
							} else if(mBallGroups[i].GetVelocity().x < mBallGroups[j].GetVelocity().x) {
								mBallGroups[i].AddVelocity(impact, false);
								mBallGroups[j].AddVelocity(impact, true);
							} else {
								mBallGroups[i].AddVelocity(impact, false);
								mBallGroups[j].AddVelocity(impact, false);
							}

							soundManager.playHitSound();

							// Skips the merge, the pop scan and the destruction of j for this
							// pair.
							continue;
						}
					}
						
					
					// Merges j's balls into i's grid; everything after this works on i's merged
					// grid.
					mBallGroups[i].Attach(mBallGroups[j], collObj);					
					
					if((mBallGroups[i].GetHeight() != oldI_Height) || (mBallGroups[i].GetWidth() != oldI_Width))
					{
						// Shifts each pre-merge position by the offset Attach applied, so the
						// positions index the enlarged grid.
						for(int b = 0; b < potenStart.Count; b++)
						{
							potenStart[b] = new Vector2(potenStart[b].x + mBallGroups[i].GetXOffsetSinceLastReset(), potenStart[b].y + mBallGroups[i].GetYOffsetSinceLastReset());
						}
					}
					
					
					
					// Scans only new contacts: for each ball that was in i before the merge, any
					// neighbour cell that was not one of i's old positions but now holds a ball
					// must have come from j.
					Ball[,] collisionBalls = mBallGroups[i].GetBalls();
					for(int a = 0; a < potenStart.Count; a++)
					{
						Vector2 potenStartBall = potenStart[a]; //grab just one
						List<Vector2> successors = HexHelpers.GetSuccessors(potenStartBall); //get successors of just one ball
						
						for(int b = 0; b < successors.Count; b++) //check if there is a ball in any of the empty successor spots
						{
							Vector2 potenCollisionBall = successors[b]; //just one successor ball
							bool foundBall = false;
							
							//Ensure there is a ball there already
							for(int acjb = 0; acjb < potenStart.Count; acjb++)
							{
								if(potenStart[acjb].x == potenCollisionBall.x && potenStart[acjb].y == potenCollisionBall.y)
								{
									foundBall = true;
									break;
								}
							}
							
							if(!foundBall)
							{
								int thisX = (int)potenStartBall.x;
								int thisY = (int)potenStartBall.y;
								
								int otherX = (int)potenCollisionBall.x;
								int otherY = (int)potenCollisionBall.y;
								
								// Both cells must lie inside the merged grid before indexing it.
								if(thisX >= 0 && thisY >= 0 && thisX <= collisionBalls.GetLength(0) - 1 && thisY <= collisionBalls.GetLength(1) - 1)
								{
									if(otherX >= 0 && otherY >= 0 && otherX <= collisionBalls.GetLength(0) - 1 && otherY <= collisionBalls.GetLength(1) - 1)
									{
										var ball1 = collisionBalls[thisX,thisY];
										var ball2 = collisionBalls[otherX,otherY];
										
										if(ball1 != null && ball2 != null)
										{
											// Check for the double colour and set appropriate flags
											if(ball1.GetColour() == BallType.DoubleBlue || ball1.GetColour() == BallType.DoubleGreen || 
											   ball1.GetColour() == BallType.DoubleRed || ball1.GetColour() == BallType.DoublePurple ||
											   ball1.GetColour() == BallType.DoubleYellow) {
												// A double-colour ball in any new contact sets the
												// flag, pop or not; it only picks the super pop
												// sound later when something popped.
												hasPoppedDouble = true;
											}
											if(ball2.GetColour() == BallType.DoubleBlue || ball2.GetColour() == BallType.DoubleGreen || 
											   ball2.GetColour() == BallType.DoubleRed || ball2.GetColour() == BallType.DoublePurple ||
											   ball2.GetColour() == BallType.DoubleYellow) {
												hasPoppedDouble = true;
											}


											if(!mBallGroups[i].IsMainGroup() && !mBallGroups[j].IsMainGroup())
											{
												// Marks contact between two incoming groups, which
												// in Matching would have bounced earlier; in other
												// modes this only affects the loss check below.
												ifIsInfinite = true;
											}

											if(ball1.AreColoursEqual(ball2.GetColour()))
											{
												// Try to pop if connection deemed popworthy
												if(mBallGroups[i].Pop(ball1, ball1.GetColour()))
												{
													hasPopped = true;
													if(mBallGroups[i].IsMainGroup() || mBallGroups[j].IsMainGroup()) {
														ifIsInfinite = true;
													}
												}
											}
										}
									}
								}	
							}
						}
					}
					
					// The combo count comes from the absorbed group j. For example, 4 balls
					// destroyed at a combo of 2 scores 4*10*2 = 80.
					int comboCount = mBallGroups[j].GetMaxComboCount();
					
					if(hasPopped)
					{
						if(hasPoppedDouble) {
						    soundManager.playSuperPopSound();
						} else {
							soundManager.playPopSound();
						}
						
						displayComboCounter(comboCount);

						UpdateScore(numOfBallDestroyedAtOnce * 10 * comboCount, false);
					}
					else if(!specialBallCollided)
					{
						soundManager.playHitSound();
					}
					
					// j's balls now live in i, so j itself is destroyed.
					mBallGroups[j].Destroy();

					// In Matching, an attach that pops nothing is a loss, unless an earlier pair
					// in this same pass already set hasPopped or ifIsInfinite.
					if(LevelLoader.levelType == LevelType.Matching && !hasPopped && !ifIsInfinite) {
						currentState = GameplaySceneState.Lose;
						timeFinished = Time.time;
					}
				}
			}
		}
	}

	/// <summary>
	/// Only Campaign shows combos, when the player setting allows the popup and the combo is above
	/// 2, e.g. a combo of 3 shows "x3".
	/// </summary>
	void displayComboCounter(int comboCount) {
		if(LevelLoader.levelType == LevelType.Campaign && PlayerSettings.GetCatPopup() && (comboCount > 2)) {
			popup.displayPopup( popup.getRandomExclamation(), "x" + comboCount);
		}
	}

	public float GetMainGroupRotation()
	{
		return (mMainBallGroup.GetRotation());
	}
	
	/// <summary>
	/// Each added ball recalculates the main group's centre and then plays its scale-up.
	/// </summary>
	public void AddBallToMainGroup(BallType colour, int x, int y, bool scaleUp)
	{
		Ball b = GetNewBall(colour);
		b.SetComboCount(1);
		
		mMainBallGroup.AddBall(b, x, y);
		mMainBallGroup.CalculateCenter();
		b.scaleUp();
	}
	
	public void RotateMainGroup(float delta)
	{
		// Rotation is in radians, so each call turns at most 10 radians per second, e.g. about
		// 0.167 radians at 60 frames per second.
		delta = Mathf.Clamp(delta, -10.0f*Time.deltaTime, 10.0f*Time.deltaTime);
		
		if(mMainBallGroup != null)
		{
			mMainBallGroup.SetRotation(mMainBallGroup.GetRotation() + delta);
		}
	}
	
	private void RotateGroup(BallGroup ballGroup, float delta)
	{
		// Same per-frame limit as the main group, applied to each Cluster group's own rotation
		// rate.
		delta = Mathf.Clamp(delta, -10.0f*Time.deltaTime, 10.0f*Time.deltaTime);
		if(ballGroup != null)
		{
			ballGroup.SetRotation(ballGroup.GetRotation() + delta);
		}
	}
	
	public void SetMainGroupRotation(float delta)
	{
		// Sets an absolute rotation rather than adding to the current one.
		mMainBallGroup.SetRotation(delta);
	}
	
	/// <summary>
	/// The next SpawnNewRandomBall uses this type once before its own random choice.
	/// </summary>
	public void setFirstBallToSpawn(BallType type)
	{
		mFirstBallToSpawn = type;
	}
	
	/// <summary>
	/// Every ball comes from the static pool, so Start must have run first.
	/// </summary>
	public Ball GetNewBall(BallType colour)
	{
		Ball b = ballPool.GetBallFromPool(colour);
		return b;
	}
	
	public void AddNewGroup(BallGroup newGroup)
	{
		// Groups built elsewhere get the active camera here before they are tracked.
		newGroup.SetActiveCamera(activeCamera);
		mBallGroups.Add(newGroup);
	}
	
	/// <summary>
	/// Builds a two-ball Matching group, places it off to one side and rotates it to face the main
	/// group.
	/// </summary>
	public void SpawnNewMatchingLineGroup()
	{
		// Create a new grop for these balls
		BallGroup newGroup = new BallGroup(1,1,this);
		newGroup.SetActiveCamera(activeCamera);
		
		for(int i = 0; i < 2; i++)
		{
			Ball newBall = GetNewBall(LevelLoader.GetRandomMatchingBall());
			
			newGroup.AddBall(newBall, 0, 0);
		}
		
		int dir = 1;
		if(UnityEngine.Random.value > 0.5f)
		{
			dir = -1;
		}
		
		// The integer overload of Random.Range excludes the maximum, so the y offset lies between
		// -1600 and 1599.
		var linegroupYOffset = UnityEngine.Random.Range(-1600,1600);
		
		newGroup.SetPosition(new Vector2(2800*dir, linegroupYOffset));
		newGroup.SetAccelerationTowardsCenter();
		Debug.Log("Angle from center is "+Mathf.Atan2(newGroup.GetPosition().y - mMainGroupPos.y, newGroup.GetPosition().x - mMainGroupPos.x));
		// The angle from the main group plus PI/2: a group at (2800,45) with the main group at
		// (-20,45) has angle 0 and gets rotation PI/2.
		newGroup.SetRotation(Mathf.Atan2(newGroup.GetPosition().y - mMainGroupPos.y, newGroup.GetPosition().x - mMainGroupPos.x)+Mathf.PI*0.5f);
		
		mBallGroups.Add(newGroup);
	}
	
	/// <summary>
	/// Builds a short Cluster group along one line and flags it to spin toward the centre.
	/// </summary>
	public void SpawnNewRandomGroup()
	{
		// Create a new grop for these balls
		BallGroup newGroup = new BallGroup(1,1,this);
		newGroup.SetActiveCamera(activeCamera);
		BallType colourToSpawn = LevelLoader.GetRandomBallColour();
		var newBall = GetNewBall(colourToSpawn);
		
		newGroup.AddBall(newBall, 0, 0);
		
		// Random.value*3 truncated plus one gives the count, e.g. 0.5 gives 2; randDir picks a
		// diagonal (i,i), a row (i,0) or a column (0,i).
		int numBallsToMake = (int)(UnityEngine.Random.value * 3) + 1;
		int randDir = (int)(UnityEngine.Random.value * 3);
		
		for(int i = 0; i < numBallsToMake; i++)
		{
			// The first loop ball keeps the base colour, the second is a special ball and the
			// third is any ball type.
			if (i == 1) {
				colourToSpawn = LevelLoader.GetRandomSpecialBall();
			}

			if (i == 2) {
				colourToSpawn = LevelLoader.GetRandomBallType();
			}

			newBall = GetNewBall(colourToSpawn);
			if(randDir == 0) {
				newGroup.AddBall(newBall, i, i); 
			} else if(randDir == 1) {
				newGroup.AddBall(newBall, i, 0); 
			} else {
				newGroup.AddBall(newBall, 0, i); 
			}
		}
		
		int dir = 1;
		if(UnityEngine.Random.value > 0.5f)
		{
			dir = -1;
		}
		
		var linegroupYOffset = UnityEngine.Random.Range(-1600,1600);
		
		newGroup.SetPosition(new Vector2(2800*dir, linegroupYOffset));
		newGroup.SetAccelerationTowardsCenter();
		newGroup.SetGroupToRotate();
		mBallGroups.Add(newGroup);
	}
	
	// Adds a new random ball on screen
	public void SpawnNewRandomBall()
	{
		// We should grab this from the current pool of balls
		// But since we don't have access to the current pool, grab the main group and do an analysis on how many balls of each type there are.
		Dictionary<BallType, int> ballCounts = mMainBallGroup.GetBallCounts();
		// A null count table means nothing is known about the main group, so nothing spawns.
		if(ballCounts == null)
		{
			return;
		}
		
		int numBalls = mMainBallGroup.GetNumBalls();

		// We need at least two balls to do a check
		if(numBalls < 2)
		{
			return;
		}
		
		var numTypes = ballCounts.Count;
		
		// Grab the stats from the dictionary, put them into two arrays
		var keyArray = new BallType[numTypes];
		var probabilityArray = new float[numTypes];
		
		var count = 0;
		// Each type's share of the main group: 6 red, 3 blue and 1 green out of 10 give 0.6, 0.3
		// and 0.1.
		foreach (KeyValuePair<BallType, int> pair in ballCounts)
		{
			BallType key = pair.Key;
			int value = pair.Value;
			
			keyArray[count] = key;
			probabilityArray[count] = (float)value/(float)numBalls;
			
			count++;
		}
		
		// grab one.
		BallType colourToSpawn = keyArray[Mathf.Clamp(Mathf.FloorToInt(UnityEngine.Random.value * keyArray.Length - 1.0f),0,keyArray.Length-1)];
		
		if(numTypes > 1)
		{
			// determine which and fire
			float randomChance = UnityEngine.Random.value;
			// Roulette pick in dictionary order: a draw of 0.75 is not within 0.6, leaves 0.15
			// after subtracting it, and that is within 0.3, so blue is chosen.
			for(int i = 0; i < numTypes; i++)
			{
				if(randomChance <= probabilityArray[i])
				{
					// success
					colourToSpawn = keyArray[i];
					break;
				}
				else
				{
					randomChance -= probabilityArray[i];
				}
			}
		}
		
		// Do we have a ball to spawn in?
		if(mFirstBallToSpawn != BallType.None)
		{
			// The queued first ball overrides the random choice once and is then cleared.
			colourToSpawn = mFirstBallToSpawn;
			mFirstBallToSpawn = BallType.None;
		}
		else if(LevelLoader.levelType == LevelType.Puzzle)//if not, and we are in puzzle mode
		{
			// Assumes we're done if there's no more balls to use.
		    HandleLoseCondition();
		}

		
		// Regardless of which, though, create a new group out of it
		BallGroup newGroup = new BallGroup(1,1,this);
		newGroup.SetActiveCamera(activeCamera);
		
		// The mode rules below run after the queued ball and replace any earlier choice, the
		// queued one included.
		if(LevelLoader.levelType == LevelType.Extreme)
		{
			colourToSpawn = LevelLoader.GetRandomBallType();
		}

		// Casual switches to a distance-aware pick only once the main group holds 28 or more
		// balls.
		if(LevelLoader.levelType == LevelType.Casual && (numBalls-1 > 26)){
			  colourToSpawn = LevelLoader.GetRandomBallColour(mMainBallGroup.GetDistanceOfFurthestBallFromCenter(),DISTANCE_FROM_CENTER_RESULTING_IN_LOSS,numBalls);
		}
		
		
		if(LevelLoader.levelType == LevelType.Matching)
		{
			colourToSpawn = LevelLoader.GetRandomMatchingBall();
		}
		


		// Do not repeat the ball colour
		if(previousColourToSpawn == colourToSpawn)
		{
			// reroll once
			colourToSpawn = keyArray[Mathf.Clamp(Mathf.FloorToInt(UnityEngine.Random.value * keyArray.Length - 1.0f),0,keyArray.Length-1)];
		}
		
		// After the single reroll the colour can still match the last one, and the reroll draws
		// only from the main group's types, so it can replace a mode-specific choice.
		var newBall = GetNewBall(colourToSpawn);
		newBall.SetComboCount(1);

		// Switch from double to single colour if double is spawned.
		if(newBall.IsDoubleColour()) {
			newBall.ChangeDoubleColourToSingleColour(false);
		}
		
		// Stores the requested type, so a double-colour request counts as a double even after the
		// ball was made single.
		previousColourToSpawn = colourToSpawn;
		
		newGroup.AddBall(newBall, 0, 0);

		int dir = 1;
		if(UnityEngine.Random.value > 0.5f)
		{
			dir = -1;
		}
		
		var randomYOffset = UnityEngine.Random.Range(-1600,1600);
		
		// Each single ball starts 2800 units to the left or right at a random height and
		// accelerates toward the centre.
		newGroup.SetPosition(new Vector2(2800*dir, randomYOffset));
		newGroup.SetAccelerationTowardsCenter();
		
		mBallGroups.Add(newGroup);
	}
	
	/// <summary>
	/// Loads a random casual layout into this manager, then recentres the main group and updates it
	/// so the new layout appears at once.
	/// </summary>
	public void RegenerateLevel()
	{
		LevelLoader.LoadRandomCasualLevel(this);
		mMainBallGroup.CalculateCenter();
		mMainBallGroup.SetPosition(mMainGroupPos);
		mMainBallGroup.Update();
	}

	/// <summary>
	/// The score is only kept outside Campaign, Puzzle and Casual; being static, it carries over
	/// until reset.
	/// </summary>
	public void ResetScore() {
		if(LevelLoader.levelType != LevelType.Campaign && LevelLoader.levelType != LevelType.Puzzle && LevelLoader.levelType != LevelType.Casual) {
			score = 0;
			scoreText.text = "Score: " + score;
		}
	}

	/// <summary>
	/// Adds to the static score and redraws the label, only in modes that keep a score.
	/// </summary>
	public void UpdateScore(int amount, bool final) {
		if(LevelLoader.levelType != LevelType.Campaign && LevelLoader.levelType != LevelType.Puzzle && LevelLoader.levelType != LevelType.Casual) {
			score += amount;
			scoreText.text = "Score: " + score;
		}

	}

	/// <summary>
	/// The score text and its underlay are shown together, and cleared from the hierarchy hide
	/// flag.
	/// </summary>
	void ShowScore() {
		scoreText.gameObject.SetActiveRecursively(true);
		scoreText.hideFlags = 0;
				
		scoreTextUnderLay.SetActiveRecursively(true);
		scoreTextUnderLay.hideFlags = 0;
	}
	
	/// <summary>
	/// Hides both the text and the underlay, and hides them in the hierarchy.
	/// </summary>
	void UnShowScore() {
		scoreText.gameObject.SetActiveRecursively(false);
		scoreText.hideFlags = HideFlags.HideInHierarchy;

		scoreTextUnderLay.SetActiveRecursively(false);
		scoreTextUnderLay.hideFlags = HideFlags.HideInHierarchy;
		
	}

	/// <summary>
	/// Each threshold is tested on its own, so reaching a high tier also grants every lower tier.
	/// </summary>
	void CheckAchievements(bool didPlayerWin, float elapsedTime)
	{
		if(didPlayerWin)
		{
			if(LevelLoader.levelType == LevelType.Campaign)
			{
				// With 320 stars, for example, Stars300, Stars200, Stars100, Stars50 and Stars25
				// are all added.
				if(LevelTimeHelper.getPlayersTotalNumStars() >= 360)
				{
					AchievementManager.AddNewAchievement(Achievements.Stars360);
				}
				if(LevelTimeHelper.getPlayersTotalNumStars() >= 300)
				{
					AchievementManager.AddNewAchievement(Achievements.Stars300);
				}
				if(LevelTimeHelper.getPlayersTotalNumStars() >= 200)
				{
					AchievementManager.AddNewAchievement(Achievements.Stars200);
				}
				if(LevelTimeHelper.getPlayersTotalNumStars() >= 100)
				{
					AchievementManager.AddNewAchievement(Achievements.Stars100);
				}
				if(LevelTimeHelper.getPlayersTotalNumStars() >= 50)
				{
					AchievementManager.AddNewAchievement(Achievements.Stars50);
				}
				if(LevelTimeHelper.getPlayersTotalNumStars() >= 25)
				{
					AchievementManager.AddNewAchievement(Achievements.Stars25);
				}			
			} 
			else if(LevelLoader.levelType == LevelType.Puzzle)
			{
				int levelPack = 0;
				int lastLevelCompleted = 0;
				int numPuzzleLevelsCompleted = 0;
				
				// Adds the last unlocked level of each pack and moves to the next pack only if
				// that one reached 24, up to 5 packs: 24, 24 and 10 give 58, enough for Puzzle50,
				// Puzzle30 and Puzzle15.
				do{
					lastLevelCompleted = LevelUnlockHelper.GetLastLevelUnlocked(LevelType.Puzzle, levelPack);
					numPuzzleLevelsCompleted += lastLevelCompleted;
					levelPack++;
				}while(lastLevelCompleted >= 24 && levelPack < 5);
				
				
				if(numPuzzleLevelsCompleted >= 120)
				{
					AchievementManager.AddNewAchievement(Achievements.Puzzle120);
				}
				if(numPuzzleLevelsCompleted >= 100)
				{
					AchievementManager.AddNewAchievement(Achievements.Puzzle100);
				}
				if(numPuzzleLevelsCompleted >= 75)
				{
					AchievementManager.AddNewAchievement(Achievements.Puzzle75);
				}
				if(numPuzzleLevelsCompleted >= 50)
				{
					AchievementManager.AddNewAchievement(Achievements.Puzzle50);
				}
				if(numPuzzleLevelsCompleted >= 30)
				{
					AchievementManager.AddNewAchievement(Achievements.Puzzle30);
				}
				if(numPuzzleLevelsCompleted >= 15)
				{
					AchievementManager.AddNewAchievement(Achievements.Puzzle15);
				}
			}
		}
		else
		{
		    if(LevelLoader.levelType == LevelType.Extreme)
			{
				// Minutes survived: 400 seconds is about 6.67 minutes, which grants Extreme6,
				// Extreme5, Extreme3 and Extreme1.
				if(elapsedTime/60.0f >= 7.0f)
				{
					AchievementManager.AddNewAchievement(Achievements.Extreme7);
				}
				if(elapsedTime/60.0f >= 6.0f)
				{
					AchievementManager.AddNewAchievement(Achievements.Extreme6);
				}
				if(elapsedTime/60.0f >= 5.0f)
				{
					AchievementManager.AddNewAchievement(Achievements.Extreme5);
				}
				if(elapsedTime/60.0f >= 3.0f)
				{
					AchievementManager.AddNewAchievement(Achievements.Extreme3);
				}
				if(elapsedTime/60.0f >= 1.0f)
				{
					AchievementManager.AddNewAchievement(Achievements.Extreme1);
				}
			}
		}
	}
}
