// The main-menu jobs (issue 5), each run from the example's mainMenu scene through the loop and taps.
using UnityEngine;
using Xunit;

namespace RunawayBaby.Tests
{
	public class MenuPanelsTests : GameTest
	{
		gameManager gm { get { return Host.Find("_gameManager").GetComponent<gameManager>(); } }
		inputManager_mainMenu input { get { return Host.Find("inputManager_mainMenu").GetComponent<inputManager_mainMenu>(); } }

		// Progress kept from an earlier session, written through gameManager's own records.
		void EarlierSession(System.Action<gameManager> play)
		{
			gameManager old = null;
			Engine.Build(() => old = Prefabs.GameManager());
			play(old);
			PlayerPrefs.Save();
			Engine.Reset();
			Engine.printLog = false;
			PlayerPrefs.path = prefsFile;
		}

		// The example's start, waited until the menu buttons take touches.
		void MainMenuReady(string scene = "mainMenu")
		{
			Host.Start(scene, prefsFile);
			Engine.printLog = false;
			for (int i = 0; i < 40 && (Host.Find("inputManager_mainMenu") == null || input.mainMenuStatus != 1); i++) Host.Wait(0.5f);
			Assert.Equal(1, input.mainMenuStatus);
		}

		static bool Shown(string name)
		{
			GameObject go = Host.Find(name);
			return go != null && go.activeInHierarchy && go.transform.lossyScale.x > 0.01f;
		}

		[Fact]
		public void SplashLoadsTheMainMenuWhoseFirstVisitPlaysTheIntroAndMusic()
		{
			MainMenuReady("splashScreen");
			Assert.Equal("mainMenu", Application.loadedLevelName);
			Assert.False(Host.Find("galteRixLogo").activeSelf);
			Assert.True(Shown("wobbler") && Shown("playBtn") && Shown("settingsBtn") && Shown("helpBtn"));
			Assert.Contains("mainMenuMusic", Engine.soundsPlayed);
			Assert.Equal(0.5f, Camera.main.GetComponent<FishEye>().strengthX, 2);
			Host.Wait(10f);
			Assert.False(Host.Find("music").activeSelf);
		}

		[Fact]
		public void ALaterVisitOpensTheDoorPanelAndTheBadgeShowsTheHighestLevel()
		{
			EarlierSession(old => { old.SetLevelCompleteTime(1, 80, true, false); old.SetLevelCompleteTime(2, 95, true, false); });
			MainMenuReady();
			Assert.Equal("2", Host.Find("badgeLevel").GetComponent<TextMesh>().text);
			Assert.Equal("DOWNTOWN", Host.Find("badgeName").GetComponent<TextMesh>().text);
			Assert.Equal("95", Host.Find("badgeTime").GetComponent<TextMesh>().text);

			Application.LoadLevel("mainMenu");
			Engine.Frames(2);
			Assert.False(Host.Find("galteRixLogo").activeSelf);
			Assert.True(Shown("info_bgPlane"));
			Host.Wait(2.5f);
			Assert.Equal(1, input.mainMenuStatus);
			Assert.Single(Host.AllObjects(), go => go.name == "_gameManager");
			Assert.Single(Host.AllObjects(), go => go.name == "infoMenu");
		}
	}
}
