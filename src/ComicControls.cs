/*
 * Plays one comic strip, the one chosen by the static ComicToPlay, with its narration audio and
 * timed subtitle lines read from text resources. Each frame Update scrolls the strip left on its
 * own after an idle delay, or follows a horizontal drag, while CheckComicPosition keeps the
 * strip's corners covering the screen. When automatic scrolling reaches the right end, or the skip
 * button is pressed, ProceedFromComicScene records the comic as seen in PlayerPrefs and loads the
 * next scene. SetComicToPlay must choose the comic before this scene loads, and the gallery reads
 * the seen flags through GetLastComicSeen.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;


public class ComicControls : MonoBehaviour {

    private const char IDSplitter = 'A';

    public float delayBeforeStartMoving = 3.0f;
    public float delayBeforeGoingToGame = 3.0f;

    /// <summary>
    /// Comics, LeftCorners, RightCorner, ComicSpeed and ComicNarration are indexed together by
    /// ComicToPlay - 1, so each needs an entry for every comic number used.
    /// </summary>
    public GameObject[] Comics;
    public GameObject[] LeftCorners;
    public GameObject[] RightCorner;
    public float[] ComicSpeed;

    public GameObject skipButton;

    public Camera activeCamera;
    public AudioSource GoForwardSound;

    public AudioSource[] ComicNarration;

    /// <summary>
    /// Idle reference: automatic scrolling starts delayBeforeStartMoving seconds after this, and
    /// touches keep resetting it.
    /// </summary>
    private float whenStartMoving;
    private float timeWhenFinished;

    private bool isMoving = false;
    private bool isFinished = false;

    private MouseData mouseData;
    private bool wasMouseDownLastFrame = false;
    private bool isComicTouchScrolling = false;

    private bool isLoadingLevel = false;

    private Vector3 previousMousePosition;

    /// <summary>
    /// Set by SetComicToPlay; when true, leaving the comic returns to the gallery and records
    /// nothing.
    /// </summary>
    private static bool isGalleryViewing = false;

    /// <summary>
    /// Static so GalleryMenu can read it: one "0" or "1" per comic, from GetLastComicSeen.
    /// </summary>
    public static string[] unlockedComics;

    public TextMesh subTitle;
    public TextMesh subTitleNext;
    public TextMesh subTitleEnd;

    // For story narration
    string narrationFileToRead = string.Empty;
    List<string> narration;
    List<float> timings;
    int subtitleBeingDisplayed = 0;
    float timeSinceStarted;

    Vector3 narrationStartingPosition;
    Vector3 narrationNextStartingPosition;

    bool isScrolling = false;

    float currentScrollSpeed;
    public float startingScrollSpeed = 200.0f;

    /// <summary>
    /// One-based comic number; every array lookup subtracts one.
    /// </summary>
    public static int ComicToPlay = 1;

    /// <summary>
    /// Comic slots for SetComicToPlay: the story's opening comic and the puzzle comic.
    /// </summary>
    public static class comicType {
        /// <summary>
        /// Zero-based values: SetComicToPlay adds one, so Train plays comic 1 and PuzzleComic plays
        /// comic 7, which ProceedFromComicScene sends to MainGameplayScene.
        /// </summary>
        public const int Train = 0;
        public const int PuzzleComic = 6;
    }





    // Use this for initialization
    void Start() {
        // Only the selected comic stays active; the rest are deactivated and hidden from the
        // hierarchy.
        for (int i = 0; i < Comics.Length; ++i) {
            if (i != ComicToPlay - 1) {
                Comics[i].SetActiveRecursively(false);
                Comics[i].hideFlags = HideFlags.HideInHierarchy;
            }
        }

        unlockedComics = GetLastComicSeen();

        // Anchors are saved before any scrolling so UpdateNarration can return both subtitle
        // meshes after each swap.
        narrationStartingPosition = subTitle.transform.position;
        narrationNextStartingPosition = subTitleNext.transform.position;

        currentScrollSpeed = startingScrollSpeed;

        GetNarrationList();
        PlayReading();

        whenStartMoving = Time.time;

        // Starting from the current button state keeps a press held from the previous scene from
        // counting as a new touch.
        mouseData = MouseHelper.GetMouseInput();
        wasMouseDownLastFrame = mouseData.mouseDown;

        SetComicStartingPosition();

        Debug.Log("Screen width = " + Screen.width);

        // Music plays at a quarter of the saved volume during the comic; ProceedFromComicScene
        // restores it.
        GameplayMusicManager.UpdatedMusicVolume(0.25f * PlayerSettings.GetGameMusicVolume());
    }

    // Update is called once per frame
    void Update() {

        // Once a load has begun nothing else runs, so the scene cannot be left twice.
        if (isLoadingLevel) {
            return;
        }

        if (isFinished) {
            // After the strip reaches its end, the scene waits delayBeforeGoingToGame seconds
            // before moving on.
            if (Time.time - timeWhenFinished >= delayBeforeGoingToGame) {
                ProceedFromComicScene();
            }
            return;
        }

        UpdateNarration(Time.deltaTime);

        mouseData = MouseHelper.GetMouseInput();

        if (mouseData.mouseDown) {
            // A fresh press on the skip button leaves at once; a fresh press elsewhere starts a
            // drag and halts automatic scrolling.
            if (!wasMouseDownLastFrame) {
                //begin touch
                if (MouseHelper.IsMouseOverGameObject(activeCamera, mouseData.mouseX,
                        mouseData.mouseY, skipButton, 1000.0f, 1000.0f)) {

                    ProceedFromComicScene();
                    return;
                }

                isComicTouchScrolling = true;
                isMoving = false;
                whenStartMoving = Time.time;
            }
            else if (isComicTouchScrolling) {
                //while touching
                float xDif = -5.0f * (mouseData.mouseX - previousMousePosition.x);

                Comics[ComicToPlay - 1].transform.position = new Vector3(
                        Comics[ComicToPlay - 1].transform.position.x - xDif,
                        Comics[ComicToPlay - 1].transform.position.y,
                        Comics[ComicToPlay - 1].transform.position.z);

                // False clamps the strip without ending the comic, so dragging to the end never
                // finishes it.
                CheckComicPosition(false);

                whenStartMoving = Time.time;
            }
            wasMouseDownLastFrame = true;
            previousMousePosition = new Vector2(mouseData.mouseX, mouseData.mouseY);
        }
        else {
            // end touch
            wasMouseDownLastFrame = false;
            isComicTouchScrolling = false;
        }

        // Automatic scrolling moves left at this comic's ComicSpeed per second: a speed of 100
        // over a 0.02 s frame moves 2 units.
        if (!isMoving) {
            if (Time.time - whenStartMoving >= delayBeforeStartMoving) {
                isMoving = true;
            }
        }
        else {
            float xOffset = ComicSpeed[ComicToPlay - 1] * Time.deltaTime;

            Comics[ComicToPlay - 1].transform.position = new Vector3(
                    Comics[ComicToPlay - 1].transform.position.x - xOffset,
                    Comics[ComicToPlay - 1].transform.position.y,
                    Comics[ComicToPlay - 1].transform.position.z);

            // True lets reaching the right end finish the comic.
            CheckComicPosition(true);
        }
    }

    void ProceedFromComicScene() {

        if (isGalleryViewing) {
            Application.LoadLevelAsync("GalleryScene");
        }
        else {
            SetLastComicSeen(ComicToPlay - 1);
            // Comics 1 and 2 reload ComicScene with the next number, so a story start plays 1, 2
            // and 3 and then the game; comics 6 and 8 set finishedPack so the credits return to
            // pack selection.
            switch (ComicToPlay) {
                //comic 1 or 2
                case 1:
                case 2:
                    ComicToPlay++;
                    Application.LoadLevelAsync("ComicScene");
                    break;

                //comic 3
                case 3:
                    Application.LoadLevelAsync("MainGameplayScene");
                    break;

                //comic 4 or 5
                case 4:
                case 5:
                    Application.LoadLevelAsync("PackSelectScreen");
                    break;

                //comic 6
                case 6:
                    CreditsPage.finishedPack = true;
                    Application.LoadLevelAsync("CreditsScreen");
                    break;

                //comic 7
                case 7:
                    Application.LoadLevelAsync("MainGameplayScene");
                    break;

                //comic 8
                case 8:
                    CreditsPage.finishedPack = true;
                    Application.LoadLevelAsync("CreditsScreen");
                    break;

                default:
                    break;
            }
        }
        GoForwardSound.Play();

        GameplayMusicManager.UpdatedMusicVolume(PlayerSettings.GetGameMusicVolume());

        // isLoadingLevel keeps Update from reaching here again, for example from the finished
        // branch on later frames.
        Loading.isLoading = true;
        isLoadingLevel = true;
    }

    void PlayReading() {
        Debug.Log("Playing Narration (if not playing i must of forgot to uncomment my code");
        ComicNarration[ComicToPlay - 1].Play();
    }

    /// <summary>
    /// Takes a zero-based index and stores it one-based; call before loading ComicScene.
    /// </summary>
    public static void SetComicToPlay(int comicToPlay, bool lookingFromGallery) {
        ComicToPlay = comicToPlay + 1;
        Debug.Log("Playing Comic = " + ComicToPlay);
        isGalleryViewing = lookingFromGallery;
    }

    void SetComicStartingPosition() {
        Vector3 leftCornerOnScreen = activeCamera.WorldToScreenPoint(
                LeftCorners[ComicToPlay - 1].transform.position);

        Debug.Log("left corner on screen x begin" + leftCornerOnScreen.x);

        Vector3 comicStartingPositionOnScreen = activeCamera.WorldToScreenPoint(
                Comics[ComicToPlay - 1].transform.position);

        // Shifting by the left corner's screen x puts that corner at the screen's left edge: with
        // the corner at 120 px and the strip centre at 400 px, the centre moves to 280 px. The
        // depth from WorldToScreenPoint is kept, so the strip keeps its distance from the camera.
        comicStartingPositionOnScreen.x = comicStartingPositionOnScreen.x - leftCornerOnScreen.x;

        Vector3 comicStartingPositionInWorldSpace =
                activeCamera.ScreenToWorldPoint(comicStartingPositionOnScreen);

        Comics[ComicToPlay - 1].transform.position = comicStartingPositionInWorldSpace;
    }

    void CheckComicPosition(bool isSelfMoving) {
        Vector3 comicPositionOnScreen = activeCamera.WorldToScreenPoint(
                Comics[ComicToPlay - 1].transform.position);
        Vector3 leftCornerOnScreen = activeCamera.WorldToScreenPoint(
                LeftCorners[ComicToPlay - 1].transform.position);
        Vector3 rightCornerOnScreen = activeCamera.WorldToScreenPoint(
                RightCorner[ComicToPlay - 1].transform.position);

        //Check Left
        if (leftCornerOnScreen.x > 0) {
            Debug.Log("Hitting Left Corner");
            comicPositionOnScreen.x -= leftCornerOnScreen.x;
        }

        //Check Right
        if (rightCornerOnScreen.x < Screen.width) {
            Debug.Log("Hitting Right Corner");
            comicPositionOnScreen.x += Screen.width - rightCornerOnScreen.x;

            if (isSelfMoving) {
                //end comic and move on
                isFinished = true;
                timeWhenFinished = Time.time;
            }
        }


        Vector3 comicPosition = activeCamera.ScreenToWorldPoint(comicPositionOnScreen);

        Comics[ComicToPlay - 1].transform.position = comicPosition;
    }

    /// <summary>
    /// lastComic is zero-based and indexes unlockedComics, which GetLastComicSeen must have filled;
    /// a missing key only seeds eight "0" flags and returns without marking this comic.
    /// </summary>
    public static void SetLastComicSeen(int lastComic) {
        //PlayerPrefString format: "0A0A0A0A0A0A0A0"
        if (!PlayerPrefs.HasKey("UnlockedComics")) {
            PlayerPrefs.SetString("UnlockedComics", "0A0A0A0A0A0A0A0");
            return;
        }

        if (unlockedComics[lastComic] == "0") {
            unlockedComics[lastComic] = "1";
        }

        // Joins flags with 'A' between entries and none at the end, so marking comic 0 of a fresh
        // set saves "1A0A0A0A0A0A0A0".
        string achievedQuestion = string.Empty;
        for (int i = 0; i < unlockedComics.Length; ++i) {
            if (i != unlockedComics.Length - 1) {
                achievedQuestion = achievedQuestion + unlockedComics[i] + IDSplitter;
            } else {
                achievedQuestion += unlockedComics[i];
            }
        }
        PlayerPrefs.SetString("UnlockedComics", achievedQuestion);
    }

    public static string[] GetLastComicSeen() {

        // A fresh install gets eight "0" flags, so the split returns eight entries.
        if (!PlayerPrefs.HasKey("UnlockedComics")) {
            PlayerPrefs.SetString("UnlockedComics", "0A0A0A0A0A0A0A0");
        }

        return PlayerPrefs.GetString("UnlockedComics").Split(IDSplitter);
    }


    void GetNarrationList() {
        // Each line of ComicNarrationOrder names the narration resource for one comic: line N-1
        // for comic N.
        TextAsset sourceTextList = (TextAsset)Resources.Load("ComicNarration/ComicNarrationOrder", typeof(TextAsset));
        if (sourceTextList == null) {
            Debug.Log("Cannot find list");
            return;
        }

        StringReader reader = new StringReader(sourceTextList.text);
        if (reader == null) {
            Debug.Log("Cannot read list");
            return;
        }

        string line = reader.ReadLine();

        List<string> tempString = new List<string>();

        while (line != null) {
            tempString.Add(line);
            line = reader.ReadLine();
        }

        narrationFileToRead = tempString[ComicToPlay - 1];
        Debug.Log("Comic Narration to read is " + narrationFileToRead);

        SetupSubtitles();
    }

    void SetupSubtitles() {

        narration = new List<string>();
        timings = new List<float>();

        TextAsset sourceTextList = (TextAsset)Resources.Load("ComicNarration/" + narrationFileToRead, typeof(TextAsset));
        if (sourceTextList == null) {
            Debug.Log("Cannot find list");
            return;
        }

        StringReader reader = new StringReader(sourceTextList.text);
        if (reader == null) {
            Debug.Log("Cannot read list");
            return;
        }

        string line = reader.ReadLine();

        while (line != null) {
            // Each line is "seconds|text": "2.5|Hello" gives timing 2.5 and line "Hello";
            // invariant culture keeps '.' as the decimal point under any device locale.
            string[] currentLine = line.Split('|');

            timings.Add((float)Convert.ToDouble(currentLine[0], System.Globalization.CultureInfo.InvariantCulture));
            narration.Add(currentLine[1]);

            line = reader.ReadLine();
        }

        Debug.Log("Timing 0 = " + timings[subtitleBeingDisplayed]);
        Debug.Log("Line 0 = " + narration[subtitleBeingDisplayed]);

        // The first line shows at once, without waiting for its timing.
        subTitle.text = narration[subtitleBeingDisplayed];
    }

    void UpdateNarration(float deltaTime) {

        // Timings are compared with this running sum of frame times, counted from the first
        // Update.
        timeSinceStarted += deltaTime;

        Debug.Log("Time since started = " + timeSinceStarted);
        Debug.Log("Time when level loaded = " + Time.timeSinceLevelLoad);

        // Stops at the last line; otherwise the next line goes into subTitleNext once its start
        // time passes and the slide begins.
        if (subtitleBeingDisplayed + 1 != timings.Count) {
            if (timeSinceStarted >= timings[subtitleBeingDisplayed + 1]) {
                subtitleBeingDisplayed++;

                subTitleNext.text = narration[subtitleBeingDisplayed];

                isScrolling = true;
            }
        }

        if (isScrolling) {

            // Both meshes move by the same step: the incoming one toward the start anchor, the
            // outgoing one toward subTitleEnd.
            float subtitleNextPosition = Mathf.MoveTowards(subTitleNext.transform.position.x, narrationStartingPosition.x, currentScrollSpeed * deltaTime);

            subTitleNext.transform.position = new Vector3(subtitleNextPosition, subTitleNext.transform.position.y, subTitleNext.transform.position.z);

            float subtitlePosition = Mathf.MoveTowards(subTitle.transform.position.x, subTitleEnd.transform.position.x, currentScrollSpeed * deltaTime);

            subTitle.transform.position = new Vector3(subtitlePosition, subTitle.transform.position.y, subTitle.transform.position.z);

            // Speed grows 15% per frame, 200 then 230 then 264.5, so the slide accelerates.
            currentScrollSpeed *= 1.15f;

            // On arrival the text moves to subTitle, both meshes return to their anchors and the
            // speed resets for the next line.
            if (subtitleNextPosition <= narrationStartingPosition.x) {
                isScrolling = false;
                currentScrollSpeed = startingScrollSpeed;

                subTitle.transform.position = narrationStartingPosition;
                subTitle.text = subTitleNext.text;

                subTitleNext.transform.position = narrationNextStartingPosition;
            }

        }
    }
}
