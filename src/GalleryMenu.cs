/*
 * Shows the comic gallery. At start it reads the seen flags saved by ComicControls and hides the
 * lock over each seen comic. A fresh tap on a seen comic opens ComicScene in gallery mode, and the
 * back button loads ModeScreen; either load sets isLoadingLevel, after which Update does nothing.
 */
using UnityEngine;

public class GalleryMenu : MonoBehaviour {

    /// <summary>
    /// Entry i is comic i in the saved flags, the zero-based index SetComicToPlay takes.
    /// </summary>
    public GameObject[] Comics;
    public GameObject[] ComicLocks;
    
    public GameObject BackButton;
    
    public Camera activeCamera;

    private MouseData mouseData;
    private bool wasMouseDownLastFrame = false;

    private bool isLoadingLevel = false;

    public AudioSource[] DrawerSounds;
    public AudioSource MainMenuSound;

    float lowerLeftUVX = 0.1655273f;
    float lowerLeftUVY = 0.7753906f;

    float upperRightUVX = 0.3310547f;
    float upperRightUVY = 1.0f;



    // Use this for initialization
    void Start () {
        mouseData = MouseHelper.GetMouseInput();
        // Starting from the current button state keeps a press held from the previous scene from
        // counting as a tap.
        wasMouseDownLastFrame = mouseData.mouseDown;

        ComicControls.unlockedComics = ComicControls.GetLastComicSeen();

        LockUnSeenComics();
	}

    void PlayRandomDrawerSound() {
        // Random.Range with int bounds excludes the upper bound, so the index always lands inside
        // DrawerSounds.
        DrawerSounds[Random.Range(0, DrawerSounds.Length)].Play();
    }
	
	// Update is called once per frame
    void Update() {
        if (isLoadingLevel) {

            return;
        }
        mouseData = MouseHelper.GetMouseInput();

        if (mouseData.mouseDown) {

            // Only the frame a press begins counts, so holding does not retrigger.
            if (!wasMouseDownLastFrame) {

                for (int i = 0; i < Comics.Length; ++i) {
                    if (MouseHelper.IsMouseOverGameObject(activeCamera, mouseData.mouseX, mouseData.mouseY, Comics[i], 800, 800)) {
                        // Locked comics ignore taps.
                        if (ComicControls.unlockedComics[i] == "1") {

                            ComicControls.SetComicToPlay(i, true);
                            Application.LoadLevelAsync("ComicScene");
                            isLoadingLevel = true;
                            Loading.isLoading = true;
                            PlayRandomDrawerSound();
                            
                        }
                    }
                }
                
                if (MouseHelper.IsMouseOverGameObject(activeCamera, mouseData.mouseX,
                        mouseData.mouseY, BackButton, 800, 800)) {
                    Application.LoadLevelAsync("ModeScreen");
                    isLoadingLevel = true;
                    Loading.isLoading = true;
                    MainMenuSound.Play();
                }
            }
            wasMouseDownLastFrame = true;
        }
        else {
            wasMouseDownLastFrame = false;
        }
    }

    void LockUnSeenComics() {

        // Loops over the saved flags, so ComicLocks needs an entry for each; a comic flagged "0"
        // keeps its lock shown.
        for (int i = 0; i < ComicControls.unlockedComics.Length; ++i) {
            if (ComicControls.unlockedComics[i] == "1") {

                ComicLocks[i].SetActiveRecursively(false);
                ComicLocks[i].hideFlags = HideFlags.HideInHierarchy;
            }
        }

    }
}
