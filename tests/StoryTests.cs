using static Phone;
using System.Globalization;
using UnityEngine;
using Xunit;

public class StoryTests
{
	static float ScreenX(string name) { return Host.ScreenPoint(name).x; }
	static float ScreenY(string name) { return Host.ScreenPoint(name).y; }

	// Job 22: the opening comics, as a new player's Play button starts them (AutoPlayer: slot 0, not from the gallery).
	[Fact]
	public void OpeningComicsScrollFollowADragShowSubtitlesAndLeadToTheFirstLevel()
	{
		Phone.Fresh("ComicScene");
		LevelLoader.levelType = LevelType.Campaign;
		ComicControls.SetComicToPlay(0, false);
		Phone.Wait(1);
		// The comic is three screens wide and starts with its left edge on the screen's left edge.
		Assert.Equal(0, ScreenX("Comic1LeftCorner"), 2);
		Assert.True(ScreenX("Comic1RightCorner") > 2 * Screen.width);
		Assert.Equal("A small cat finds a glowing ball in the garden.", Text("SubTitle"));

		// Before its delay it stays; a drag moves it with the finger.
		float x = ScreenX("Comic1");
		Host.Drag("SubTitle", -100, 0);
		Assert.Equal(x - 100, ScreenX("Comic1"), 2);

		// It scrolls by itself again three seconds after the last touch.
		x = ScreenX("Comic1");
		Phone.Wait(2.9f);
		Assert.Equal(x, ScreenX("Comic1"), 2);
		Assert.Equal("A small cat finds a glowing ball in the garden.", Text("SubTitle"));
		Phone.Wait(2);
		Assert.True(ScreenX("Comic1") < x - 100);
		// The second line (at 5 s) has slid in.
		Assert.Equal("It hums, and more balls roll out of the hedge.", Text("SubTitle"));

		// Its end goes on to comic 2, and comic 1 is kept as seen.
		Phone.Wait(18);
		Assert.Equal("ComicScene", Engine.sceneName);
		Assert.True(Engine.Find("Comic2").activeSelf);
		Assert.False(Engine.Find("Comic1").activeSelf);
		Assert.Equal("The balls follow the cat to the old train yard.", Text("SubTitle"));
		Assert.Equal("1A0A0A0A0A0A0A0", PlayerPrefs.GetString("UnlockedComics"));

		// Skip goes on to comic 3, and from there to the first level.
		Host.Click("SkipButton");
		Phone.Wait(0.1f);
		Assert.True(Engine.Find("Comic3").activeSelf);
		Host.Click("SkipButton");
		Phone.Wait(0.1f);
		Assert.Equal("MainGameplayScene", Engine.sceneName);
		Assert.Equal(LevelType.Campaign, LevelLoader.levelType);
		Assert.Equal("1A1A1A0A0A0A0A0", PlayerPrefs.GetString("UnlockedComics"));
	}

	// Job 22: where each later comic goes on to, as PauseMenu and Bottle start them.
	[Fact]
	public void LaterComicsGoOnToPackSelectTheFirstPuzzleOrTheCredits()
	{
		int[] slots = { 3, 4, 5, 6, 7 };
		string[] next = { "PackSelectScreen", "PackSelectScreen", "CreditsScreen", "MainGameplayScene", "CreditsScreen" };
		bool[] finishedPack = { false, false, true, false, true };
		for (int i = 0; i < slots.Length; i++)
		{
			Phone.Fresh("ComicScene");
			ComicControls.SetComicToPlay(slots[i], false);
			Phone.Wait(0.1f);
			Assert.True(Engine.Find("Comic" + (slots[i] + 1)).activeSelf);
			Host.Click("SkipButton");
			Phone.Wait(0.1f);
			Assert.Equal(next[i], Engine.sceneName);
			Assert.Equal(finishedPack[i], CreditsPage.finishedPack);
			Assert.Equal("1", PlayerPrefs.GetString("UnlockedComics").Split('A')[slots[i]]);
		}
	}

	// Job 22: subtitle times are read with a dot on a phone set to a comma culture too.
	[Fact]
	public void SubtitleTimesReadTheSameOnACommaCulturePhone()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			Phone.Fresh("ComicScene");
			ComicControls.SetComicToPlay(3, false);
			Phone.Wait(6);
			Assert.Equal("Some of them are heavy and will not pop.", Text("SubTitle"));
		}
		finally { CultureInfo.CurrentCulture = culture; }
	}

	// Job 23: seen comics are open and play, returning to the gallery; unseen ones stay locked; back.
	[Fact]
	public void GalleryPlaysSeenComicsAndKeepsUnseenOnesLocked()
	{
		Phone.Fresh("GalleryScene");
		PlayerPrefs.SetString("UnlockedComics", "1A0A1A0A0A0A0A0");
		Phone.Wait(0.1f);
		Assert.False(Engine.Find("Lock1").activeSelf);
		Assert.True(Engine.Find("Lock2").activeSelf);
		Assert.False(Engine.Find("Lock3").activeSelf);
		for (int i = 4; i <= 8; i++) Assert.True(Engine.Find("Lock" + i).activeSelf);

		Host.Click("Comic2");
		Phone.Wait(0.1f);
		Assert.Equal("GalleryScene", Engine.sceneName);

		// A seen comic plays to its end and returns to the gallery, not to the story.
		Host.Click("Comic3");
		Phone.Wait(0.1f);
		Assert.Equal("ComicScene", Engine.sceneName);
		Assert.True(Engine.Find("Comic3").activeSelf);
		Assert.Equal("Inside the station the balls stack into towers.", Text("SubTitle"));
		Phone.Wait(22);
		Assert.Equal("GalleryScene", Engine.sceneName);

		// Skip returns too; nothing new is marked seen.
		Host.Click("Comic1");
		Phone.Wait(0.1f);
		Assert.True(Engine.Find("Comic1").activeSelf);
		Host.Click("SkipButton");
		Phone.Wait(0.1f);
		Assert.Equal("GalleryScene", Engine.sceneName);
		Assert.Equal("1A0A1A0A0A0A0A0", PlayerPrefs.GetString("UnlockedComics"));

		Host.Click("BackButton");
		Phone.Wait(0.1f);
		Assert.Equal("ModeScreen", Engine.sceneName);
	}

	// Job 24: the credits scroll by themselves, follow a drag, and skip or the end leaves them.
	[Fact]
	public void CreditsScrollFollowADragAndLeaveToTheModeScreen()
	{
		Phone.Fresh("CreditsScreen");
		float y = ScreenY("ScrollPlane");
		Phone.Wait(1);
		Assert.Equal(y + 100, ScreenY("ScrollPlane"), 1);

		// A drag moves the credits with the finger (the release frame scrolls on by itself).
		y = ScreenY("ScrollPlane");
		Host.Drag("ScrollPlane", 0, -50);
		Assert.Equal(y - 50 + 100 / 60f, ScreenY("ScrollPlane"), 1);
		// They can't be pulled back past their start (then the release frame scrolls on).
		Host.Drag("ScrollPlane", 0, -500);
		Assert.Equal(1000 / 60f, Engine.Find("ScrollPlane").transform.position.z, 1);

		Host.Click("SkipButton");
		Phone.Wait(0.1f);
		Assert.Equal("ModeScreen", Engine.sceneName);

		// Their end, about 45 s on, returns to the mode screen too.
		Phone.Fresh("CreditsScreen");
		Phone.Wait(45);
		Assert.Equal("CreditsScreen", Engine.sceneName);
		Phone.Wait(0.5f);
		Assert.Equal("ModeScreen", Engine.sceneName);

		// After a finished pack, skip goes to pack select, once.
		Phone.Fresh("CreditsScreen");
		CreditsPage.finishedPack = true;
		Phone.Wait(0.1f);
		Host.Click("SkipButton");
		Phone.Wait(0.1f);
		Assert.Equal("PackSelectScreen", Engine.sceneName);
		Assert.False(CreditsPage.finishedPack);

		// The end after a finished pack goes there too.
		Phone.Fresh("CreditsScreen");
		CreditsPage.finishedPack = true;
		Phone.Wait(46);
		Assert.Equal("PackSelectScreen", Engine.sceneName);
	}
}
