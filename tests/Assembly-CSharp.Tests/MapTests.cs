// The intro (animation0), the level map and the traffic light that starts a level, run from their scenes through taps.
using System;
using UnityEngine;
using Xunit;

namespace RunawayBaby.Tests
{
	public class MapTests : GameTest
	{
		// Frames pass until the condition holds (or the time is up); true when it holds.
		static bool Until(Func<bool> done, float seconds)
		{
			// This runs 60 frames per second of time allowed. The condition is checked before
			// every frame and once more at the end.
			for (int i = 0; i < seconds * 60f && !done(); i++) Engine.Step();
			return done();
		}

		static string Text(string name) { return Host.Find(name).GetComponent<TextMesh>().text; }
		static bool Active(string name) { return Host.Find(name).activeInHierarchy; }
		static gameManager Manager() { return GameObject.Find("_gameManager").GetComponent<gameManager>(); }

		// The records a player has after finishing the first levels (each in 100 + its number seconds), kept in the prefs file.
		void Finished(int levels, int playerLevel)
		{
			// A gameManager is built only to write the records through its setters. Engine.Reset
			// then clears it before the test builds its own scene.
			Engine.Build(() => Prefabs.GameManager());
			gameManager gm = Manager();
			for (int i = 1; i <= levels; i++)
			{
				gm.SetLevelCompleteTime(i, 100 + i, true, false);
				gm.SetLevelLongestTime(i, 200 + i, true, false);
			}
			gm.SetPlayerLevel(playerLevel);
			PlayerPrefs.Save();
			Engine.Reset();
			Engine.printLog = false;
			// The prefs path is set again after the reset, so the scene under test reads the saved
			// records.
			PlayerPrefs.path = prefsFile;
		}

		// The map as the main menu's play button opens it: _gameManager and infoMenu kept, the menu's cameras gone.
		static void OpenMap(bool isProVersion = false)
		{
			Scenes.RegisterAll();
			Engine.Build(() => { Prefabs.GameManager(isProVersion); Prefabs.Cameras(); Prefabs.InfoMenu(); });
			Engine.LoadScene("map");
		}

		// The cart has rolled to its level and the map takes taps (the back button is in).
		static void Arrived() { Assert.True(Until(() => Active("info_backBtn") && Active("UI_map"), 40f)); Host.Wait(0.5f); }

		// An arrow moves the map to the next level and UI_map comes back in with it.
		static void Arrow(string arrow, string level)
		{
			Host.Tap(Host.Find(arrow));
			Assert.True(Until(() => Text("levelNum") == level && Active("UI_map"), 5f));
			Host.Wait(1f);
		}

		[Fact]
		public void IntroSkipGoesBackToTheMainMenuAndItsEndStartsLevelOne()
		{
			Host.Start("animation0", prefsFile);
			Assert.NotNull(GameObject.Find("_gameManager"));
			Assert.Equal(78f, Camera.main.fieldOfView);
			Host.Wait(2f);
			Host.Tap(Host.Find("info_backBtn"));
			Assert.True(Until(() => Application.loadedLevelName == "mainMenu", 3f));
			Assert.True(Manager().mainMenuAnimationPlayed);
			// Skipping leaves introAnimationPlayed at 0. Only the intro's end, in the run below,
			// sets it to 1.
			Assert.Equal(0, PlayerPrefs.GetInt("introAnimationPlayed"));

			Host.Start("animation0", prefsFile);
			Assert.True(Until(() => Application.loadedLevelName == "play", 20f));
			Assert.Equal(1, PlayerPrefs.GetInt("introAnimationPlayed"));
			Assert.Contains("doorBell", Engine.soundsPlayed);
			Assert.Contains("catScreem", Engine.soundsPlayed);
		}

		[Fact]
		public void TheIntroReplayedFromTheMapReturnsThereAndBackGoesToTheMainMenu()
		{
			OpenMap();
			Arrived();
			// Left of level 1 is the VIEW panel holding animationBtn.
			Arrow("arrowLeft", "VIEW =)");
			Host.Tap(Host.Find("animationBtn"));
			Assert.True(Until(() => Application.loadedLevelName == "animation0", 5f));
			Host.Wait(2f);
			Host.Tap(Host.Find("info_backBtn"));
			Assert.True(Until(() => Application.loadedLevelName == "map", 3f));

			Arrived();
			Assert.Equal("level  1", Text("levelNum"));
			Host.Tap(Host.Find("info_backBtn"));
			Assert.True(Until(() => Application.loadedLevelName == "mainMenu", 3f));
		}

		[Fact]
		public void TheCartRollsPastTheSignsOfTheLevelsDoneAndTheChosenLevelIsSet()
		{
			Finished(4, 5);
			OpenMap();
			Assert.True(Until(() => Active("roadSign") && Text("text_Level") == "2", 10f));
			Assert.Equal("DOWNTOWN", Text("text_Name"));
			// Level 2's time is 100 + 2 from Finished.
			Assert.Equal("102", Text("text_Time"));
			Arrived();
			// The cart stops at the path target of the player level, 5.
			Assert.True(Vector3.Distance(Host.Find("pathTarget5").transform.position, Host.Find("shoppingCart").transform.position) < 0.1f);
			Assert.False(Active("roadSign"));
			Assert.Equal("level  5", Text("levelNum"));
			Assert.Equal("MA' NATURE", Text("levelName"));
			Assert.True(Active("goBtn"));

			Arrow("arrowLeft", "level  4");
			Assert.Equal("ZIGZAG-ITY", Text("levelName"));
			Assert.Equal("104", Text("levelTime"));
			Assert.True(Active("replayBtn"));
			Host.Tap(Host.Find("endlessRunnerSwitch"));
			// With the endless switch on, the longest time shows instead: 200 + 4.
			Assert.Equal("204", Text("levelTimeEndlessRunner"));
			Host.Tap(Host.Find("replayBtn"));
			Assert.Equal(4, PlayerPrefs.GetInt("playerLevel"));
			// After the endless switch, replay sets gameMode 1. The go button sets 0.
			Assert.Equal(1, Manager().gameMode);
			Assert.True(Until(() => Active("info_trafficLight"), 5f));
		}

		// Free: levels 1-6 and the trial level 7 (its first road ends the trial in play) are open, 8 on is locked behind the pro.
		[Theory]
		[InlineData(6, false, false, "level  7", "goBtn")]
		[InlineData(6, false, true, "level  8", "lockProBtn")]
		[InlineData(7, true, false, "level  8", "goBtn")]
		[InlineData(2, false, true, "level  4", "lockBtn")]
		public void TheFreeVersionOpensSevenLevelsAndLocksTheRestBehindThePro(int done, bool isPro, bool next, string level, string shown)
		{
			// The player level is one past the levels done, so the cart stops there.
			Finished(done, done + 1);
			OpenMap(isPro);
			Arrived();
			Assert.True(Vector3.Distance(Host.Find("pathTarget" + (done + 1)).transform.position, Host.Find("shoppingCart").transform.position) < 0.1f);
			if (next) Arrow("arrowRight", level);
			Assert.Equal(level, Text("levelNum"));
			// Exactly one of the three buttons may be active.
			foreach (string btn in new[] { "goBtn", "lockBtn", "lockProBtn" }) Assert.Equal(btn == shown, Active(btn));
			if (shown != "lockProBtn") return;

			Host.Tap(Host.Find("lockProBtn"));
			Assert.True(Until(() => Active("proVersionPic"), 2f));
			Host.Tap(Host.Find("proPurchaseBtn"));
			Assert.Contains(Manager().linkToProPurchase, Engine.openedUrls);
		}

		[Fact]
		public void TheTrainAndTheUfoPlayOnlyWithTheirLevelShown()
		{
			Finished(12, 13);
			OpenMap(true);
			Arrived();
			// With level 13 shown, the train does not play.
			Assert.False(Host.Find("trn_trainEngine").animation.isPlaying);
			Arrow("arrowLeft", "level  12");
			Assert.True(Host.Find("trn_trainEngine").animation.isPlaying);
			Host.Wait(2f);
			Assert.Contains("trainHorn", Engine.soundsPlayed);
			Assert.True(Host.Find("trainSound").audio.isPlaying);
			Arrow("arrowLeft", "level  11");
			Assert.False(Host.Find("trainSound").audio.isPlaying);
			Arrow("arrowLeft", "level  10");
			Assert.False(Host.Find("a51_ufo").animation.isPlaying);
			Arrow("arrowLeft", "level  9");
			Assert.True(Host.Find("a51_ufo").animation.isPlaying);
		}

		[Theory]
		[InlineData(0, false)]
		[InlineData(3, true)]
		public void TheTrafficLightOffersTheControlModeAndLoadsPlayAfterTheVideoAdItAsksFor(int videosDenied, bool adFirst)
		{
			OpenMap();
			Arrived();
			Manager().videoDeniedCount = videosDenied; // the extra-life offers the player turned down in earlier levels
			Manager().adNetworkManagerScript.CheckVideoAvailability(true); // a video asked for by an earlier level's crash
			Host.Tap(Host.Find("goBtn"));
			Assert.Equal(0, Manager().gameMode);
			Assert.Equal(1, PlayerPrefs.GetInt("playerLevel"));
			Assert.True(Until(() => Active("info_trafficLight"), 5f));
			Assert.True(Active("controlMode"));
			Assert.Equal("TILT", Text("controlModeTxt"));
			Assert.True(Until(() => Application.loadedLevelName == "play", 5f));
			// Three declined offers make the light play a video ad before loading play. With none
			// declined, no ad plays.
			Assert.Equal(adFirst ? 1 : 0, AdNetwork.videosPlayed);
		}
	}
}
