// The main menu: the example's mainMenu scene starting, and its panels through taps; the example itself as a player runs it.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace RunawayBaby.Tests
{
	public class MainMenuTests : GameTest
	{
		// The example's start: the mainMenu scene on this test's prefs file.
		protected void StartMainMenu()
		{
			Host.Start("mainMenu", prefsFile);
			Engine.printLog = false;
		}

		[Fact]
		public void MainMenuStartsAndTheSettingsButtonBringsTheSettingsPanel()
		{
			PlayerPrefs.SetInt("playerSound", 1);
			PlayerPrefs.Save();
			StartMainMenu();
			// The wait covers the menu's opening animation, which the asserts below expect to have
			// played.
			Host.Wait(12f);
			Assert.Equal(SleepTimeout.NeverSleep, UnityEngine.Screen.sleepTimeout);
			gameManager gm = Host.Find("_gameManager").GetComponent<gameManager>();
			Assert.NotNull(Host.Find("infoMenu"));
			Assert.Equal(1, gm.playerSound);
			Assert.True(gm.mainMenuAnimationPlayed);
			Assert.Equal(1, Host.Find("inputManager_mainMenu").GetComponent<inputManager_mainMenu>().mainMenuStatus);

			Host.Tap(Host.Find("settingsBtn"));
			Host.Wait(2f);
			GameObject settings = Host.Find("info_settingsPanel");
			Assert.True(settings.activeInHierarchy);
			// The settings panel must have slid in to y 0, to one decimal.
			Assert.Equal(0f, settings.transform.position.y, 1);
		}

		// Runs the example on this test's prefs file with these commands; returns what it printed.
		string Example(params string[] commands)
		{
			TextWriter console = Console.Out;
			StringWriter printed = new StringWriter();
			Console.SetOut(printed);
			// Console output is restored in finally, even if Main throws, so later output is not
			// captured.
			try { Program.Main(new[] { "--prefs", prefsFile }.Concat(commands).ToArray()); }
			finally { Console.SetOut(console); }
			// Carriage returns are dropped so the expected text can use "\n" alone.
			return printed.ToString().Replace("\r", "");
		}

		[Fact]
		public void TheExampleStartsAtTheSplashAndOnTamperedPrefsShowsTheSpecialScreenThenTheGameQuits()
		{
			PlayerPrefs.SetInt("levelCompleteTime1", 30); // edited behind the game's back,
			// The two keys disagree, and that is what leads to the special scene.
			PlayerPrefs.SetInt("mfwfmdpnqmfufujnf1", 250); // its twin still one of a time of 0
			PlayerPrefs.Save();
			// There is one wait for each scene: splash, mainMenu, then special.
			string printed = Example("wait 3", "wait 3", "wait 3");
			Assert.Equal(new[] { "splashScreen", "mainMenu", "special" }, Engine.levelsLoaded);
			Assert.Contains("> wait 3\n  scene: special (paused)\n  panels: \n  buttons: \n", printed);
			Assert.EndsWith("  the game quit\n", printed);
		}

		[Fact]
		public void TheExamplesDragsSetTheSettingsThatBackSavesAndAShareShowsItsIntent()
		{
			string printed = Example("wait 12", "tap settingsBtn", "wait 2", "drag soundBtn -300 0", "drag sensitivityBtn 300 0",
				"drag controlModeBtn 300 0", "tap info_backBtn", "wait 2", "tap shareBtn", "wait 1");
			foreach (string saved in new[] { "playerSound: 0", "tiltSensitivity: 6", "controlMode: 1" }) Assert.Contains("  saved " + saved + "\n", printed);
			Assert.Contains("  android: android.content.Intent.putExtra(android.content.Intent.EXTRA_TEXT, Get it from Google Play Store.  http://play.google.com/store/apps/details?id=com.example.RunawayBaby ", printed);
			Assert.Contains("  android: com.unity3d.player.UnityPlayer.currentActivity.startActivity(android.content.Intent)\n", printed);
		}

		[Fact]
		public void InTheExampleADragJumpsTheCartAndHeldButtonsSteerIt()
		{
			PlayerPrefs.SetInt("controlMode", 1); // the buttons, as the settings slider sets them
			PlayerPrefs.Save();
			string printed = Example("wait 12", "tap playBtn", "wait 25", "drag shoppingCart 0 200", "hold leftBtnArea 0.2", "hold rightBtnArea 0.4");
			Assert.Contains("  buttons: emergencyStopBtn, leftBtnArea, rightBtnArea, musicIcon\n", printed);
			// Splitting on "> " leaves whatever comes before the first command in steps[0].
			// steps[i] is therefore command i's output: 4 the drag, 5 the left hold, 6 the right
			// hold.
			string[] steps = printed.Split("> ");
			Assert.Contains("  sounds: jump", steps[4]);
			// Holding left turns the heading below 0, which wraps into the 300s. The longer right
			// hold brings it back past 0.
			Assert.Matches("heading 3[0-5][0-9] degrees", steps[5]);
			Assert.Matches("heading [0-9]{1,2} degrees", steps[6]);
		}
	}
}
