// Levels 13 to 18 (behind the free version's trial: a pro build or a player who reached them) and the ending.
using UnityEngine;
using Xunit;

namespace RunawayBaby.Tests
{
	public class LateLevelTests : GameTest, System.IDisposable
	{
		// These scenes read taps in FixedUpdate: the host runs at a phone's 30 frames a second, so that every frame
		// has a fixed step (at 60 a frame in six has none and its touch is missed, as in Unity).
		public LateLevelTests() { Engine.frameTime = 1f / 30f; }
		public void Dispose() { Engine.frameTime = 1f / 60f; }

		[Fact]
		public void EndingCountsUpTheTotalTimeThenShowsTheRecordsThenTheMainMenu()
		{
			gameManager gm = null;
			Engine.Build(() => gm = Prefabs.GameManager(true));
			for (int level = 1; level <= 18; level++) gm.SetLevelCompleteTime(level, 60 + level, true, false);
			Scenes.RegisterAll();
			Engine.LoadScene("animation3");
			commandCenterEnding cc = Object.FindObjectOfType<commandCenterEnding>();

			Host.Wait(4.5f);
			Assert.False(cc.ufo.gameObject.activeSelf);
			Assert.True(GameObject.Find("explosion").GetComponent<Detonator>().exploded);
			Host.Wait(3f);
			Assert.True(cc.successPanel.activeSelf);
			Host.Wait(12f);
			string total = "";
			foreach (TextMesh digit in cc.overallTimeTxt) total = digit.text + total;
			Assert.Equal("1251", total);
			Assert.Contains("achievement", Engine.soundsPlayed);

			Host.Tap(cc.continueBtn);
			Host.Wait(6f);
			Assert.False(cc.successPanel.activeSelf);
			Assert.True(cc.timePanelScript.gameObject.activeSelf);
			Assert.Equal("78", cc.timePanelScript.levelTime[18].text);
			Assert.Equal("1251", cc.timePanelScript.commulativeTime.text);

			Host.Tap(cc.continueBtn);
			Host.Wait(5f);
			Assert.Equal("mainMenu", Application.loadedLevelName);
			Assert.True(gm.mainMenuAnimationPlayed);
		}
	}
}
