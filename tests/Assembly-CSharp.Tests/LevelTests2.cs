// Levels 12 and 11: their own obstacles and set-pieces, run in a play scene of that level (a pro build: these
// levels lie behind the free version's trial): the cart rolls down the level's roads through the stand-in loop.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace RunawayBaby.Tests
{
	public class LevelTests2 : LevelTest
	{
		[Fact]
		public void Level12_TrainsRunBesideTheRoadWithPowerUps_FlatCarsRaiseTheJump_TunnelsTurnTheSkyBlack_MonkeysReact_AnEngineHoots_TheConvictsHandCarIsWreckedByTheLastTrain_TheDetourPushesDown()
		{
			Play(11, pro: true); // the play scene loaded before, as at a death on an earlier level: level 12's roads are reused
			commandCenter cc = Play(12, pro: true);
			shoppingCart sc = cc.shoppingCartScript;
			train car = null;
			// The car is caught inside the lambda, so the asserts below follow the same train car
			// that was first seen carrying a power-up.
			Assert.True(RunUntil(() => (car = All<train>().FirstOrDefault(t => t.gameObject.activeInHierarchy && t.myPowerUp != null)) != null, 10f));
			float z = car.transform.position.z;
			Host.Wait(1f);
			// Over 1 s the car must gain more than 8 m in z, so it runs ahead beside the cart
			// rather than standing still.
			Assert.True(car.transform.position.z > z + 8f);
			// This is an exact Vector3 comparison, so any lag of the power-up behind its target
			// fails it.
			Assert.Equal(car.powerUpTarget.position, car.myPowerUp.position);
			// Thirteen active cars means the whole train is out at once.
			Assert.True(RunUntil(() => All<train>().Count(t => t.gameObject.activeInHierarchy) == 13, 5f));
			Assert.True(RunUntil(() => Engine.soundsPlayed.Contains("train"), 15f));
			// the whole train passed and put away: the tunnel's checkpoint, under a black sky
			bool black = false, skyBack = false, flatCarJump = false, monkeyReacts = false;
			// The flags build up over polls 0.25 s apart, so each state only has to be seen at one
			// poll before checkpoint 2.
			Assert.True(RunUntil(() =>
			{
				bool isBlack = cc.skyboxScript.normalMat.mainTexture == cc.skyboxScript.black;
				// This runs before black is updated, so the sky counts as back only if black was
				// seen at an earlier poll. One black poll cannot set both flags.
				skyBack |= black && !isBlack;
				black |= isBlack;
				flatCarJump |= sc.inputManagerScript.jumpHeightOverrideAmount == 3500;
				monkeyReacts |= All<monkey>().Any(m => m.myAnimator.IsPlaying("reaction1Edit") || m.myAnimator.IsPlaying("reaction2Edit"));
				return cc.gameManagerScript.GetCheckpoint() == 2;
			}, 90f, 0.25f));
			// All four set-pieces must have shown before checkpoint 2 was reached.
			Assert.True(black && skyBack && flatCarJump && monkeyReacts);
			Assert.Contains(Engine.soundsPlayed, s => s.StartsWith("monkey"));
			// checkpoint 2: an engine comes the other way and hoots at the cart
			Assert.True(RunUntil(() => Engine.soundsPlayed.Contains("trainHorn"), 10f));
			// checkpoint 3: the convicts' hand car runs on the track ahead and they throw bombs
			handCar handCar = null;
			Assert.True(RunUntil(() => (handCar = All<handCar>().FirstOrDefault(h => h.gameObject.activeInHierarchy)) != null, 40f, 0.25f));
			Assert.Equal(3, cc.gameManagerScript.GetCheckpoint());
			Assert.Contains("squeakyWheels", Engine.soundsPlayed);
			Assert.True(RunUntil(() => All<bomb>().Any(b => b.gameObject.activeInHierarchy), 15f, 0.25f));
			Assert.Contains("bombFuse", Engine.soundsPlayed);
			// The hand car must be ahead of the cart in z, on the track the cart is following.
			Assert.True(handCar.transform.position.z > sc.transform.position.z);
			// checkpoint 4: a train comes the other way down the last tunnel, wrecks the hand car and passes the cart
			Assert.True(RunUntil(() => handCar.isDead, 60f, 0.25f));
			Assert.Equal(4, cc.gameManagerScript.GetCheckpoint());
			Assert.Contains("explosion0", Engine.soundsPlayed);
			Assert.Contains(All<Detonator>(), d => d.exploded);
			// The convicts' first body is no longer kinematic after the wreck, so physics now
			// moves it.
			Assert.False(handCar.convictsRigidbodies[0].isKinematic);
			// the last roads: the detour stretch pushes the cart down harder, then the level ends
			bool pushedDown = false;
			Assert.True(RunUntil(() =>
			{
				pushedDown |= sc.inputManagerScript.cartPushDownSpeed < sc.inputManagerScript.normalCartPushDownSpeed * 1.5f;
				// The loop ends on death or on level 12's completion time being recorded,
				// whichever comes first. The assert on isDead below tells which one it was.
				return sc.isDead || cc.gameManagerScript.GetLevelCompleteTime(12) > 0;
			}, 30f, 0.25f));
			Assert.True(pushedDown);
			Assert.False(sc.isDead);
		}

		[Fact]
		public void Level11_TheDropSlowsTheCartPushesItDownAndTiltsTheCamera_AStraightLandingFromTheDetourJumpKills()
		{
			commandCenter cc = Play(11, pro: true);
			shoppingCart sc = cc.shoppingCartScript;
			inputManager im = sc.inputManagerScript;
			camera cam = cc.cameraScript;
			Assert.True(RunUntil(() => im.isJumping && sc.currentRoadBlockScript.name == "road_00_mtn_drop", 15f));
			float y = sc.transform.position.y;
			Host.Wait(1f);
			Assert.True(im.isJumping);
			// The drop must have cut the forward speed by at least 2 below normal, 1 s into the
			// jump.
			Assert.True(im.cartForwardSpeed < im.normalCartForwardSpeed - 2f && im.cartPushDownSpeed < im.normalCartPushDownSpeed * 2f);
			// The camera target sits more than 1 back of its high position and tilts more than 10
			// degrees down past it.
			Assert.True(cam.cameraTarget.localPosition.z > cam.cameraHighPos.z + 1f && cam.cameraMain.localEulerAngles.x > cam.cameraMainRot_highPos + 10f);
			level_mtn mtn = All<level_mtn>().Single();
			// landed 15 m below: the speeds, the camera and its tilt come back, and the level's drop work ends
			Assert.True(RunUntil(() => !mtn.enabled, 3f));
			// The height is compared with the one taken 1 s into the jump, not at take-off.
			Assert.True(sc.transform.position.y < y - 14f);
			Assert.Equal(im.normalCartForwardSpeed, im.cartForwardSpeed);
			Assert.Equal(im.normalCartPushDownSpeed, im.cartPushDownSpeed);
			Assert.Equal(cam.cameraHighPos, cam.cameraTarget.localPosition);
			// Compared to one decimal, the tilt must be back within about 0.05 degrees.
			Assert.Equal(cam.cameraMainRot_highPos, cam.cameraMain.localEulerAngles.x, 1);
			// the detour: sent into the air before the left turn, the cart lands still facing ahead and crashes
			Assert.True(RunUntil(() => im.isJumping && mtn.enabled, 15f));
			Assert.Equal("road_00_mtn_detour", sc.currentRoadBlockScript.name);
			// With no steering, death must follow within 2 s of the detour jump.
			Assert.True(RunUntil(() => sc.isDead, 2f));
			// on landing, short of the turn's far wall
			Assert.True(sc.currentRoadBlockScript.transform.InverseTransformPoint(sc.transform.position).z < 72f);
		}


		[Fact]
		public void Level11_TurnedLeftInTheAirOverTheDetourTheCartLandsAndLives_OnRoundTheTurnToTheLevelsEnd()
		{
			UnityEngine.Random.seed = 6; // a run whose cars drive over the drop's edge too: the drop and the detour are the cart's alone
			commandCenter cc = Play(11, pro: true);
			shoppingCart sc = cc.shoppingCartScript;
			inputManager im = sc.inputManagerScript;
			level_mtn mtn = All<level_mtn>().Single();
			// Polling every 0.05 s starts the tilt early in the flight, before the landing.
			Assert.True(RunUntil(() => im.isJumping && mtn.enabled && mtn.myFunction == 1, 30f, 0.05f));
			// A negative x tilt steers left. It is held only until the landing and then released.
			Input.acceleration = new Vector3(-0.3f, 0f, 0f);
			Assert.True(RunUntil(() => mtn.hasLanded, 2f, 0.02f));
			Input.acceleration = Vector3.zero;
			// DeltaAngle maps the yaw into -180..180, so a left turn reads negative. For example,
			// a yaw of 300 gives -60.
			float heading = Mathf.DeltaAngle(0f, sc.transform.eulerAngles.y);
			Assert.False(sc.isDead);
			// The cart must have turned left by at least 10 degrees, but not swung round past
			// -135.
			Assert.True(heading < -10f && heading > -135f);
			// the camera's tilt eases back and the detour's work ends
			Assert.True(RunUntil(() => !mtn.enabled, 1f, 0.05f));
			Assert.False(sc.isDead);
			// the next road is laid on round the turn: on to the level's end
			Assert.True(RunUntil(() => sc.isDead || cc.gameManagerScript.GetLevelCompleteTime(11) > 0, 30f, 0.25f));
			Assert.False(sc.isDead);
		}

		[Fact]
		public void Level12_InEndlessModeEveryTunnelLeadsToAnotherTrain_NeverToTheHandCarOrTheLevelsEnd()
		{
			PlayScene.Load(12, true, true);
			commandCenter cc = GameObject.Find("_commandCenter").GetComponent<commandCenter>();
			shoppingCart sc = cc.shoppingCartScript;
			// the first train, then one after each tunnel
			List<int> tunnels = new List<int>();
			int trainRuns = 0;
			bool counted = false;
			Assert.True(RunUntil(() =>
			{
				road r = sc.currentRoadBlockScript;
				// Tunnels are told apart by road block number, because one tunnel spans many
				// polls.
				if (r.name.Contains("tunnel") && !tunnels.Contains(r.roadBlock)) tunnels.Add(r.roadBlock);
				int cars = All<train>().Count(t => t.gameObject.activeInHierarchy);
				// A train is counted once, when all 13 cars first show. The latch clears only when
				// no car is active, so a passing train is never counted twice.
				if (!counted && cars == 13) trainRuns++;
				counted = cars > 0 && (counted || cars == 13);
				// Asserting inside the loop fails at once if the run gets past checkpoint 2
				// towards the hand car.
				Assert.True(cc.gameManagerScript.GetCheckpoint() <= 2);
				return trainRuns == 3;
			}, 120f, 0.25f));
			// The first train plus one after each tunnel gives three trains with two tunnels
			// between them.
			Assert.Equal(2, tunnels.Count);
			Assert.Equal(12, cc.currentLevelScript.levelNum);
			Assert.DoesNotContain(All<handCar>(), h => h.gameObject.activeInHierarchy);
			Assert.False(sc.isDead);
		}
	}
}
