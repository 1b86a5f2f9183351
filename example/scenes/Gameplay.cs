using UnityEngine;

public static partial class Scenes
{
	// Both scenes show the whole play field: the machine is lost once a ball is 1550 units from its centre, and new
	// balls start 2800 units to the left or right, up to 1600 units above or below. With size 2000 the screen spans
	// x -3000..3000 and z -2000..2000, so balls fly in from the screen's edge and only balls thrown off a split
	// machine leave it (the off-screen indicators use the camera's screen corners).
	const float GpCameraSize = 2000;

	// The title screen: the attract game plays a random story level by itself; the Play button leaves it.
	static void SplashScreen()
	{
		Camera camera = Cam(GpCameraSize);

		// The music and the orientation fix live on across scenes (DontDestroyOnLoad, with no guard against a
		// second copy), so they are only made the first time the title screen loads.
		if (Engine.Find("GameplayMusicManager") == null)
		{
			GpMusicManager();
			Part<OrientationFix>("OrientationFix");
		}

		// AutoPlayer first: its Start sets the level type to Splash, which BallManager and LevelLoader read.
		AutoPlayer auto = Part<AutoPlayer>("AutoPlayer");
		auto.mainCamera = camera;
		auto.PlayButton = GpButton("PlayButton", "PLAY", 0, -1600);
		auto.PlayButtonSound = Sound("PlayButtonSound");

		GpTurnButtons tb = GpTurnButtonPair();
		tb.left.SetActiveRecursively(false);
		tb.right.SetActiveRecursively(false);
		// The attract game keeps five balls in flight, so its level usually ends (lost, seldom cleared) within a
		// minute, and the title screen starts again with another.
		BallManager manager = GpPlayField(camera, tb, 6);
		auto.mainBallGroup = manager;
		// Nothing shows the cat on the title screen.
		manager.popup.gameObject.SetActiveRecursively(false);
		Part<LevelLoader>("LevelLoader").mBallManager = manager;

		Common(MusicType.Splash, 0, 0);
	}

	// A story, puzzle or endless level: LevelLoader's static levelType, levelPack and levelNumber say which.
	static void MainGameplayScene()
	{
		Camera camera = Cam(GpCameraSize);
		GpTurnButtons tb = GpTurnButtonPair();
		// The machine plus one ball in flight: a Puzzle level has only its one first ball, and BallManager's next
		// spawn (made as soon as fewer than numGroups groups are left) is its loss; with more groups that spawn
		// would come while the first ball still flies, losing at once.
		BallManager manager = GpPlayField(camera, tb, 2);

		// The first-ball spinner: five balls on a reel, the middle one (list slot 2) becomes the first ball.
		FirstBallSpinner spinner = Part<FirstBallSpinner>("Spinner", -600, -1150);
		spinner.manager = manager;
		spinner.ball1 = GpBall("SpinnerBall1", -600, -1150, spinner.gameObject).gameObject;
		spinner.ball2 = GpBall("SpinnerBall2", -300, -1150, spinner.gameObject).gameObject;
		spinner.ball3 = GpBall("SpinnerBall3", 0, -1150, spinner.gameObject).gameObject;
		spinner.ball4 = GpBall("SpinnerBall4", 300, -1150, spinner.gameObject).gameObject;
		spinner.ball5 = GpBall("SpinnerBall5", 600, -1150, spinner.gameObject).gameObject;

		// After BallManager (ball pool, main group) and the spinner (its ball list).
		LevelLoader loader = Part<LevelLoader>("LevelLoader");
		loader.mBallManager = manager;
		loader.spinner = spinner;

		TutorialManager tutorials = Part<TutorialManager>("TutorialManager");
		tutorials.Tutorial1 = GpPanel(1, "Turn the machine so the ball lands beside its colour");
		tutorials.Tutorial2 = GpPanel(2, "Three or more of a colour pop");
		tutorials.Tutorial3 = GpPanel(3, "Grey balls never pop");
		tutorials.Tutorial4 = GpPanel(4, "A bomb clears all around it");
		tutorials.Tutorial5 = GpPanel(5, "A wild card takes the colour it touches");
		tutorials.Tutorial6 = GpPanel(6, "A chain ball clears its colour everywhere");
		tutorials.Tutorial7 = GpPanel(7, "Double balls pop twice");
		tutorials.Tutorial8 = GpPanel(8, "Faster levels earn more stars");

		BackgroundGearRotation gears = Part<BackgroundGearRotation>("Gears");
		gears.Gear1 = Obj("Gear1", -2400, 1300, gears.gameObject);
		gears.Gear2 = Obj("Gear2", 2400, 1300, gears.gameObject);
		gears.Gear3 = Obj("Gear3", -2400, -1300, gears.gameObject);
		gears.Gear4 = Obj("Gear4", 2400, -1300, gears.gameObject);

		// After TutorialManager, whose Start hides the panels this one may show.
		GameplayInputHandler input = Part<GameplayInputHandler>("GameplayInputHandler");
		input.ballManager = manager;
		input.activeCamera = camera;
		input.backgroundGears = gears;
		input.embarkButton = GpButton("EmbarkButton", "EMBARK", 600, -1750);
		input.calibrateButton = GpButton("CalibrateButton", "CALIBRATE", -1000, 1600);
		input.LeftTurnButton = tb.left;
		input.RightTurnButton = tb.right;
		input.SliderBar = Obj("SliderBar", -2400, 0);
		input.pauseMenu = manager.pauseMenu;
		input.popup = manager.popup;
		input.spinner = spinner;
		input.tutorialManager = tutorials;

		Common(MusicType.InGame, 0, 0);
	}

	// What both scenes share: the sounds, the cat popup, the pause menu and the BallManager with its prefabs.
	static BallManager GpPlayField(Camera camera, GpTurnButtons tb, int numGroups)
	{
		GameplaySoundManager sounds = Part<GameplaySoundManager>("GameplaySoundManager");
		GameObject s = sounds.gameObject;
		sounds.pop1 = GpSfx("Pop1", 0.4f, s);
		sounds.pop2 = GpSfx("Pop2", 0.4f, s);
		sounds.pop3 = GpSfx("Pop3", 0.4f, s);
		sounds.pop4 = GpSfx("Pop4", 0.4f, s);
		sounds.superPop = GpSfx("SuperPop", 0.6f, s);
		sounds.bomb1 = GpSfx("Bomb1", 1f, s);
		sounds.bomb2 = GpSfx("Bomb2", 1f, s);
		sounds.bomb3 = GpSfx("Bomb3", 1f, s);
		sounds.chainSound1 = GpSfx("Chain1", 0.8f, s);
		sounds.chainSound2 = GpSfx("Chain2", 0.8f, s);
		sounds.chainSound3 = GpSfx("Chain3", 0.8f, s);
		sounds.hit1 = GpSfx("Hit1", 0.3f, s);
		sounds.hit2 = GpSfx("Hit2", 0.3f, s);
		sounds.hit3 = GpSfx("Hit3", 0.3f, s);
		sounds.hit4 = GpSfx("Hit4", 0.3f, s);
		sounds.hit5 = GpSfx("Hit5", 0.3f, s);
		sounds.hit6 = GpSfx("Hit6", 0.3f, s);
		sounds.hit7 = GpSfx("Hit7", 0.3f, s);
		sounds.hit8 = GpSfx("Hit8", 0.3f, s);
		sounds.hit9 = GpSfx("Hit9", 0.3f, s);
		sounds.hit10 = GpSfx("Hit10", 0.3f, s);

		// The cat flies in by its animation; it starts shown (so its Start reads the phrase file) with blank texts.
		CatPopup popup = Part<CatPopup>("CatPopup", 1900, 900);
		popup.flyIn = popup.gameObject.AddComponent<Animation>();
		popup.exclamationText = Text("Exclamation", 1900, 1000, popup.gameObject);
		popup.exclamationText.text = "";
		popup.multiplierText = Text("Multiplier", 1900, 800, popup.gameObject);
		popup.multiplierText.text = "";

		PauseMenu pause = Part<PauseMenu>("PauseMenu");
		pause.activeCamera = camera;
		pause.pauseButton = Obj("PauseButton", 2700, 1750);
		pause.pauseButton.AddComponent<UVModifier>();
		pause.backgroundImage = Obj("PauseBackground", 0, 0);
		pause.catImage = Obj("CatImage", 0, 800);
		pause.catImage.AddComponent<UVModifier>();
		pause.restartButton = GpButton("RestartButton", "Restart", -1100, -500);
		pause.levelSelectButton = GpButton("LevelSelectButton", "Levels", 0, -500);
		pause.nextLevelButton = GpButton("NextLevelButton", "Next", 1100, -500);
		pause.LeftTurnButton = tb.left;
		pause.RightTurnButton = tb.right;
		pause.GoBackSound = Sound("GoBackSound", 0.5f, pause.gameObject);
		pause.GoForwardSound = Sound("GoForwardSound", 0.5f, pause.gameObject);
		pause.PauseSound = Sound("PauseSound", 0.5f, pause.gameObject);

		BallManager manager = Part<BallManager>("BallManager");
		manager.activeCamera = camera;
		manager.soundManager = sounds;
		manager.popup = popup;
		manager.pauseMenu = pause;
		pause.ballManager = manager;
		manager.numGroups = numGroups;
		manager.scoreText = Text("ScoreText", 0, 1850);
		manager.scoreTextUnderLay = Obj("ScoreUnderlay", 0, 1850);
		manager.numSecondsText = Text("Seconds", -2300, 1850);
		manager.starRatingText = Text("StarRating", 0, 300);
		manager.yourBestText = Text("YourBest", 0, 100);
		// Prefabs, kept out of the scene as assets are; their clones are placed by the scripts.
		manager.ballPrefab = Engine.Prefab(GpBall("Ball", 0, 0, null).gameObject);
		manager.bombExplosionPrefab = Engine.Prefab(Obj("BombExplosion", 0, 0));
		manager.chainPopPrefab = Engine.Prefab(Obj("ChainPop", 0, 0));
		manager.popAnimPrefab = Engine.Prefab(Obj("PopAnim", 0, 0));
		return manager;
	}

	class GpTurnButtons { public GameObject left, right; }

	static GpTurnButtons GpTurnButtonPair()
	{
		GpTurnButtons tb = new GpTurnButtons();
		tb.left = GpButton("LeftTurnButton", "<", -1000, -1600);
		tb.right = GpButton("RightTurnButton", ">", 2500, -1600);
		return tb;
	}

	// A ball: its own object is the ball (Ball.ball), with the off-screen indicator as a child.
	static Ball GpBall(string name, float x, float z, GameObject parent)
	{
		Ball ball = Part<Ball>(name, x, z, parent);
		ball.transform.localScale = new Vector3(24, 24, 1);
		ball.ball = ball.gameObject;
		ball.offscreenIndicator = Obj(name + "Indicator", x, z, ball.gameObject);
		return ball;
	}

	static GameObject GpButton(string name, string label, float x, float z)
	{
		TextMesh text = Text(name, x, z);
		text.text = label;
		return text.gameObject;
	}

	static GameObject GpPanel(int n, string message)
	{
		TextMesh text = Text("Tutorial" + n, 0, 300);
		text.text = message + " (tap to go on)";
		return text.gameObject;
	}

	static AudioSource GpSfx(string name, float seconds, GameObject parent)
	{
		AudioSource source = Sound(name, seconds, parent);
		source.gameObject.AddComponent<AudioVolumeControl>().isSFX = true;
		return source;
	}

	// The music player kept across scenes, with every source as its child so they stay with it.
	static void GpMusicManager()
	{
		GameplayMusicManager music = Part<GameplayMusicManager>("GameplayMusicManager");
		GameObject m = music.gameObject;
		music.GameMusic = new AudioSource[] { Sound("GameMusic1", 150, m), Sound("GameMusic2", 170, m), Sound("GameMusic3", 130, m) };
		music.MenuMusic = Sound("MenuMusic", 90, m);
		music.OptionsMusic = Sound("OptionsMusic", 60, m);
		music.ComicMusic = Sound("ComicMusic", 120, m);
		music.PauseMusic = Sound("PauseMusic", 45, m);
		music.StoryWinJingle = Sound("StoryWinJingle", 3, m);
		music.StoryLoseJingle = Sound("StoryLoseJingle", 3, m);
		music.InfiniteLoseJingle = Sound("InfiniteLoseJingle", 3, m);
		music.BGSounds = Sound("BGSounds", 30, m);
		music.minTimeSilence = 2;
		music.maxTimeSilence = 6;
	}
}
