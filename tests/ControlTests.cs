using static Phone;
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Turning the machine with each control scheme, and the music and sounds.
public class ControlTests
{
	const float TwoPi = 2 * Mathf.PI;

	// A player's way in: the title screen, the control scheme chosen and saved in Options, then the level the menus
	// would pick (LevelLoader's statics, as the level select screen sets them).
	static void StartLevel(string scheme, LevelType type, int pack, int number)
	{
		Phone.Fresh("SplashScreen");
		Phone.Wait(0.1f);
		if (scheme != null)
		{
			Host.Execute("load OptionsScreen");
			Phone.Wait(0.1f);
			Host.Click(scheme + "Control");
			Host.Click("SaveButton");
		}
		LevelLoader.levelType = type;
		LevelLoader.levelPack = pack;
		LevelLoader.levelNumber = number;
		Host.Execute("load MainGameplayScene");
		Phone.Wait(0.5f);
	}

	// Taps EMBARK and waits for the first-ball reel to stop.
	static void Embark()
	{
		Assert.Equal(GameplaySceneState.Embark, BallManager.currentState);
		Host.Click("EmbarkButton");
		Phone.Wait(2);
		Assert.Equal(GameplaySceneState.Gameplay, BallManager.currentState);
	}

	static float Rotation() { return Manager().GetMainGroupRotation(); }

	// The signed difference of two angles in radians, in (-π, π].
	static float Diff(float a, float b)
	{
		float d = (a - b) % TwoPi;
		if (d > Mathf.PI) d -= TwoPi;
		if (d <= -Mathf.PI) d += TwoPi;
		return d;
	}

	// Runs frames and adds up how far the machine turned (counter-clockwise on screen is positive).
	static float Turned(float seconds)
	{
		float total = 0;
		for (int i = 0; i < Mathf.RoundToInt(seconds * 60); i++)
		{
			float before = Rotation();
			Engine.Step();
			total += Diff(Rotation(), before);
		}
		Assert.Empty(Engine.errors);
		return total;
	}

	// A gear's turn about its axis, in radians, from its world rotation (Euler 270, angle, 0).
	static float Gear(string name)
	{
		Vector3 v = Engine.Find(name).transform.rotation * new Vector3(1, 0, 0);
		return Mathf.Atan2(-v.z, v.x);
	}

	static void AssertGearsFollow()
	{
		Engine.Step();
		Assert.Equal(0, Diff(Gear("Gear1"), Rotation()), 3);
		Assert.Equal(0, Diff(Gear("Gear2"), -Rotation()), 3);
		Assert.Equal(0, Diff(Gear("Gear4"), 2 * Rotation()), 3);
	}

	[Fact]
	public void MouseStrokeAroundTheCentreTurnsTheMachineAndTheGears()
	{
		StartLevel("Mouse", LevelType.Campaign, 0, 0);
		Assert.True(Shown("Tutorial1"));
		Assert.False(Shown("EmbarkButton"));
		Host.Click("Tutorial1");
		Assert.False(Shown("Tutorial1"));
		Embark();
		Assert.False(Shown("LeftTurnButton") || Shown("SliderBar") || Shown("CalibrateButton"));

		// Gear2 is at screen (864, 528); dragging it down to (864, 128) sweeps the pointer clockwise about (480, 320).
		float before = Rotation();
		Host.Drag("Gear2", 0, -400);
		Assert.Equal(Mathf.Atan2(-192, 384) - Mathf.Atan2(208, 384), Diff(Rotation(), before), 3);
		AssertGearsFollow();
	}

	[Fact]
	public void TurnButtonsTurnEachWayAndSpeedUpWhileHeld()
	{
		StartLevel("Button", LevelType.Campaign, 0, 2);
		Embark();
		Assert.True(Shown("LeftTurnButton") && Shown("RightTurnButton"));

		// 0.1 × sensitivity 0.5 plus 0.01 a frame, growing by 0.01 every quarter second held, up to the machine's
		// limit of 10 rad/s.
		Host.Press(Host.ScreenPoint("LeftTurnButton"));
		Assert.Equal(0.06f, Turned(1 / 60f), 3);
		Turned(1.2f);
		Assert.Equal(0.1f, Turned(1 / 60f), 3);
		Turned(4);
		Assert.Equal(10 / 60f, Turned(1 / 60f), 3);
		Host.Release();
		AssertGearsFollow();

		Host.Press(Host.ScreenPoint("RightTurnButton"));
		Assert.Equal(-0.06f, Turned(1 / 60f), 3);
		Host.Release();
		AssertGearsFollow();

		// The pause menu hides the buttons; leaving it brings them back.
		Host.Click("PauseButton");
		Phone.Wait(0.1f);
		Assert.False(Shown("LeftTurnButton"));
		Host.Click("PauseButton");
		Phone.Wait(0.1f);
		Assert.True(Shown("LeftTurnButton"));
	}

	[Fact]
	public void ScrollFlickCoastsToAStopAndAStrokeHeldStillDoesNot()
	{
		StartLevel("Scroll", LevelType.Campaign, 0, 2);
		Embark();
		Assert.True(Shown("SliderBar"));

		// A flick: 200 px down in 10 frames turns 200/640 × (0.5×6+1) = 1.25 rad, plus a first coasting step on
		// release; the machine then coasts on the same way, slowing to a stop.
		float before = Rotation();
		Host.Drag("SliderBar", 0, -200);
		Assert.InRange(Diff(Rotation(), before), 1.26f, 1.36f);
		Assert.InRange(Turned(3), 0.1f, 2.5f);
		Assert.Equal(0, Turned(0.5f), 3);
		AssertGearsFollow();

		// A stroke up turns the other way; held still for a moment before letting go, the machine stays put.
		Host.Press(Host.ScreenPoint("SliderBar"));
		Vector3 start = Input.mousePosition;
		float stroke = 0;
		for (int i = 1; i <= 30; i++)
		{
			Input.mousePosition = start + new Vector3(0, 200 * i / 30f, 0);
			stroke += Turned(1 / 60f);
		}
		Assert.Equal(0, Turned(0.25f), 3);
		Host.Release();
		Assert.Equal(-1.25f, stroke, 2);
		Assert.Equal(0, Turned(1), 3);
	}

	[Fact]
	public void TiltTurnsTheMachineAndCalibrationSetsLevel()
	{
		StartLevel("Tilt", LevelType.Campaign, 0, 2);
		Assert.True(Shown("CalibrateButton"));

		// 0.4 tilt /4 × (0.5×2 + 0.5) = 0.15 rad a frame, already before embarking.
		Host.Execute("tilt 0.4");
		Assert.Equal(0.15f * 30, Turned(0.5f), 2);
		Host.Click("CalibrateButton");
		Assert.Equal(0.4f, PlayerPrefs.GetFloat("TiltCalibration"), 3);
		Assert.Equal(0, Turned(0.5f), 3);
		AssertGearsFollow();
		Host.Execute("tilt 0.2");
		Assert.Equal(-0.075f * 30, Turned(0.5f), 2);

		Embark();
		Assert.False(Shown("CalibrateButton"));
		Assert.Equal(-0.075f * 30, Turned(0.5f), 2);

		// The calibration is kept for the next level.
		Phone.Relaunch("SplashScreen");
		LevelLoader.levelNumber = 2;
		Host.Execute("load MainGameplayScene");
		Host.Execute("tilt 0.4");
		Assert.Equal(0, Turned(0.5f), 3);
	}

	static AudioSource Source(string name) { return Engine.Find(name).GetComponent<AudioSource>(); }
	static bool Playing(string name) { return Source(name).isPlaying; }
	static readonly string[] Songs = { "GameMusic1", "GameMusic2", "GameMusic3" };
	static string Song() { return Songs.FirstOrDefault(Playing); }

	// Runs frames until the scene is the one named.
	static void WaitFor(string scene)
	{
		for (int i = 0; i < 120 && Engine.sceneName != scene; i++) Engine.Step();
		Assert.Equal(scene, Engine.sceneName);
		Phone.Wait(0.2f);
	}

	[Fact]
	public void EachScreenHasItsMusicTheSongPausesWithTheGameAndVolumesFollowTheSettings()
	{
		// A new player: the title screen's machine hum, the opening comics, then the first level.
		Phone.Fresh("SplashScreen");
		Phone.Wait(0.5f);
		Assert.True(Playing("BGSounds"));
		Assert.Equal(0.5f, Source("GameMusic1").volume);
		Assert.Equal(0.225f, Source("BGSounds").volume, 3);
		Host.Click("PlayButton");
		WaitFor("ComicScene");
		Assert.True(Playing("ComicMusic"));
		Assert.False(Playing("BGSounds"));
		for (int i = 0; i < 3; i++) { Host.Click("SkipButton"); Phone.Wait(1); }
		WaitFor("MainGameplayScene");
		Assert.False(Playing("ComicMusic"));
		string song = Song();
		Assert.NotNull(song);
		Assert.True(Playing("BGSounds"));
		Assert.Equal(0.5f, Source(song).volume);

		Host.Click("Tutorial1");
		Embark();
		Assert.True(Playing(song));
		Host.Click("PauseButton");
		Phone.Wait(0.5f);
		Assert.Null(Song());
		Assert.False(Playing("BGSounds"));
		Host.Click("PauseButton");
		Phone.Wait(0.5f);
		Assert.True(Playing(song));
		Assert.True(Playing("BGSounds"));

		Host.Click("PauseButton");
		Host.Click("LevelSelectButton");
		WaitFor("LevelSelectionScene");
		Assert.True(Playing("MenuMusic"));
		Assert.Null(Song());
		Host.Click("OptionsButton");
		WaitFor("OptionsScreen");
		Assert.True(Playing("OptionsMusic"));
		Assert.False(Playing("MenuMusic"));

		// Louder music and quieter effects, saved in the audio options.
		Host.Click("AudioButton");
		WaitFor("AudioOptionsScreen");
		Host.Drag("MusicVolumeNub", 96, 0);
		Host.Drag("SFXVolumeNub", -96, 0);
		Host.Click("SaveButton");
		WaitFor("OptionsScreen");
		float music = PlayerPrefs.GetFloat("MusicVolume"), sfx = PlayerPrefs.GetFloat("SFXVolume");
		Assert.True(music > 0.5f && sfx < 0.5f);
		foreach (string name in Songs.Concat(new[] { "MenuMusic", "OptionsMusic", "ComicMusic", "PauseMusic", "StoryWinJingle", "StoryLoseJingle", "InfiniteLoseJingle" }))
			Assert.Equal(music, Source(name).volume);
		Assert.Equal(music * 0.45f, Source("BGSounds").volume, 3);
		LevelLoader.levelNumber = 2;
		Host.Execute("load MainGameplayScene");
		Phone.Wait(0.1f);
		Assert.Equal(sfx, Source("Pop1").volume);
		Assert.Equal(sfx, Source("Hit10").volume);
		Assert.Equal(music, Source(Song()).volume);
	}


	// Embarks, waits for the ball to fly in, then, with a mouse stroke around the screen centre, turns the machine so the
	// balls of the given colour (None: the incoming ball's own) face it, or with away, the other way.
	static void Aim(BallType colour, bool away)
	{
		Host.Click("EmbarkButton");
		Ball incoming = null;
		for (int i = 0; i < 300 && incoming == null; i++)
		{
			Engine.Step();
			incoming = Balls().FirstOrDefault(b => b.transform.position.magnitude > 1500);
		}
		Assert.NotNull(incoming);
		Vector2 c = Manager().mMainGroupPos;
		if (colour == BallType.None) colour = incoming.GetColour();
		Ball[] group = Balls().Where(b => b != incoming && b.AreColoursEqual(colour)).ToArray();
		Assert.NotEmpty(group);
		Vector3 target = group.Aggregate(new Vector3(0, 0, 0), (sum, b) => sum + b.transform.position) / group.Length;
		float turn = Diff(Mathf.Atan2(incoming.transform.position.z - c.y, incoming.transform.position.x - c.x) + (away ? Mathf.PI : 0),
			Mathf.Atan2(target.z - c.y, target.x - c.x));
		int steps = (int)Mathf.Ceil(Mathf.Abs(turn) / 0.1f);
		Input.mouseButton = true;
		for (int i = 0; i <= steps; i++)
		{
			Input.mousePosition = new Vector3(480 + 200 * Mathf.Cos(turn * i / steps), 320 + 200 * Mathf.Sin(turn * i / steps), 0);
			Engine.Step();
		}
		Host.Release();
	}

	// Runs frames until one of the named sources plays.
	static bool Hears(string prefix, int count, float seconds)
	{
		for (int i = 0; i < seconds * 60; i++)
		{
			Engine.Step();
			for (int n = 1; n <= count; n++)
				if (Playing(prefix + n)) return true;
		}
		return false;
	}

	static void WaitForState(GameplaySceneState state, float seconds)
	{
		for (int i = 0; i < seconds * 60 && BallManager.currentState != state; i++) Engine.Step();
		Assert.Equal(state, BallManager.currentState);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void PopsHitsBombsAndChainsSound()
	{
		// Story 1-3: the machine's balls of the incoming ball's colour turned away, it only knocks.
		StartLevel(null, LevelType.Campaign, 0, 2);
		Aim(BallType.None, true);
		Assert.True(Hears("Hit", 10, 4));

		// Puzzle 1-1: a red ball, turned towards the red pair beside the centre, pops with it.
		StartLevel(null, LevelType.Puzzle, 0, 0);
		Aim(BallType.Red, false);
		Assert.True(Hears("Pop", 4, 4));

		// Puzzle 1-7: a purple ball for a bomb; puzzle 1-6: a yellow ball for a chain ball.
		StartLevel(null, LevelType.Puzzle, 0, 6);
		Aim(BallType.Bomb, false);
		Assert.True(Hears("Bomb", 3, 4));
		StartLevel(null, LevelType.Puzzle, 0, 5);
		Aim(BallType.ChainReaction, false);
		Assert.True(Hears("Chain", 3, 4));
	}

	[Fact]
	public void WinAndLoseJinglesPlayOverTheEndMenuThenThePauseMusic()
	{
		// A cleared puzzle: the win jingle, then the pause music; restarting brings a song back.
		StartLevel(null, LevelType.Puzzle, 0, 0);
		Aim(BallType.Red, false);
		// The jingle plays through the last moments of play, with no song over it.
		WaitForState(GameplaySceneState.Win, 5);
		for (int i = 0; i < 10; i++)
		{
			Engine.Step();
			Assert.Null(Song());
		}
		WaitForState(GameplaySceneState.Paused, 5);
		Assert.True(Shown("NextLevelButton"));
		Assert.True(Playing("StoryWinJingle"));
		Assert.Null(Song());
		Phone.Wait(3.1f);
		Assert.False(Playing("StoryWinJingle"));
		Assert.True(Playing("PauseMusic"));
		Host.Click("RestartButton");
		Phone.Wait(0.5f);
		Assert.Equal(GameplaySceneState.Embark, BallManager.currentState);
		Assert.False(Playing("PauseMusic"));
		Assert.NotNull(Song());

		// A lost endless game: its own jingle, then the pause music.
		StartLevel(null, LevelType.Extreme, 0, 0);
		Host.Click("EmbarkButton");
		WaitForState(GameplaySceneState.Paused, 600);
		Assert.True(Shown("RestartButton"));
		Assert.True(Playing("InfiniteLoseJingle"));
		Assert.Null(Song());
		Phone.Wait(3.1f);
		Assert.True(Playing("PauseMusic"));
	}
}
