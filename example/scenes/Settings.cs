using UnityEngine;

// Options, audio options, the endless-mode menu and the two purchase screens. Each has a camera of size 2000
// (6000 x 4000 world units on the 960 x 640 screen, 6.25 units a pixel), wide enough for the scripts' hit sizes
// (800 to 2000 units) to sit side by side without overlapping.
public static partial class Scenes
{
	static void OptionsScreen()
	{
		Camera camera = Cam(2000);
		Common(MusicType.Options, 2000, -500);
		OptionsScreen screen = Part<OptionsScreen>("Options");
		screen.activeCamera = camera;
		// The order is the script's: 0 Mouse, 1 Button, 2 Scroll, 3 Accelerometer; hit 1000 x 500.
		string[] names = { "Mouse", "Button", "Scroll", "Tilt" };
		screen.Controls = new GameObject[4];
		screen.ControlsText = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			screen.Controls[i] = Obj(names[i] + "Control", -2250 + 1500 * i, 1500);
			TextMesh label = Text(names[i] + "Text", -2250 + 1500 * i, 1500, screen.Controls[i]);
			label.text = names[i];
			label.gameObject.AddComponent<Renderer>();
			screen.ControlsText[i] = label.gameObject;
		}
		// The selected scheme's colour first, then the others'.
		screen.TextColors = new Material[] { new Material { name = "Selected", color = new Color(1, 0.8f, 0, 1) },
			new Material { name = "Unselected", color = new Color(1, 1, 1, 1) } };
		// The bar centred on the screen: the nub travels 0.34 to 0.66 of the width (world x -960 to 960), hit 1000 x 1000.
		screen.SliderBar = Obj("SliderBar", 0, 600);
		screen.SensitivityNub = Obj("SensitivityNub", 0, 600);
		screen.CatPopupButton = Obj("CatPopupButton", -1500, -500);
		screen.CatPopupMessage = Text("CatPopupMessage", 0, -500);
		screen.CancelButton = Obj("CancelButton", -2400, -1500);
		screen.AudioButton = Obj("AudioButton", 0, -1500);
		screen.SaveButton = Obj("SaveButton", 2400, -1500);
		screen.GoBackSound = Sound("GoBackSound");
		screen.GoForwardSound = Sound("GoForwardSound");
	}

	static void AudioOptionsScreen()
	{
		Camera camera = Cam(2000);
		Common(MusicType.Options, 2000, -500);
		AudioOptionsScreen screen = Part<AudioOptionsScreen>("AudioOptions");
		screen.activeCamera = camera;
		// Both nubs travel the music bar's range, 0.34 to 0.66 of the width; hit 800 x 400.
		screen.MusicSliderBar = Obj("MusicSliderBar", 0, 1200);
		screen.MusicVolumeNub = Obj("MusicVolumeNub", 0, 1200);
		screen.SFXVolumeNub = Obj("SFXVolumeNub", 0, 300);
		screen.CatPopupButton = Obj("CatPopupButton", -1500, -500);
		screen.CatPopupMessage = Text("CatPopupMessage", 0, -500);
		screen.CancelButton = Obj("CancelButton", -2400, -1500);
		screen.SaveButton = Obj("SaveButton", 2400, -1500);
		screen.TestPopSFX = Sound("TestPopSFX");
		screen.GoBackSound = Sound("GoBackSound");
		screen.GoForwardSound = Sound("GoForwardSound");
	}

	static void InfiniteModeScreen()
	{
		Camera camera = Cam(2000);
		Common(MusicType.Menu, 2000, -500);
		InfiniteModeSelectionScreen screen = Part<InfiniteModeSelectionScreen>("InfiniteModeSelection");
		screen.activeCamera = camera;
		// Mode buttons hit 2000 x 500; the script's CasualButton starts Matching.
		screen.ExtremeButton = Obj("ExtremeButton", 0, 1300);
		screen.CasualButton = Obj("MatchingButton", 0, 500);
		screen.ClusterButton = Obj("ClusterButton", 0, -300);
		screen.Locks = new GameObject[] { Obj("ExtremeLock", 0, 1300, screen.ExtremeButton),
			Obj("MatchingLock", 0, 500, screen.CasualButton), Obj("ClusterLock", 0, -300, screen.ClusterButton) };
		screen.BackButton = Obj("BackButton", -2400, -1500);
		screen.OptionsButton = Obj("OptionsButton", 2400, -1500);
		screen.DrawerSounds = Sounds("DrawerSound", 3);
		screen.MainMenuSound = Sound("MainMenuSound");
		screen.GoForwardSound = Sound("GoForwardSound");
	}

	static void UpsellScreen()
	{
		Camera camera = Cam(2000);
		Common(MusicType.Menu, 0, -1700);
		InAppBillingManager billing = Part<InAppBillingManager>("BillingManager");
		UpsellScreen screen = Part<UpsellScreen>("Upsell");
		screen.activeCamera = camera;
		screen.billingManager = billing;
		screen.StoryText = Label("StoryText", 0, 1000, "Unlock the Story levels");
		screen.PuzzleText = Label("PuzzleText", 0, 1000, "Unlock the Puzzle levels");
		screen.InfiniteText = Label("InfiniteText", 0, 1000, "Unlock the Infinite modes");
		screen.PurchaseFailedDisplay = Label("PurchaseFailedDisplay", 0, 200, "Purchase failed");
		// Buy buttons hit 1000 x 500, Close 500 x 500.
		screen.BuyModeButton = Obj("BuyModeButton", -1400, -1000);
		screen.BuyFullGameButton = Obj("BuyFullGameButton", 1400, -1000);
		screen.CloseButton = Obj("CloseButton", 2600, 1700);
		screen.MainMenuSound = Sound("MainMenuSound");
	}

	static void WebUpsellScreen()
	{
		Camera camera = Cam(2000);
		Common(MusicType.Menu, 0, -1700);
		WebUpsellScreen screen = Part<WebUpsellScreen>("WebUpsell");
		screen.activeCamera = camera;
		// Store buttons hit 1000 x 500, Close 500 x 500.
		screen.IOSButton = Obj("IOSButton", -1400, -500);
		screen.AndroidButton = Obj("AndroidButton", 1400, -500);
		screen.CloseButton = Obj("CloseButton", 2600, 1700);
		screen.MainMenuSound = Sound("MainMenuSound");
	}

	// A text object showing a fixed message.
	static GameObject Label(string name, float x, float z, string message)
	{
		TextMesh text = Text(name, x, z);
		text.text = message;
		return text.gameObject;
	}
}
