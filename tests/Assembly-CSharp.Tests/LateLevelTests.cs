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
		/// <summary>
		/// Back to 1/60 so that tests after this class run at the host's usual rate.
		/// </summary>
		public void Dispose() { Engine.frameTime = 1f / 60f; }

		// The cart rolls on until it is this far along the road it is on (or the time is up).
		static void RideTo(shoppingCart cart, float z, float seconds = 20f)
		{
			// At 30 frames a second, 20 seconds is at most 600 steps.
			for (int i = 0; i < seconds * 30 && cart.transform.position.z < z; i++) Engine.Step();
		}

		[Fact]
		public void WonderlandSnowballsFallOnTheRoadAndCostHealth()
		{
			gameManager gm = PlayScene.Load(13, false, true);
			shoppingCart cart = Object.FindObjectOfType<shoppingCart>();
			Assert.True(cart.snowDust.gameObject.activeSelf);
			Assert.True(cart.trailSnow.gameObject.activeSelf);
			// a balloon the road brings may be taken on the way: the health just before the hit counts
			int health = gm.GetHealth();
			// Health is re-read before every step, so when the loop ends it holds the value from
			// just before the drop. 900 frames is 30 seconds.
			for (int i = 0; i < 900 && gm.GetHealth() >= health; i++)
			{
				health = gm.GetHealth();
				Engine.Step();
			}
			// Exactly one point is lost to the hit.
			Assert.Equal(health - 1, gm.GetHealth());
			Assert.Contains("metalHit2", Engine.soundsPlayed);
			Assert.False(cart.isDead);
		}

		static T Active<T>() where T : Component
		{
			// Only objects active in the hierarchy count, so a switched-off pooled copy is passed
			// over. Returns null if there is none.
			foreach (GameObject go in Host.AllObjects()) if (go.activeInHierarchy && go.GetComponent<T>() != null) return go.GetComponent<T>();
			return null;
		}

		[Fact]
		public void LastResortSkiersCrashIntoTheCartAndLiftsCarryTheirRiders()
		{
			gameManager gm = PlayScene.Load(14, false, true);
			shoppingCart cart = Object.FindObjectOfType<shoppingCart>();
			Assert.True(cart.snowDust.gameObject.activeSelf);
			RideTo(cart, 40f);
			skiLift lift = Active<skiLift>();
			// Only an active seat counts as a rider.
			Transform rider = System.Array.Find(lift.personOnLift, p => p.gameObject.activeSelf);
			Vector3 liftAt = lift.transform.position, riderAt = rider.position;
			Host.Wait(0.5f);
			Assert.True(lift.transform.position.z - liftAt.z > 3f);
			// The rider moves by the same vector as the lift, so it rides along with it.
			Assert.Equal(lift.transform.position - liftAt, rider.position - riderAt);

			int health = gm.GetHealth();
			for (int i = 0; i < 900 && gm.GetHealth() == health; i++) Engine.Step();
			Assert.Equal(health - 1, gm.GetHealth());
			Assert.Contains(Engine.soundsPlayed, s => s.StartsWith("manScream"));
			Assert.False(cart.isDead);
		}

		// Level 14 played to its last road, where the snowman waits in the middle.
		static shoppingCart ToLastResortsEnd(out gameManager gm)
		{
			gm = PlayScene.Load(14, false, true);
			shoppingCart cart = Object.FindObjectOfType<shoppingCart>();
			// 1800 frames is 60 seconds at 30 a second.
			for (int i = 0; i < 1800 && !cart.currentRoadBlockScript.isLevelChangeRoad; i++) Engine.Step();
			return cart;
		}

		[Fact]
		public void LastResortEndsWithLiftsFallingAndTheSnowmansAmbush_ACartBesideHimGetsPastToLevel15()
		{
			Random.seed = 10; // a run where a skier crashes and slides on into the ambush: he jumps at the cart alone
			shoppingCart cart = ToLastResortsEnd(out gameManager gm);
			Host.Wait(0.5f);
			skiLift fallen = null;
			// The last dead lift found is kept. If none has fallen it stays null and the next line
			// fails on it.
			foreach (GameObject go in Host.AllObjects()) if (go.activeInHierarchy && go.GetComponent<skiLift>() != null && go.GetComponent<skiLift>().isDead) fallen = go.GetComponent<skiLift>();
			Assert.False(fallen.rigidbody.isKinematic);
			// A rider with no parent has come off the lift.
			Assert.Contains(fallen.personOnLift, p => p.gameObject.activeSelf && p.parent == null);
			// he jumps out and roars; the player steers to one side of the road and gets past him: level 14 done
			TrafficTests.Drive(cart.transform, -4f, () => gm.GetLevelCompleteTime(14) > 0 || cart.isDead, 10f);
			Assert.Contains("roar", Engine.soundsPlayed);
			Assert.False(cart.isDead);
			Assert.True(gm.GetLevelCompleteTime(14) > 0);
		}

		[Fact]
		public void LastResortSteeringIntoTheSnowmanKills()
		{
			shoppingCart cart = ToLastResortsEnd(out gameManager gm);
			// the player steers to the middle of the road
			Assert.True(TrafficTests.Drive(cart.transform, 0f, () => cart.isDead, 5f));
			Assert.Equal(0, gm.GetLevelCompleteTime(14));
		}

		static void TapInWorld(Vector3 world)
		{
			// The screen point is in pixels; its depth is dropped for the tap.
			Vector3 p = Camera.main.WorldToScreenPoint(world);
			Host.Tap(new Vector2(p.x, p.y));
		}

		[Fact]
		public void AbominableChasesWithSnowballsAndTheCartsDynamiteHurtsHim_BeatenHeLetsTheLevelEnd()
		{
			gameManager gm = PlayScene.Load(15, false, true);
			shoppingCart cart = Object.FindObjectOfType<shoppingCart>();
			camera cam = cart.commandCenterScript.cameraScript;
			level_abm level = Object.FindObjectOfType<level_abm>();
			RideTo(cart, 15f);
			// The tutorial panel stops time; wait until it has.
			for (int i = 0; i < 600 && Time.timeScale != 0f; i++) Engine.Step();
			Host.Wait(3f);
			Host.Tap(Object.FindObjectOfType<instuctions>().continueBtn.gameObject);
			Host.Wait(2f);
			// The camera has turned round to look back at the snowman.
			Assert.Equal(cam.cameraReversePos, cam.cameraTarget.localPosition);
			Assert.Equal(10, level.dynamiteLeft);
			abominableSnowman man = Object.FindObjectOfType<abominableSnowman>();
			Assert.True(cart.trailSnow.gameObject.activeSelf);

			// he throws snowballs at the cart; the player taps him to throw the cart's dynamite back
			bool thrown = false;
			// Up to 30 rounds of 30 frames (30 seconds). It keeps tapping him until a hit is
			// counted in checkpoint, and keeps running until a snowball has been seen.
			for (int i = 0; i < 30 && (gm.checkpoint == 0 || !thrown); i++)
			{
				// Two units above his origin, in his own space.
				if (gm.checkpoint == 0) TapInWorld(man.transform.TransformPoint(0f, 2f, 0f));
				for (int f = 0; f < 30; f++)
				{
					Engine.Step();
					thrown |= Active<snowball>() != null;
				}
			}
			Assert.True(thrown);
			Assert.True(gm.checkpoint >= 1);
			// The life bar's x scale is hits over hits needed, checked to 4 places. For example,
			// one hit of four gives 0.25.
			Assert.Equal(gm.checkpoint / (float)level.hitToKillAbominable, man.lifeDisplayBar.localScale.x, 4);
			Assert.True(level.dynamiteLeft < 10);
			Assert.Contains(Engine.soundsPlayed, s => s.StartsWith("explosion"));

			int left = level.dynamiteLeft;
			// Up to 120 tries a quarter second apart (30 seconds), until a box has been taken.
			for (int i = 0; i < 120 && level.dynamiteLeft == left; i++)
			{
				GameObject box = LateLevelTests2.OnScreen("dynamiteBox");
				if (box != null) TapInWorld(box.transform.position);
				Host.Wait(0.25f);
			}
			// One dynamite box gives two sticks.
			Assert.Equal(left + 2, level.dynamiteLeft);

			// on until he is beaten (tapping him and the boxes falling by): the closing roads come, and the level's last road
			// leaves the snow behind with the camera turned back round ahead of the cart
			int balloonTaps = 0;
			// 3000 frames is 100 seconds.
			for (int i = 0; i < 3000 && !level.abominableIsDead && !cart.isDead; i++)
			{
				// Boxes come first, so dynamite and health are topped up before he is tapped
				// again.
				GameObject box = LateLevelTests2.OnScreen("dynamiteBox") ?? LateLevelTests2.OnScreen("healthBox");
				if (box != null) TapInWorld(box.transform.position);
				else if (level.dynamiteLeft > 0 && i % 15 == 0)
				{
					// a balloon the cart left behind stands in front of him: the tap meets it first
					GameObject balloon = System.Linq.Enumerable.FirstOrDefault(Host.AllObjects(), b => b.activeInHierarchy && b.GetComponent<powerUp>() != null
						&& b.transform.position.z < cart.transform.position.z - 5f);
					// Only balloons more than 5 units behind the cart count.
					if (balloon != null) balloonTaps++;
					// One unit below the balloon's origin.
					TapInWorld(balloon != null ? balloon.transform.TransformPoint(0f, -1f, 0f) : man.transform.TransformPoint(0f, 2f, 0f));
				}
				Engine.Step();
			}
			Assert.True(balloonTaps > 0);
			// checkpoint counts the hits on him, so it ends equal to the hits needed.
			Assert.Equal(level.hitToKillAbominable, gm.checkpoint);
			for (int i = 0; i < 1500 && !cart.isDead && !cart.currentRoadBlockScript.isLevelChangeRoad; i++) Engine.Step();
			// The snow dust is still on up to the last road.
			Assert.True(cart.snowDust.gameObject.activeSelf);
			Assert.False(cart.tireMarksTrail[0].gameObject.activeSelf);
			for (int i = 0; i < 300 && !cart.isDead && gm.GetLevelCompleteTime(15) == 0; i++) Engine.Step();
			Assert.False(cart.isDead);
			// Control mode is back to 0 once the level is done.
			Assert.Equal(0, cart.inputManagerScript.controlMode);
			Assert.False(cart.snowDust.gameObject.activeSelf);
			Assert.True(cart.tireMarksTrail[0].gameObject.activeSelf);
			Assert.True(gm.GetLevelCompleteTime(15) > 0);
		}

		[Fact]
		public void DeathDropFallsDownTheShaftsAndTheClothCatchesTheCart()
		{
			Random.seed = 10; // a fall whose debris reaches the cloth ahead of the cart
			gameManager gm = PlayScene.Load(17, false, true);
			shoppingCart cart = Object.FindObjectOfType<shoppingCart>();
			camera cam = cart.commandCenterScript.cameraScript;
			Assert.Equal(2, cart.inputManagerScript.controlMode);
			Assert.Equal(cam.cameraFallingPos, cam.cameraCurrentPos);
			Assert.NotNull(cart.shoppingCartMesh.GetComponent<divDetector>());
			float top = cart.transform.position.y;
			// Runs until control mode leaves 2 (the fall) or the cart dies. The extra step lets
			// the catch finish.
			for (int i = 0; i < 1500 && cart.inputManagerScript.controlMode == 2 && !cart.isDead; i++) Engine.Step();
			Engine.Step();
			Assert.False(cart.isDead);
			// The cart has fallen more than 335 units.
			Assert.True(cart.transform.position.y < top - 335f);
			Assert.Equal(0, cart.inputManagerScript.controlMode);
			Assert.True(cart.wallDetectorScript.gameObject.activeSelf);
			Assert.Null(cart.shoppingCartMesh.GetComponent<divDetector>());
			Assert.Contains("jump", Engine.soundsPlayed);
			// caught at the cloth (not switched by debris reaching it first): on into level 18, level 17 done
			for (int i = 0; i < 30 && gm.GetLevelCompleteTime(17) == 0; i++) Engine.Step();
			Assert.False(cart.isDead);
			Assert.True(gm.GetLevelCompleteTime(17) > 0);
		}

		[Fact]
		public void DeathDropTiltingAwayFromTheClothFallsToDeath()
		{
			PlayScene.Load(17, false, true);
			shoppingCart cart = Object.FindObjectOfType<shoppingCart>();
			// Wait until the player may steer, or the tilt below would be ignored.
			for (int i = 0; i < 600 && !cart.inputManagerScript.canStartMoving; i++) Engine.Step();
			// A 0.8 sideways tilt held for one second, then let go.
			Input.acceleration = new Vector3(0.8f, 0f, 0f);
			Host.Wait(1f);
			Input.acceleration = Vector3.zero;
			// It leans at least 10 degrees and never past the fall's turn limit, with half a
			// degree of slack.
			Assert.InRange(cart.transform.eulerAngles.z, 10f, cart.inputManagerScript.divTurnLimit + 0.5f);
			for (int i = 0; i < 1500 && !cart.isDead; i++) Engine.Step();
			Assert.True(cart.isDead);
			Assert.Equal(2, cart.inputManagerScript.controlMode);
		}

		[Fact]
		public void WalledInRaisesTheCameraAndChangesTheTurnLimits()
		{
			PlayScene.Load(16, false, true);
			shoppingCart cart = Object.FindObjectOfType<shoppingCart>();
			camera cam = cart.commandCenterScript.cameraScript;
			Assert.True(cart.snowDust.gameObject.activeSelf);
			Assert.True(cart.trailSnow.gameObject.activeSelf);

			RideTo(cart, 25f);
			// Each stretch of road sets its own turn and wall-hit limits: 110/110, then 80/70,
			// then 50, then 80.
			Assert.Equal(110, cart.turnLimit);
			Assert.Equal(110, cart.hitWallLimit);
			RideTo(cart, 35f);
			Assert.Equal(80, cart.turnLimit);
			Assert.Equal(70, cart.hitWallLimit);
			RideTo(cart, 45f);
			Assert.Equal(50, cart.turnLimit);
			Transform target = cart.currentRoadBlockScript.transform.Find("chn_lookPathTarget");
			Vector3 away = (target.position - cart.transform.position).normalized;
			// The look target's forward is within about 8 degrees of pointing away from the cart
			// (cos 8.1 degrees is 0.99).
			Assert.True(Vector3.Dot(target.forward, away) > 0.99f);
			RideTo(cart, 52f);
			Assert.Equal(80, cart.turnLimit);
			Host.Wait(1f);
			Assert.Equal(cam.cameraVeryHighPos, cam.cameraTarget.localPosition);
		}

		// Level 18 until the baby holds the mother's balloon and the "hold on" instruction is read (continue tapped).
		static motherBalloon GrabTheBalloon(out shoppingCart cart, out gameManager gm)
		{
			gm = PlayScene.Load(18, false, true);
			cart = Object.FindObjectOfType<shoppingCart>();
			return Grab(cart);
		}

		// The cart rides on to the mother's balloon (on the road the level ends on) and the baby grabs it.
		static motherBalloon Grab(shoppingCart cart)
		{
			motherBalloon balloon = null;
			// The balloon is looked up again after every step. The loop stops once the cart has
			// reached its z.
			for (int i = 0; i < 1800 && (balloon == null || cart.transform.position.z < balloon.transform.position.z); i++, balloon = Object.FindObjectOfType<motherBalloon>()) Engine.Step();
			Host.Wait(5f);
			// The "hold on" instruction pauses the game.
			Assert.Equal(0f, Time.timeScale);
			Host.Tap(Object.FindObjectOfType<instuctions>().continueBtn.gameObject);
			// Continue brings time scale back to 1.
			Assert.Equal(1f, Time.timeScale);
			return balloon;
		}

		[Fact]
		public void HomecomingBabyHoldsOnUntilTheMotherIsReadyAndIsCaught()
		{
			motherBalloon balloon = GrabTheBalloon(out shoppingCart cart, out gameManager gm);
			Animation mother = balloon.motherEndingScript.animation;
			for (int i = 0; i < 60 && !mother.IsPlaying("readyToCatch"); i++)
			{
				// Taps at the screen centre every 0.1 seconds (up to 6 seconds) keep the baby
				// holding on.
				Host.Tap(new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
				Host.Wait(0.1f);
			}
			Assert.True(mother.IsPlaying("readyToCatch"));
			Assert.Contains("holdOn", Engine.soundsPlayed);
			// The level time at the moment she is ready.
			int time = gm.GetCurrentLevelTime();

			Host.Wait(4f);
			Assert.Contains("levelChange", Engine.soundsPlayed);
			Assert.False(cart.isDead);
			// The record is within four seconds of that time.
			Assert.InRange(gm.GetLevelCompleteTime(18), time, time + 4);
			// The record is saved to prefs under levelCompleteTime18.
			Assert.Equal(gm.GetLevelCompleteTime(18), PlayerPrefs.GetInt("levelCompleteTime18"));
			Host.Wait(7f);
			Assert.Equal("animation3", Application.loadedLevelName);
		}

		[Fact]
		public void HomecomingLettingGoBeforeTheMotherIsReadyKillsTheBaby()
		{
			motherBalloon balloon = GrabTheBalloon(out shoppingCart cart, out gameManager gm);
			int lives = gm.GetRemainingLifes();
			// With no taps the baby lets go.
			Host.Wait(2f);
			Assert.True(cart.isDead);
			Assert.False(balloon.motherEndingScript.animation.IsPlaying("readyToCatch"));
			Assert.Equal(lives - 1, gm.GetRemainingLifes());
			Assert.Equal(0, gm.GetLevelCompleteTime(18));
			Host.Wait(3f);
			Assert.True(cart.commandCenterScript.infoMenuScript.crashPanelScript.gameObject.activeSelf);
			Assert.Equal("play", Application.loadedLevelName);
			// the retry resumes on the road she waits on
			for (int i = 0; i < 900 && Engine.levelsLoaded.FindAll(l => l == "play").Count < 2; i++) Engine.Step();
			Assert.NotNull(Grab(Object.FindObjectOfType<shoppingCart>()));
		}

		[Fact]
		public void EndingCountsUpTheTotalTimeThenShowsTheRecordsThenTheMainMenu()
		{
			gameManager gm = null;
			Engine.Build(() => gm = Prefabs.GameManager(true));
			// Records 61 to 78: 18 × 60 + (1 + … + 18) = 1080 + 171 = 1251.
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
			// The digits run least significant first, so each is put in front.
			foreach (TextMesh digit in cc.overallTimeTxt) total = digit.text + total;
			Assert.Equal("1251", total);
			Assert.Contains("achievement", Engine.soundsPlayed);

			Host.Tap(cc.continueBtn);
			Host.Wait(6f);
			Assert.False(cc.successPanel.activeSelf);
			Assert.True(cc.timePanelScript.gameObject.activeSelf);
			// Level 18's record is 60 + 18 = 78.
			Assert.Equal("78", cc.timePanelScript.levelTime[18].text);
			Assert.Equal("1251", cc.timePanelScript.commulativeTime.text);

			Host.Tap(cc.continueBtn);
			Host.Wait(5f);
			Assert.Equal("mainMenu", Application.loadedLevelName);
			Assert.True(gm.mainMenuAnimationPlayed);
		}
	}
}
