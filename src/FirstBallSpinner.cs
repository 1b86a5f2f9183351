/*
 * Scrolls a row of five balls sideways, drawing each one larger near the middle, until asked to
 * stop. It then reports the colour of the ball in the centre slot to the BallManager and hides
 * itself. setBallColours picks the colours, Stop starts the slowdown, and isDone tells callers
 * when the colour has been handed over.
 */
using UnityEngine;
using System.Collections.Generic;
public class FirstBallSpinner : MonoBehaviour {
 
	public GameObject ball1;
	public GameObject ball2;
	public GameObject ball3;
	public GameObject ball4;
	public GameObject ball5;
 
	private Vector3 ballScale;
	private Ball b1, b2, b3, b4, b5;
 
	private List<Ball> balls;
	
	public BallManager manager;
 
	private bool isStopping;
	private float mScrollAmount;
	private float scrollSpeed;
 
	private bool mIsDone;
	
	/// <summary>
	/// Relies on Start having built balls. An empty list gets WildCard added to the caller's own
	/// list. With a single colour the row stands still at an offset of 200, since every ball looks
	/// the same.
	/// </summary>
	public void setBallColours(List<BallType> allColours)
	{
		if(allColours.Count < 1)
		{
			allColours.Add(BallType.WildCard);
		}
		
		if(allColours.Count <= 1)
		{
			scrollSpeed = 0;
			mScrollAmount = 200;
		}
		else
		{
			scrollSpeed = 2000;
		}
		
		for(int i =0;i<5;i++)
		{
			balls[i].SetColour(allColours[Random.Range(0, allColours.Count)]);
		}
	}
 
	void Start()
	{
		mIsDone = false;
		isStopping = false;
		ballScale = new Vector3(24,24,1.0f);
		mScrollAmount = 0.0f;
 
		b1 = (Ball)ball1.GetComponent("Ball");
		b2 = (Ball)ball2.GetComponent("Ball");
		b3 = (Ball)ball3.GetComponent("Ball");
		b4 = (Ball)ball4.GetComponent("Ball");
		b5 = (Ball)ball5.GetComponent("Ball");
 
		b1.SetColour(BallType.Blue);
		b2.SetColour(BallType.Green);
		b3.SetColour(BallType.Red);
		b4.SetColour(BallType.Yellow);
		b5.SetColour(BallType.Purple);
 
		balls = new List<Ball>();
		balls.Add(b1);
		balls.Add(b2);
		balls.Add(b3);
		balls.Add(b4);
		balls.Add(b5);
 
		b1.hideOffscreenIndicator();
		b2.hideOffscreenIndicator();
		b3.hideOffscreenIndicator();
		b4.hideOffscreenIndicator();
		b5.hideOffscreenIndicator();
		
	}
 
	void setBallPositions()
	{
		for(int i=0;i<balls.Count;i++)
		{
			Ball b = balls[i];
			b.ball.transform.position = new Vector3(transform.position.x + 300*i + mScrollAmount,transform.position.y,transform.position.z);
			// Maps the ball's offset onto a sine curve. At scroll 0, slot 2 sits 600 along, giving
			// sin(0.4π − 0.15) ≈ 0.89 and a scale factor near 1.0. Slot 0 gives sin(−0.15), for a
			// factor of about 0.3.
			float tmp = ((b.ball.transform.position.x - transform.position.x) / 1500) * Mathf.PI;
			tmp = tmp - 0.15f;
			float val = Mathf.Sin(tmp);
 
			b.ball.transform.localScale = ballScale * ((val/1.5f) + 0.4f);
			
		}
		
		// Each full 300 of scroll moves the last ball to the front, so balls[2] stays the centre
		// ball. The new order is positioned on the next pass.
		while(mScrollAmount > 300)
		{
			mScrollAmount = mScrollAmount - 300;
			Ball t = balls[balls.Count -1];
			balls.RemoveAt(balls.Count -1);
			balls.Insert(0,t);
		}
	}
 
	public bool isDone()
	{
		return mIsDone;
	}
	
	public void Stop()
	{
		isStopping = true;
	}
 
	
	BallType getMiddleBallColour()
	{	
		return balls[2].GetColour();
	}
 
	void Update () 
	{
		b1.hideOffscreenIndicator();
		b2.hideOffscreenIndicator();
		b3.hideOffscreenIndicator();
		b4.hideOffscreenIndicator();
		b5.hideOffscreenIndicator();
		
		mScrollAmount += Time.deltaTime * scrollSpeed;
		
		if(isStopping == true)
		{
			// Slows by 5000 per second, so a speed of 2000 stops in about 0.4 seconds.
			// Deactivating the object then ends further Update calls.
			if(scrollSpeed > 0)
			{
				scrollSpeed -= Time.deltaTime * 5000;
			}
			else 
			{
				scrollSpeed =0;
				manager.setFirstBallToSpawn(getMiddleBallColour());
				hide ();
				mIsDone = true;
			}
		}
		
		setBallPositions();
	}
	public void hide()
	{
		gameObject.hideFlags = HideFlags.HideInHierarchy;
		gameObject.SetActiveRecursively(false);
	}
	
	public void setDone()
	{
		mIsDone = true;
	}
	
	public void show()
	{
		gameObject.hideFlags = HideFlags.None;
		gameObject.SetActiveRecursively(true);
		mIsDone = false;
	}
}
