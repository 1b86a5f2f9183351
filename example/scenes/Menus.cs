using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	// The main menu: three mode buttons in the middle, options, gallery and credits on the right, the social
	// globe with its links and the dashboard button on the left, and balls bouncing across behind.
	static void ModeScreen()
	{
		Camera camera = Cam(1300);
		ModeSelectionScreen modes = Part<ModeSelectionScreen>("ModeSelectionScreen");
		modes.activeCamera = camera;
		modes.StoryButton = Obj("StoryButton", 0, 800);
		modes.PuzzleButton = Obj("PuzzleButton", 0, 200);
		modes.InfiniteButton = Obj("InfiniteButton", 0, -400);
		modes.InfiniteLock = Obj("InfiniteLock", 700, -400);
		modes.OptionsButton = Obj("OptionsButton", 1500, 800);
		modes.GalleryButton = Obj("GalleryButton", 1500, -100);
		modes.CreditsButton = Obj("CreditsButton", 1500, -1000);
		modes.GoForwardSound = Sound("GoForwardSound");
		modes.DrawerSounds = Sounds("DrawerSound", 3);

		// The links wait behind the globe (z -1200) and slide up to -800, -400 and 0 when it is tapped.
		SocialButtons social = Part<SocialButtons>("SocialButtons");
		social.activeCamera = camera;
		social.GlobeButton = Obj("GlobeButton", -1500, -1200);
		social.FacebookButton = Obj("PageLink", -1500, -1200);
		social.TwitterButton = Obj("FeedLink", -1500, -1200);
		social.CrankyCatLogo = Obj("SiteLink", -1500, -1200);
		social.OpenFeintButton = Obj("DashboardButton", -1500, 800);
		social.GlobeSwishSound = Sound("GlobeSwishSound");

		// The ball prefab lies face up, turned half round, so its local y (the way BounceBall falls) points down the screen.
		BounceBall ball = Part<BounceBall>("BounceBall");
		ball.ball = ball.gameObject;
		ball.transform.rotation = Quaternion.Euler(new Vector3(90, 0, 180));
		Part<BounceBallSpawner>("BounceBallSpawner").bounceBall = Engine.Prefab(ball.gameObject);

		Common(MusicType.Menu, 0, -1000);
	}

	// The six pack drawers of the mode chosen, three at a time on a row that slides (packs 4-6 sit one slide,
	// 4100.6, to the right of packs 1-3), each with its completion stamp; back and options at the top; the
	// special modes, the dashboard and two links at the bottom.
	static void PackSelectScreen()
	{
		Camera camera = Cam(1300);
		PackSelection packs = Part<PackSelection>("PackSelection");
		packs.activeCamera = camera;
		packs.titleBar = Text("TitleBar", 0, 1150);
		packs.backButton = Obj("BackButton", -1500, 850);
		packs.optionsButton = Obj("OptionsButton", 1500, 850);
		packs.GoForwardSound = Sound("GoForwardSound");
		packs.MainMenuSound = Sound("MainMenuSound");
		packs.drawersToLock = new List<LevelPackDrawer>();

		GameObject storyRow = Obj("StoryRow", ScrollManager.campaignLeftX, 0);
		AudioSource[] drawerSounds = Sounds("DrawerSound", 3);
		CompletionStamps stamps = Part<CompletionStamps>("CompletionStamps");
		stamps.PackStamps = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			float x = (i % 3 - 1) * 1000 + (i / 3) * (ScrollManager.campaignLeftX - ScrollManager.campaignRightX);
			LevelPackDrawer drawer = Part<LevelPackDrawer>("Drawer" + (i + 1), x, 0, storyRow);
			drawer.drawer = drawer.gameObject;
			drawer.packNum = i;
			drawer.activeCamera = camera;
			drawer.DrawerSounds = drawerSounds;
			packs.drawersToLock.Add(drawer);
			stamps.PackStamps[i] = Obj("Stamp" + (i + 1), x + 250, 250, drawer.gameObject);
			stamps.PackStamps[i].AddComponent<Renderer>();
		}
		stamps.Complete = new Material { name = "Complete", color = new Color(0.75f, 0.75f, 0.75f, 1) };
		stamps.FullyComplete = new Material { name = "FullyComplete", color = new Color(1, 0.84f, 0, 1) };
		stamps.stampingSound = Sound("StampingSound");

		ScrollManager scroll = Part<ScrollManager>("ScrollManager");
		scroll.activeCamera = camera;
		scroll.CampaignButtons = storyRow;
		scroll.CampaignPrevious = Obj("StoryRowPrevious", -1750, 0);
		scroll.CampaignNext = Obj("StoryRowNext", 1750, 0);
		scroll.PuzzleButtons = Obj("PuzzleRow", ScrollManager.puzzleLeftX, -950);
		scroll.PuzzlePrevious = Obj("PuzzleRowPrevious", -1750, -950);
		scroll.PuzzleNext = Obj("PuzzleRowNext", 1750, -950);
		scroll.SpecialModeButton = Obj("SpecialModeButton", -850, -1100);
		scroll.ExtremeButton = Obj("ExtremeButton", -1100, -750);
		scroll.CasualButton = Obj("CasualButton", -600, -750);
		scroll.OptionButton = packs.optionsButton;
		scroll.OpenFeintButton = Obj("DashboardButton", 200, -1100);
		scroll.FacebookButton = Obj("PageLink", 600, -1100);
		scroll.TwitterButton = Obj("FeedLink", 1000, -1100);
		scroll.TouchEffect = Engine.Prefab(Obj("TouchEffect", 0, 0));

		Common(MusicType.Menu, 0, 650);
	}

	// Up to 24 bottles in two rows of 12 (LayoutBottles places them), the stars text, back and options below.
	static void LevelSelectionScene()
	{
		Camera camera = Cam(1400);
		LayoutBottles layout = Part<LayoutBottles>("LayoutBottles");
		layout.activeCamera = camera;
		layout.bottleClang = Sound("BottleClang");

		// The bottle prefab lies face up, so its local y (the way its label shifts and it dips and climbs) is up the screen.
		Bottle bottle = Part<Bottle>("Bottle");
		bottle.transform.rotation = Quaternion.Euler(new Vector3(90, 0, 0));
		bottle.bottle = bottle.gameObject;
		bottle.label = Obj("Label", 0, -100, bottle.gameObject);
		bottle.levelNumberText = Text("LevelNumber", 0, -100, bottle.gameObject);
		bottle.rank1 = Obj("Rank1", -90, 250, bottle.gameObject);
		bottle.rank2 = Obj("Rank2", 0, 280, bottle.gameObject);
		bottle.rank3 = Obj("Rank3", 90, 250, bottle.gameObject);
		layout.bottlePrefab = Engine.Prefab(bottle.gameObject);

		LevelSelectionInputHandler input = Part<LevelSelectionInputHandler>("LevelSelectionInputHandler");
		input.activeCamera = camera;
		input.backButton = Obj("BackButton", -1300, -900);
		input.optionsButton = Obj("OptionsButton", 1300, -1000);
		input.starsText = Text("StarsText", 0, -1000);
		input.GoBackSound = Sound("GoBackSound");
		input.GoForwardSound = Sound("GoForwardSound");

		Common(MusicType.Menu, 0, -1250);
	}
}
