// gameManager's records, their twin check, and the random pool they stand on.
using UnityEngine;
using Xunit;

namespace RunawayBaby.Tests
{
	public class GameManagerTests : GameTest
	{
		/// <summary>
		/// gm is assigned inside the lambda, so it holds the built manager only once Engine.Build
		/// has run that callback.
		/// </summary>
		static gameManager NewGameManager()
		{
			gameManager gm = null;
			Engine.Build(() => gm = Prefabs.GameManager());
			return gm;
		}

		// A restart of the app: the world and the prefs in memory are gone; the prefs file stays.
		void Restart()
		{
			// printLog and the prefs path are set after the reset so that the reloaded manager
			// reads the same prefs file the earlier one saved to.
			Engine.Reset();
			Engine.printLog = false;
			PlayerPrefs.path = prefsFile;
		}

		[Fact]
		public void RecordsSurviveARestart()
		{
			gameManager gm = NewGameManager();
			gm.SetLevelCompleteTime(3, 95, true, false);
			gm.SetLevelAttempts(3, 4, true);
			gm.SetPlayerLevel(4);
			// Without Save the records would live only in memory and be lost on Restart.
			PlayerPrefs.Save();

			Restart();
			gameManager reloaded = NewGameManager();
			Assert.Equal(95, reloaded.GetLevelCompleteTime(3));
			Assert.Equal(4, reloaded.GetLevelAttempts(3));
			Assert.Equal(4, reloaded.GetPlayerLevel());
			Assert.False(reloaded.hasSpecial);
			Assert.False(reloaded.special.activeSelf);
		}

		[Fact]
		public void ARecordEditedBehindTheGamesBackIsCaughtByItsTwin()
		{
			gameManager gm = NewGameManager();
			gm.SetLevelCompleteTime(2, 120, true, false);
			PlayerPrefs.Save();

			Restart();
			// Only the record itself is overwritten, not its twin, so the two no longer agree when
			// the manager reloads.
			PlayerPrefs.SetInt("levelCompleteTime2", 30);
			PlayerPrefs.Save();
			gameManager reloaded = NewGameManager();
			// The twin mismatch shows up through this call: the special screen is turned on and
			// the game is paused with a timeScale of 0.
			reloaded.FindHighestLevel();
			Assert.True(reloaded.hasSpecial);
			Assert.True(reloaded.special.activeSelf);
			Assert.Equal(0f, Time.timeScale);
		}

		[Fact]
		public void RandomRangeStaysWithinItsBoundsAndReachesBothEnds()
		{
			randomNumPool pool = NewGameManager().randomNumPoolScript;
			foreach (var range in new[] { (1, 2), (1, 9), (3, 7), (0, 9) })
			{
				bool low = false, high = false;
				// If the draws were uniform over ten values, the chance of missing one end in 400
				// draws would be 0.9^400, about 5e-19, so a failure here points at a biased or
				// off-by-one range.
				for (int i = 0; i < 400; i++)
				{
					int n = pool.GetRandomRange(range.Item1, range.Item2);
					Assert.InRange(n, range.Item1, range.Item2);
					low |= n == range.Item1;
					high |= n == range.Item2;
				}
				Assert.True(low && high, "both ends of " + range);
			}
		}
	}
}
