/*
 * Plays background music that survives scene loads, choosing tracks each frame from menuNav and
 * BallManager.currentState. Other code changes the static menuNav, the state and the flags through
 * the static methods. Update then stops or pauses the other sources. In game it plays random songs
 * with silent gaps between them, and pause, win and lose jingles once the game ends.
 */
using UnityEngine;
 
public class GameplayMusicManager  : MonoBehaviour {
 
	static public MusicType menuNav = MusicType.Splash;
	
	public AudioSource[] GameMusic;
	public AudioSource MenuMusic;
	public AudioSource OptionsMusic;
	public AudioSource ComicMusic;
	public AudioSource PauseMusic;
	public AudioSource StoryWinJingle;
	public AudioSource StoryLoseJingle;
	public AudioSource InfiniteLoseJingle;
	public AudioSource BGSounds;
	public float minTimeSilence;
	public float maxTimeSilence;
	private float timeSilenceIsFor;
	
	private float timeSinceSongFinished;
	private int musicToPlay;
	static public bool shouldUpdate;
	static public bool isMusicPlaying;
	static public float currentMusicVolume;
	private bool isGameFinished;
	
	static GameplaySceneState musicManagerState;
	
	static public bool shouldPlayWinJingle;
	static public bool shouldPlayLoseJingle;
	
 
 
	void Start () {
		DontDestroyOnLoad(gameObject);
		currentMusicVolume = PlayerSettings.GetGameMusicVolume();
		UpdateVolumes();
	}
 
	/// <summary>
	/// Does nothing while a song is flagged as playing. Otherwise it stops every game song, starts
	/// a random one, and draws the silence that will follow it.
	/// </summary>
	void RandomPickSong()
	{
		if(isMusicPlaying == false)
		{
			musicToPlay = Random.Range(0, GameMusic.Length);
 
			for(int i =0; i<GameMusic.Length;i++)
				GameMusic[i].Stop();
 
			GameMusic[musicToPlay].Play();
			isMusicPlaying = true;
			timeSilenceIsFor = Random.Range(minTimeSilence,maxTimeSilence);
		}
	}
	
	/// <summary>
	/// Credits shares the Comic setting. Values not listed leave both fields unchanged.
	/// </summary>
	static public void ChangeMusicManagerState(MusicType musicTypeToPlay)
	{
		switch(musicTypeToPlay)
		{
			case MusicType.Comic:
				menuNav = MusicType.Comic;
				musicManagerState = GameplaySceneState.Menus;
				break;
			case MusicType.Credits:
				menuNav = MusicType.Comic;
				musicManagerState = GameplaySceneState.Menus;
				break;
				
			case MusicType.Options:
				menuNav = MusicType.Options;
				musicManagerState = GameplaySceneState.Menus;
				break;
				
			case MusicType.Splash:
				menuNav = MusicType.Splash;
				musicManagerState = GameplaySceneState.Menus;
				break;
			case MusicType.Menu:
				menuNav = MusicType.Menu;
				musicManagerState = GameplaySceneState.Menus;
				break;
		}
			
	}
	
	/// <summary>
	/// While the state is Win or Lose, only the state changes, and menuNav is left as it is. Any
	/// other state also switches menuNav to InGame.
	/// </summary>
	static public void ChangeMusicManagerState(GameplaySceneState gameState)
	{
		if(musicManagerState == GameplaySceneState.Win || musicManagerState == GameplaySceneState.Lose)
		{
			if(musicManagerState != GameplaySceneState.Paused)
			{
				musicManagerState = gameState;
			}
		}
		else
		{
			musicManagerState = gameState;
			menuNav = MusicType.InGame;
		}
	}
	
	/// <summary>
	/// Silences every source except the one belonging to the current menuNav. Splash keeps BGSounds
	/// as its sound. InGame only pauses PauseMusic, and Pause pauses the game songs instead of
	/// stopping them.
	/// </summary>
	void StopAllOtherSongs()
	{		
		switch(menuNav)
		{
			case MusicType.Splash:
				for(int i =0; i<GameMusic.Length;i++)
				{
					GameMusic[i].Stop();
				}
				OptionsMusic.Stop();
				ComicMusic.Stop();
				PauseMusic.Stop();
				MenuMusic.Stop();
				
				StoryWinJingle.Stop();
				StoryLoseJingle.Stop();
				InfiniteLoseJingle.Stop();
				
				isMusicPlaying = false;
			break;
			
			case MusicType.Menu:
				for(int i =0; i<GameMusic.Length;i++)
					GameMusic[i].Stop();
				OptionsMusic.Stop();
				ComicMusic.Stop();
				PauseMusic.Stop();
				isMusicPlaying = false;
				StoryWinJingle.Stop();
				StoryLoseJingle.Stop();
				InfiniteLoseJingle.Stop();

				BGSounds.Stop();
				
			break;
			
			case MusicType.Comic:
			case MusicType.Credits:
				for(int i =0; i<GameMusic.Length;i++)
				GameMusic[i].Stop();
				OptionsMusic.Stop();
				MenuMusic.Stop();
				PauseMusic.Stop();
				isMusicPlaying = false;
				StoryWinJingle.Stop();
				StoryLoseJingle.Stop();
				InfiniteLoseJingle.Stop();

				BGSounds.Stop();
			break;
			
			case MusicType.Options:
				for(int i =0; i<GameMusic.Length;i++)
					GameMusic[i].Stop();
				MenuMusic.Stop();
				ComicMusic.Stop();
				PauseMusic.Stop();
				isMusicPlaying = false;
				StoryWinJingle.Stop();
				StoryLoseJingle.Stop();
				InfiniteLoseJingle.Stop();

				BGSounds.Stop();
			break;

			case MusicType.InGame:
				MenuMusic.Stop();
				OptionsMusic.Stop();
				ComicMusic.Stop();
				PauseMusic.Pause();
				
				StoryWinJingle.Stop();
				StoryLoseJingle.Stop();
				InfiniteLoseJingle.Stop();


			break;
				
			case MusicType.Pause:
				for(int i =0; i<GameMusic.Length;i++)
					GameMusic[i].Pause();
				OptionsMusic.Stop();
				ComicMusic.Stop();
				MenuMusic.Stop();
				isMusicPlaying = false;
			break;		
		}
	}
 
 
	void UpdateVolumes()
	{
		for(int i =0; i<GameMusic.Length;i++)
		{
			GameMusic[i].volume = currentMusicVolume;
		}
 
		MenuMusic.volume = currentMusicVolume;
		OptionsMusic.volume = currentMusicVolume;
		ComicMusic.volume = currentMusicVolume;
		PauseMusic.volume = currentMusicVolume;
		StoryWinJingle.volume = currentMusicVolume;
		StoryLoseJingle.volume = currentMusicVolume;
		InfiniteLoseJingle.volume = currentMusicVolume;
		// Ambient sounds play at 45% of music volume, so 0.8 becomes 0.36.
		BGSounds.volume = currentMusicVolume * 0.45f;
		shouldUpdate = false;
	}
 
	/// <summary>
	/// Changes take effect on the next Update, through shouldUpdate.
	/// </summary>
	static public void UpdatedMusicVolume(float musicVolume)
	{
		currentMusicVolume = musicVolume;
		shouldUpdate = true;
	}	
 
	void Update () {
		if(shouldUpdate)
		{
			UpdateVolumes();
		}
		
		if(menuNav == MusicType.InGame)
		{
			if(BGSounds.isPlaying == false)
			{
				BGSounds.Play ();
			}
			
			// Each frame before play starts, this clears other audio, makes sure a song is running
			// and resets the jingle requests.
			if(BallManager.currentState == GameplaySceneState.Embark || BallManager.currentState == GameplaySceneState.Tutorial)
			{
				StopAllOtherSongs();
				RandomPickSong();
				
				isGameFinished = false;
				shouldPlayWinJingle = false;
				shouldPlayLoseJingle = false;
			}
			
			// Notes the moment the song ends. With a 5 second silence and an end at t = 100, the
			// next song starts at t ≥ 105.
			if(!GameMusic[musicToPlay].isPlaying && isMusicPlaying == true)
			{
				timeSinceSongFinished = Time.time;
				isMusicPlaying = false;
			}
			
			if(!GameMusic[musicToPlay].isPlaying && Time.time - timeSinceSongFinished >= timeSilenceIsFor)
			{
				RandomPickSong();
			}
			
			if(BallManager.currentState == GameplaySceneState.Paused)
			{	
				menuNav = MusicType.Pause;
				
				// Other sources are left alone while a lose jingle is playing, so it can finish.
				if(StoryLoseJingle.isPlaying == false && InfiniteLoseJingle.isPlaying == false)
				{
					StopAllOtherSongs();
				}
				BGSounds.Pause();
				
				
				// Each jingle request plays once and is then cleared. Campaign and Puzzle use the
				// story lose jingle; other level types use the infinite one.
				if(shouldPlayWinJingle == true)
				{
					StoryWinJingle.Play();
					isGameFinished = true;
					shouldPlayWinJingle = false;
				}
				
				if(shouldPlayLoseJingle == true)
				{
					
					if(LevelLoader.levelType == LevelType.Campaign || LevelLoader.levelType == LevelType.Puzzle)
					{
						StoryLoseJingle.Play();
					}
					else
					{
						InfiniteLoseJingle.Play();
					}
					
					isGameFinished = true;
					shouldPlayLoseJingle = false;
				}
			}
			
			if(BallManager.currentState == GameplaySceneState.Lose)
			{
				GameMusic[musicToPlay].Stop();
				menuNav = MusicType.Pause;
				isGameFinished = true;
				
				if(LevelLoader.levelType == LevelType.Campaign || LevelLoader.levelType == LevelType.Puzzle)
				{
					StoryLoseJingle.Play();
				}
				else
				{
					InfiniteLoseJingle.Play();
				}
				
			}
			
			if(BallManager.currentState == GameplaySceneState.Win)
			{
				StoryWinJingle.Play();
				GameMusic[musicToPlay].Stop();
				menuNav = MusicType.Pause;
				isGameFinished = true;
			}
		}
		
		else if(menuNav == MusicType.Pause)
		{
			// Leaving pause for gameplay switches back to the in-game song and ambient sounds.
			if(BallManager.currentState == GameplaySceneState.Gameplay)
			{
				menuNav = MusicType.InGame;
				GameMusic[musicToPlay].Play();
				BGSounds.Play ();
				StopAllOtherSongs();
			}
			
			// Once a game has ended, pause music starts when nothing else is playing, after any
			// jingle finishes.
			if(isGameFinished)
			{
				if(BallManager.currentState == GameplaySceneState.Paused
				&& PauseMusic.isPlaying == false
				&& StoryWinJingle.isPlaying == false
				&& StoryLoseJingle.isPlaying == false
				&& InfiniteLoseJingle.isPlaying == false)
				{
					menuNav = MusicType.Pause;
					PauseMusic.Play();
					StopAllOtherSongs();
				}
			}
		}
		else
		{
			// Menu tracks restart whenever they stop. Other sources are then silenced based on the
			// new menuNav.
			if(menuNav == MusicType.Menu && MenuMusic.isPlaying == false)
			{
				MenuMusic.Play();
				StopAllOtherSongs();
			}
			if(menuNav == MusicType.Comic && ComicMusic.isPlaying == false)
			{
				ComicMusic.Play();
				StopAllOtherSongs();
			}
			if(menuNav == MusicType.Credits && ComicMusic.isPlaying == false)
			{
				ComicMusic.Play();
				StopAllOtherSongs();
			}
			if(menuNav == MusicType.Options && OptionsMusic.isPlaying == false)
			{
				OptionsMusic.Play();
				StopAllOtherSongs();
			}
			if(menuNav == MusicType.Splash && BGSounds.isPlaying == false)
			{
				BGSounds.Play ();
				StopAllOtherSongs();
			}
		}
	}
}
