// The main menu: the example's mainMenu scene starting, and its panels through taps.
using UnityEngine;
using Xunit;

namespace RunawayBaby.Tests
{
	public class MainMenuTests : GameTest
	{
		[Fact]
		public void InfoMenuPrefabWakes()
		{
			infoMenu im = null;
			Engine.Build(() => { Prefabs.Cameras(); Prefabs.GameManager(); im = Prefabs.InfoMenu(); });
			Host.Wait(3f);
			Assert.NotNull(im.cameraUI);
			Assert.True(im.touchWorldUnits > 0f);
			Assert.Same(im, im.gameManagerScript.myGooglePlayGamesScript.infoMenuScript);
		}
	}
}
