using UnityEngine;

public class OrientationFix : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Survives scene loads, so orientation is tracked on every screen.
		DontDestroyOnLoad(this);
	}
	
	// Update is called once per frame
	void Update () {	
		// Only landscape readings are applied; portrait or flat readings keep the last landscape
		// side.
		if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft) {
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		}
		if (Input.deviceOrientation == DeviceOrientation.LandscapeRight) {
			Screen.orientation = ScreenOrientation.LandscapeRight;
		}
	}
}
