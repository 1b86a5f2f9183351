/*
 * Plays the menu scenes as a player would. Each test wipes the device and game statics with
 * Phone.Fresh, then loads scenes, clicks named objects through Host and runs frames. It then
 * checks the current scene, the LevelLoader and screen statics, PlayerPrefs and object positions.
 * Progress is faked by writing PlayerPrefs or calling LevelUnlockHelper before loading the scene
 * that reads it, so that setup must come first. Statics such as LevelLoader.levelType survive a
 * plain Engine.LoadScene, and the asserts after Open rely on that.
 */
using static Phone;
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The mode screen, the pack screen and level select, played as a player would.
public class MenuTests
{
	/// <summary>
	/// Find's result is used directly, so a missing name throws instead of failing an assert.
	/// </summary>
	static float X(string name) { return Engine.Find(name).transform.position.x; }
	static float Z(string name) { return Engine.Find(name).transform.position.z; }

	// Taps the button and lets the next scene load.
	static string Tap(string button)
	{
		// The 0.1 s of frames lets the click's scene change happen before the name is read. A
		// click that changes nothing returns the current scene's own name.
		Host.Click(button);
		Phone.Wait(0.1f);
		return Engine.sceneName;
	}

	/// <summary>
	/// Loading first means every button is pressed from a freshly started screen, not wherever the
	/// last tap left the engine. PlayerPrefs and statics carry through the load.
	/// </summary>
	static string Open(string scene, string button)
	{
		Engine.LoadScene(scene);
		Phone.Wait(0.1f);
		return Tap(button);
	}

	// A drawer's picture: the locked one starts further right on the atlas.
	static bool LooksLocked(string drawer) { return Engine.Find(drawer).GetComponent<MeshFilter>().mesh.uv[0].x > 0; }

	/// <summary>
	/// LastLevel 24 reaches past the last index, 23, and every level gets the same time. Here 1
	/// second gives the fully complete stamp colour and 1000 seconds only the complete one.
	/// </summary>
	static void FinishPack(int pack, float seconds)
	{
		PlayerPrefs.SetInt("Campaign" + pack + "LastLevel", 24);
		for (int level = 0; level < 24; level++) LevelTimeHelper.setTimeForCampaignLevel(pack, level, seconds);
	}

	[Fact]
	public void ModeScreenButtonsOpenTheirScreens()
	{
		Phone.Fresh("ModeScreen");
		Assert.Equal("PackSelectScreen", Open("ModeScreen", "StoryButton"));
		Assert.Equal("Story", Text("TitleBar"));
		Assert.Equal(LevelType.Campaign, LevelLoader.levelType);
		Assert.Equal("PackSelectScreen", Open("ModeScreen", "PuzzleButton"));
		Assert.Equal("Puzzle", Text("TitleBar"));
		Assert.Equal(LevelType.Puzzle, LevelLoader.levelType);

		// The scene is loaded by hand rather than with Open, so the lock can be checked before the
		// tap.
		Engine.LoadScene("ModeScreen");
		Phone.Wait(0.1f);
		Assert.True(Shown("InfiniteLock"));
		Assert.Equal("UpsellScreen", Tap("InfiniteButton"));
		Assert.Equal(GameModes.Infinite, UpsellScreen.mModeToBuy);
		// Unlocking only changes saved state. ModeScreen must be loaded again to hide the lock and
		// reroute the button.
		LevelUnlockHelper.UnlockInfiniteLevels();
		Engine.LoadScene("ModeScreen");
		Phone.Wait(0.1f);
		Assert.False(Shown("InfiniteLock"));
		Assert.Equal("InfiniteModeScreen", Tap("InfiniteButton"));

		// The options screen is told where it was entered from: "ModeSelect" here, and
		// "PackSelection" and "LevelSelection" in the tests below.
		Assert.Equal("OptionsScreen", Open("ModeScreen", "OptionsButton"));
		Assert.Equal("ModeSelect", OptionsScreen.whereDidPlayerComeFrom);
		Assert.Equal("GalleryScene", Open("ModeScreen", "GalleryButton"));
		Assert.Equal("CreditsScreen", Open("ModeScreen", "CreditsButton"));
	}

	[Fact]
	public void PackScreenOpensBoughtDrawersAndStampsFinishedPacks()
	{
		Phone.Fresh("ModeScreen");
		Assert.Equal("PackSelectScreen", Open("ModeScreen", "PuzzleButton"));
		Phone.Wait(1);
		// On a fresh device the puzzle drawer's picture uses the locked part of the atlas, and
		// tapping it asks to buy Puzzle.
		Assert.True(LooksLocked("Drawer5"));
		Assert.Equal("UpsellScreen", Tap("Drawer5"));
		Assert.Equal(GameModes.Puzzle, UpsellScreen.mModeToBuy);

		// All of this progress is written before the pack screen loads, because the screen reads
		// it while starting.
		LevelUnlockHelper.UnlockStoryModeLevels();
		FinishPack(1, 1);
		FinishPack(2, 1000);
		// Back from the last level of pack 6, left unfinished: its stamp is not used up.
		LevelLoader.levelNumber = 23;
		Assert.Equal("PackSelectScreen", Open("ModeScreen", "StoryButton"));
		Phone.Wait(1);
		// The exact record the screen has saved for the story stamps is compared as a whole.
		Assert.Equal("0A0A0A0A0A0", PlayerPrefs.GetString("StampStory"));
		Assert.False(LooksLocked("Drawer5"));
		// Drawer5 opens levelPack 4, so objects count from 1 and packs from 0. Stamp2 shows pack 1
		// (1 s levels, fully complete), Stamp3 shows pack 2 (1000 s levels, complete), and Stamp1
		// belongs to the untouched pack 0.
		Assert.False(Shown("Stamp1"));
		Assert.True(Shown("Stamp2") && Shown("Stamp3"));
		CompletionStamps stamps = Engine.Find("CompletionStamps").GetComponent<CompletionStamps>();
		Assert.Equal(stamps.FullyComplete.color, Engine.Find("Stamp2").renderer.material.color);
		Assert.Equal(stamps.Complete.color, Engine.Find("Stamp3").renderer.material.color);
		Assert.NotEqual(stamps.Complete.color, stamps.FullyComplete.color);

		Assert.Equal("LevelSelectionScene", Tap("Drawer5"));
		Assert.Equal(LevelType.Campaign, LevelLoader.levelType);
		Assert.Equal(4, LevelLoader.levelPack);
		Assert.Equal("OptionsScreen", Open("PackSelectScreen", "OptionsButton"));
		Assert.Equal("PackSelection", OptionsScreen.whereDidPlayerComeFrom);
		Assert.Equal("ModeScreen", Open("PackSelectScreen", "BackButton"));
	}

	[Fact]
	public void PackRowsSlideAndTheBottomButtonsWork()
	{
		Phone.Fresh("ModeScreen");
		Assert.Equal("PackSelectScreen", Open("ModeScreen", "StoryButton"));
		Phone.Wait(1);
		// The story row starts with Drawer4 at x −1000 and only Previous offered. Previous brings
		// Drawer1 there and swaps which arrow shows.
		Assert.Equal(-1000, X("Drawer4"), 0);
		Assert.False(Shown("StoryRowNext"));
		Host.Click("StoryRowPrevious");
		Phone.Wait(1);
		Assert.Equal(-1000, X("Drawer1"), 0);
		Assert.True(Shown("StoryRowNext") && !Shown("StoryRowPrevious"));
		Host.Click("PuzzleRowNext");
		Phone.Wait(1);
		Assert.Equal(ScrollManager.PuzzleRightX, X("PuzzleRow"), 0);

		// SpecialModeButton shows both buttons at once, with no frames run.
		Assert.False(Shown("CasualButton") || Shown("ExtremeButton"));
		Host.Click("SpecialModeButton");
		Assert.True(Shown("CasualButton") && Shown("ExtremeButton"));
		Host.Click("StoryRowNext");
		Phone.Wait(1);
		// With the special buttons out, StoryRowNext leaves Drawer1 where it was.
		Assert.Equal(-1000, X("Drawer1"), 0);
		Assert.Equal("MainGameplayScene", Tap("CasualButton"));
		Assert.Equal(LevelType.Casual, LevelLoader.levelType);
		// A fresh load starts with the special buttons hidden again, so SpecialModeButton is
		// pressed once more.
		Engine.LoadScene("PackSelectScreen");
		Phone.Wait(0.1f);
		Host.Click("SpecialModeButton");
		Assert.Equal("MainGameplayScene", Tap("ExtremeButton"));
		Assert.Equal(LevelType.Extreme, LevelLoader.levelType);

		Engine.LoadScene("PackSelectScreen");
		Phone.Wait(0.1f);
		// Both links print exactly one URL line each, while the dashboard prints its own message
		// and no URL line.
		string printed = Printed(delegate { Host.Click("DashboardButton"); Host.Click("PageLink"); Host.Click("FeedLink"); });
		Assert.Contains("social network: dashboard", printed);
		Assert.Equal(2, printed.Split('\n').Count(l => l.StartsWith("open URL http")));
	}

	[Fact]
	public void LevelSelectShowsReachedLevelsWithStarsAndStartsThem()
	{
		Phone.Fresh("LevelSelectionScene");
		LevelLoader.levelType = LevelType.Campaign;
		LevelLoader.levelPack = 1;
		// LastLevel 3 reaches levels 0 to 3, shown as bottles 1 to 4. Times of 1, 1000 and 40 s
		// earn 3, 1 and 2 stars, and the unplayed level earns 0. The total of 6 is 3+1+2, out of
		// 72, which is 24 levels with three stars each.
		UnlockLevels(1, 3);
		LevelTimeHelper.setTimeForCampaignLevel(1, 0, 1);
		LevelTimeHelper.setTimeForCampaignLevel(1, 1, 1000);
		LevelTimeHelper.setTimeForCampaignLevel(1, 2, 40);
		Phone.Wait(0.1f);
		Bottle[] bottles = Bottles();
		Assert.Equal(new[] { "1", "2", "3", "4" }, bottles.Select(b => b.levelNumberText.text));
		Assert.Equal(new[] { 3, 1, 2, 0 }, bottles.Select(b => new[] { b.rank1, b.rank2, b.rank3 }.Count(r => r.activeSelf)));
		Assert.Equal("6/72 Stars", Text("StarsText"));
		// The click lands on level 0's bottle, as the levelNumber check shows.
		Assert.Equal("MainGameplayScene", Tap("Bottle(Clone)"));
		Assert.Equal(1, LevelLoader.levelPack);
		Assert.Equal(0, LevelLoader.levelNumber);

		// A whole pack reached: 24 bottles; the first story level starts with its comic while the others fly off.
		UnlockLevels(0, 30);
		// LastLevel 30 still yields only 24 bottles.
		LevelLoader.levelPack = 0;
		Engine.LoadScene("LevelSelectionScene");
		Phone.Wait(0.1f);
		bottles = Bottles();
		Assert.Equal(24, bottles.Length);
		Vector3[] before = bottles.Select(b => b.transform.position).ToArray();
		Host.Click("Bottle(Clone)");
		// A single frame is stepped, so the clicked bottle is still in place while at least one
		// other has already moved to a lower z.
		Engine.Step();
		Assert.Equal("ComicScene", Engine.sceneName);
		Assert.Equal(before[0], bottles[0].transform.position);
		Assert.Contains(bottles.Skip(1), b => b.transform.position.z < before[Array.IndexOf(bottles, b)].z);
		// The comic is chosen by level type: Train for campaign and PuzzleComic for puzzle, each
		// stored one above its enum value.
		Assert.Equal(ComicControls.comicType.Train + 1, ComicControls.ComicToPlay);
		LevelLoader.levelType = LevelType.Puzzle;
		Assert.Equal("ComicScene", Open("LevelSelectionScene", "Bottle(Clone)"));
		Assert.Equal(ComicControls.comicType.PuzzleComic + 1, ComicControls.ComicToPlay);

		Assert.Equal("OptionsScreen", Open("LevelSelectionScene", "OptionsButton"));
		Assert.Equal("LevelSelection", OptionsScreen.whereDidPlayerComeFrom);
		Assert.Equal("PackSelectScreen", Open("LevelSelectionScene", "BackButton"));
	}

	/// <summary>
	/// Bottles come back in Engine.Objects order, and the label check above expects level order.
	/// </summary>
	static Bottle[] Bottles() { return Engine.Objects.Select(o => o.GetComponent<Bottle>()).Where(b => b != null).ToArray(); }

	/// <summary>
	/// Only the reached level is written, with no times, so reached levels show no stars until
	/// timed.
	/// </summary>
	static void UnlockLevels(int pack, int last) { PlayerPrefs.SetInt("Campaign" + pack + "LastLevel", last); }

	[Fact]
	public void TheGlobeBringsTheLinksOutAndEachOpens()
	{
		Phone.Fresh("ModeScreen");
		Phone.Wait(0.1f);
		Assert.False(Shown("PageLink") || Shown("FeedLink") || Shown("SiteLink"));
		Host.Click("GlobeButton");
		Phone.Wait(1);
		Assert.True(Shown("PageLink") && Shown("FeedLink") && Shown("SiteLink"));
		// After a second the three links rest at z −800, −400 and 0.
		Assert.Equal(new[] { -800f, -400f, 0f }, new[] { Z("PageLink"), Z("FeedLink"), Z("SiteLink") });
		string printed = Printed(delegate
		{
			Host.Click("PageLink");
			Host.Click("FeedLink");
			Host.Click("SiteLink");
			Host.Click("DashboardButton");
		});
		Assert.Contains("Example-Game-Page", printed);
		Assert.Contains("ExampleGamePage", printed);
		Assert.Contains("open URL http://www.game-site.example", printed);
		Assert.Contains("social network: dashboard", printed);

		// A second globe press hides the links again. None of the clicks changed the scene.
		Host.Click("GlobeButton");
		Phone.Wait(1);
		Assert.False(Shown("PageLink") || Shown("FeedLink") || Shown("SiteLink"));
		Assert.Equal("ModeScreen", Engine.sceneName);
	}

	[Fact]
	public void BallsBounceAcrossTheModeScreenAndALoadingMessageShows()
	{
		Phone.Fresh("ModeScreen");
		Phone.Wait(0.5f);
		GameObject ball = Engine.Objects.First(o => o.GetComponent<BounceBall>() != null);
		float lowest = ball.transform.position.z;
		int bounces = 0;
		float lastZ = lowest, lastStep = 0;
		// The loop stops when the ball leaves Engine.Objects or after 600 frames, which is 10 s at
		// 60 frames per second.
		for (int frame = 0; frame < 600 && Engine.Objects.Contains(ball); frame++)
		{
			Phone.Wait(1f / 60);
			float z = ball.transform.position.z, step = z - lastZ;
			// A bounce is a fall followed by a rise: steps of −5, −2, +3 count one bounce on the
			// +3 frame. lastStep starts at 0, so the first frame can never count.
			if (lastStep < 0 && step > 0) bounces++;
			lowest = Math.Min(lowest, z);
			lastZ = z;
			lastStep = step;
		}
		// The ball must be gone within those 10 s, having bounced exactly four times and dropped
		// below z −1300.
		Assert.False(Engine.Objects.Contains(ball));
		Assert.Equal(4, bounces);
		Assert.True(lowest < -1300);

		Assert.False(Shown("LoadingMessage"));
		// Input is set directly, so the press is held over StoryButton during the frame that runs.
		Input.mousePosition = Host.ScreenPoint("StoryButton");
		Input.mouseButton = true;
		Phone.Wait(1f / 60);
		Assert.True(Shown("LoadingMessage"));
		Assert.Equal("Loading...", Text("LoadingMessage"));
	}
}
