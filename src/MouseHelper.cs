using System;
using UnityEngine; 
/// <summary>
/// Handles mouse input and can be defined for each platform.
/// </summary>
public class MouseHelper {
	
	/// <summary>
	/// This method checks the input data for either a mouse click or a touch input.
	/// We only currently support single touch input for the game.
	/// </summary>
	public static MouseData GetMouseInput(){
		
		//The x and y coordinates of the mouse/ touch position
		//NOTE: Default value is the centre of the screen.
		float mouseX = (Screen.width / 2);
		// With no mouse or touch input, this returns the screen centre with mouseDown false, so
		// callers must check mouseDown before using the position.
		float mouseY = (Screen.height / 2);

		//whether the mouse button is down or not.
		bool isMouseDown = false;
		
		//this code will check for mouse position data
		if (Input.GetMouseButton(0)) {
			isMouseDown = true;
			mouseX = Input.mousePosition.x;
			mouseY = Input.mousePosition.y;
		}
		
		//this code will check for touch input and overwrite the mouse position data if
		//it exists. This allows use to access both touch and mouse input.
		if (Input.touchCount > 0) {
			// Touch is read after the mouse, so the first touch wins when both are present. Any
			// further touches are ignored.
			Touch touch = Input.GetTouch (0);
			mouseX = touch.position.x;
			mouseY = touch.position.y;
			isMouseDown = true;

		}
		
		return new MouseData () {
			mouseDown = isMouseDown,
			mouseX = mouseX,
			mouseY = mouseY
		};
	}
	
	
	/// <summary>
	/// Determines if the mouse is over game object.
	/// Using the passed in width and height.
	/// </summary>
	/// <returns><c>true</c> if mouse is over the game object; otherwise, <c>false</c>.</returns>
	/// <param name="activeCamera">Active camera.</param>
	/// <param name="mouseX">Mouse x.</param>
	/// <param name="mouseY">Mouse y.</param>
	/// <param name="obj">Object to check the mouse is over.</param>
	/// <param name="width">Width.</param>
	/// <param name="height">Height.</param>
	public static bool IsMouseOverGameObject(Camera activeCamera, float mouseX, float mouseY, GameObject obj,
		float width, float height){
		// The bounds use the object's x and z, so this assumes the object lies in the x-z plane
		// under a camera looking down on it. Width and height are in world units and centred on
		// the object.
		Vector3 objectPosition = obj.transform.position;
		float objectPositionX = objectPosition.x;
		float objectPositionZ = objectPosition.z;
		float xVectorLeft = objectPositionX - (width / 2);
		float xVectorRight = objectPositionX + (width / 2);
		float yVectorBottom = objectPositionZ - (height / 2);
		float yVectorTop = objectPositionZ + (height / 2);
		Vector2 lowerLeftBound = activeCamera.WorldToScreenPoint(new Vector3(xVectorLeft, obj.transform.position.y, yVectorBottom));
		Vector2 upperRightBound = activeCamera.WorldToScreenPoint(new Vector3(xVectorRight, obj.transform.position.y, yVectorTop));
		float xMin = lowerLeftBound.x;
		float xMax = upperRightBound.x;
		float yMin = lowerLeftBound.y;
		float yMax = upperRightBound.y;
		// The comparisons are strict, so a point exactly on an edge counts as outside. If the
		// projection puts the corners the other way round, no point matches.
		if (mouseX > xMin && mouseX < xMax && mouseY > yMin && mouseY < yMax) {
			return true;
		}
		return false;
	}
}
