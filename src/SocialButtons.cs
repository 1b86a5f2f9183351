/*
 * Drives a globe button that toggles a group of three objects (the Twitter and Facebook buttons
 * and a logo), sliding them along z out from a shared position behind the globe and back. Update
 * moves the group each frame toward whichever end isSocialButtonsVisible selects, then handles the
 * frame on which a press begins. The links open only once areButtonsClickable is set, which
 * happens when the logo reaches its target. A separate button opens the dashboard through
 * OpenFeintAndroidHelper.
 */
using UnityEngine;

public class SocialButtons : MonoBehaviour {
	
	public GameObject FacebookButton;
	public GameObject TwitterButton;
	public GameObject OpenFeintButton;
	public GameObject GlobeButton;
	public GameObject CrankyCatLogo;
	
	public AudioSource GlobeSwishSound;
	
	public Camera activeCamera;
	
	bool isMouseDownLastFrame;
	
	MouseData mouseData;
	/// <summary>
	/// Both flags are static, so they are shared by every SocialButtons. Start resets them for each
	/// new scene.
	/// </summary>
	public static bool isSocialButtonsVisible;
	/// <summary>
	/// Stays false while the buttons travel outward, so presses on moving buttons are ignored.
	/// </summary>
	public static bool areButtonsClickable;
	
	/// <summary>
	/// Target z positions for the outward slide; globePosition is the z every object returns to
	/// when hidden.
	/// </summary>
	private float facebookLogotarget = -800;
	private float twitterLogotarget = -400;
	private float crankyCatLogotarget = 0;
	private float globePosition = -1200;
	
	public float logoScrollingSpeed = 2000.0f;
	
	void Start () {
		mouseData = MouseHelper.GetMouseInput();
		// Seeds the edge detection with the current press state, so a press held over from the
		// previous scene is not read as a click.
		isMouseDownLastFrame = mouseData.mouseDown;
		HideSocialButtons();
		areButtonsClickable = false;
	}
	
	void HideSocialButtons(){
		TwitterButton.hideFlags = HideFlags.HideInHierarchy;
		TwitterButton.SetActiveRecursively(false);
				
		FacebookButton.hideFlags = HideFlags.HideInHierarchy;
		FacebookButton.SetActiveRecursively(false);
				
		CrankyCatLogo.hideFlags = HideFlags.HideInHierarchy;
		CrankyCatLogo.SetActiveRecursively(false);
		
		isSocialButtonsVisible = false;
	}
	
	void HideButtonWhenItReachesGlobe(GameObject button){
		button.hideFlags = HideFlags.HideInHierarchy;
		button.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// MoveTowards never overshoots, so each object ends exactly on globePosition and the equality
	/// checks below become true; each object is deactivated once it gets there.
	/// </summary>
	void HideSocialButtonsBehindGlobe(float deltaTime){
		CrankyCatLogo.transform.position = new Vector3(CrankyCatLogo.transform.position.x, 
			CrankyCatLogo.transform.position.y, 
			Mathf.MoveTowards(CrankyCatLogo.transform.position.z, globePosition, 
			deltaTime * logoScrollingSpeed));
				
		TwitterButton.transform.position = new Vector3(TwitterButton.transform.position.x, 
			TwitterButton.transform.position.y, 
			Mathf.MoveTowards(TwitterButton.transform.position.z, globePosition, 
			deltaTime * logoScrollingSpeed));
				
		FacebookButton.transform.position = new Vector3(FacebookButton.transform.position.x, 
			FacebookButton.transform.position.y, 
			Mathf.MoveTowards(FacebookButton.transform.position.z, globePosition, 
			deltaTime * logoScrollingSpeed));
		
		if(TwitterButton.transform.position.z == globePosition) {
			HideButtonWhenItReachesGlobe(TwitterButton);
		}
		if(FacebookButton.transform.position.z == globePosition) {
			HideButtonWhenItReachesGlobe(FacebookButton);
		}
		
		if(CrankyCatLogo.transform.position.z == globePosition){
			HideButtonWhenItReachesGlobe(CrankyCatLogo);
		}
	}
	
	void ShowSocialButtons(){
		TwitterButton.hideFlags = HideFlags.None;
		TwitterButton.SetActiveRecursively(true);
				
		FacebookButton.hideFlags = HideFlags.None;
		FacebookButton.SetActiveRecursively(true);
		
		CrankyCatLogo.hideFlags = HideFlags.None;
		CrankyCatLogo.SetActiveRecursively(true);
		
		isSocialButtonsVisible = true;
	}
	
	/// <summary>
	/// At the default speed of 2000 per second, the logo travels 1200 units in 0.6 s, while the
	/// Twitter and Facebook buttons need 0.4 s and 0.2 s. Since the logo arrives last, reaching its
	/// target means all three are in place.
	/// </summary>
	void SlideSocialButtonAboveGlobe(float deltaTime){
		CrankyCatLogo.transform.position = new Vector3(CrankyCatLogo.transform.position.x, 
			CrankyCatLogo.transform.position.y, 
			Mathf.MoveTowards(CrankyCatLogo.transform.position.z, crankyCatLogotarget, 
			deltaTime * logoScrollingSpeed));
				
		TwitterButton.transform.position = new Vector3(TwitterButton.transform.position.x, 
			TwitterButton.transform.position.y, 
			Mathf.MoveTowards(TwitterButton.transform.position.z, twitterLogotarget, 
			deltaTime * logoScrollingSpeed));
				
		FacebookButton.transform.position = new Vector3(FacebookButton.transform.position.x, 
			FacebookButton.transform.position.y, 
			Mathf.MoveTowards(FacebookButton.transform.position.z, facebookLogotarget, 
			deltaTime * logoScrollingSpeed));
		
		if(CrankyCatLogo.transform.position.z == crankyCatLogotarget)
			areButtonsClickable = true;
	}
	
	void Update () {
		mouseData = MouseHelper.GetMouseInput();
		
		// Movement runs every frame before input, so objects keep sliding back after a hide until
		// they reach the globe.
		if(isSocialButtonsVisible)
			SlideSocialButtonAboveGlobe(Time.deltaTime);
		else 
			HideSocialButtonsBehindGlobe(Time.deltaTime);
		
		
		if(mouseData.mouseDown) {
			if(isMouseDownLastFrame == false){
				
				if(MouseHelper.IsMouseOverGameObject(activeCamera, mouseData.mouseX, mouseData.mouseY, OpenFeintButton, 320, 200)){
					OpenFeintAndroidHelper.getInstance().openDashBoard();
				}
				
				if (isSocialButtonsVisible == false) {
					if(MouseHelper.IsMouseOverGameObject(activeCamera, mouseData.mouseX, mouseData.mouseY, GlobeButton, 320, 200)){
						ShowSocialButtons();
						GlobeSwishSound.Play();
					}						
				}else{
					if(MouseHelper.IsMouseOverGameObject(activeCamera, mouseData.mouseX, mouseData.mouseY, GlobeButton, 320, 200)){
						// Hiding only clears the flags; the objects stay active while they slide
						// back and are deactivated when they reach the globe. Because
						// areButtonsClickable is cleared here, the link checks below skip on this
						// press.
						isSocialButtonsVisible = false;
						areButtonsClickable = false;
						GlobeSwishSound.Play();
					}
					
					if(areButtonsClickable) {
						if(MouseHelper.IsMouseOverGameObject(activeCamera, mouseData.mouseX, mouseData.mouseY, TwitterButton, 320, 200)) {
							Application.OpenURL("http://twitter.com/#!/ExampleGamePage");
						}
						
						if(MouseHelper.IsMouseOverGameObject(activeCamera, mouseData.mouseX, mouseData.mouseY, FacebookButton, 320, 200)) {
							Application.OpenURL("http://www.facebook.com/pages/Example-Game-Page/000000000000000");
						}
						
						if(MouseHelper.IsMouseOverGameObject(activeCamera, mouseData.mouseX, mouseData.mouseY, CrankyCatLogo, 320, 200)) {
							Application.OpenURL("http://www.game-site.example");
						}	
					}
					
				}
				
				
			}
			isMouseDownLastFrame = true;
		} else {
			isMouseDownLastFrame = false;	
		}
	}
	
}
