/*
 * Shows a web-build screen with two store buttons and a close button. A fresh press over a store
 * button opens that store page in the browser; close plays a sound, loads the mode screen and sets
 * isLoadingLevel so Update does nothing afterwards.
 */
using UnityEngine;

public class WebUpsellScreen : MonoBehaviour 
{
    public Camera activeCamera;
    public GameObject IOSButton;
    public GameObject AndroidButton;
    public GameObject CloseButton;

    public AudioSource MainMenuSound;

    private bool isLoadingLevel = false;

    private bool mWasMouseDownLastFrame;
    private MouseData mouseData;
	// Use this for initialization
	void Start ()
    {
        isLoadingLevel = false;
        // Starting from current input keeps a press held across the scene change from counting as
        // a click.
        mouseData = MouseHelper.GetMouseInput();
        mWasMouseDownLastFrame = mouseData.mouseDown;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(isLoadingLevel)
        {
            return;
        }
        mouseData = MouseHelper.GetMouseInput();
        if (mouseData.mouseDown)
        {
            if (!mWasMouseDownLastFrame)
            {
                if (MouseHelper.IsMouseOverGameObject(activeCamera, mouseData.mouseX, mouseData.mouseY, IOSButton, 1000, 500))
                {
                    Application.OpenURL("http://itunes.apple.com/us/app/cranky-cat/id445387981?ls=1&mt=8");
                }
                if (MouseHelper.IsMouseOverGameObject(activeCamera, mouseData.mouseX, mouseData.mouseY, AndroidButton, 1000, 500))
                {
                    Application.OpenURL("https://market.android.com/details?id=com.calletec.bubblepop");
                }
                if (MouseHelper.IsMouseOverGameObject(activeCamera, mouseData.mouseX, mouseData.mouseY, CloseButton, 500, 500))
                {
                    MainMenuSound.Play();
                    Application.LoadLevelAsync("ModeScreen");
                    isLoadingLevel = true;
                    Loading.isLoading = true;
                }
                // Set only on the frame of a new press; held frames leave it true anyway, and a
                // release clears it.
                mWasMouseDownLastFrame = true;
            }
        }
        else
        {
            mWasMouseDownLastFrame = false;
        }
	}
}
