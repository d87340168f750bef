// Levels 12 down to 9: their own obstacles and set-pieces, run in a play scene of that level (a pro build: these
// levels lie behind the free version's trial): the cart rolls down the level's roads through the stand-in loop.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace RunawayBaby.Tests
{
	public class LevelTests2 : GameTest
	{
		static IEnumerable<T> All<T>() where T : Component
		{
			return Host.AllObjects().Select(go => go.GetComponent<T>()).Where(c => c != null);
		}

		static bool RunUntil(Func<bool> done, float seconds)
		{
			for (float t = 0; t < seconds; t += 0.1f)
			{
				if (done()) return true;
				Host.Wait(0.1f);
			}
			return done();
		}

		static commandCenter Play(int level)
		{
			PlayScene.Load(level, false, true);
			return GameObject.Find("_commandCenter").GetComponent<commandCenter>();
		}

		[Fact]
		public void Level12_TrainsRunBesideTheRoadWithPowerUps_FlatCarsRaiseTheJump_TunnelsTurnTheSkyBlack_MonkeysReact_TheOncomingEngineHoots()
		{
			commandCenter cc = Play(12);
			shoppingCart sc = cc.shoppingCartScript;
			train car = null;
			Assert.True(RunUntil(() => (car = All<train>().FirstOrDefault(t => t.gameObject.activeInHierarchy && t.myPowerUp != null)) != null, 10f));
			float z = car.transform.position.z;
			Host.Wait(1f);
			Assert.True(car.transform.position.z > z + 8f);
			Assert.Equal(car.powerUpTarget.position, car.myPowerUp.position);
			Assert.True(RunUntil(() => All<train>().Count(t => t.gameObject.activeInHierarchy) == 13, 5f));
			Assert.True(RunUntil(() => Engine.soundsPlayed.Contains("train"), 15f));
			// the whole train passed and put away: the tunnel's checkpoint, under a black sky
			bool black = false, skyBack = false, flatCarJump = false, monkeyReacts = false;
			Assert.True(RunUntil(() =>
			{
				bool isBlack = cc.skyboxScript.normalMat.mainTexture == cc.skyboxScript.black;
				skyBack |= black && !isBlack;
				black |= isBlack;
				flatCarJump |= sc.inputManagerScript.jumpHeightOverrideAmount == 3500;
				monkeyReacts |= All<monkey>().Any(m => m.myAnimator.IsPlaying("reaction1Edit") || m.myAnimator.IsPlaying("reaction2Edit"));
				return cc.gameManagerScript.GetCheckpoint() == 2;
			}, 90f));
			Assert.True(black && skyBack && flatCarJump && monkeyReacts);
			Assert.Contains(Engine.soundsPlayed, s => s.StartsWith("monkey"));
			// checkpoint 2: an engine comes the other way and hoots at the cart
			Assert.True(RunUntil(() => Engine.soundsPlayed.Contains("trainHorn"), 10f));
			Assert.False(sc.isDead);
		}

		[Fact]
		public void Level11_TheDropSlowsTheCartPushesItDownAndTiltsTheCamera_AStraightLandingFromTheDetourJumpKills()
		{
			commandCenter cc = Play(11);
			shoppingCart sc = cc.shoppingCartScript;
			inputManager im = sc.inputManagerScript;
			camera cam = cc.cameraScript;
			Assert.True(RunUntil(() => im.isJumping && sc.currentRoadBlockScript.name == "road_00_mtn_drop", 15f));
			float y = sc.transform.position.y;
			Host.Wait(1f);
			Assert.True(im.isJumping);
			Assert.True(im.cartForwardSpeed < im.normalCartForwardSpeed - 2f && im.cartPushDownSpeed < im.normalCartPushDownSpeed * 2f);
			Assert.True(cam.cameraTarget.localPosition.z > cam.cameraHighPos.z + 1f && cam.cameraMain.localEulerAngles.x > cam.cameraMainRot_highPos + 10f);
			level_mtn mtn = All<level_mtn>().Single();
			// landed 15 m below: the speeds, the camera and its tilt come back, and the level's drop work ends
			Assert.True(RunUntil(() => !mtn.enabled, 3f));
			Assert.True(sc.transform.position.y < y - 14f);
			Assert.Equal(im.normalCartForwardSpeed, im.cartForwardSpeed);
			Assert.Equal(im.normalCartPushDownSpeed, im.cartPushDownSpeed);
			Assert.Equal(cam.cameraHighPos, cam.cameraTarget.localPosition);
			Assert.Equal(cam.cameraMainRot_highPos, cam.cameraMain.localEulerAngles.x, 1);
			// the detour: sent into the air before the left turn, the cart lands still facing ahead and crashes
			Assert.True(RunUntil(() => im.isJumping && mtn.enabled, 15f));
			Assert.Equal("road_00_mtn_detour", sc.currentRoadBlockScript.name);
			Assert.True(RunUntil(() => sc.isDead, 2f));
			// on landing, short of the turn's far wall
			Assert.True(sc.currentRoadBlockScript.transform.InverseTransformPoint(sc.transform.position).z < 72f);
		}
	}
}
