/*
 * Drives the options, audio options, infinite mode and upsell screens. Each test starts a scene
 * with Phone.Fresh and sets any statics the screen reads at start before the first frame. It then
 * clicks and drags through Host and checks PlayerPrefs, statics and the next scene. Phone.Relaunch
 * keeps PlayerPrefs but restores the statics, so saved values can be seen being read back. Printed
 * captures the store requests and URL opens written to the console.
 */
using static Phone;
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SettingsTests
{
	// Runs frames until the scene has changed to the one named, with no script exception meanwhile.
	static void WaitFor(string scene)
	{
		// A scene change must arrive within ten single frames, and the loop stops early once it
		// has. The error check that Phone.Wait makes is repeated here because these frames come
		// from Engine.Step.
		for (int i = 0; i < 10 && Engine.sceneName != scene; i++) Engine.Step();
		Assert.Equal(scene, Engine.sceneName);
		Assert.Empty(Engine.errors);
	}

	// The selected scheme's label takes the first (yellow) colour, the others the second (white).
	static bool Highlighted(string name) { return Engine.Find(name).renderer.material.color.b == 0; }

	[Fact]
	public void OptionsSaveKeepsTheSchemeSensitivityAndPopupAndCancelDropsThem()
	{
		Phone.Fresh("OptionsScreen");
		// Set before the first frame, this origin makes Save lead to LevelSelectionScene.
		// "Infinite" leads to InfiniteModeScreen.
		OptionsScreen.whereDidPlayerComeFrom = "LevelSelection";
		Phone.Wait(0.1f);
		// Fresh defaults are the mouse scheme, no sensitivity nub, and a visible popup.
		Assert.True(Highlighted("MouseText"));
		Assert.False(Shown("SensitivityNub"));
		Assert.Equal("Visible", Text("CatPopupMessage"));

		Host.Click("ButtonControl");
		Assert.True(Highlighted("ButtonText"));
		Assert.False(Highlighted("MouseText"));
		Assert.True(Shown("SensitivityNub"));
		Host.Drag("SensitivityNub", 96, 0); // from 0.5 to 0.6 of the width on a bar of 0.34 to 0.66
		Host.Click("CatPopupButton");
		Assert.Equal("Hidden", Text("CatPopupMessage"));
		Host.Click("SaveButton");
		WaitFor("LevelSelectionScene");
		Assert.Equal((int)GameControlSettings.Button, PlayerPrefs.GetInt("Control"));
		// The nub moves from 0.5 to 0.6 of the width on a bar spanning 0.34 to 0.66, which is 0.32
		// wide: (0.6 − 0.34) / 0.32 = 0.8125.
		Assert.Equal(0.8125f, PlayerPrefs.GetFloat("ButtonControl"), 0.001f);
		Assert.Equal(0, PlayerPrefs.GetInt("CatPopup"));

		Phone.Relaunch("OptionsScreen");
		OptionsScreen.whereDidPlayerComeFrom = "Infinite";
		Phone.Wait(0.1f);
		Assert.True(Highlighted("ButtonText"));
		// The nub sits at 576, which is 0.6 × 960. The saved 0.8125 is drawn back at the same
		// place.
		Assert.Equal(576, Host.ScreenPoint("SensitivityNub").x, 0.5f);
		Assert.Equal("Hidden", Text("CatPopupMessage"));
		Host.Click("TiltControl");
		Host.Drag("SensitivityNub", -300, 0);
		Host.Click("CatPopupButton");
		Host.Click("CancelButton");
		WaitFor("InfiniteModeScreen");
		// Cancel drops the tilt choice, the drag and the popup toggle. TiltControl reads 0.5, not
		// the dragged value.
		Assert.Equal((int)GameControlSettings.Button, PlayerPrefs.GetInt("Control"));
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("TiltControl"));
		Assert.Equal(0, PlayerPrefs.GetInt("CatPopup"));

		// Relaunch resets the origin static, and the audio button leads on regardless.
		Phone.Relaunch("OptionsScreen");
		Phone.Wait(0.1f);
		Host.Click("AudioButton");
		WaitFor("AudioOptionsScreen");
	}

	[Fact]
	public void AudioOptionsPreviewTheMusicPopTheEffectsSaveAndCancel()
	{
		Phone.Fresh("AudioOptionsScreen");
		Phone.Wait(0.1f);
		AudioSource pop = Engine.Find("TestPopSFX").audio;
		Host.Drag("MusicVolumeNub", -96, 0); // from 0.5 to 0.4 of the width on a bar of 0.34 to 0.66
		// (0.4 − 0.34) / 0.32 = 0.1875. Music changes take effect at once, with shouldUpdate
		// raised, before any save, and they do not play the pop.
		Assert.Equal(0.1875f, GameplayMusicManager.currentMusicVolume, 0.001f);
		Assert.True(GameplayMusicManager.shouldUpdate);
		Assert.False(pop.isPlaying);
		Host.Drag("SFXVolumeNub", 300, 0); // past the bar's end
		// The drag past the bar's end clamps to 1 and plays the pop at that volume.
		Assert.True(pop.isPlaying);
		Assert.Equal(1f, pop.volume, 0.001f);
		Host.Click("CatPopupButton");
		Assert.Equal("Hidden", Text("CatPopupMessage"));
		Host.Click("SaveButton");
		WaitFor("OptionsScreen");
		Assert.Equal(0.1875f, PlayerPrefs.GetFloat("MusicVolume"), 0.001f);
		Assert.Equal(1f, PlayerPrefs.GetFloat("SFXVolume"), 0.001f);
		Assert.Equal(0, PlayerPrefs.GetInt("CatPopup"));

		Phone.Relaunch("AudioOptionsScreen");
		Phone.Wait(0.1f);
		// The nub sits at 384, which is 0.4 × 960, the saved 0.1875.
		Assert.Equal(384, Host.ScreenPoint("MusicVolumeNub").x, 0.5f);
		Host.Drag("MusicVolumeNub", 300, 0);
		Assert.Equal(1f, GameplayMusicManager.currentMusicVolume, 0.001f);
		Host.Click("CancelButton");
		// Cancel puts the saved volume back at once, before the scene changes.
		Assert.Equal(0.1875f, GameplayMusicManager.currentMusicVolume, 0.001f);
		WaitFor("OptionsScreen");
		Assert.Equal(0.1875f, PlayerPrefs.GetFloat("MusicVolume"), 0.001f);
	}

	[Fact]
	public void TheInfiniteScreenStartsEachModeAndGoesBackOrToOptions()
	{
		string[] buttons = { "ExtremeButton", "MatchingButton", "ClusterButton" };
		LevelType[] modes = { LevelType.Extreme, LevelType.Matching, LevelType.Cluster };
		// Buttons and modes pair by index. A fresh device shows Extreme unlocked.
		for (int i = 0; i < buttons.Length; i++)
		{
			Phone.Fresh("InfiniteModeScreen");
			Phone.Wait(0.1f);
			Assert.False(Shown("ExtremeLock"));
			Host.Click(buttons[i]);
			WaitFor("MainGameplayScene");
			Assert.Equal(modes[i], LevelLoader.levelType);
		}
		Phone.Fresh("InfiniteModeScreen");
		Phone.Wait(0.1f);
		Host.Click("BackButton");
		WaitFor("ModeScreen");

		Phone.Fresh("InfiniteModeScreen");
		Phone.Wait(0.1f);
		Host.Click("OptionsButton");
		WaitFor("OptionsScreen");
		Assert.Equal("Infinite", OptionsScreen.whereDidPlayerComeFrom);
	}

	[Fact]
	public void AnUnpaidPurchaseShowsTheFailureUnlocksNothingAndStays()
	{
		foreach (GameModes mode in new[] { GameModes.Story, GameModes.Infinite })
		{
			Phone.Fresh("UpsellScreen");
			UpsellScreen.mModeToBuy = mode; // as the locked drawer or Infinite button sets it, before the screen starts
			Phone.Wait(0.1f);
			Assert.Equal(mode == GameModes.Story, Shown("StoryText"));
			Assert.Equal(mode == GameModes.Infinite, Shown("InfiniteText"));
			Assert.False(Shown("PuzzleText"));
			Assert.False(Shown("PurchaseFailedDisplay"));

			// No purchase was accepted, so after the request for the mode's product ID the screen
			// shows the failure.
			string asked = Printed(() => { Host.Click("BuyModeButton"); Phone.Wait(0.5f); });
			Assert.Contains("store: buy " + (mode == GameModes.Story ? InAppBillingManager.getStoryUnlockId() : InAppBillingManager.getInfiniteUnlockId()), asked);
			Assert.Equal("UpsellScreen", Engine.sceneName);
			Assert.True(Shown("PurchaseFailedDisplay"));
			Assert.False(LevelUnlockHelper.AreStoryLevelsUnlocked() || LevelUnlockHelper.AreInfiniteLevelsUnlocked());

			// The next press only hides the failure, even on a buy button.
			asked = Printed(() => { Host.Click("BuyFullGameButton"); Phone.Wait(0.5f); });
			Assert.DoesNotContain("store:", asked);
			Assert.False(Shown("PurchaseFailedDisplay"));
			Assert.Equal("UpsellScreen", Engine.sceneName);

			// Close leads to ModeScreen for both modes.
			Host.Click("CloseButton");
			WaitFor("ModeScreen");
		}
	}

	[Fact]
	public void APaidPurchaseUnlocksTheModeAndMovesOn()
	{
		Phone.Fresh("UpsellScreen");
		UpsellScreen.mModeToBuy = GameModes.Infinite;
		Phone.Wait(0.1f);
		// Queued before the click, this acceptance lets the next store request succeed. Infinite
		// then returns to ModeScreen, while Puzzle opens pack select in puzzle mode.
		InAppBilling.AcceptNextPurchase();
		Host.Click("BuyModeButton");
		WaitFor("ModeScreen");
		Assert.True(LevelUnlockHelper.AreInfiniteLevelsUnlocked());

		Phone.Fresh("UpsellScreen");
		UpsellScreen.mModeToBuy = GameModes.Puzzle;
		Phone.Wait(0.1f);
		InAppBilling.AcceptNextPurchase();
		Host.Click("BuyModeButton");
		WaitFor("PackSelectScreen");
		Assert.True(LevelUnlockHelper.ArePuzzleLevelsUnlocked());
		Assert.Equal(LevelType.Puzzle, LevelLoader.levelType);
	}

	[Fact]
	public void TheWebUpsellOpensBothStoreLinksAndClosesToTheModeScreen()
	{
		Phone.Fresh("WebUpsellScreen");
		Phone.Wait(0.1f);
		// Each store button prints one URL open, the two differ, and the screen stays until Close.
		string first = Printed(() => Host.Click("IOSButton"));
		string second = Printed(() => Host.Click("AndroidButton"));
		Assert.StartsWith("open URL http", first);
		Assert.StartsWith("open URL http", second);
		Assert.NotEqual(first, second);
		Assert.Equal("WebUpsellScreen", Engine.sceneName);
		Host.Click("CloseButton");
		WaitFor("ModeScreen");
	}
}
