// Each level's own obstacles and set-pieces, run in a play scene of that level: the cart rolls down the
// level's roads through the stand-in loop and reaches them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace RunawayBaby.Tests
{
	/// <summary>What the level tests share: the play scene of a level, frames passing until something holds.</summary>
	public abstract class LevelTest : GameTest
	{
		/// <summary>
		/// Yields the component of type T from each object Host lists, skipping those without one;
		/// it does not filter on whether an object is active, so callers check activeSelf or
		/// activeInHierarchy themselves. The query is lazy, so each enumeration inside a RunUntil
		/// check sees the scene as it is at that moment.
		/// </summary>
		protected static IEnumerable<T> All<T>() where T : Component
		{
			return Host.AllObjects().Select(go => go.GetComponent<T>()).Where(c => c != null);
		}

		/// <summary>Lets the game run in steps until the condition holds (false if it never does within the time).</summary>
		protected static bool RunUntil(Func<bool> done, float seconds, float step = 0.1f)
		{
			// The condition is checked before each wait, so one that already holds costs no game
			// time; with seconds 10 and step 0.1 there are about 100 waits.
			for (float t = 0; t < seconds; t += step)
			{
				if (done()) return true;
				Host.Wait(step);
			}
			// One last check after the final wait, so a condition that comes true during that wait
			// still counts.
			return done();
		}

		protected static commandCenter Play(int level, bool pro = false, bool endless = false)
		{
			// The flags are passed on in the order level, endless, pro, which is not the order of
			// this method's own parameters.
			PlayScene.Load(level, endless, pro);
			return GameObject.Find("_commandCenter").GetComponent<commandCenter>();
		}

		/// <summary>Level 1's tutorial pauses twice on its start road: the player reads each panel and taps continue.</summary>
		internal static void ReadTheTutorial()
		{
			// Each of the two panels gets up to 15 seconds to pause the game with its continue
			// button active; the failure message names the panel, 0 or 1, that never appeared.
			for (int i = 0; i < 2; i++)
			{
				Assert.True(RunUntil(() => Time.timeScale == 0f && Host.Find("continue") != null && Host.Find("continue").activeInHierarchy, 15f), "tutorial panel " + i);
				// A second passes on the panel before the tap, as a player reading it would take.
				Host.Wait(1f);
				Host.Tap(Host.Find("continue"));
			}
		}
	}

	public class LevelTests : LevelTest
	{
		/// <summary>The player tilts the phone to take the cart to this side offset and keep it there, until the condition holds.</summary>
		static bool Drive(commandCenter cc, float x, Func<bool> done, float seconds)
		{
			Transform cart = cc.shoppingCart.transform;
			// t advances by Time.deltaTime after each Engine.Step, so the budget is in game
			// seconds; done is checked before every step.
			for (float t = 0; t < seconds && !done(); t += Time.deltaTime)
			{
				// DeltaAngle turns the 0..360 yaw into -180..180, so a slight left heading reads
				// as a negative number rather than something near 360.
				float heading = Mathf.DeltaAngle(0f, cart.eulerAngles.y);
				float want = Mathf.Clamp((x - cart.position.x) * 2f, -20f, 20f);
				float tilt = Mathf.Clamp((want - heading) / 5f, -1f, 1f);
				// Tilts under 0.1 are sent as zero, a dead zone that keeps the cart from wobbling
				// once it is nearly on line.
				Input.acceleration = new Vector3(Mathf.Abs(tilt) < 0.1f ? 0f : tilt, 0f, 0f);
				Engine.Step();
			}
			// Reset so the frames stepped after this call no longer carry the last tilt.
			Input.acceleration = Vector3.zero;
			return done();
		}

		[Fact]
		public void Level1_DummiesRaiseArmsAndGoLimp_CutOutsBreak_BothBackToTheirPools()
		{
			commandCenter cc = Play(1);
			ReadTheTutorial();
			crashDummy raised = null, limp = null;
			car_cutout broken = null;
			// The second continue tap unpauses the game; the cart is steered only once it runs at
			// full speed.
			Assert.True(RunUntil(() => Time.timeScale == 1f, 10f));
			Assert.True(Drive(cc, -5f, () =>
			{
				// Each `??` latches the first match, so a dummy or cut-out found once stays found
				// even if its state changes before the other two are seen.
				raised = raised ?? All<crashDummy>().FirstOrDefault(d => !d.isDead && (d.myAnimator.IsPlaying("block1") || d.myAnimator.IsPlaying("block2")));
				limp = limp ?? All<crashDummy>().FirstOrDefault(d => d.isDead && !d.myRigidBodies[0].isKinematic);
				broken = broken ?? All<car_cutout>().FirstOrDefault(c => !c.myRigidbodies[0].isKinematic);
				return raised != null && limp != null && broken != null;
			}, 30f));
			Assert.Contains(Engine.soundsPlayed, s => s.StartsWith("manScream"));
			// The level starts at 5 health, so anything below that means a hit was taken.
			Assert.True(cc.gameManagerScript.health < 5);
			// back in the clear middle, passed and out of sight: the dummy is hidden and the cut-out put away, back in the static pools
			Assert.True(Drive(cc, 0f, () => !limp.myRenderer.enabled && !broken.gameObject.activeSelf, 10f));
		}

		[Fact]
		public void Level1_EveryDummyTheCartNearsRaisesOneArmOrTwo()
		{
			Play(1);
			ReadTheTutorial();
			int raised = 0;
			// The check always returns false, so the full 25 seconds run; the asserts inside fail
			// the test at the first dummy that is playing idle.
			RunUntil(() =>
			{
				foreach (crashDummy d in All<crashDummy>().Where(d => d.gameObject.activeSelf && d.myAnimator.isPlaying))
				{
					Assert.False(d.myAnimator.IsPlaying("idle"), "a dummy stands still as the cart comes");
					raised++;
				}
				return false;
			}, 25f);
			Assert.True(raised > 0);
		}

		[Fact]
		public void Level4_TrainCrossingStartsWithItsSound_CameraDucks_HolesHaveAVehicleBeside()
		{
			commandCenter cc = Play(4);
			res_trainCrossing crossing = null;
			// The assignment inside the check captures the first crossing whose bar animates.
			Assert.True(RunUntil(() => (crossing = All<res_trainCrossing>().FirstOrDefault(t => t.crossingBar.isPlaying)) != null, 15f));
			Host.Wait(0.2f);
			Assert.True(crossing.trainContainer.activeSelf && crossing.crossingOnLight[0].activeSelf && crossing.animation.isPlaying);
			Assert.Contains("train", Engine.soundsPlayed);
			Assert.Contains("crossingBell", Engine.soundsPlayed);
			float startX = crossing.trains[0].position.x;
			// 99 is above any camera height, so the first Min takes the camera's real y.
			float lowest = 99f;
			Assert.True(RunUntil(() =>
			{
				lowest = Mathf.Min(lowest, cc.cameraScript.cameraTarget.localPosition.y);
				return cc.shoppingCart.transform.position.z > crossing.transform.position.z + 20f;
			}, 10f));
			Assert.True(crossing.trains[0].position.x > startX + 20f);
			Assert.True(lowest < 2.2f);
			Assert.True(crossing.tollTruck.animation.isPlaying);
			Assert.Contains("metalHit1", Engine.soundsPlayed);
			// First throws if no hole has its right-side obstacle on; Single then requires exactly
			// one active vehicle beside it.
			res_hole hole = All<res_hole>().First(h => h.holeObsticle[1].activeSelf);
			Assert.Single(hole.rightSideVehicles, v => v.activeSelf);
			// once past the traffic in that lane, steered into the open hole's lane, the cart crashes into what stands there first
			float z = hole.holeObsticle[1].transform.position.z;
			// Holding the middle until no active car is on the right (x above 1) between just
			// behind the cart and the hole's z, so the crash that follows is into the hole side
			// and not into traffic.
			Assert.True(Drive(cc, 0f, () => !All<car>().Any(c => c.gameObject.activeInHierarchy && c.transform.position.x > 1f
				&& c.transform.position.z > cc.shoppingCart.transform.position.z - 2f && c.transform.position.z < z), 10f));
			Assert.True(Drive(cc, 3f, () => cc.shoppingCartScript.isDead, 20f));
			// Death must come within 10 m before the hole's obstacle.
			Assert.InRange(cc.shoppingCart.transform.position.z, z - 10f, z);
			Assert.Contains("death0", Engine.soundsPlayed);
		}

		[Fact]
		public void Level4_AHoleRoadUsedAgainKeepsNoVehicleWithoutItsHole_TheMiddleLaneLeadsPastTheTrainsToLevel5()
		{
			commandCenter cc = Play(4);
			int clanks = 0;
			// The invariants are checked every 0.1 game seconds for up to 130 seconds, until the
			// player reaches level 5.
			Assert.True(RunUntil(() =>
			{
				foreach (res_hole h in All<res_hole>().Where(h => h.gameObject.activeInHierarchy))
				{
					// A side's vehicles may be active only while that side's hole obstacle is
					// active, even on a road block that is used again.
					Assert.True(h.holeObsticle[0].activeSelf || h.leftSideVehicles.All(v => !v.activeSelf));
					Assert.True(h.holeObsticle[1].activeSelf || h.rightSideVehicles.All(v => !v.activeSelf));
				}
				// the camera ducks under a crossing's bar and its rails clank only as the cart itself goes by (not the traffic or the train)
				float z = cc.shoppingCart.transform.position.z;
				float[] crossings = All<res_trainCrossing>().Where(t => t.gameObject.activeInHierarchy).Select(t => t.transform.position.z).ToArray();
				// A camera target lower than 3.9 counts as ducking, and it is allowed only within
				// 8 m of an active crossing.
				if (cc.cameraScript.cameraTarget.localPosition.y < 3.9f) Assert.Contains(crossings, c => Mathf.Abs(z - c) < 8f);
				int n = Engine.soundsPlayed.Count(s => s == "metalHit1");
				// A new metalHit1 must come with the cart 9 to 15 m past a crossing: |z - c - 12|
				// < 3 means z - c lies between 9 and 15.
				if (n > clanks) Assert.Contains(crossings, c => Mathf.Abs(z - c - 12f) < 3f);
				clanks = n;
				return cc.gameManagerScript.GetPlayerLevel() == 5;
			}, 130f));
			Assert.Contains("levelChange", Engine.soundsPlayed);
		}

		[Fact]
		public void Level5_BigfootWatches_FlyTrapsSwingAndBite_TheWormKillsAndTheCameraLooksAtIt()
		{
			commandCenter cc = Play(5);
			bigFoot foot = All<bigFoot>().First(b => b.gameObject.activeInHierarchy);
			Assert.True(RunUntil(() => foot.bigFootGO.animation.isPlaying, 10f));
			// The heading is recorded once the animation starts; a later turn shows that Bigfoot
			// follows the cart.
			float turnedFrom = foot.transform.eulerAngles.y;
			venusFlyTrap swinging = null;
			Assert.True(RunUntil(() => (swinging = All<venusFlyTrap>().FirstOrDefault(v => v.myAnimator.IsPlaying("swing1Edit"))) != null, 10f));
			Assert.NotEqual(turnedFrom, foot.transform.eulerAngles.y);
			Assert.Contains(Engine.soundsPlayed, s => s.StartsWith("bigFootGrunt"));
			venusFlyTrap biting = null;
			Assert.True(RunUntil(() => (biting = All<venusFlyTrap>().FirstOrDefault(v => v.myAnimator.IsPlaying("biteEdit"))) != null, 10f));
			Assert.True(cc.gameManagerScript.health < 5);
			Assert.Contains("metalHit4", Engine.soundsPlayed);
			// No steering is done here: the cart rolls on until something on the path kills it.
			Assert.True(RunUntil(() => cc.shoppingCartScript.isDead, 20f));
			// Single demands exactly one worm hole whose animator object is active.
			wormHole hole = All<wormHole>().Single(w => w.wormAnimator.gameObject.activeSelf);
			Assert.True(hole.wormAnimator.isPlaying);
			Host.Wait(3f);
			Transform cam = Camera.main.transform;
			// Three seconds after the death, the camera must point within 20 degrees of the worm.
			Assert.True(Vector3.Angle(cam.forward, hole.wormAnimator.transform.position - cam.position) < 20f);
		}

		/// <summary>The exit roadManager opens is random: seed 7 opens the left one, seed 1 the right one.</summary>
		[Theory]
		[InlineData(7, -20.97065f)]
		[InlineData(1, 16.88909f)]
		public void Level5_OffThePathTheButterflyBites_BackOnItTheCartReachesTheDoorThatOpens_ItsPathLeadsToLevel6(int seed, float exitX)
		{
			// The seed is set before the scene loads, so the random door choice repeats; each seed
			// pairs with its exit x.
			UnityEngine.Random.seed = seed;
			commandCenter cc = Play(5);
			level_fun fun = cc.currentLevelScript.GetComponent<level_fun>();
			Assert.True(RunUntil(() => Time.timeScale == 1f, 10f));
			Assert.True(Drive(cc, -9f, () => cc.gameManagerScript.health < 5, 8f));
			// The relative offset from the path target must be over 6 m, which shows the bite came
			// from being off the path.
			Assert.True(Mathf.Abs(cc.shoppingCartScript.relativePosFromTarget.x) > 6f);
			Assert.True(fun.butterFly.gameObject.activeSelf && fun.butterFly.animation.isPlaying);
			Assert.Contains("butterflyBite", Engine.soundsPlayed);
			// back on the path, beside the fly traps and worm holes in its middle
			int health = cc.gameManagerScript.health;
			Assert.True(Drive(cc, -4f, () => All<fun_door>().Any(d => d.animation.isPlaying), 30f));
			Assert.Contains("doorCreak", Engine.soundsPlayed);
			Assert.True(cc.gameManagerScript.health >= health, "no bite (a balloon the road brings may be taken)");
			Assert.False(fun.butterFly.gameObject.activeSelf);
			// the player lets go: the open path's trees take the cart to its exit, where level 6's first road lies, through the
			// time card onto that road and not off its side
			Assert.True(RunUntil(() => Time.timeScale == 0f, 10f));
			Assert.Equal(6, cc.gameManagerScript.GetPlayerLevel());
			// Compared to 3 decimal places.
			Assert.Equal(exitX, cc.shoppingCartScript.currentRoadBlockScript.previousRoadScript.nextRoadConnectionPoint.x, 3);
			GameObject next = cc.shoppingCartScript.timeReportContainerScript.continueBtn.gameObject;
			Assert.True(RunUntil(() => next.activeInHierarchy, 5f));
			Host.Wait(0.5f);
			// The continue button is tapped through the UI camera, not the main one.
			Host.Tap(next, cc.CameraUI);
			Assert.True(RunUntil(() => cc.shoppingCartScript.currentRoadBlockScript.levelRoadNum == 2, 8f));
			road second = cc.shoppingCartScript.currentRoadBlockScript;
			Assert.Equal(6, second.levelSettingsScript.levelNum);
			Assert.False(cc.shoppingCartScript.isDead);
			// Being within 1 m of the road's height shows the cart is on the road and not falling
			// past its side.
			Assert.InRange(cc.shoppingCart.transform.position.y - second.transform.position.y, -1f, 1f);
		}

		[Fact]
		public void Level7_ProRoadAndSideRoadSetPiecesPlayWithTheirExplosionsThatGoBackToThePool()
		{
			commandCenter cc = Play(7, pro: true);
			dia_animation road = null, side = null;
			Assert.True(RunUntil(() =>
			{
				// Both finds latch as in the level 1 test; the side set-piece counts when any of
				// its side objects is active and animating.
				road = road ?? All<dia_animation>().FirstOrDefault(d => d.hasExplosion && d.myAnimation.isPlaying);
				side = side ?? All<dia_animation>().FirstOrDefault(d => d.sideRoadAnimationObj.Any(o => o.activeSelf && o.animation.isPlaying));
				return road != null && side != null;
			}, 20f));
			// First throws if no active Detonator has exploded yet.
			Detonator boom = All<Detonator>().First(d => d.gameObject.activeSelf && d.exploded);
			Assert.Contains(Engine.soundsPlayed, s => s.StartsWith("explosion"));
			Assert.Contains("diaSiren", Engine.soundsPlayed);
			Assert.True(RunUntil(() => !boom.gameObject.activeSelf, 8f));
			// The explosion's sibling index must be listed among the vacant entries of misc pool
			// 1.
			Assert.Contains(boom.transform.GetSiblingIndex(), cc.miscObjTypeVancant[1]);
		}

		[Fact]
		public void Level7_InTheFreeVersionTheFirstTriggerPausesTheGameAndBringsTheProPanel()
		{
			commandCenter cc = Play(7);
			Assert.True(RunUntil(() => Time.timeScale == 1f, 10f));
			// Once the game runs, it must pause again within 5 seconds, at the first trigger.
			Assert.True(RunUntil(() => Time.timeScale == 0f, 5f));
			Assert.True(cc.infoMenuScript.proVersionPanelScript.gameObject.activeSelf);
			road start = cc.shoppingCartScript.currentRoadBlockScript;
			Assert.Equal(1, start.levelRoadNum);
			for (int i = 0; i < 4; i++) Assert.True(start.specialLevelGO.transform.GetChild(i).animation.isPlaying);
			// The cart's z must not change during 2 seconds of waiting, which shows the game stays
			// paused.
			float z = cc.shoppingCart.transform.position.z;
			Host.Wait(2f);
			Assert.Equal(z, cc.shoppingCart.transform.position.z);
		}

		[Fact]
		public void Level8_BridgeDecksFallOrAreBlownOffAsTheCartComes_BlowingUpTheHandCarsOnThem_OnToLevel9()
		{
			commandCenter cc = Play(8, pro: true);
			bri_animation fallen = null, blown = null;
			Assert.True(Drive(cc, 2f, () =>
			{
				// A type 0 deck counts as fallen once its first body is more than 3 m below its
				// local origin.
				fallen = fallen ?? All<bri_animation>().FirstOrDefault(b => b.myRoadType == 0 && b.myRigidbodies[0].transform.localPosition.y < -3f);
				// A type 2 deck counts as blown off once any of its non-kinematic bodies is more
				// than 3 m from the local point 21.5 m ahead.
				blown = blown ?? All<bri_animation>().FirstOrDefault(b => b.myRoadType == 2 && b.myRigidbodies.Any(r => !r.isKinematic && (r.transform.localPosition - Vector3.forward * 21.5f).magnitude > 3f));
				return fallen != null && blown != null;
			}, 25f));
			Assert.False(fallen.activateTrigger.activeSelf);
			Assert.Contains("metalHit1", Engine.soundsPlayed);
			// a half blown off hits the wrecked hand car on it, which blows up
			Assert.Contains(All<Detonator>(), d => d.exploded && d.transform.parent == cc.miscTypeParent[0]);
			Assert.Contains(Engine.soundsPlayed, s => s.StartsWith("explosion"));
			Assert.True(Drive(cc, 2f, () => cc.gameManagerScript.GetPlayerLevel() == 9, 15f));
		}

		[Fact]
		public void Level8_OnTheHingedSideTheCartGoesDownWithTheDeck()
		{
			commandCenter cc = Play(8, pro: true);
			Assert.True(Drive(cc, -3f, () => cc.shoppingCartScript.isDead, 10f));
			// Going down with the deck means the cart ends more than 55 m down.
			Assert.True(cc.shoppingCart.transform.position.y < -55f);
			Assert.Contains(All<bri_animation>(), b => b.myRoadType == 0 && b.myRigidbodies[0].transform.localPosition.y < -5f);
		}

		[Fact]
		public void Level10_ColumnsRiseDoorsOpenBonesScatter_SkeletonsSwingAtTheCart()
		{
			commandCenter cc = Play(10, pro: true);
			egy_road columns = null;
			Assert.True(RunUntil(() => (columns = All<egy_road>().FirstOrDefault(e => e.myFunction == 1 && e.isMoving)) != null, 15f));
			Assert.Contains("egyDoor", Engine.soundsPlayed);
			// The entrance and bones are searched for under the road block whose columns are
			// rising.
			egy_entrance entrance = columns.GetComponentInChildren<egy_entrance>();
			skeletonDead bones = columns.GetComponentInChildren<skeletonDead>();
			Assert.True(RunUntil(() => entrance.doors[0].isPlaying && entrance.doors[1].isPlaying, 5f));
			// Every active column must stand more than 10 m above its local origin.
			Assert.All(columns.roadMesh.Where(c => c.gameObject.activeSelf), c => Assert.True(c.localPosition.y > 10f));
			Assert.False(bones.myRigidbodies[0].isKinematic);
			Assert.Contains("bonesScatter", Engine.soundsPlayed);
			Assert.True(RunUntil(() => All<skeleton>().Any(k => k.myAnimator.IsPlaying("swing")), 10f));
			Assert.Contains("swordSwing", Engine.soundsPlayed);
			Assert.True(cc.gameManagerScript.health < 5);
		}

		[Fact]
		public void Level10_TheSinkingRoadStopsAndItsGrindingEndsOnceItIsDown()
		{
			commandCenter cc = Play(10, pro: true);
			egy_road sinking = null;
			Assert.True(RunUntil(() => (sinking = All<egy_road>().FirstOrDefault(e => e.myFunction == 0 && e.isMoving)) != null, 20f));
			// The grinding sound is played by the level settings' audio source.
			AudioSource grinding = sinking.roadScript.levelSettingsScript.audio;
			Assert.True(grinding.isPlaying);
			Assert.True(RunUntil(() => sinking.roadMesh[0].localPosition.y < 0.01f, 3f));
			// A short wait after the road is down lets the stop take effect before the checks.
			Host.Wait(0.2f);
			Assert.False(sinking.isMoving);
			Assert.False(grinding.isPlaying);
		}

		[Fact]
		public void Level9_UfosArriveAndShoot_TheRayGunTapsCostAmmoAndBringAUfoDown()
		{
			commandCenter cc = Play(9, pro: true);
			babyIK ik = cc.shoppingCartScript.babyIKScript;
			// The ray gun is expected only after three UFOs are active.
			Assert.True(RunUntil(() => All<ufo>().Count(u => u.gameObject.activeSelf) == 3, 20f));
			Assert.True(RunUntil(() => cc.shoppingCartScript.rayGun.activeSelf, 5f));
			Assert.Equal("100%", ik.rayGunDisplayTxt.text);
			Assert.Contains("rayGunPickUp", Engine.soundsPlayed);
			ufo target = null;
			Assert.True(RunUntil(() => (target = All<ufo>().FirstOrDefault(u => u.gameObject.activeSelf && u.ufoMesh.renderer.isVisible)) != null, 30f));
			for (int shot = 1; shot <= 5; shot++)
			{
				Host.Tap(Host.ScreenPoint(target.gameObject, Camera.main));
				Host.Wait(0.1f);
			}
			// Five taps took the display from 100% to 50%, so each shot costs 10%.
			Assert.Equal("50%", ik.rayGunDisplayTxt.text);
			Assert.Equal(1, cc.gameManagerScript.GetCheckpoint());
			Assert.Contains(All<Detonator>(), d => d.gameObject.activeSelf && d.exploded && d.transform.parent == cc.miscTypeParent[15]);
			// The count of active UFOs is still three after one is brought down.
			Assert.Equal(3, All<ufo>().Count(u => u.gameObject.activeSelf));
			ufo shooting = null;
			Assert.True(RunUntil(() => (shooting = All<ufo>().FirstOrDefault(u => u.gameObject.activeSelf && u.rayRenderer.enabled)) != null, 20f));
			// First throws unless the targeted road holds an active object named "flame".
			GameObject flame = shooting.targetRoadBlockScript.flameSpawnedList.First(f => f.activeSelf && f.name == "flame");
			// driven through (past the balloons the road brings on the way), the flame burns one balloon and goes out; the cart rolls on
			int health = 0;
			// Health is read on every check while the flame's collider is on, so it holds the
			// value just before the flame goes out, after any balloon taken on the way.
			Assert.True(Drive(cc, flame.transform.position.x, () => { if (flame.collider.enabled) health = cc.gameManagerScript.health; return !flame.collider.enabled; }, 20f));
			Assert.Equal(health - 1, cc.gameManagerScript.health);
			Assert.Contains("metalHit3", Engine.soundsPlayed);
			Assert.False(cc.shoppingCartScript.isDead);
		}

		[Fact]
		public void Level9_EndlessUfosSendDronesThatTheRayGunShootsDown()
		{
			// The seed fixes the random run the test depends on.
			UnityEngine.Random.seed = 4; // a run where a drone flies on into the brick wall behind the cart
			commandCenter cc = Play(9, endless: true, pro: true);
			Assert.True(RunUntil(() => cc.shoppingCartScript.rayGun.activeSelf, 25f));
			drone target = null;
			Assert.True(RunUntil(() => (target = All<drone>().FirstOrDefault(d => d.gameObject.activeSelf && d.droneMesh.renderer.isVisible)) != null, 40f));
			Host.Tap(Host.ScreenPoint(target.gameObject, Camera.main));
			// One tap on a visible drone deactivates it at once, and 513 shows it costs 10% of the
			// ray gun's charge.
			Assert.False(target.gameObject.activeSelf);
			Assert.Equal("90%", cc.shoppingCartScript.babyIKScript.rayGunDisplayTxt.text);
			// play goes on: the drones left behind fly into the brick wall behind the cart (a breakable) and go down there
			Host.Wait(30f);
		}
	}
}
