/*
 * Runs a purchase prompt: Start shows the text for the mode in the static mModeToBuy and hides the
 * buy-mode button when it is None. Update reacts to fresh presses by asking billingManager for a
 * purchase and setting a pending flag. Once billingManager is no longer waiting, a failed response
 * shows the failure panel and clears the flags, while success loads pack selection or the mode
 * screen. Close loads the mode screen directly, and isLoadingLevel halts all handling after any
 * load starts.
 */
using UnityEngine;

public class UpsellScreen : MonoBehaviour 
{
    /// <summary>
    /// Nothing in this class writes it, so its value when the scene starts decides which text
    /// appears and which unlock the buy-mode button requests.
    /// </summary>
    public static GameModes mModeToBuy;

    public Camera activeCamera;
    public GameObject BuyModeButton;
    public GameObject BuyFullGameButton;
    public GameObject CloseButton;
    public GameObject StoryText;
    public GameObject PuzzleText;
    public GameObject InfiniteText;
    public GameObject PurchaseFailedDisplay;
    public InAppBillingManager billingManager;

    public AudioSource MainMenuSound;

    private bool mWasMouseDownLastFrame;
    private MouseData mouseData;

    /// <summary>
    /// Pending destinations after a purchase request; Update acts on them only once billingManager
    /// reports no outstanding response.
    /// </summary>
    private bool switchToModeSelectWhenReady = false;
    private bool switchToLevelSelectWhenReady = false;
    private bool isLoadingLevel = false;

    /// <summary>
    /// While the failure panel is shown, the next fresh press only dismisses it and reaches no
    /// button.
    /// </summary>
    private bool mIsFailShown = false;

    public void showFailed()
    {
        PurchaseFailedDisplay.hideFlags = HideFlags.None;
        PurchaseFailedDisplay.SetActiveRecursively(true);
        mIsFailShown = true;
    }

    public void hideFailed()
    {
        PurchaseFailedDisplay.hideFlags = HideFlags.HideInHierarchy;
        PurchaseFailedDisplay.SetActiveRecursively(false);
        mIsFailShown = false;
    }

	// Use this for initialization
	void Start ()
    {
        hideFailed();
        switchToModeSelectWhenReady = false;
        switchToLevelSelectWhenReady = false;
        isLoadingLevel = false;
        // Seeding last-frame state from current input keeps a press still held when the scene
        // opens from counting as a click.
        mouseData = MouseHelper.GetMouseInput();
        mWasMouseDownLastFrame = mouseData.mouseDown;
        if(mModeToBuy == GameModes.None)
        {
            BuyModeButton.SetActiveRecursively(false);
            BuyModeButton.hideFlags = HideFlags.HideInHierarchy;
        }
        // All texts are hidden first so at most one shows; with None, none does.
        hideAllTexts();
        if (mModeToBuy == GameModes.Story)
        {
            showStoryText();
        }
        if (mModeToBuy == GameModes.Puzzle)
        {
            showPuzzleText();
        }
        if(mModeToBuy == GameModes.Infinite)
        {
            showInfiniteText();
        }
	}

    void showStoryText()
    {
        StoryText.hideFlags = HideFlags.None;
        StoryText.SetActiveRecursively(true);
    }

    void showPuzzleText()
    {
        PuzzleText.hideFlags = HideFlags.None;
        PuzzleText.SetActiveRecursively(true);
    }

    void showInfiniteText()
    {
        InfiniteText.hideFlags = HideFlags.None;
        InfiniteText.SetActiveRecursively(true);
    }

    void hideAllTexts()
    {
        StoryText.hideFlags = HideFlags.HideInHierarchy;
        StoryText.SetActiveRecursively(false);

        PuzzleText.hideFlags = HideFlags.HideInHierarchy;
        PuzzleText.SetActiveRecursively(false);

        InfiniteText.hideFlags = HideFlags.HideInHierarchy;
        InfiniteText.SetActiveRecursively(false);
    }
	
	// Update is called once per frame
	void Update ()
    {
        if(isLoadingLevel)
        {
            return;
        }

        // Pending flags are resolved only when no response is outstanding; the input handling
        // below still runs while waiting.
        if(!billingManager.AreWaitingForResponse())
        {
            // On failure both flags are cleared, so neither load below starts and the player stays
            // here with the failure panel.
            if ((switchToLevelSelectWhenReady || switchToModeSelectWhenReady) && !billingManager.WasLastResponseSuccess())
            {
                showFailed();
                switchToLevelSelectWhenReady = switchToModeSelectWhenReady = false;
            }
            // Story and puzzle purchases lead here, with LevelLoader.levelType already set when
            // the button was pressed.
            if (switchToLevelSelectWhenReady)
            {
                Application.LoadLevelAsync("PackSelectScreen");
                isLoadingLevel = true;
                Loading.isLoading = true;
            }
            if (switchToModeSelectWhenReady)
            {
                Application.LoadLevelAsync("ModeScreen");
                isLoadingLevel = true;
                Loading.isLoading = true;
            }
        }

        mouseData = MouseHelper.GetMouseInput();
        if (mouseData.mouseDown)
        {
            // Acting only on the press edge makes a held pointer trigger one action, not one per
            // frame.
            if (!mWasMouseDownLastFrame)
            {
                if(mIsFailShown)
                {
                    hideFailed();
                }
                else
                {
                    if(MouseHelper.IsMouseOverGameObject(activeCamera, mouseData.mouseX, mouseData.mouseY, BuyModeButton, 1000, 500))
                    {
                        // Infinite returns to mode selection; story and puzzle also choose the
                        // level type used by pack selection.
                        if(mModeToBuy == GameModes.Infinite)
                        {
                            billingManager.BuyInfiniteUnlock();
                            switchToModeSelectWhenReady = true;
                        }
                        if(mModeToBuy == GameModes.Story)
                        {
                            billingManager.BuyStoryUnlock();
                            LevelLoader.levelType = LevelType.Campaign;
                            switchToLevelSelectWhenReady = true;
                        }
                        if (mModeToBuy == GameModes.Puzzle)
                        {
                            billingManager.BuyPuzzleUnlock();
                            LevelLoader.levelType = LevelType.Puzzle;
                            switchToLevelSelectWhenReady = true;
                        }
                    }
                    if (MouseHelper.IsMouseOverGameObject(activeCamera, mouseData.mouseX, mouseData.mouseY, BuyFullGameButton, 1000, 500))
                    {
                        // A full unlock returns to mode selection once billing reports success.
                        billingManager.BuyFullUnlock();
                        switchToModeSelectWhenReady = true;
                    }
                    // Close leaves at once without waiting on billing; isLoadingLevel makes every
                    // later Update return early.
                    if (MouseHelper.IsMouseOverGameObject(activeCamera, mouseData.mouseX, mouseData.mouseY, CloseButton, 500, 500))
                    {
                        MainMenuSound.Play();
                        Application.LoadLevelAsync("ModeScreen");
                        isLoadingLevel = true;
                        Loading.isLoading = true;
                    }
                }
            }
            // Recorded on every pressed frame, including one that only dismissed the failure
            // panel, so a new click needs a release first.
            mWasMouseDownLastFrame = true;
        }
        else
        {
            mWasMouseDownLastFrame = false;
        }
	}
}
