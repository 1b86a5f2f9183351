/*
 * Scrolls a credits plane along z, by itself at 1000 units per second or by vertical drag. It
 * loads the next screen when the end is passed or the skip button is pressed. finishedPack, set by
 * ComicControls after a pack's last comic, picks PackSelectScreen over ModeScreen and is cleared
 * when used.
 */
using UnityEngine;

public class CreditsPage : MonoBehaviour {

    public GameObject scrollPlane;
    public GameObject skipButton;
    public Camera activeCamera;
    float startPosition;

    /// <summary>
    /// Upper z limit for scrolling; the z recorded in Start is the lower one.
    /// </summary>
    private const float END_POSITION = 45246.0f;
    public static bool finishedPack = false;

    bool mWasMousedownLastFrame;
    float lastMouseY;

    // Use this for initialization
    void Start() {
        startPosition = scrollPlane.transform.position.z;
        // Reading the button state at start keeps a held press from counting as a new tap.
        MouseData mouseData = MouseHelper.GetMouseInput();
        mWasMousedownLastFrame = mouseData.mouseDown;
        lastMouseY = mouseData.mouseY;
    }

    // Update is called once per frame
    void Update() {
        MouseData mouseData = MouseHelper.GetMouseInput();
        if (mouseData.mouseDown) {
            if (mWasMousedownLastFrame) {
                float mouseY = mouseData.mouseY;
                // Each pixel of vertical drag moves the plane 10 units: dragging up 5 px adds 50.
                float mouseDif = mouseY - lastMouseY;
                scrollPlane.transform.Translate(new Vector3(0, 0, mouseDif * 10.0f));
            }
            else if (MouseHelper.IsMouseOverGameObject(activeCamera,
                    mouseData.mouseX, mouseData.mouseY, skipButton, 500.0f, 500.0f)) {
                if (finishedPack) {
                    finishedPack = false;
                    Application.LoadLevel("PackSelectScreen");
                }
                else {
                    Application.LoadLevel("ModeScreen");
                }
            }
            // While held, the plane is clamped between its start and END_POSITION, so a drag alone
            // never changes scene.
            if (scrollPlane.transform.position.z > END_POSITION) {
                scrollPlane.transform.position = new Vector3(
                        scrollPlane.transform.position.x,
                        scrollPlane.transform.position.y,
                        END_POSITION);
            }
            if (scrollPlane.transform.position.z < startPosition) {
                scrollPlane.transform.position = new Vector3(
                        scrollPlane.transform.position.x,
                        scrollPlane.transform.position.y,
                        startPosition);
            }
            mWasMousedownLastFrame = true;
        }
        else {
            // When released, the plane scrolls on by itself, and passing END_POSITION leaves the
            // screen.
            scrollPlane.transform.Translate(new Vector3(0, 0, Time.deltaTime * 1000));
            if (scrollPlane.transform.position.z > END_POSITION) {
                if (finishedPack) {
                    finishedPack = false;
                    Application.LoadLevel("PackSelectScreen");
                }
                else {
                    Application.LoadLevel("ModeScreen");
                }
            }
            mWasMousedownLastFrame = false;
        }

        // Stored every frame, so the first drag frame measures from where the press began.
        lastMouseY = mouseData.mouseY;
    }
}
