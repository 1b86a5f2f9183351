using UnityEngine;

/// <summary>
/// Plays a looping song once it is chosen, keeps it running only in the Gameplay, Reset and Embark
/// states, and destroys it on a win. Puzzle songs persist across scene loads and are tracked by a
/// static flag that all instances share.
/// </summary>
public class MusicController : MonoBehaviour {
	
	public static bool isPuzzleMusicPlaying = false;
	private bool isChosenSong = false;
	void Start () {
		
	}
	
	public void SetThisSongAsPlaying(){
		Debug.Log("Got here");
		isChosenSong = true;
		gameObject.audio.Play();
		gameObject.audio.loop = true;
		
		if (LevelLoader.levelType == LevelType.Puzzle){
			DontDestroyOnLoad(gameObject);
			isPuzzleMusicPlaying = true;
		}    
	}
	
	void Update () {
		if (isChosenSong) {
			if (BallManager.currentState == GameplaySceneState.Gameplay ||
				BallManager.currentState == GameplaySceneState.Reset ||
				BallManager.currentState == GameplaySceneState.Embark){
				if (!gameObject.audio.isPlaying){
					gameObject.audio.Play();
				}
			}
			else if(gameObject.audio.isPlaying){
				gameObject.audio.Pause();
			}
			
			if(BallManager.currentState == GameplaySceneState.Win){
				Destroy(gameObject);
				isPuzzleMusicPlaying = false;
			}
			
			// Once the level type is no longer Puzzle, a chosen song that sees the shared flag set
			// removes itself and clears the flag.
			if(LevelLoader.levelType != LevelType.Puzzle && isPuzzleMusicPlaying){
				Destroy(gameObject);
				isPuzzleMusicPlaying = false;
			}
		}
	}
}
