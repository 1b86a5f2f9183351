using UnityEngine;

/// <summary>
/// Keeps one persistent instance of each menu music type across scene loads, using a static flag
/// per type. The first instance of a type survives, and later duplicates destroy themselves in
/// Awake. The static menuNav names the music that should play; instances of any other type destroy
/// themselves in Update, and InGame removes them all. Volume changes arrive through
/// AudioManipulated as static values that Update applies.
/// </summary>
public class MusicDontDestroy : MonoBehaviour 
{
	public MusicType music = MusicType.Menu;
	
	public static bool isMenuMusicPlaying;
	public static bool isOptionsMusicPlaying;
	public static bool isComicMusicPlaying;
	public static bool isCreditsMusicPlaying;
	public static MusicType menuNav = MusicType.Menu;
	public static bool volumeChange = false;
	public static float currentMusicVolume;
	
	/// <summary>
	/// Stores the volume and raises a one-shot flag; the first instance to run Update applies it
	/// and clears the flag, so instances updating after it in that frame skip it.
	/// </summary>
	public static void AudioManipulated(float sensitivity){
		volumeChange = true;
		currentMusicVolume = sensitivity;
	}
	
	void Awake()
	{
		if(music == MusicType.Menu)
		{
			if(isMenuMusicPlaying)
			{
				Remove();
			}
			else
			{
				DontDestroyOnLoad(gameObject);
				isMenuMusicPlaying = true;
			}
		}
		if(music == MusicType.Options)
		{
			if(isOptionsMusicPlaying)
			{
				Remove();
			}
			else
			{
				DontDestroyOnLoad(gameObject);
				isOptionsMusicPlaying = true;
			}
		}
		
		if(music == MusicType.Comic)
		{
			if(isComicMusicPlaying)
			{
				Remove();
			}
			else
			{
				DontDestroyOnLoad(gameObject);
				isComicMusicPlaying = true;
			}
		}
		
		if(music == MusicType.Credits)
		{
			if(isCreditsMusicPlaying)
			{
				Remove();
			}
			else
			{
				DontDestroyOnLoad(gameObject);
				isCreditsMusicPlaying = true;
			}
		}

	}
	
	void Update()
	{
		if(menuNav == MusicType.Options && music != MusicType.Options)
		{
			Remove();
			// Clearing the other types' flags lets an instance of those types persist again the
			// next time one is loaded.
			isMenuMusicPlaying = false;
			isComicMusicPlaying = false;
			isCreditsMusicPlaying = false;
		}
		
		if(menuNav == MusicType.Menu && music != MusicType.Menu)
		{
			Remove();
			isOptionsMusicPlaying = false;
			isComicMusicPlaying = false;
			isCreditsMusicPlaying = false;
		}

		if(menuNav == MusicType.Comic && music != MusicType.Comic)
		{
			Remove();
			isOptionsMusicPlaying = false;
			isMenuMusicPlaying = false;
			isCreditsMusicPlaying = false;
		}
		
		if(menuNav == MusicType.Credits && music != MusicType.Credits)
		{
			Remove();
			isMenuMusicPlaying = false;
			isOptionsMusicPlaying = false;
			isComicMusicPlaying = false;
		}
		
		if(menuNav == MusicType.InGame)
		{
			Remove();
			isMenuMusicPlaying = false;
			isOptionsMusicPlaying = false;
			isComicMusicPlaying = false;
			isCreditsMusicPlaying = false;

			
		}
		if(volumeChange){
			gameObject.audio.volume = currentMusicVolume;
			volumeChange = false;
		}
			
	}
	
	private void Remove()
	{
		Destroy(gameObject);
	}
}
