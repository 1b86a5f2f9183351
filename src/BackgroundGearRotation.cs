/*
 * Turns four gear objects by one shared angle: setRotation stores it, and each frame Update
 * applies it to every gear times its ratio, with a fixed 270-degree x tilt.
 */
using UnityEngine;

public class BackgroundGearRotation : MonoBehaviour {

    public GameObject Gear1;
    public GameObject Gear2;
    public GameObject Gear3;
    public GameObject Gear4;

    /// <summary>
    /// Ratios set direction and relative speed: at a stored angle of 90 degrees, gears 2 and 3 sit
    /// at -90 and gear 4 at 180.
    /// </summary>
    private const float mGear1Ratio = 1f;
    private const float mGear2Ratio = -1f;
    private const float mGear3Ratio = -1f;
    private const float mGear4Ratio = 2f;

    private float mRotation;

    // Use this for initialization
    void Start () {
	    mRotation = 0f;
	}
	
	// Update is called once per frame
	void Update () {
	    Gear1.transform.rotation = Quaternion.Euler(
                new Vector3(270f, mRotation * mGear1Ratio, 0));
        Gear2.transform.rotation = Quaternion.Euler(
                new Vector3(270f, mRotation * mGear2Ratio, 0));
        Gear3.transform.rotation = Quaternion.Euler(
                new Vector3(270f, mRotation * mGear3Ratio, 0));
        Gear4.transform.rotation = Quaternion.Euler(
                new Vector3(270f, mRotation * mGear4Ratio, 0));
	}

    public void setRotation(float rotationAmount) {
        // Converts radians to degrees for Quaternion.Euler; 3.14159 gives about 180.
        mRotation = rotationAmount * 57.295776f;
    }
}
