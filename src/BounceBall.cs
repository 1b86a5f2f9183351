/*
 * Drives one decorative ball: Start picks one of five random colours, shows it by pointing the
 * mesh UVs at a region of a texture atlas, and sets a random starting speed and sideways drift.
 * Each frame, Update adds a constant acceleration to the vertical speed and moves the ball along
 * its own axes. Each time the ball's z position drops below the next entry in a list of four
 * falling thresholds, the speed flips sign and is damped. Once all four thresholds are used, the
 * ball object and this component are destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class BounceBall : MonoBehaviour {
	
	private BallType mColour;
	public GameObject ball;
	private double mSpeed;
	private double mPos;
	private double xSpeed;
	List<double> bounceHeights;
	
	// Use this for initialization
	void Start () 
	{
		SetColour(GetRandomColour());
		
		// Only z is reset, to 1800, which lies above the first bounce threshold of 574.
		ball.transform.position = new Vector3(ball.transform.position.x,ball.transform.position.y, 1800);
		
		// This is a random integer between -3000 and 0, so each ball starts with a different,
		// non-positive speed.
		mSpeed = Random.Range(0,-3000);
		mPos = 0;
		
		// The thresholds are consumed front to back, one per bounce, so their order matters and
		// the list length sets the number of bounces.
		bounceHeights = new List<double>();
		bounceHeights.Add(574);
		bounceHeights.Add(-417);
		bounceHeights.Add(-1337);
		bounceHeights.Add(-1800);
		
		// Random.value is in 0..1, so the drift ranges from -200 to 200 units per second.
		xSpeed = Random.value*400 - 200;
	}
	
	private BallType GetRandomColour()
	{
		List<BallType> possibleColours = new List<BallType>();

		possibleColours.Add(BallType.Red);
		possibleColours.Add(BallType.Green);
		possibleColours.Add(BallType.Blue);
		possibleColours.Add(BallType.Purple);
		possibleColours.Add(BallType.Yellow);
		
		// The int overload of Random.Range excludes the maximum, so each of the five entries is
		// equally likely.
		return possibleColours[Random.Range(0, possibleColours.Count)];
	}
		
	public void SetColour(BallType colour)
	{
		mColour = colour;
		float left = 0f;
		float top = 0f;
		float right = 1f;
		float bottom = 1f;
		// Any type without a case keeps the full 0..1 rectangle, which shows the whole texture.
		switch(colour)
		{
		case BallType.Yellow:
			left = 0f;
			right = 0.1875f;
			top = 0.8125f;
			bottom = 1f;
			break;
		case BallType.Blue:
			left = 0.1875f;
			right = 0.371875f;
			top = 0.815625f;
			bottom = 1f;
			break;
		case BallType.Black:
			left = 0.375f;
			right = 0.55625f;
			top = 0.815625f;
			bottom = 1f;
			break;
		case BallType.Red:
			left = 0f;
			right = 0.184375f;
			top = 0.63125f;
			bottom = 0.80625f;
			break;
		case BallType.Green:
			left = 0.1875f;
			right = 0.371875f;
			top = 0.634375f;
			bottom = 0.8125f;
			break;
		case BallType.Purple:
			left = 0.375f;
			right = 0.553125f;
			top = 0.63125f;
			bottom = 0.809375f;
			break;
		case BallType.Bomb:
			left = 0.559375f;
			right = 0.746875f;
			top = 0.8125f;
			bottom = 1f;
			break;
		case BallType.DoubleYellow:
			left = 0f;
			right = 0.184375f;
			top = 0.44375f;
			bottom = 0.628125f;
			break;
		case BallType.DoubleBlue:
			left = 0.1875f;
			right = 0.371875f;
			top = 0.44375f;
			bottom = 0.628125f;
			break;
		case BallType.DoubleRed:
			left = 0f;
			right = 0.184375f;
			top = 0.25625f;
			bottom = 0.440625f;
			break;
		case BallType.DoubleGreen:
			left = 0.1875f;
			right = 0.371875f;
			top = 0.25625f;
			bottom = 0.440625f;
			break;
		case BallType.DoublePurple:
			left = 0.375f;
			right = 0.55625f;
			top = 0.25625f;
			bottom = 0.4375f;
			break;
		case BallType.Indestructable:
			left = 0.375f;
			right = 0.559375f;
			top = 0.440625f;
			bottom = 0.625f;
			break;
		case BallType.WildCard:
			left = 0.559375f;
			right = 0.746875f;
			top = 0.63125f;
			bottom = 0.809375f;
			break;
		case BallType.ChainReaction:
			left = 0.5625f;
			right = 0.746875f;
			top = 0.44375f;
			bottom = 0.628125f;
			break;
		}
		// Unity's MeshFilter.mesh gives this object its own mesh instance, so changing its UVs
		// does not recolour other balls.
		Mesh mesh = ((MeshFilter)ball.GetComponent(typeof(MeshFilter))).mesh;
		Vector2[] uv = new Vector2[4];
		// The four UVs are assigned in vertex order, which assumes a four-vertex quad laid out in
		// that order.
		uv[0] = new Vector2(left, top);
		uv[1] = new Vector2(left, bottom);
		uv[2] = new Vector2(right, bottom);
		uv[3] = new Vector2(right, top);
		mesh.uv = uv; // Reassign the UVs
	}
	
	// Update is called once per frame
	void Update () 
	{
		// At 60 fps, deltaTime is about 0.0167, which adds about 150 to the speed per frame.
		mSpeed += Time.deltaTime*9000;
		ball.transform.Translate(new Vector3((float)(xSpeed*Time.deltaTime), (float)(Time.deltaTime*mSpeed),0));
		
		if(bounceHeights.Count > 0)
		{
			// The x bounds are only checked while bounces remain.
			if(ball.transform.position.x < -1867 || ball.transform.position.x > 1867)
			{
				xSpeed *= -1;
			}
			
			if(ball.transform.position.z < bounceHeights[0])
			{
				// The speed reverses and keeps 65% of its size, so a speed of 3000 becomes -1950.
				mSpeed *= -0.65f;
				bounceHeights.RemoveAt(0);
			}
		}
		else
		{
			Destroy(ball);
			Destroy(this);
		}
	}
}
