// The main menu: the example's mainMenu scene starting, and its panels through taps.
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
			Assert.Equal(0f, settings.transform.position.y, 1);
		}
	}
}
