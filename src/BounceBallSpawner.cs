/*
 * Spawns bounceBall copies at random 0.2 to 1 second intervals, at height 500 and depth 1800.
 */
using UnityEngine;

public class BounceBallSpawner : MonoBehaviour {
	public GameObject bounceBall;
	private float timeUntilNextSpawn;
	
	private int numSpawned;
	
	// Use this for initialization
	void Start () 
	{
		// The first ball appears after a quarter of a second.
		timeUntilNextSpawn = 0.25f;
		numSpawned = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(timeUntilNextSpawn <= 0)
		{
			timeUntilNextSpawn = Random.value*0.8f + 0.2f;
			GameObject newBounceBall = (GameObject)Instantiate(bounceBall);
			
			float xPos = 0;
			
			// Even counts spawn on the left and odd counts on the right, so the sides alternate,
			// starting on the left.
			if(numSpawned%2 == 0)
			{
				xPos = Random.Range(-1772,-1346);
			}
			else
			{
				xPos = Random.Range(1396,1700);
			}
			
			newBounceBall.transform.position = new Vector3(xPos,500,1800);
			
			numSpawned++;
		}
		
		timeUntilNextSpawn -= Time.deltaTime;
	}
}
