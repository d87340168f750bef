// The play scene's jobs: collisions and health, death and its panels, pause, the time card, endless, tutorials.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace RunawayBaby.Tests
{
	/// <summary>
	/// Base for the play-scene tests: Play fills gm, cc and cart, and OnRoads swaps in roads built
	/// by the test. The constructor and Dispose both call Clear because the hook tables live on
	/// PlayScene and outlast each test instance. Clearing them stops one test's roads from reaching
	/// the next test that plays the same level.
	/// </summary>
	public class PlayTest : GameTest, IDisposable
	{
		/// <summary>
		/// gm, cc and cart are all set by Play. gm is not looked up again after a level reload, and
		/// the death tests keep reading lives and records from it. cart, however, has to be found
		/// again after each reload.
		/// </summary>
		protected gameManager gm;
		protected commandCenter cc;
		protected shoppingCart cart;

		protected PlayTest() { Clear(); }
		public void Dispose() { Clear(); }

		/// <summary>
		/// A single key for every test hook, so a second OnRoads call in one test replaces the
		/// first hook rather than adding to it.
		/// </summary>
		const string Hook = "testRoads";

		/// <summary>For a placement no level has: level n plays on a start road and normal roads carrying what these fill in
		/// (null: the placeholder's own).</summary>
		protected static void OnRoads(int level, Action<Transform> startRoad, Action<Transform> normalRoad, Action<levelSettings, commandCenter> more = null)
		{
			// The hook applies only to the given level. Other levels loaded in the same test keep
			// their own roads.
			PlayScene.levelHookLevels[Hook] = new[] { level };
			// The hook runs with the level settings and the command center once the scene loads. A
			// null callback leaves that part of the settings as the level has it.
			PlayScene.levelHooks[Hook] = (ls, cc) =>
			{
				if (startRoad != null)
				{
					// A fresh copy of the placeholder start road, which the callback can add
					// things to before it goes into the settings.
					GameObject r = PlayScene.Road("road_00_jobsStart");
					startRoad(r.transform);
					// Only slot 1 of roadFixed is replaced; the level's other fixed roads stay as
					// they are.
					ls.roadFixed[1] = r;
				}
				if (normalRoad != null)
				{
					GameObject r = PlayScene.Road("road_00_jobs");
					normalRoad(r.transform);
					// The same road fills all three entries, so every normal road the level picks
					// is this road.
					ls.roads = new[] { r, r, r };
				}
				// more runs after both roads are set, so it can read or change the settings they
				// left.
				if (more != null) more(ls, cc);
			};
		}

		static void Clear()
		{
			PlayScene.levelHooks.Remove(Hook);
			PlayScene.levelHookLevels.Remove(Hook);
		}

		/// <summary>The map starts a level; the traffic light counts down and the cart rolls.</summary>
		protected void Play(int level, bool endless = false, bool pro = false)
		{
			// Load returns the game manager, and the command center is then found in the loaded
			// scene. cart comes from that command center, so it points into this load of the scene
			// only.
			gm = PlayScene.Load(level, endless, pro);
			cc = UnityEngine.Object.FindObjectOfType<commandCenter>();
			cart = cc.shoppingCartScript;
			// Play returns only once the traffic light lets the cart move, or fails after 15 s.
			// Tests therefore start their timing with the cart already rolling.
			Assert.True(RunUntil(() => cart.inputManagerScript.canStartMoving, 15), "the cart starts");
		}

		protected static bool RunUntil(Func<bool> done, float seconds)
		{
			// The time limit becomes a frame count. For example, 5 s at a frame time of 0.02 s
			// rounds to 250 steps. The condition is checked before each step, so the loop stops as
			// soon as it holds. The final check also counts a condition met on the last step. A
			// limit under half a frame gives no steps and a single check.
			for (int i = Mathf.RoundToInt(seconds / Engine.frameTime); i > 0 && !done(); i--) Engine.Step();
			return done();
		}

		/// <summary>
		/// Reach also succeeds when the cart dies. Callers that need the cart alive check isDead
		/// afterwards, and some ignore the result and assert on health instead.
		/// </summary>
		protected bool Reach(float z, float seconds = 10) { return RunUntil(() => cart.isDead || cart.transform.position.z > z, seconds); }

		/// <summary>
		/// True if any object with this name is active in the hierarchy, so one active copy among
		/// several namesakes is enough.
		/// </summary>
		protected static bool Shown(string name) { return Host.AllObjects().Any(o => o.name == name && o.activeInHierarchy); }

		/// <summary>An animated icon of the pool (in its container of the same name) is on screen.</summary>
		protected static bool IconShown(string name) { return Host.AllObjects().Any(o => o.name == name && o.activeInHierarchy && o.transform.parent != null && o.transform.parent.name == name); }

		/// <summary>A pref as saved in the prefs file (what outlasts a restart).</summary>
		protected int Saved(string key)
		{
			// A missing prefs file reads as 0, the same as a missing key. Saved cannot tell "never
			// saved" from a saved 0.
			if (!System.IO.File.Exists(prefsFile)) return 0;
			// Only the saved file is read, not PlayerPrefs in memory, so a value set but not yet
			// written reads as absent. GetInt32 throws if the property is not a number that fits
			// an int.
			using (var doc = System.Text.Json.JsonDocument.Parse(System.IO.File.ReadAllText(prefsFile)))
				return doc.RootElement.TryGetProperty(key, out var v) ? v.GetInt32() : 0;
		}

		/// <summary>
		/// Counts every time the clip was played since soundsPlayed was last cleared, not just
		/// whether it played.
		/// </summary>
		protected static int Played(string clip) { return Engine.soundsPlayed.Count(s => s == clip); }

		/// <summary>The player steers round the traffic (<see cref="LevelTests3.ShootUntil"/>) under the next power-up ahead that the
		/// condition picks until it is taken.</summary>
		protected bool Grab(Func<GameObject, bool> pick, float seconds)
		{
			// A power-up is an object with an enabled collider whose grandparent is the command
			// center's power-up container, and which passes the test's own pick.
			Func<GameObject, bool> up = o => o.collider != null && o.collider.enabled && o.transform.parent != null && o.transform.parent.parent == cc.powerUpContainer && pick(o);
			// The target chosen on the last frame. The lambda captures it, so it carries over from
			// one call of the condition to the next.
			GameObject b = null;
			return LevelTests3.ShootUntil(() => null, () =>
			{
				// The grab ends as soon as the last chosen target is inactive or its collider is
				// off. Otherwise a new target is chosen on every call, so a power-up the cart
				// rolls past is dropped for the next one ahead.
				if (b != null && !(b.activeInHierarchy && b.collider.enabled)) return true;
				// Only power-ups more than one unit ahead of the cart count, and the nearest of
				// these becomes the target. If none is found, b is null and the next call searches
				// again.
				b = Host.AllObjects().Where(o => o.activeInHierarchy && up(o) && o.transform.position.z > cart.transform.position.z + 1).OrderBy(o => o.transform.position.z).FirstOrDefault();
				return false;
			}, seconds, up);
		}
	}

	public class PlayJobsTests : PlayTest
	{
		[Fact]
		public void ABalloonPickUpAddsABalloonTheBlackOnePopsAllButOne()
		{
			Play(2);
			Assert.Equal(5, gm.GetHealth());
			// The character at index 8 of the name separates the kinds: '0' is the black balloon,
			// and anything else is a coloured one. Taking a coloured balloon lifts health from 5
			// to 6.
			Assert.True(Grab(b => b.name[8] != '0', 30), "a coloured balloon");
			Assert.Equal(6, gm.GetHealth());
			Assert.True(IconShown("iconYes"));
			Assert.True(Grab(b => b.name[8] == '0', 60), "a black balloon");
			// The black balloon leaves a single balloon, so health is 1 whatever it was before.
			Assert.Equal(1, gm.GetHealth());
			Assert.Equal(1, Played("balloonBlack"));
		}

		/// <summary>A level's own normal roads bring balloons, as the placeholder roads they replace do (level 1 past its tips).</summary>
		[Theory]
		[InlineData(1)]
		[InlineData(10)]
		[InlineData(17)]
		public void ALevelsOwnRoadsBringBalloonsToPickUp(int level)
		{
			// Levels past 7 run as pro. The free build meets the trial end on level 7 and is
			// stopped on level 8, as TrialAndSpecialTests shows.
			Play(level, pro: level > 7);
			// Level 1 opens with tutorial panels that stop time, and these must be read before any
			// balloon can be reached.
			if (level == 1) LevelTest.ReadTheTutorial();
			Assert.True(Grab(b => true, 60), "a balloon");
		}

		[Fact]
		public void OnLevel9ARayGunTapOnTheBrickWallBehindTheCartFiresAndPlayGoesOn()
		{
			Play(9, pro: true);
			Assert.True(Grab(g => g.CompareTag("rayGun"), 60), "a ray gun");
			Transform wall = Host.Find("brickWall0").transform;
			// The player steers on until the wall's camera-space z is above 1. That means the wall
			// lies more than one unit in front of the camera, where a tap can hit it.
			Assert.True(LevelTests3.ShootUntil(() => null, () => Camera.main.transform.InverseTransformPoint(wall.position).z > 1, 20, f => false), "the wall between camera and cart");
			float ammo = cart.babyIKScript.rayGunAmmo;
			// The tap counts as a shot only if one round is used and the arm aims at the wall.
			Host.Tap(Host.ScreenPoint(wall.gameObject, Camera.main));
			Assert.Equal(ammo - 1, cart.babyIKScript.rayGunAmmo);
			Assert.Equal(wall, cart.babyIKScript.armTarget);
			Host.Wait(1);
			Assert.False(cart.isDead);
		}

		[Fact]
		public void HitsTakeHealthAndWithNoneLeftAHitKills()
		{
			// On every normal road, a row of three obstacles at x -4, 0 and 4 sits at z 10 and
			// again at z 40. The rows span the road and the cart is not steered. The asserts
			// expect one health lost per hit, from 5 down to 0, and the next hit to kill.
			OnRoads(2, null, road => { for (int x = -4; x <= 4; x += 4) { PlayJobs.Obstacle(road, 10, x); PlayJobs.Obstacle(road, 40, x); } });
			Play(2);
			// The result of Reach is ignored; the health, icon and sound asserts that follow check
			// where the run stands.
			Reach(72);
			Assert.Equal(4, gm.GetHealth());
			Assert.True(IconShown("iconIndemination"));
			Assert.True(Played("metalHit0") >= 1);
			Reach(192);
			Assert.Equal(0, gm.GetHealth());
			// At zero health the cart is still alive; only the next hit kills it.
			Assert.False(cart.isDead);
			Reach(222);
			Assert.True(cart.isDead);
			// The death takes one of the three lives.
			Assert.Equal(2, gm.GetRemainingLifes());
		}
	
		// The cart dies on the wall of the start road; the crash panel shows the lives left.
		void DieOnTheWall(int livesLeft)
		{
			// Every death reloads the play scene, so the count of "play" loads shows which attempt
			// is running. Two lives left waits for 1 load, one for 2 loads and none for 3 loads.
			Assert.True(RunUntil(() => Engine.levelsLoaded.Count(l => l == "play") == 3 - livesLeft, 15), "the level (re)starts");
			// After a reload, the earlier cart belongs to the unloaded scene, so the new one is
			// found again.
			cart = UnityEngine.Object.FindObjectOfType<commandCenter>().shoppingCartScript;
			Assert.True(RunUntil(() => cart.isDead, 20), "the cart hits the wall");
			Assert.Equal(livesLeft, gm.GetRemainingLifes());
			Assert.True(RunUntil(() => Shown("info_crashPanel"), 5), "the crash panel");
			Assert.Equal(livesLeft.ToString(), Host.Find("remainingLives").GetComponent<TextMesh>().text);
		}

		/// <summary>
		/// A wall at z 30 on the start road is hit on every attempt, while the normal roads stay
		/// the level's own.
		/// </summary>
		void WallOnTheStartRoad() { OnRoads(2, start => PlayJobs.Wall(start, 30), null); }

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void FallingOffTheRoadOrIntoWaterEveryLimbOfTheBabyFallsWithItsMirrorsDrag(bool water)
		{
			OnRoads(2, null, road =>
			{
				// Water at z 20 ends the run there, without the floor being changed.
				if (water) { PlayJobs.Water(road, 20); return; }
				road.GetComponent<road>().checkOffRoad = true;
				// With the floor collider off and the off-road check on, the cart falls through
				// the road.
				road.Find("floor").GetComponent<Collider>().enabled = false;
			});
			Play(2);
			Assert.True(RunUntil(() => cart.isDead, 10), "the cart falls");
			Host.Wait(3);
			// Limbs are taken in GetComponentsInChildren order. The test pairs 4 with 6 and 3 with
			// 7 as mirror limbs, whose drag must match once they have fallen for three seconds.
			Rigidbody[] limbs = Host.Find("deadBaby").GetComponentsInChildren<Rigidbody>();
			Assert.Equal(limbs[4].drag, limbs[6].drag);
			Assert.Equal(limbs[3].drag, limbs[7].drag);
			Assert.True(limbs[7].drag > 0);
		}

		[Fact]
		public void ADeathCostsALifeAndTheTrafficLightRestartsTheLevel()
		{
			WallOnTheStartRoad();
			Play(2);
			DieOnTheWall(2);
			// The time played is written to the prefs file at the death, before the restart.
			Assert.True(Saved("levelLongestTime2") > 0, "the time played is saved");
			// Two loads of "play" means the first start plus one restart.
			Assert.True(RunUntil(() => Engine.levelsLoaded.Count(l => l == "play") == 2, 10), "the level restarts");
			Assert.False(Shown("info_crashPanel"));
			cart = UnityEngine.Object.FindObjectOfType<commandCenter>().shoppingCartScript;
			Assert.True(RunUntil(() => cart.inputManagerScript.canStartMoving, 15), "the cart rolls again");
			Assert.Equal(2, gm.GetRemainingLifes());
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void WithNoLivesLeftTheDeathPanelThenReplayYesStartsANewGameNoGoesToTheMainMenu(bool yes)
		{
			WallOnTheStartRoad();
			Play(2);
			DieOnTheWall(2);
			DieOnTheWall(1);
			// Videos are switched off before the last death, so no extra-life offer appears. The
			// death panel follows straight away.
			AdNetwork.SetVideos(false);
			DieOnTheWall(0);
			Assert.True(AdNetwork.bannerShown);
			Assert.True(RunUntil(() => Shown("deathMesh"), 5), "the death panel");
			Assert.False(Shown("info_extraLifeBaby"));
			// The replay panel counts only once the death panel has gone.
			Assert.True(RunUntil(() => Shown("info_replay") && !Shown("info_deathPanel"), 5), "the replay panel");
			Host.Wait(1);
			Host.Tap(Host.Find(yes ? "replayYesBtn" : "replayNoBtn"));
			if (yes)
			{
				// A fourth load means a new game after the three attempts, with the lives back to
				// 3 and the banner gone.
				Assert.True(RunUntil(() => Engine.levelsLoaded.Count(l => l == "play") == 4, 10), "a new game");
				Assert.Equal(3, gm.GetRemainingLifes());
				Assert.False(AdNetwork.bannerShown);
			}
			else
			{
				Assert.True(RunUntil(() => Application.loadedLevelName == "mainMenu", 10), "the main menu");
				// Going to the main menu loads no further play scene.
				Assert.Equal(3, Engine.levelsLoaded.Count(l => l == "play"));
			}
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void TheLastLifeLostOffersAVideoYesGivesOneLifeOnceNoShowsTheDeathPanel(bool yes)
		{
			WallOnTheStartRoad();
			Play(2);
			DieOnTheWall(2);
			DieOnTheWall(1);
			DieOnTheWall(0);
			// Videos are left on here, so losing the last life brings the extra-life offer first.
			Assert.True(RunUntil(() => Shown("extraLifeYesBtn"), 5), "the extra life offer");
			Host.Wait(1.5f);
			Host.Tap(Host.Find(yes ? "extraLifeYesBtn" : "extraLifeNoBtn"));
			if (yes)
			{
				Assert.True(RunUntil(() => Shown("extraLifeBabyReward"), 5), "the reward");
				Assert.Equal(1, AdNetwork.videosPlayed);
				// Watching the video gives back exactly one life, and play reloads the level.
				Assert.Equal(1, gm.GetRemainingLifes());
				Assert.True(RunUntil(() => Engine.levelsLoaded.Count(l => l == "play") == 4, 15), "play goes on");
				cart = UnityEngine.Object.FindObjectOfType<commandCenter>().shoppingCartScript;
				// The wall is still on the start road, so this life is lost too.
				Assert.True(RunUntil(() => cart.isDead, 20), "the cart hits the wall again");
			}
			Assert.True(RunUntil(() => Shown("deathMesh"), 10), "the death panel");
			Assert.False(Shown("extraLifeYesBtn"));
			// The offer comes once only: after the reward, the second death goes straight to the
			// death panel and no second video plays.
			Assert.Equal(yes ? 1 : 0, AdNetwork.videosPlayed);
		}
	
		void Pause(bool musicOff = false)
		{
			Play(2);
			Host.Wait(2.5f);
			// Tapping the music icon turns the music off, leaving playerSound at 1.
			if (musicOff) Host.Tap(Host.Find("musicIcon"));
			// The stop button sets the time scale to 0. The waits that follow still step frames,
			// and the panel's drop-in relies on that.
			Host.Tap(Host.Find("emergencyStopBtn"));
			Assert.Equal(0f, Time.timeScale);
			Assert.True(Shown("info_pausePanel"));
			Host.Wait(2);
		}

		[Fact]
		public void PauseDropsThePanelInAndStopAgainCountsThreeTwoOneAndResumes()
		{
			Pause();
			float z = cart.transform.position.z;
			Host.Tap(Host.Find("emergencyStopBtn"));
			Assert.True(RunUntil(() => Shown("countDown3"), 2), "3");
			Assert.True(RunUntil(() => Shown("countDown2"), 2), "2");
			Assert.True(RunUntil(() => Shown("countDown1"), 2), "1");
			// The cart stays put through the whole count down.
			Assert.Equal(z, cart.transform.position.z);
			Assert.True(RunUntil(() => Time.timeScale == 1f, 2), "play resumes");
			Assert.False(Shown("info_pausePanel"));
			Host.Wait(1);
			// After resuming, the cart covers more than five units in one second, so it is back at
			// speed rather than starting over.
			Assert.True(cart.transform.position.z > z + 5, "the cart rolls on");
		}

		[Theory]
		[InlineData("pauseSettingsBtn", "info_settingsPanel")]
		[InlineData("pauseHelpBtn", "info_helpPanel")]
		[InlineData("pauseEndBtn", "info_endGameWarning")]
		public void PauseButtonsOpenTheirPanels(string button, string panel)
		{
			Pause();
			Host.Tap(Host.Find(button));
			Assert.True(RunUntil(() => Shown(panel), 3), panel);
			Assert.False(Shown("info_pausePanel"));
			// A panel opened from the pause panel replaces it, and time stays stopped.
			Assert.Equal(0f, Time.timeScale);
		}

		[Fact]
		public void EndingTheGameSavesTheLongestTimeAndSoundAndGoesToTheMainMenu()
		{
			Pause(musicOff: true);
			Assert.Equal(1, gm.playerSound);
			Host.Tap(Host.Find("pauseEndBtn"));
			Assert.True(RunUntil(() => Shown("info_endGameWarning"), 3));
			Host.Wait(1);
			// The level time is read before ending, and the saved longest time must equal it,
			// since time does not run during the warning.
			int played = gm.GetCurrentLevelTime();
			Assert.True(played > 0);
			Host.Tap(Host.Find("endGameYesBtn"));
			Assert.True(RunUntil(() => Application.loadedLevelName == "mainMenu", 5), "the main menu");
			Assert.Equal(played, Saved("levelLongestTime2"));
			// The music setting from the icon tap is saved with the records.
			Assert.Equal(1, Saved("playerSound"));
		}
	
		// The cart rolls to the end of the level: the time card drops in and stamps the time.
		string FinishLevel(int level, string stamp)
		{
			// The card stops time. Its level text and one of the three stamps are then checked in
			// turn.
			Assert.True(RunUntil(() => Shown("timeReportContainer"), 40), "the time card of level " + level);
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(level.ToString(), Host.Find("levelTxt").GetComponent<TextMesh>().text);
			Assert.True(RunUntil(() => Shown("bestTime") || Shown("okTime") || Shown("worstTime"), 5), "a stamp");
			Assert.True(Shown(stamp), stamp);
			Assert.True(RunUntil(() => Shown("continueBtn"), 10), "continue");
			Host.Wait(1);
			// The time stamped on the card, as text, returned for the caller to compare with the
			// saved record.
			return Host.Find("timeTxt").GetComponent<TextMesh>().text;
		}

		void Continue()
		{
			Host.Tap(Host.Find("continueBtn"));
			Assert.True(RunUntil(() => !Shown("timeReportContainer"), 3), "the card goes");
			Assert.Equal(1f, Time.timeScale);
			// Continuing restarts time and resets the in-game clock to zero for the next level.
			Assert.Equal("0", cart.UI_ingameScript.timeDisplay.text);
		}

		[Fact]
		public void FinishingALevelShowsItsTimeCardSavesTheRecordsAndContinueStartsTheNext()
		{
			Play(2);
			string time = FinishLevel(2, "bestTime");
			Assert.True(int.Parse(time) > 10);
			Assert.Equal(int.Parse(time), Saved("levelCompleteTime2"));
			// Finishing level 2 saves level 3 as the player's level and counts one attempt at
			// level 3, all before Continue is tapped.
			Assert.Equal(3, Saved("playerLevel"));
			Assert.Equal(1, Saved("levelAttempts3"));
			Continue();
			Host.Wait(2);
			Assert.Equal(3, cart.currentRoadBlockScript.levelSettingsScript.levelNum);
			Assert.Equal("1", cart.UI_ingameScript.timeDisplay.text);
		}
	
		[Fact]
		public void TheNextLevelsCardInTheSameRunStampsItsOwnResult()
		{
			gameManager records = null;
			Engine.Build(() => records = Prefabs.GameManager());
			// A complete time of 5 and a longest time of 100 for level 3 are saved before play.
			// The run cannot beat them, so the card stamps okTime and both records stay unchanged.
			records.SetLevelCompleteTime(3, 5, true, false);
			records.SetLevelLongestTime(3, 100, true, false);
			Play(2);
			FinishLevel(2, "bestTime");
			Continue();
			FinishLevel(3, "okTime");
			Assert.False(Shown("bestTime"));
			Assert.Equal(5, gm.GetLevelCompleteTime(3));
			Assert.Equal(100, gm.GetLevelLongestTime(3));
		}
	
		[Fact]
		public void EndlessModePassingTheLongestTimeKeepsItAndShowsTheCheckMark()
		{
			gameManager records = null;
			Engine.Build(() => records = Prefabs.GameManager());
			// A longest time of 3 on level 2 gives endless mode a time to beat. Passing it lifts
			// the record to 4 and saves it to PlayerPrefs at once.
			records.SetLevelLongestTime(2, 3, true, false);
			Play(2, endless: true);
			Assert.Equal("3", Host.Find("timeToBeat").GetComponent<TextMesh>().text);
			Host.Wait(2.5f);
			Assert.False(Shown("endlessRunnerCheck"));
			Assert.True(RunUntil(() => Shown("endlessRunnerCheck"), 3), "the check mark");
			Assert.False(Shown("timeToBeat"));
			Assert.Equal(4, gm.GetLevelLongestTime(2));
			Assert.Equal(4, PlayerPrefs.GetInt("levelLongestTime2"));
			Assert.Equal(1, Played("levelChange"));
		}
	
		[Fact]
		public void ATutorialTriggerPausesForItsPanelTheChoiceSetsTheControlsAndContinueResumes()
		{
			Play(1);
			// Control mode 0 is the mode before any choice. Choosing buttons on the first panel
			// sets it to 1 straight away.
			Assert.Equal(0, gm.controlMode);
			Assert.True(RunUntil(() => Shown("instructionPanel0"), 5), "the first panel");
			Assert.Equal(0f, Time.timeScale);
			float z = cart.transform.position.z;
			Assert.True(RunUntil(() => Shown("continue"), 3), "continue");
			Host.Wait(1);
			Host.Tap(Host.Find("buttonsChoice"));
			Assert.Equal(1, gm.controlMode);
			Host.Wait(1);
			// The cart has not moved while the panel is up.
			Assert.Equal(z, cart.transform.position.z);
			Host.Tap(Host.Find("continue"));
			// Continue restores the time scale at once, before the panel has finished going.
			Assert.Equal(1f, Time.timeScale);
			Assert.True(RunUntil(() => !Shown("instructionPanel0"), 3), "the panel goes");
			Assert.True(RunUntil(() => Shown("instructionPanel1"), 5), "the second panel");
			Host.Wait(2);
			Host.Tap(Host.Find("continue"));
			Assert.True(RunUntil(() => Host.Find("instructionPanelContainer") == null, 3), "the tutorials are done");
			// After both panels are done, the cart has run past z 50.
			Assert.True(cart.transform.position.z > 50);
		}
	}

	/// <summary>
	/// Tests for the free build's trial end on level 7, the stop on level 8, and the response to a
	/// record changed outside the game.
	/// </summary>
	public class TrialAndSpecialTests : PlayTest
	{
		[Fact]
		public void OnLevel7TheFreeTrialEndsAfterTheUpsellAtTheParkedCarThenTheProPanelTheRecordsAndANewGame()
		{
			Play(7);
			Assert.True(RunUntil(() => Shown("proVersionPanel"), 5), "the upsell");
			// The upsell panel stops time on its own.
			Assert.Equal(0f, Time.timeScale);
			Host.Wait(1.5f);
			Host.Tap(Host.Find("proNoBtn"));
			Assert.True(RunUntil(() => !Shown("proVersionPanel"), 3), "the upsell goes");
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(0, gm.controlMode);
			// Declining the upsell resumes play without changing the controls or opening any link.
			Assert.Empty(Engine.openedUrls);
			Assert.True(RunUntil(() => cart.isDead, 10), "the trial ends");
			// The trial-ending death saves no longest time for level 7. It shows the trial-end
			// panel rather than the crash panel.
			Assert.Equal(0, gm.GetLevelLongestTime(7));
			Assert.True(RunUntil(() => Shown("endTrialPanel"), 6), "the trial-end panel");
			Assert.False(Shown("info_crashPanel"));
			// Continue counts only once the button is shown, the panel's animation has stopped and
			// the level-change sound has played.
			Assert.True(RunUntil(() => Shown("trialContinueBtn") && !Host.Find("endTrialPanel").animation.isPlaying && Engine.soundsPlayed.Contains("levelChange"), 20), "continue");
			Host.Tap(Host.Find("trialContinueBtn"));
			Assert.True(RunUntil(() => Shown("proVersionPanel"), 3), "the pro panel");
			Host.Wait(1.5f);
			Host.Tap(Host.Find("proYesBtn"));
			Host.Wait(1);
			// Yes opens the pro purchase link and nothing else. The pro panel stays up for the No
			// that follows.
			Assert.Equal(new[] { gm.linkToProPurchase }, Engine.openedUrls);
			Host.Tap(Host.Find("proNoBtn"));
			Assert.True(RunUntil(() => Shown("trialTimePanel"), 3), "the records panel");
			Assert.False(Shown("proVersionPanel"));
			Host.Wait(2);
			Host.Tap(Host.Find("trialContinueBtn"));
			Assert.True(RunUntil(() => Application.loadedLevelName == "mainMenu", 10), "the main menu");
			// The trial ends in a fresh game, with all three lives back.
			Assert.Equal(3, gm.GetRemainingLifes());
		}

		[Fact]
		public void OnLevel7TheProBuildHasNoTrialEnd()
		{
			Play(7, pro: true);
			// With pro on, the cart runs more than a road past where the free build ends, and none
			// of the trial panels exist.
			Assert.True(Reach(PlayScene.RoadLength + 10, 15));
			Assert.False(cart.isDead);
			Assert.Null(Host.Find("endTrialPanel"));
			Assert.Null(Host.Find("proVersionPanel"));
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void AFreeBuildReachingPastLevel8IsStoppedAProBuildIsNot(bool pro)
		{
			// Level 8 is loaded straight away, with no Play and no wait for the traffic light. The
			// free build is sent to the special scene.
			gm = PlayScene.Load(8, false, pro);
			Host.Wait(1);
			Assert.Equal(!pro, gm.hasSpecial);
			Assert.Equal(pro ? "play" : "special", Application.loadedLevelName);
		}

		[Fact]
		public void ARecordChangedBehindTheGamesBackWipesTheProgressShowsTheSpecialScreenAndQuits()
		{
			gameManager records = null;
			Engine.Build(() => records = Prefabs.GameManager());
			// A complete time of 50 for level 1 is saved before play, so its later reset to 0
			// shows that the records were wiped.
			records.SetLevelCompleteTime(1, 50, true, false);
			// Only the start road gets an obstacle, at z 40, so the first hit comes there.
			OnRoads(2, start => PlayJobs.Obstacle(start, 40), null);
			Play(2);
			Assert.Equal(50, Saved("levelCompleteTime1"));
			Reach(20);
			// Health is changed on the game manager directly, bypassing the game's own logic.
			gm.health = 9; // a memory editor gives the baby more balloons
			// The change is found at the next hit rather than at once. Time stops and the special
			// screen follows within a second.
			Assert.True(RunUntil(() => gm.special.activeSelf, 5), "caught at the next hit");
			Assert.Equal(0f, Time.timeScale);
			Assert.True(RunUntil(() => Application.loadedLevelName == "special", 1), "the special screen");
			Assert.Equal(0, Saved("levelCompleteTime1"));
			Assert.Equal(0, Saved("playerLevel"));
			Host.Wait(2.5f);
			Assert.False(Engine.quitRequested);
			Host.Wait(1);
			// The quit comes between 2.5 and 3.5 seconds after the special screen.
			Assert.True(Engine.quitRequested);
		}
	}
}
