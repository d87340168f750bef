// The main-menu jobs (issue 5), each run from the example's mainMenu scene through the loop and taps.
using UnityEngine;
using Xunit;

namespace RunawayBaby.Tests
{
	/// <summary>
	/// Each test seeds the prefs file with EarlierSession (or leaves it empty), starts the menu
	/// with MainMenuReady, then drives it through taps, swipes and frame steps, reading panels by
	/// object name.
	/// </summary>
	public class MenuPanelsTests : GameTest
	{
		/// <summary>
		/// Looked up again on each use, so after a reload (the reset test's yes) it reads the new
		/// scene's _gameManager and not a stale one.
		/// </summary>
		gameManager gm { get { return Host.Find("_gameManager").GetComponent<gameManager>(); } }
		/// <summary>
		/// Also found on each use; Host.Find returning null would make GetComponent throw, which is
		/// why MainMenuReady checks for the object before reading mainMenuStatus.
		/// </summary>
		inputManager_mainMenu input { get { return Host.Find("inputManager_mainMenu").GetComponent<inputManager_mainMenu>(); } }

		// Progress kept from an earlier session, written through gameManager's own records.
		void EarlierSession(System.Action<gameManager> play)
		{
			// Set inside the build callback so the setup can hand the built gameManager to play
			// and let its own setters write the records.
			gameManager old = null;
			Engine.Build(() => old = Prefabs.GameManager());
			play(old);
			// Saved before the engine is reset, so the values written during the build are in the
			// file the later start reads.
			PlayerPrefs.Save();
			Engine.Reset();
			Engine.printLog = false;
			// After the reset the prefs path is pointed at this test's file again, so the start
			// and Saved both use the file EarlierSession wrote.
			PlayerPrefs.path = prefsFile;
		}

		// The example's start (or a pro build's), waited until the menu buttons take touches.
		void MainMenuReady(string scene = "mainMenu", bool pro = false)
		{
			// The free build starts through Host.Start; the pro build registers the scenes, builds
			// a pro gameManager itself and then loads the scene by name.
			if (!pro) Host.Start(scene, prefsFile);
			else { Scenes.RegisterAll(); Engine.Build(() => Prefabs.GameManager(true)); Engine.LoadScene(scene); }
			Engine.printLog = false;
			// Waits in half-second steps, at most 40 of them (20 s), until the input manager
			// exists and reports status 1; the null test comes first so input is only read once
			// its object is there.
			for (int i = 0; i < 40 && (Host.Find("inputManager_mainMenu") == null || input.mainMenuStatus != 1); i++) Host.Wait(0.5f);
			Assert.Equal(1, input.mainMenuStatus);
			Host.Wait(1.2f); // the quit button comes a second later
		}

		// Frames pass until the condition holds (at most the given seconds).
		static bool WaitFor(System.Func<bool> done, float seconds = 6f)
		{
			// At 60 frames a second the default 6 s allows 360 steps; the condition is tested
			// before every step and once more for the result, so a condition already true returns
			// without stepping.
			for (int i = 0; i < seconds * 60 && !done(); i++) Engine.Step();
			return done();
		}

		static bool Shown(string name)
		{
			GameObject go = Host.Find(name);
			// A missing object gives false instead of throwing, and an object still active but
			// scaled to 0.01 or less in x counts as hidden.
			return go != null && go.activeInHierarchy && go.transform.lossyScale.x > 0.01f;
		}

		// The music plays only in sound mode 2 (music on).
		[Theory]
		[InlineData(2, true)]
		[InlineData(1, false)]
		public void SplashLoadsTheMainMenuWhoseFirstVisitPlaysTheIntroAndMusic(int playerSound, bool music)
		{
			// Only the sound mode is written, straight to the prefs; the gameManager passed in is
			// not used.
			EarlierSession(old => PlayerPrefs.SetInt("playerSound", playerSound));
			MainMenuReady("splashScreen");
			Assert.Equal("mainMenu", Application.loadedLevelName);
			Assert.False(Host.Find("galteRixLogo").activeSelf);
			Assert.True(Shown("wobbler") && Shown("playBtn") && Shown("settingsBtn") && Shown("helpBtn"));
			Assert.Equal(music, Engine.soundsPlayed.Contains("mainMenuMusic"));
			// The last argument compares to two decimal places.
			Assert.Equal(0.5f, Camera.main.GetComponent<FishEye>().strengthX, 2);
			Host.Wait(10f);
			// After ten more seconds the music object is off in both sound modes.
			Assert.False(Host.Find("music").activeSelf);
		}

		// The badge: the highest level completed, its name and time; all 18 (pro) shows the total time alone.
		[Theory]
		[InlineData(false, 2, "2", "DOWNTOWN", "95")]
		[InlineData(true, 18, null, null, "3735")]
		public void ALaterVisitOpensTheDoorPanelAndTheBadgeShowsTheHighestLevel(bool pro, int levels, string level, string name, string time)
		{
			// Level i gets 65 + 15·i seconds: level 1 gets 80 and level 2 gets 95, the free
			// badge's time; for all 18 levels the total is 65·18 + 15·171 = 1170 + 2565 = 3735.
			EarlierSession(old => { for (int i = 1; i <= levels; i++) old.SetLevelCompleteTime(i, 65 + 15 * i, true, false); });
			MainMenuReady(pro: pro);
			// A badge field that is not shown is read as null, which is what the pro case expects
			// for the level and the name.
			Assert.Equal(level, Shown("badgeLevel") ? Text("badgeLevel") : null);
			Assert.Equal(name, Shown("badgeName") ? Text("badgeName") : null);
			Assert.Equal(time, Text("badgeTime"));

			// Loading mainMenu a second time in the same session stands for a later visit; the
			// checks after it show the logo skipped, the background plane in, and _gameManager and
			// infoMenu each present once, not doubled by the reload.
			Application.LoadLevel("mainMenu");
			Engine.Frames(2);
			Assert.False(Host.Find("galteRixLogo").activeSelf);
			Assert.True(Shown("info_bgPlane"));
			Host.Wait(2.5f);
			Assert.Equal(1, input.mainMenuStatus);
			Assert.Single(Host.AllObjects(), go => go.name == "_gameManager");
			Assert.Single(Host.AllObjects(), go => go.name == "infoMenu");
		}
	
		[Theory]
		[InlineData(0, 0, "animation0")]
		[InlineData(1, 0, "play")]
		[InlineData(1, 80, "map")]
		public void PlayGoesToTheIntroTheTrafficLightOrTheMap(int introPlayed, int level1Time, string scene)
		{
			// With the intro not played, play goes to the intro; with it played and level 1 at 0,
			// play goes to play; with a level 1 time of 80, play goes to the map.
			EarlierSession(old => { PlayerPrefs.SetInt("introAnimationPlayed", introPlayed); old.SetLevelCompleteTime(1, level1Time, true, false); });
			MainMenuReady();
			Host.Tap(Host.Find("playBtn"));
			Assert.True(WaitFor(() => Engine.levelsLoaded.Contains(scene)));
			// The traffic light is active only when play was the scene loaded.
			Assert.Equal(scene == "play", Host.Find("info_trafficLight").activeSelf);
		}

		[Theory]
		[InlineData("helpBtn", "info_helpPanel", 0)]
		[InlineData("creditBtn", "creditPanel", 0)]
		[InlineData("timerBtn", "timePanel", 0)]
		[InlineData("timerBtn", "timePanelEndlessRunner", 1)]
		[InlineData("quitBtn", "info_endGameWarning", 0)]
		public void EachMenuButtonBringsItsPanel(string button, string panel, int gameMode)
		{
			MainMenuReady();
			// Set after the menu is ready and before the tap; with mode 1 the timer button brings
			// the endless records panel.
			gm.gameMode = gameMode; // as the map leaves it after endless play
			Host.Tap(Host.Find(button));
			Assert.True(WaitFor(() => Shown(panel)));
			// Status 0 means the menu no longer takes touches while a panel is open.
			Assert.Equal(0, input.mainMenuStatus);
		}

		[Theory]
		[InlineData(false, "RUNAWAY BABY, with you.", "Get the PRO version", "com.example.RunawayBaby")]
		[InlineData(true, "RUNAWAY BABY PRO, with you.", "Get the FREE version", "com.example.RunawayBabyPro")]
		public void ShareSendsTheTextOfTheVersionAndTheStoreButtonOpensItsPage(bool pro, string subject, string other, string store)
		{
			MainMenuReady(pro: pro);
			Host.Tap(Host.Find("shareBtn"));
			Host.Wait(0.5f);
			// The subject is the call's last argument, so the check matches on the end of the call
			// string.
			Assert.Contains(AndroidJavaObject.calls, c => c.Contains("EXTRA_SUBJECT") && c.EndsWith(subject + ")"));
			Assert.Contains(AndroidJavaObject.calls, c => c.Contains("EXTRA_TEXT") && c.Contains(other) && c.Contains("Store. \nhttp://play.google.com/store/apps/details?id=" + store + "\n"));
			Assert.Contains("com.unity3d.player.UnityPlayer.currentActivity.startActivity(android.content.Intent)", AndroidJavaObject.calls);
			Host.Tap(Host.Find("rateBtn"));
			// Assert.Single also requires that exactly one URL was opened.
			Assert.Equal("market://details?id=" + store, Assert.Single(Engine.openedUrls));
		}
	
		static Vector2 At(string name) { return Host.ScreenPoint(Host.Find(name)); }

		// Opens the settings panel from the menu and waits till it takes touches.
		void OpenSettings()
		{
			MainMenuReady();
			Host.Tap(Host.Find("settingsBtn"));
			// The panel is taken as in once its y is within 0.02 of zero and the back button is
			// shown.
			Assert.True(WaitFor(() => Shown("info_backBtn") && Mathf.Abs(Host.Find("info_settingsPanel").transform.position.y) < 0.02f));
		}

		// What the prefs file holds (what was saved).
		int Saved(string key)
		{
			// Reads the file from disk on every call, so it shows what was written there and not
			// values only held in memory; a key that was never saved makes the lookup throw.
			var saved = System.Text.Json.JsonSerializer.Deserialize<System.Collections.Generic.Dictionary<string, System.Text.Json.JsonElement>>(System.IO.File.ReadAllText(prefsFile));
			return saved[key].GetInt32();
		}

		// The sensitivity slider sets the sensitivity of the control mode in use; the mode slider flips the mode.
		[Theory]
		[InlineData(0, "tiltSensitivity", "btnSensitivity", "txtModeBtn")]
		[InlineData(1, "btnSensitivity", "tiltSensitivity", "txtModeTilt")]
		public void SettingsSlidersChangeAndSaveSoundSensitivityAndControlMode(int mode, string sensitivity, string otherSensitivity, string modeText)
		{
			EarlierSession(old => PlayerPrefs.SetInt("controlMode", mode));
			OpenSettings();
			// The reciprocal turns world units into pixels, so the swipes below move the sound
			// slider 4 units left and the other two sliders 2 units.
			float unit = 1f / Host.Find("infoMenu").GetComponent<infoMenu>().touchWorldUnits; // pixels per world unit
			Host.Swipe(At("soundBtn"), At("soundBtn") - new Vector2(4f * unit, 0f));
			Assert.Equal(0f, AudioListener.volume);
			Assert.True(Host.Find("noSoundIcon").activeSelf);
			Host.Swipe(At("sensitivityBtn"), At("sensitivityBtn") + new Vector2(2f * unit, 0f));
			// The mode slider is dragged right from mode 0 and left from mode 1, so it always
			// flips the mode.
			Host.Swipe(At("controlModeBtn"), At("controlModeBtn") + new Vector2((mode == 0 ? 2f : -2f) * unit, 0f));
			Assert.True(Host.Find(modeText).activeSelf);
			Assert.Contains("slider", Engine.soundsPlayed);
			Host.Tap(Host.Find("getProBtn"));
			Assert.Equal("market://details?id=com.example.RunawayBabyPro", Assert.Single(Engine.openedUrls));
			Assert.Equal(2, Saved("playerSound")); // not saved before the panel closes
			Host.Tap(Host.Find("info_backBtn"));
			Assert.True(WaitFor(() => input.mainMenuStatus == 1));
			// After back: sound 0 from the left drag, the sensitivity of the mode in use at 5, the
			// other one at 3, and the mode saved as 1 - mode.
			Assert.Equal(new[] { 0, 5, 3, 1 - mode }, new[] { Saved("playerSound"), Saved(sensitivity), Saved(otherSensitivity), Saved("controlMode") });
		}

		[Theory]
		[InlineData("resetYesBtn")]
		[InlineData("resetNoBtn")]
		public void ResetPanelYesWipesTheProgressAndReloadsNoReturnsToSettings(string answer)
		{
			EarlierSession(old => old.SetLevelCompleteTime(1, 80, true, false));
			OpenSettings();
			Host.Tap(Host.Find("resetBtn"));
			// The answer is tapped only once the reset panel has scaled past 0.99 in x.
			Assert.True(WaitFor(() => Shown("info_resetPanel") && Host.Find("info_resetPanel").transform.localScale.x > 0.99f));
			Assert.False(Host.Find("info_settingsPanel").activeSelf);
			Host.Tap(Host.Find(answer));
			if (answer == "resetYesBtn")
			{
				// Two loaded levels: the first start's mainMenu and the reload that follows yes.
				Assert.True(WaitFor(() => Engine.levelsLoaded.Count == 2));
				Assert.Equal("mainMenu", Application.loadedLevelName);
				// Yes clears level 1's time both in the reloaded gameManager and in the saved
				// file; no keeps the 80 seeded earlier.
				Assert.Equal(0, gm.GetLevelCompleteTime(1));
				Assert.Equal(0, Saved("levelCompleteTime1"));
			}
			else
			{
				Assert.True(WaitFor(() => Shown("info_settingsPanel") && !Shown("info_resetPanel")));
				Assert.Equal(80, Saved("levelCompleteTime1"));
			}
		}
	
		[Fact]
		public void CreditLinksOpenAndBackClosesThePanel()
		{
			MainMenuReady();
			Host.Tap(Host.Find("creditBtn"));
			Assert.True(WaitFor(() => Shown("creditPanel") && Shown("info_backBtn")));
			foreach (string link in new[] { "facebookBtn", "twitterBtn", "youTubeBtn", "websiteBtn", "emailBtn" })
			{
				Host.Tap(Host.Find(link));
				// Half a second passes after each tap, and the opened URLs must match the tap
				// order.
				Host.Wait(0.5f);
			}
			Assert.Equal(new[] { gm.linkToFacebook, gm.linkToTwitter, gm.linkToYouTube, gm.linkToGalteRixWebsite,
				"mailto:contact@studio.example?subject=Runaway Baby (Free Version Android v1.0)" }, Engine.openedUrls);
			Host.Tap(Host.Find("info_backBtn"));
			Assert.True(WaitFor(() => !Host.Find("creditPanel").activeSelf && input.mainMenuStatus == 1));
		}

		[Fact]
		public void HelpPanelComesInScrollsAndGoesBack()
		{
			MainMenuReady();
			Host.Tap(Host.Find("helpBtn"));
			Transform help = Host.Find("info_helpPanel").transform;
			Assert.True(WaitFor(() => Shown("info_backBtn") && Mathf.Abs(help.position.y) < 0.02f));
			// Dragging up 200 pixels moves the panel above y = 1.
			Host.Swipe(new Vector2(100f, 100f), new Vector2(100f, 300f));
			Assert.True(help.position.y > 1f);
			Host.Swipe(new Vector2(100f, 400f), new Vector2(100f, 20f)); // past the top: it springs back
			Assert.True(help.position.y < -0.5f);
			// Within two seconds the panel settles back within 0.05 of zero.
			Assert.True(WaitFor(() => Mathf.Abs(help.position.y) < 0.05f, 2f));
			Host.Tap(Host.Find("info_backBtn"));
			Assert.True(WaitFor(() => !help.gameObject.activeSelf && input.mainMenuStatus == 1));
		}

		[Theory]
		[InlineData("endGameYesBtn", true)]
		[InlineData("endGameNoBtn", false)]
		public void QuitWarningYesQuitsNoBringsTheMenuBack(string answer, bool quits)
		{
			MainMenuReady();
			Host.Tap(Host.Find("quitBtn"));
			// The answer is tapped only once the warning has scaled past 0.99 in x.
			Assert.True(WaitFor(() => Host.Find("info_endGameWarning").transform.localScale.x > 0.99f));
			Host.Tap(Host.Find(answer));
			Assert.True(WaitFor(() => !Host.Find("info_endGameWarning").activeSelf));
			Assert.Equal(quits, Engine.quitRequested);
			// No returns the menu to status 1 with play shown; yes requests the quit and leaves
			// the menu out of that state.
			Assert.Equal(!quits, input.mainMenuStatus == 1 && Shown("playBtn"));
		}
	
		static string Text(string name) { return Host.Find(name).GetComponent<TextMesh>().text; }

		// Opens the records panel from the menu's timer and waits till it and its switch take touches.
		void OpenRecords()
		{
			Host.Tap(Host.Find("timerBtn"));
			// An enabled collider on the switch is what shows it takes touches.
			Assert.True(WaitFor(() => Shown("info_backBtn") && Host.Find("timePanelSwitch").collider.enabled));
		}

		[Theory]
		[InlineData(false, "-", "345", "-", "2100")]
		[InlineData(true, "75", "420", "700", "2800")]
		public void RecordsShowEachLevelsTimesAndTotalsTheSwitchFlipsAndGooglePlayOpensTheBoards(bool pro, string story7, string storyTotal, string endless7, string endlessTotal)
		{
			// Story times are 40 + 5·i (45, 70, 75 for levels 1, 6, 7) and endless times are
			// 100·i; free totals cover levels 1–6 (345 and 2100), pro totals add level 7 (420 and
			// 2800), and level 18 has no time, so it shows "-".
			EarlierSession(old => { for (int i = 1; i <= 7; i++) { old.SetLevelCompleteTime(i, 40 + 5 * i, true, false); old.SetLevelLongestTime(i, 100 * i, true, false); } });
			MainMenuReady(pro: pro);
			OpenRecords();
			Assert.True(Shown("timePanel") && !Shown("timePanelEndlessRunner"));
			Assert.Equal(new[] { "45", "70", story7, "-", storyTotal }, new[] { Text("timePanelLevel1"), Text("timePanelLevel6"), Text("timePanelLevel7"), Text("timePanelLevel18"), Text("timePanelTotal") });
			Host.Tap(Host.Find("timePanelSwitch"));
			Assert.True(WaitFor(() => Shown("timePanelEndlessRunner") && Shown("info_backBtn")));
			Assert.False(Shown("timePanel"));
			Assert.Equal(new[] { "100", endless7, endlessTotal }, new[] { Text("timePanelEndlessRunnerLevel1"), Text("timePanelEndlessRunnerLevel7"), Text("timePanelEndlessRunnerTotal") });
			Host.Tap(Host.Find("googlePlayBtnEndless"));
			Assert.True(WaitFor(() => Shown("leaderBoardSelect") && !Shown("timePanelEndlessRunner")));
		}

		// Opens the leaderboard select from the story records.
		void OpenBoards()
		{
			OpenRecords();
			Host.Tap(Host.Find("googlePlayBtn"));
			Assert.True(WaitFor(() => Host.Find("boards").activeInHierarchy && Host.Find("boards").transform.localScale.x > 0.99f));
		}

		// The sign-in panel asks first; yes (or no) once it is fully in.
		void SignInPanelAnswer(string answer = "blueYesBtn")
		{
			signInPanel sign = Host.Find("signInPanel").GetComponent<signInPanel>();
			// Waits until the blue panel's x scale is within 0.01 of its onScreenSize before
			// answering.
			Assert.True(WaitFor(() => Host.Find("bluePanel").activeInHierarchy && Host.Find("bluePanel").transform.localScale.x > sign.onScreenSize.x - 0.01f));
			Host.Tap(Host.Find(answer));
		}

		// The back button has grown in: the panel that called it takes touches.
		static bool BackButtonIn() { return Host.Find("info_backBtn").activeSelf && Host.Find("info_backBtn").GetComponent<info_backBtn>().status == 3; }

		// Back from the boards, no to the sign-in: the records again; back from the records: the menu.
		[Fact]
		public void BackFromTheBoardsOrNoToSignInReturnsToTheRecordsAndBackToTheMenu()
		{
			MainMenuReady();
			OpenBoards();
			Host.Tap(Host.Find("info_backBtn"));
			Assert.True(WaitFor(() => Shown("timePanel") && !Shown("leaderBoardSelect") && BackButtonIn()));
			Host.Tap(Host.Find("googlePlayBtn"));
			Assert.True(WaitFor(() => Host.Find("boards").activeInHierarchy && Host.Find("boards").transform.localScale.x > 0.99f));
			Host.Tap(Host.Find("boardLevel1"));
			SignInPanelAnswer("blueNoBtn");
			Assert.True(WaitFor(() => Shown("timePanel") && !Shown("signInPanel") && BackButtonIn()));
			// Answering no leaves the local user signed out.
			Assert.False(Social.localUser.authenticated);
			Host.Tap(Host.Find("info_backBtn"));
			Assert.True(WaitFor(() => input.mainMenuStatus == 1 && !Shown("timePanel") && !Shown("timePanelSwitch")));
		}

		[Fact]
		public void ChoosingABoardSignsInPostsTheUnpostedTimesAndShowsTheBoard()
		{
			EarlierSession(old => old.SetLevelCompleteTime(1, 80, true, true));
			MainMenuReady();
			OpenBoards();
			Host.Tap(Host.Find("boardLevel1"));
			SignInPanelAnswer();
			// Choosing the board after signing in shows it and posts the seeded 80 under the same
			// board id.
			Assert.True(WaitFor(() => GooglePlayGames.PlayGamesPlatform.lastLeaderboardShown == gm.GetStringID("AjEro4IkgCQIAEM0tC04")));
			Assert.True(WaitFor(() => Shown("leaderBoardSelect") && !Shown("signInPanel")));
			Assert.Equal(80, Social.scores[gm.GetStringID("AjEro4IkgCQIAEM0tC04")]);
			// Play time runs at normal speed again once the board is shown.
			Assert.Equal(1f, Time.timeScale);
			Assert.DoesNotContain('1', gm.saveTheBabyUpdate);

			gm.SetLevelCompleteTime(1, 60, true, true); // a better time, kept as a level's time card keeps it
			Host.Wait(3f); // the boards come back after the service's board
			Host.Tap(Host.Find("boardLevel1"));
			// Choosing the board again posts the lower time of 60.
			Assert.True(WaitFor(() => Social.scores[gm.GetStringID("AjEro4IkgCQIAEM0tC04")] == 60), "the lower time posted");
		}

		[Theory]
		[InlineData("boardLevel2", true, false, "connection  failed!")]
		[InlineData("boardLevel2", false, true, "CANNOT  POST  TIME!")]
		[InlineData("boardLevel7", false, false, "Pro-Version requried!")]
		public void AFailedSignInAnotherPlayerOrAProBoardBringsTheWarning(string board, bool signInFails, bool otherPlayer, string warning)
		{
			// Only in the other-player case is an encoded name stored under this key before the
			// menu starts.
			EarlierSession(old => { if (otherPlayer) PlayerPrefs.SetString("vtfsje", old.EncodeString("another-player")); });
			MainMenuReady();
			// Set after the menu is ready and before a board is chosen, so the sign-in tried by
			// the tap uses it.
			Social.localPlayer.signInSucceeds = !signInFails;
			OpenBoards();
			Host.Tap(Host.Find(board));
			// The level 7 board brings its warning without the sign-in panel.
			if (board != "boardLevel7")
			{
				SignInPanelAnswer();
			}
			wanningMessagePanel warn = Host.Find("wanningMessagePanel").GetComponent<wanningMessagePanel>();
			Assert.True(WaitFor(() => warn.gameObject.activeSelf && warn.transform.localScale.x > warn.onScreenSize.x - 0.01f));
			Assert.Equal(warning, Text("messageTop"));
			Assert.Equal(board == "boardLevel7", Host.Find("getProVersionBtn").activeSelf);
			// After any of these warnings, this board id has not been shown.
			Assert.NotEqual(gm.GetStringID("QjEro4IkgCQIAEM0tC51"), GooglePlayGames.PlayGamesPlatform.lastLeaderboardShown);
			if (board == "boardLevel7") // get the pro version, then back to the boards
			{
				Host.Tap(Host.Find("getProVersionBtn"));
				Assert.Equal(gm.linkToProPurchase, Assert.Single(Engine.openedUrls));
				Assert.True(WaitFor(() => Shown("leaderBoardSelect") && !Shown("wanningMessagePanel")));
			}
			else // a touch anywhere returns to the records
			{
				Host.Tap(new Vector2(100f, 100f));
				Assert.True(WaitFor(() => Shown("timePanel") && !Shown("wanningMessagePanel")));
			}
		}
	}
}
