/*
 * Plays gameplay sound effects. Start gathers the pop, bomb, chain and hit sources assigned in the
 * inspector into lists. Each play method then picks one entry from its list uniformly at random,
 * while the super pop has one fixed source. The lists only exist once Start has run, so the play
 * methods must be called after it.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameplaySoundManager : MonoBehaviour 
{
	public AudioSource pop1;
	public AudioSource pop2;
	public AudioSource pop3;
	public AudioSource pop4;
	public AudioSource superPop;
	
	public AudioSource bomb1;
	public AudioSource bomb2;
	public AudioSource bomb3;
	
	public AudioSource chainSound1;
	public AudioSource chainSound2;
	public AudioSource chainSound3;
	
	public AudioSource hit1;
	public AudioSource hit2;
	public AudioSource hit3;
	public AudioSource hit4;
	public AudioSource hit5;
	public AudioSource hit6;
	public AudioSource hit7;
	public AudioSource hit8;
	public AudioSource hit9;
	public AudioSource hit10;
	
		
	/// <summary>
	/// Filled once in Start, in field order; the random pickers index into these.
	/// </summary>
	private List<AudioSource> popSounds;
	private List<AudioSource> bombSounds;
	private List<AudioSource> chainSounds;
	private List<AudioSource> hitSounds;
	
	public void playHitSound()
	{
		// Random.value can return exactly 1, so the scaled index is clamped: with 10 hit sounds,
		// 0.57 gives index 5, while 1.0 gives 10 and Min turns it into 9.
		float tIndex = Random.value;
		hitSounds[Mathf.Min((int)(tIndex*hitSounds.Count), hitSounds.Count - 1)].Play();
	}
	public void playChainSound()
	{
		float tIndex = Random.value;
		chainSounds[Mathf.Min((int)(tIndex*chainSounds.Count), chainSounds.Count - 1)].Play();
	}
	public void playPopSound()
	{
		float tIndex = Random.value;
		popSounds[Mathf.Min((int)(tIndex*popSounds.Count), popSounds.Count - 1)].Play();
	}
	public void playBombSound()
	{
		float tIndex = Random.value;
		bombSounds[Mathf.Min((int)(tIndex*bombSounds.Count), bombSounds.Count - 1)].Play();
	}
	public void playSuperPopSound()
	{
		superPop.Play();
        Debug.Log("Super Pop sound was played");
	}
	void Start ()
	{
		popSounds = new List<AudioSource>();
		popSounds.Add (pop1);
		popSounds.Add (pop2);
		popSounds.Add (pop3);
		popSounds.Add (pop4);
		
		bombSounds = new List<AudioSource>();
		bombSounds.Add (bomb1);
		bombSounds.Add (bomb2);
		bombSounds.Add (bomb3);
		
		chainSounds = new List<AudioSource>();
		chainSounds.Add (chainSound1);
		chainSounds.Add (chainSound2);
		chainSounds.Add (chainSound3);
		
		hitSounds = new List<AudioSource>();
		hitSounds.Add (hit1);
		hitSounds.Add (hit2);
		hitSounds.Add (hit3);
		hitSounds.Add (hit4);
		hitSounds.Add (hit5);
		hitSounds.Add (hit6);
		hitSounds.Add (hit7);
		hitSounds.Add (hit8);
		hitSounds.Add (hit9);
		hitSounds.Add (hit10);
	}
	void Update ()
	{
		
	}
}
