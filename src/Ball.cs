/*
 * Holds one ball's type and combo count, paints that type onto two quad meshes (the ball and its
 * offscreen indicator) by rewriting their UVs, and answers type questions such as whether two
 * balls match or whether a ball is a double colour. scaleUp enlarges the ball by a random factor
 * and sets shouldScale. Update then eases the scale back toward originalScale each frame, and
 * resetScale snaps it the rest of the way. ChangeDoubleColourToSingleColour can call scaleUp
 * before it recolours through SetColour. Kill resets the combo and hands the ball to the shared
 * BallManager pool.
 */
using UnityEngine;
using System;

public class Ball : MonoBehaviour {
	public GameObject ball;
	public GameObject offscreenIndicator;

	/// <summary>
	/// Written only by SetColour; AreColoursEqual, IsDoubleColour and
	/// ChangeDoubleColourToSingleColour all branch on it.
	/// </summary>
	private BallType mColour;
	private int mComboCount;

	// chain reaction
	private Vector3 originalScale;
	/// <summary>
	/// True while the shrink-back animation runs; both Update and resetScale do nothing while it is
	/// false.
	/// </summary>
	private bool shouldScale;

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Random.value lies in 0..1, so the factor lies in 1..6; for example 0.5 gives 3.5, making the
	/// ball 84 x 84 x 3.5 before Update shrinks it back to 24 x 24 x 1.
	/// </summary>
	public void scaleUp () {
		originalScale = new Vector3 (24, 24, 1);
		float scaleFloat = (UnityEngine.Random.value * 5) + 1;
		this.ball.transform.localScale = new Vector3 (originalScale.x * scaleFloat, originalScale.y * scaleFloat, originalScale.z * scaleFloat);
		shouldScale = true;
	}

	public void showOffscreenIndicator(){
		// Clearing the hide flags makes the indicator listed in the hierarchy again, undoing
		// hideOffscreenIndicator.
		offscreenIndicator.hideFlags = 0;
		offscreenIndicator.SetActiveRecursively(true);
	}
	
	public void hideOffscreenIndicator(){
		offscreenIndicator.hideFlags = HideFlags.HideInHierarchy;

		offscreenIndicator.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Any input that is not a double colour returns None, whereas getSingleFromDouble returns Red
	/// for the same input.
	/// </summary>
	public BallType GetSingleColourForDoubleColour(BallType colour)
	{
		switch (colour)
		{
		case BallType.DoubleBlue:
			return BallType.Blue;
		case BallType.DoubleGreen:
			return BallType.Green;
		case BallType.DoublePurple:
			return BallType.Purple;
		case BallType.DoubleRed:
			return BallType.Red;
		case BallType.DoubleYellow:
			return BallType.Yellow;
		}
		
		return BallType.None;
	}
	
	/// <summary>
	/// Each case picks two UV rectangles, the first for the ball mesh and the second for the
	/// indicator mesh, and divides each coordinate by 512 or 640 to put it in the 0..1 texture
	/// range. A type with no case, such as None, keeps the defaults: the ball shows the whole
	/// texture and the indicator collapses to a zero-size rectangle at the origin.
	/// </summary>
	public void SetColour (BallType colour)
	{
		this.mColour = colour;
		
		float startu = 0;
		float startv = 0;
		float endu = 1;
		float endv = 1;
		
		float startu2 = 0;
		float startv2 = 0;
		float endu2 = 0;
		float endv2 = 0;
		
		
		switch (colour)
		{
		case BallType.Yellow:
			startu = 0f / 512f;
			startv = 416f / 512f;
			endu = 96f / 512f;
			endv = 512f / 512f;
			
			startu2 = 296f / 512f;
			startv2 = 32f / 512f;
			endu2 = 428f / 512f;
			endv2 = 192f / 512f;
			
			break;
		case BallType.Blue:
			startu = 96f / 512f;
			startv = 522f / 640f;
			endu = 238f / 640f;
			endv = 1f;
			
			startu2 = 132f / 512f;
			startv2 = 352f / 512f;
			endu2 = 264f / 512f;
			endv2 = 512f / 512f;
			
			break;
		case BallType.Black:
			startu = 192f / 512f;
			startv = 522f / 640f;
			endu = 356f / 640f;
			endv = 1f;
			
			startu2 = 0f / 512f;
			startv2 = 352f / 512f;
			endu2 = 132f / 512f;
			endv2 = 512f / 512f;
			
			break;
		case BallType.Red:
			startu = 0f / 512f;
			startv = 404 / 640.0f;
			endu = 118 / 640.0f;
			endv = 516f / 640.0f;
			
			startu2 = 264 / 512.0f;
			startv2 = 192 / 512.0f;
			endu2 = 396 / 512.0f;
			endv2 = 352 / 512.0f;
			
			break;
		case BallType.Green:
			startu = 96f / 512f;
			startv = 406f / 640f;
			endu = 238 / 640f;
			endv = 416 / 512.0f;
			
			startu2 = 0.0f;
			startv2 = 192 / 512.0f;
			endu2 = 132 / 512.0f;
			endv2 = 352 / 512.0f;
			
			break;
		case BallType.Purple:
			startu = 192 / 512.0f;
			startv = 404 / 640.0f;
			endu = 354 / 640.0f;
			endv = 518 / 640.0f;
			
			startu2 = 132 / 512.0f;
			startv2 = 192 / 512.0f;
			endu2 = 264 / 512.0f;
			endv2 = 352 / 512.0f;
			
			break;
		case BallType.Bomb:
			startu = 358 / 640.0f;
			startv = 520 / 640.0f;
			endu = 478 / 640.0f;
			endv = 512 / 512.0f;
			
			startu2 = 0 / 512.0f;
			startv2 = 352 / 512.0f;
			endu2 = 132 / 512.0f;
			endv2 = 512 / 512.0f;
			
			break;
		case BallType.DoubleYellow:
			startu = 0f / 512f;
			startv = 284f / 640f;
			endu = 118 / 640.0f;
			endv = 402 / 640.0f;
			
			startu2 = 296f / 512f;
			startv2 = 32f / 512f;
			endu2 = 428f / 512f;
			endv2 = 192f / 512f;
			
			break;
		case BallType.DoubleBlue:
			startu = 96f / 512f;
			startv = 284f / 640f;
			endu = 238 / 640.0f;
			endv = 402 / 640.0f;
			
			startu2 = 132f / 512f;
			startv2 = 352f / 512f;
			endu2 = 264f / 512f;
			endv2 = 512f / 512f;
			
			break;
		case BallType.DoubleRed:
			startu = 0f / 512f;
			startv = 164 / 640.0f;
			endu = 118 / 640.0f;
			endv = 282 / 640.0f;
			
			startu2 = 264 / 512.0f;
			startv2 = 192 / 512.0f;
			endu2 = 396 / 512.0f;
			endv2 = 352 / 512.0f;
			
			break;
		case BallType.DoubleGreen:
			startu = 96f / 512f;
			startv = 164f / 640f;
			endu = 238 / 640.0f;
			endv = 282f / 640f;
			
			startu2 = 0.0f;
			startv2 = 192 / 512.0f;
			endu2 = 132 / 512.0f;
			endv2 = 352 / 512.0f;
			
			break;
		case BallType.DoublePurple:
			startu = 192 / 512.0f;
			startv = 164 / 640.0f;
			endu = 356 / 640.0f;
			endv = 280 / 640.0f;
			
			startu2 = 132 / 512.0f;
			startv2 = 192 / 512.0f;
			endu2 = 264 / 512.0f;
			endv2 = 352 / 512.0f;
			
			break;
		case BallType.Indestructable:
			startu = 192 / 512.0f;
			startv = 282 / 640.0f;
			endu = 358 / 640.0f;
			endv = 320 / 512.0f;
			
			startu2 = 0f / 512f;
			startv2 = 32f / 512f;
			endu2 = 136f / 512f;
			endv2 = 192f / 512f;
			
			break;
		case BallType.WildCard:
			startu = 358 / 640.0f;
			startv = 404 / 640.0f;
			endu = 478 / 640.0f;
			endv = 518 / 640.0f;
			
			startu2 = 136 / 512.0f;
			startv2 = 32f / 512f;
			endu2 = 296f / 512f;
			endv2 = 192f / 512f;
			
			break;
		case BallType.ChainReaction:
			startu = 288 / 512f;
			startv = 284f / 640f;
			endu = 478 / 640.0f;
			endv = 402 / 640.0f;
			
			startu2 = 264 / 512.0f;
			startv2 = 352 / 512.0f;
			endu2 = 396 / 512.0f;
			endv2 = 512 / 512.0f;
			
			break;
		}
		
		// The four corners are written in the order (start,start), (start,end), (end,end),
		// (end,start), so the mesh must have exactly four vertices in that winding for the image
		// to map without being flipped.
		Mesh mesh = ((MeshFilter)this.ball.GetComponent(typeof(MeshFilter))).mesh;
		
		Vector2[] uv = new Vector2[]
		{
			new Vector2 (startu, startv),
			new Vector2 (startu, endv),
			new Vector2 (endu, endv),
			new Vector2 (endu, startv)
		};
		
		mesh.uv = uv;
		
		// The same corner order is reused for the indicator, with the second rectangle.
		mesh = ((MeshFilter)this.offscreenIndicator.GetComponent(typeof(MeshFilter))).mesh;
		
		Vector2[] offscreenuv = 
		{
			new Vector2 (startu2, startv2),
			new Vector2 (startu2, endv2),
			new Vector2 (endu2, endv2),
			new Vector2 (endu2, startv2)
		};
		
		mesh.uv = offscreenuv;
	}
	
	/// <summary>
	/// Only the five plain and five double colours count; Black, Bomb, None, Indestructable,
	/// WildCard and ChainReaction return false.
	/// </summary>
	public static bool IsColour (BallType type)
	{
		switch (type)
		{
		case BallType.Red:
		case BallType.Green:
		case BallType.Blue:
			case BallType.Yellow:
			case BallType.Purple:
		case BallType.DoubleRed:
			case BallType.DoubleGreen:
		case BallType.DoubleBlue:
			case BallType.DoubleYellow:
			case BallType.DoublePurple:
			return true;
		}
		
		return false;
	}
	
	public void SetComboCount (int newCount)
	{
		this.mComboCount = newCount;
	}
	
	public int GetComboCount ()
	{
		return this.mComboCount;
	}
	
	public BallType GetColour ()
	{
		return mColour;
	}

	/// <summary>
	/// A plain colour and its double match in either direction, so Blue against DoubleBlue is true,
	/// as is DoubleBlue against Blue. Each special type matches only itself. Any type not listed
	/// returns false.
	/// </summary>
	public bool AreColoursEqual(BallType ball2Colour) {
		switch(this.mColour) {
			case BallType.Black :
				return ball2Colour == BallType.Black;
			case BallType.Blue :
				return ball2Colour == BallType.Blue || ball2Colour == BallType.DoubleBlue;
			case BallType.Bomb :
				return ball2Colour == BallType.Bomb;
			case BallType.DoubleBlue :
				return ball2Colour == BallType.Blue || ball2Colour == BallType.DoubleBlue;
			case BallType.DoubleGreen :
				return ball2Colour == BallType.DoubleGreen || ball2Colour == BallType.Green;
			case BallType.DoublePurple :
				return ball2Colour == BallType.DoublePurple || ball2Colour == BallType.Purple;
			case BallType.DoubleRed :
				return ball2Colour == BallType.Red || ball2Colour == BallType.DoubleRed;
			case BallType.DoubleYellow :
				return ball2Colour == BallType.DoubleYellow || ball2Colour == BallType.Yellow;
			case BallType.Green :
				return ball2Colour == BallType.DoubleGreen || ball2Colour == BallType.Green;
			case BallType.None :
				return ball2Colour == BallType.None;
			case BallType.Purple :
				return ball2Colour == BallType.DoublePurple || ball2Colour == BallType.Purple;
			case BallType.Red :
				return ball2Colour == BallType.Red || ball2Colour == BallType.DoubleRed;
			case BallType.Yellow :
				return ball2Colour == BallType.Yellow || ball2Colour == BallType.DoubleYellow;
			//Indestructable balls can pop adjacent ones in Matching Levels
			case BallType.Indestructable :
				// An Indestructable ball matches another Indestructable ball only while
				// LevelLoader.levelType is Matching; in any other level type it matches nothing.
				return (LevelLoader.levelType==LevelType.Matching && ball2Colour == BallType.Indestructable);
			case BallType.WildCard:
				return ball2Colour == BallType.WildCard;
		case BallType.ChainReaction:
				return ball2Colour == BallType.ChainReaction;
		}

		return false;
	}
	
	/// <summary>
	/// Red comes back for every input that is not a double colour, Red included, so the result is
	/// meaningful only when isColourDouble is true for the same input.
	/// </summary>
	public static BallType getSingleFromDouble(BallType col){
		switch(col){
			case BallType.DoubleRed : return BallType.Red;
			case BallType.DoubleBlue : return BallType.Blue;
			case BallType.DoubleGreen : return BallType.Green;
			case BallType.DoublePurple : return BallType.Purple;
			case BallType.DoubleYellow : return BallType.Yellow;
		}
		return BallType.Red;
	}

	/// <summary>
	/// Same set as IsDoubleColour, but tested on the argument instead of this ball's own colour.
	/// </summary>
	public static bool isColourDouble(BallType col){
		switch(col){

			case BallType.DoubleRed : 
				return true;
			case BallType.DoubleGreen : 
				return true;
			case BallType.DoubleBlue :
				return true;
			case BallType.DoubleYellow :
				return true;
			case BallType.DoublePurple :
				return true;
		}
		return false;
	}

	public bool IsDoubleColour ()
	{
		switch (this.mColour)
		{
			case BallType.DoubleRed : 
				return true;
			case BallType.DoubleGreen : 
				return true;
			case BallType.DoubleBlue :
				return true;
			case BallType.DoubleYellow :
				return true;
			case BallType.DoublePurple :
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// scaleUp runs before the switch, so passing true enlarges the ball even when it is not a
	/// double colour. In that case the colour stays unchanged.
	/// </summary>
	public void ChangeDoubleColourToSingleColour (bool scale)
	{
		// Chain reaction
		if (scale) {
			scaleUp();
		}
		switch (mColour)
		{
		case BallType.DoubleRed: 
			SetColour(BallType.Red);
			break;
		case BallType.DoubleBlue: 
			SetColour(BallType.Blue);
			break;
		case BallType.DoubleGreen: 
			SetColour(BallType.Green);
			break;
		case BallType.DoublePurple: 
			SetColour(BallType.Purple);
			break;
		case BallType.DoubleYellow: 
			SetColour(BallType.Yellow);
			break;
		}
	}
	
	public void Kill ()
	{
		// Setting the count back to 1 before recycling means a pooled ball starts its next use
		// with a fresh combo count.
		this.mComboCount = 1;
		BallManager.ballPool.RecycleBall(this);
		// This is a static counter shared by all balls, so each Kill adds one regardless of which
		// ball called it.
		BallManager.numOfBallDestroyedAtOnce++;
	}

	void Update () {
		if (shouldScale) {
			Vector3 new_scale = this.ball.transform.localScale;
			// Averaging with the target halves the remaining gap every frame, so the speed depends
			// on frame rate, not time. From a factor of 3.5 the gap vector (60, 60, 2.5) has
			// length about 84.9, and after 10 frames it is about 0.083, below the 0.1 threshold.
			this.ball.transform.localScale = (new_scale + originalScale) / 2;
			if (Vector3.Distance(this.ball.transform.localScale, originalScale) < 0.1f) {
				resetScale();
			}
		}
	}

	/// <summary>
	/// Snapping to originalScale only while shouldScale is set keeps the unassigned zero
	/// originalScale from ever being applied. Other code can also call this to cut the animation
	/// short.
	/// </summary>
	public void resetScale() {
		if (shouldScale) {
			this.ball.transform.localScale = originalScale;
			shouldScale = false;
		}
	}
}
