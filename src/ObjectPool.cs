using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The pool is a ScriptableObject, so it is never attached to a scene object. setBallPrefab must be
/// called before PreseedBalls or before the pool runs dry, because CreateNewBall instantiates
/// mBallPrefab.
/// </summary>
public class ObjectPool : ScriptableObject {
	
	private GameObject mBallPrefab = null;
	
	List<Ball> mBallPool = null;
	
	
	// Create a tonne of balls to prepare for the next run
	public void PreseedBalls(uint number) {
		
		// This replaces the list outright. Balls already in the old list are no longer tracked by
		// the pool.
		mBallPool = new List<Ball>();
		for(int i = 0; i < number; i++) {
			Ball newBall = CreateNewBall(BallType.Red);
			// Every preseeded ball starts Red. Its colour is set again when it is taken out of the
			// pool.
			DisableBall(newBall);
			mBallPool.Add(newBall);
		}
	}
	
	public void setBallPrefab(GameObject ballPrefab) {
		mBallPrefab = ballPrefab;
	}
	
	// Get a ball from the queue, and instantiate more when necessary
	public Ball GetBallFromPool(BallType colour) {
		
		// if the list is empty
		if(mBallPool.Count < 1) {
			// A ball made here is already active and visible, so it skips ActivateBall. It can
			// still be returned with RecycleBall.
			return CreateNewBall(colour);
		}
		
		// Get the ball
		Ball ball = mBallPool[mBallPool.Count - 1];
		// This takes the last ball added, so the pool behaves like a stack.
		mBallPool.Remove(ball);

		// Set the ball to its correct type
		ball.SetColour(colour);
		
		ActivateBall(ball);
		
		return ball;
	}

	
	public void RecycleBall(Ball ball) {
		
		//Clean the ball and put it in the list
		DisableBall(ball);
		// Nothing stops the same ball being recycled twice. If that happens it sits in the list
		// twice and could be handed out to two callers.
		mBallPool.Add(ball);
	}
	
	
	/***************************
	 * Helpers
	 **************************/
	private Ball CreateNewBall(BallType colour)
	{
		GameObject ball = GameObject.Instantiate(mBallPrefab) as GameObject;

		(ball.GetComponent("Ball") as Ball).SetColour(colour);
		
		return ball.GetComponent("Ball") as Ball;
	}

	private void DisableBall(Ball ball)
	{
		ball.ball.SetActiveRecursively(false);
		// The ball stays hidden from the hierarchy while it waits in the pool, and a scene load
		// still destroys it. ActivateBall clears this flag.
		ball.ball.hideFlags = HideFlags.HideInHierarchy;
		
		ball.hideOffscreenIndicator();		
		ball.resetScale();
	}
	
	private void ActivateBall(Ball ball)
	{
		ball.ball.hideFlags = HideFlags.None;
		ball.ball.SetActiveRecursively(true);
		
		ball.hideOffscreenIndicator();
	}
}
