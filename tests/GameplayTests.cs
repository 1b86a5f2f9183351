using static Phone;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The title screen and the play screen, played as a player does: taps, drags to turn the machine, and waiting.
// Where the landing of a ball would be a lottery, the test seeds the engine's Random before the level loads and
// turns the machine (by dragging, as a player does) so a chosen ball faces the ball flying in.
public class GameplayTests
{
	[Fact]
	public void TheTitleScreenPlaysAStoryLevelByItselfAndStartsAgainWhenItEnds()
	{
		Phone.Fresh("SplashScreen");
		UnityEngine.Random.seed = 14;
		GameObject game = Engine.Find("BallManager");
		Phone.Wait(3);
		Assert.Equal(LevelType.Splash, LevelLoader.levelType);
		Assert.InRange(LevelLoader.levelPack, 0, 5);
		Assert.NotNull(Incoming());
		Assert.Equal("3.00 seconds", Text("Seconds"));

		for (int i = 0; i < 60 && Engine.Find("BallManager") == game; i++) Phone.Wait(1);
		Assert.Equal("SplashScreen", Engine.sceneName);
		Assert.NotEqual(game, Engine.Find("BallManager"));
		Assert.Equal(GameplaySceneState.Splash, BallManager.currentState);
		Assert.Single(Engine.Objects, o => o.name == "GameplayMusicManager");
		Assert.Single(Engine.Objects, o => o.name == "OrientationFix");

		// Kept across scenes, it holds the screen to the landscape side the phone is turned to, and keeps it when flat.
		Host.Execute("load ModeScreen");
		foreach (DeviceOrientation side in new[] { DeviceOrientation.LandscapeLeft, DeviceOrientation.LandscapeRight, DeviceOrientation.Unknown })
		{
			Input.deviceOrientation = side;
			Phone.Wait(0.1f);
			Assert.Equal(side == DeviceOrientation.LandscapeLeft ? ScreenOrientation.LandscapeLeft : ScreenOrientation.LandscapeRight, Screen.orientation);
		}
	}

	[Fact]
	public void ThePlayButtonOpensTheOpeningComicThenLevelSelectThenTheModeScreen()
	{
		Phone.Fresh("SplashScreen");
		Phone.Wait(1);
		Host.Click("PlayButton");
		Assert.Equal("ComicScene", Engine.sceneName);
		Assert.Equal(1, ComicControls.ComicToPlay);
		// After its comics the comic scene opens the game: the first story level.
		Host.Execute("load MainGameplayScene");
		Phone.Wait(1);
		Assert.Equal("Story 1-1", Text("ScoreText"));

		PlayerPrefs.SetInt("Campaign0LastLevel", 2);
		Assert.Equal("LevelSelectionScene", PlayFromTitle());
		PlayerPrefs.SetInt("Campaign0LastLevel", 12);
		Assert.Equal("ModeScreen", PlayFromTitle());
	}

	[Fact]
	public void AStoryLevelIsPlayedToAWinThatUnlocksTheNextAndKeepsTheBestTime()
	{
		Phone.Fresh("SplashScreen");
		for (int level = 1; level <= 8; level++) PlayerPrefs.SetFloat("levelTime" + level + "-0", 1f);
		PlayerPrefs.SetFloat("levelTime0-0", 5f);
		Load(LevelType.Campaign, 0, 0, 1);
		Assert.Equal("Story 1-1", Text("ScoreText"));
		// The machine is the level file's: its centre, two reds and two blues.
		Assert.Equal(new[] { BallType.Red, BallType.Red, BallType.Blue, BallType.Blue, BallType.Black }, Machine().Select(b => b.GetColour()).OrderBy(c => c));
		Assert.True(Shown("Tutorial1"));
		Assert.False(Shown("EmbarkButton"));
		Host.Click("Tutorial1");
		Assert.False(Shown("Tutorial1"));
		Assert.True(Shown("EmbarkButton"));
		Host.Click("EmbarkButton");
		Phone.Wait(0.5f);
		Assert.False(Shown("Spinner"));
		Assert.True(Shown("PauseButton"));

		// The level's first ball is red: it lands by the two reds and the three pop; then a blue clears the blues.
		Ball ball = Incoming();
		Assert.Equal(BallType.Red, ball.GetColour());
		Face(ball, Outermost(BallType.Red));
		Phone.Wait(4);
		Assert.DoesNotContain(Machine(), b => b.GetColour() == BallType.Red);
		Assert.Equal(GameplaySceneState.Gameplay, BallManager.currentState);
		ball = Incoming();
		Face(ball, Outermost(ball.GetColour()));
		Phone.Wait(4);

		Assert.Equal(GameplaySceneState.Paused, BallManager.currentState);
		Assert.Equal(1, PlayerPrefs.GetInt("Campaign0LastLevel"));
		Assert.Equal("3 stars!", Text("StarRating"));
		Assert.Equal("Your Best: 5.00", Text("YourBest"));
		Assert.Equal(5f, PlayerPrefs.GetFloat("levelTime0-0"));
		Assert.True(Shown("NextLevelButton"));
		Assert.False(Shown("PauseButton"));
		Assert.Equal(0f, CatFace());
		Assert.Equal(((int)Achievements.Stars25) + "A", PlayerPrefs.GetString("NotLoggedAchievement"));
	}

	[Fact]
	public void ADoubleLosesOneHalfAndAMachinePushedPastItsLimitIsLostWithTheAngryCat()
	{
		Phone.Fresh("SplashScreen");
		// Around the centre: a double and a single ball of each of three colours, paired.
		Load(LevelType.Campaign, 0, 2, 1);
		Embark();
		Ball ball = Incoming();
		BallType colour = ball.GetColour();
		Face(ball, Machine().First(b => b.IsDoubleColour() && b.AreColoursEqual(colour)));
		Landed();
		Assert.Equal(new[] { colour }, Machine().Where(b => b.AreColoursEqual(colour)).Select(b => b.GetColour()));

		// Every ball stacked on the outermost one: the machine grows past its limit.
		for (int i = 0; i < 40 && BallManager.currentState == GameplaySceneState.Gameplay; i++)
		{
			ball = Incoming();
			if (ball != null) Face(ball, Machine().OrderBy(b => -Distance(b)).First());
			Landed();
		}
		Phone.Wait(1);
		Assert.Equal(GameplaySceneState.Paused, BallManager.currentState);
		Assert.True(Shown("RestartButton"));
		Assert.True(Shown("LevelSelectButton"));
		Assert.False(Shown("NextLevelButton"));
		Assert.False(Shown("PauseButton"));
		Assert.Equal(0.49f, CatFace());
		Assert.False(PlayerPrefs.HasKey("Campaign0LastLevel"));
	}

	[Fact]
	public void ABombAChainBallAWildCardAndAnIndestructibleBallDoWhatTheyShould()
	{
		Phone.Fresh("SplashScreen");
		// A ring around the centre with a bomb in it: the bomb takes the whole ring.
		PlayPuzzle(6, BallType.Bomb);
		Assert.DoesNotContain(Machine(), b => b.GetColour() != BallType.Black);
		Assert.NotNull(Engine.Find("BombExplosion(Clone)"));
		Assert.Equal(7, PlayerPrefs.GetInt("Puzzle0LastLevel"));

		// Yellows and double yellows, and a chain ball on the far side: a yellow on it clears every yellow.
		PlayPuzzle(5, BallType.ChainReaction);
		Assert.DoesNotContain(Machine(), b => b.GetColour() != BallType.Black);
		Assert.NotNull(Engine.Find("ChainPop(Clone)"));

		// A wild card beside a red: a red on the wild card turns it red, and the three reds pop.
		PlayPuzzle(4, BallType.WildCard);
		Assert.DoesNotContain(Machine(), b => b.GetColour() != BallType.Black);
		Assert.Equal(GameplaySceneState.Paused, BallManager.currentState);

		// An indestructible ball beside two greens: the greens pop, it stays, and the level is cleared.
		PlayPuzzle(2, BallType.Green);
		Assert.Equal(new[] { BallType.Indestructable }, Machine().Where(b => b.GetColour() != BallType.Black).Select(b => b.GetColour()));
		Assert.True(Shown("NextLevelButton"));
	}

	[Fact]
	public void APuzzleLevelPlaysOnlyItsOwnBallIsReplayedWhenMissedAndUnlocksTheNextWhenCleared()
	{
		Phone.Fresh("SplashScreen");
		PlayerPrefs.SetInt("Puzzle0LastLevel", 14);
		// Two reds by the centre, and one red to play.
		Load(LevelType.Puzzle, 0, 14, 1);
		Assert.Equal("Puzzle 1-15", Text("ScoreText"));
		Assert.Equal(new[] { BallType.Red, BallType.Red, BallType.Black }, Machine().Select(b => b.GetColour()).OrderBy(c => c));
		Embark();
		Ball ball = Incoming();
		Assert.Equal(BallType.Red, ball.GetColour());
		GameObject game = Engine.Find("BallManager");
		Face(ball, Outermost(BallType.Red), Mathf.PI);
		Landed();
		Phone.Wait(0.1f);
		Assert.Equal("MainGameplayScene", Engine.sceneName);
		Assert.NotEqual(game, Engine.Find("BallManager"));
		Assert.Equal(GameplaySceneState.Embark, BallManager.currentState);
		Assert.Equal(14, PlayerPrefs.GetInt("Puzzle0LastLevel"));

		Embark();
		ball = Incoming();
		Assert.Equal(BallType.Red, ball.GetColour());
		Face(ball, Outermost(BallType.Red));
		Landed();
		Phone.Wait(1);
		Assert.Equal(GameplaySceneState.Paused, BallManager.currentState);
		Assert.Equal(15, PlayerPrefs.GetInt("Puzzle0LastLevel"));
		Assert.Equal("", Text("YourBest"));
		Assert.True(Shown("NextLevelButton"));
		Assert.Equal(((int)Achievements.Puzzle15) + "A", PlayerPrefs.GetString("NotLoggedAchievement"));
	}

	[Fact]
	public void ThePauseMenuPausesResumesRestartsAndGoesOn()
	{
		Phone.Fresh("SplashScreen");
		Load(LevelType.Campaign, 0, 2, 1);
		Embark();
		Host.Click("PauseButton");
		Assert.Equal(GameplaySceneState.Paused, BallManager.currentState);
		Assert.True(Shown("RestartButton"));
		Assert.False(Shown("NextLevelButton"));
		Assert.False(Shown("ScoreText"));
		string time = Text("Seconds");
		Phone.Wait(2);
		Assert.Equal(time, Text("Seconds"));
		Host.Click("PauseButton");
		Assert.Equal(GameplaySceneState.Gameplay, BallManager.currentState);
		Assert.False(Shown("RestartButton"));
		Assert.True(Shown("ScoreText"));

		GameObject game = Engine.Find("BallManager");
		Host.Click("PauseButton");
		Host.Click("RestartButton");
		Phone.Wait(0.5f);
		Assert.NotEqual(game, Engine.Find("BallManager"));
		Assert.Equal("Story 1-3", Text("ScoreText"));
		Embark();
		Host.Click("PauseButton");
		Host.Click("LevelSelectButton");
		Assert.Equal("LevelSelectionScene", Engine.sceneName);

		Load(LevelType.Extreme, 0, 0, 1);
		Embark();
		Host.Click("PauseButton");
		Host.Click("LevelSelectButton");
		Assert.Equal("InfiniteModeScreen", Engine.sceneName);

		PlayerPrefs.SetInt("Campaign0LastLevel", 3);
		Assert.Equal("MainGameplayScene", NextFromPause(LevelType.Campaign, 0, 2));
		Phone.Wait(0.1f);
		Assert.Equal("Story 1-4", Text("ScoreText"));
		// After a pack's last level: pack 2 of the story ends with comic 4, the last story pack with the credits,
		// a puzzle pack with the pack select.
		PlayerPrefs.SetInt("Campaign1LastLevel", 24);
		Assert.Equal("ComicScene", NextFromPause(LevelType.Campaign, 1, 23));
		Assert.Equal(4, ComicControls.ComicToPlay);
		PlayerPrefs.SetInt("Campaign5LastLevel", 24);
		Assert.Equal("CreditsScreen", NextFromPause(LevelType.Campaign, 5, 23));
		Assert.True(CreditsPage.finishedPack);
		PlayerPrefs.SetInt("Puzzle0LastLevel", 24);
		Assert.Equal("PackSelectScreen", NextFromPause(LevelType.Puzzle, 0, 23));
	}

	[Fact]
	public void ABigComboShowsTheCatWithAPhraseAndTheMultiplierUnlessTurnedOffInTheOptions()
	{
		// A player aiming at random balls (the aims seeded): on the 8th ball a piece that broke off the machine,
		// came back, popped and broke off again comes back a second time and pops, a combo of 3.
		Phone.Fresh("SplashScreen");
		Assert.Equal(8, Combo(1, 1, 22, 8));
		Assert.Contains(Text("Exclamation"), new[] { "Nice!", "Great combo!", "Wonderful!", "Super pop!", "Keep it up!", "Amazing!" });
		Assert.Equal("x3", Text("Multiplier"));
		Assert.True(Shown("CatPopup"));

		Phone.Fresh("SplashScreen");
		PlayerSettings.SetCatPopup(false);
		Assert.Equal(0, Combo(1, 1, 22, 8));
		Assert.Equal("", Text("Exclamation"));
		Assert.Null(Engine.Find("CatPopup").GetComponent<Animation>().playing);
	}

	// Plays a level of the first story pack, each ball turned to face a machine ball picked at random; returns the ball
	// at which the cat popped up, or 0.
	static int Combo(int level, int seed, int aimSeed, int balls)
	{
		Load(LevelType.Campaign, 0, level, seed);
		Host.Click("Tutorial" + (level + 1));
		Embark();
		System.Random aims = new System.Random(aimSeed);
		for (int i = 1; i <= balls && BallManager.currentState == GameplaySceneState.Gameplay; i++)
		{
			Ball ball = Incoming();
			if (ball == null) break;
			List<Ball> machine = Machine();
			Face(ball, machine[aims.Next(machine.Count)]);
			Landed();
			if (Text("Multiplier") != "") return i;
		}
		return 0;
	}

	// Helpers: the screen's texts and objects, the balls, and turning the machine.


	// The left edge of the cat picture's UVs: 0 for the happy face, 0.49 for the angry one.
	static float CatFace() { return ((UVModifier)Engine.Find("CatImage").GetComponent("UVModifier")).lowerLeftUVX; }

	static string PlayFromTitle()
	{
		Phone.Relaunch("SplashScreen");
		Phone.Wait(1);
		Host.Click("PlayButton");
		return Engine.sceneName;
	}

	// Opens a level as the level select does, with the engine's Random seeded so the balls come as planned.
	static void Load(LevelType type, int pack, int level, int seed)
	{
		LevelLoader.levelType = type;
		LevelLoader.levelPack = pack;
		LevelLoader.levelNumber = level;
		UnityEngine.Random.seed = seed;
		Host.Execute("load MainGameplayScene");
		Phone.Wait(0.5f);
	}

	static string NextFromPause(LevelType type, int pack, int level)
	{
		Load(type, pack, level, 1);
		Embark();
		Host.Click("PauseButton");
		Assert.True(Shown("NextLevelButton"));
		Host.Click("NextLevelButton");
		return Engine.sceneName;
	}

	// Plays the first ball of puzzle pack 1's level onto the ball of the given type.
	static void PlayPuzzle(int level, BallType target)
	{
		Load(LevelType.Puzzle, 0, level, 1);
		Embark();
		Face(Incoming(), Machine().First(b => b.GetColour() == target));
		Landed();
		Phone.Wait(1);
	}

	// Waits until the ball flying in has landed: the next one comes (at most one flies at a time), or play ends.
	static void Landed()
	{
		GameObject game = Engine.Find("BallManager");
		for (int i = 0; i < 600 && Balls().Any(b => Distance(b) > 1700); i++) Phone.Wait(1 / 60f);
		for (int i = 0; i < 600 && !Balls().Any(b => Distance(b) > 1700) && Engine.Find("BallManager") == game
			&& BallManager.currentState == GameplaySceneState.Gameplay; i++) Phone.Wait(1 / 60f);
	}

	static void Embark()
	{
		Host.Click("EmbarkButton");
		Phone.Wait(0.5f);
	}

	static float Distance(Ball b)
	{
		Vector2 c = Manager().mMainGroupPos;
		Vector3 p = b.transform.position;
		return new Vector2(p.x - c.x, p.z - c.y).magnitude;
	}

	// The balls of the machine, and the one flying in from far out (waiting for it to appear).
	static List<Ball> Machine() { return Balls().Where(b => Distance(b) < 1600).ToList(); }

	static Ball Incoming()
	{
		for (int i = 0; i < 600 && (BallManager.currentState == GameplaySceneState.Gameplay || BallManager.currentState == GameplaySceneState.Splash); i++)
		{
			Ball far = Balls().Where(b => Distance(b) > 1700).OrderBy(b => -Distance(b)).FirstOrDefault();
			if (far != null) return far;
			Phone.Wait(1 / 60f);
		}
		return null;
	}

	static Ball Outermost(BallType colour)
	{
		return Machine().Where(b => b.AreColoursEqual(colour)).OrderBy(b => -Distance(b)).First();
	}

	// Turns the machine (dragging around the screen's centre) so the target ball faces the ball flying in, which
	// falls straight towards the world's origin; turn adds to that.
	static void Face(Ball incoming, Ball target, float turn = 0)
	{
		Vector2 c = Manager().mMainGroupPos;
		Vector3 p = incoming.transform.position, t = target.transform.position;
		float angle = Mathf.Atan2(p.z, p.x) - Mathf.Atan2(t.z - c.y, t.x - c.x) + turn;
		while (angle > Mathf.PI) angle -= 2 * Mathf.PI;
		while (angle < -Mathf.PI) angle += 2 * Mathf.PI;
		for (; Mathf.Abs(angle) > 0.001f; angle -= Mathf.Clamp(angle, -1, 1)) Turn(Mathf.Clamp(angle, -1, 1));
	}

	// In the default control scheme a drag turns the machine by the angle it sweeps around the screen's centre.
	static void Turn(float angle)
	{
		Vector3 p = Host.ScreenPoint("Gear2");
		float x = p.x - Screen.width / 2, y = p.y - Screen.height / 2;
		Host.Drag("Gear2", x * Mathf.Cos(angle) - y * Mathf.Sin(angle) - x, x * Mathf.Sin(angle) + y * Mathf.Cos(angle) - y);
	}
}
