// Each level's own obstacles and set-pieces, run in a play scene of that level: the cart rolls down the
// level's roads through the stand-in loop and reaches them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace RunawayBaby.Tests
{
	public class LevelTests : GameTest
	{
		static IEnumerable<T> All<T>() where T : Component
		{
			return Host.AllObjects().Select(go => go.GetComponent<T>()).Where(c => c != null);
		}

		/// <summary>Lets the game run in steps until the condition holds (false if it never does within the time).</summary>
		static bool RunUntil(Func<bool> done, float seconds)
		{
			for (float t = 0; t < seconds; t += 0.1f)
			{
				if (done()) return true;
				Host.Wait(0.1f);
			}
			return done();
		}

		static commandCenter Play(int level, bool pro = false)
		{
			PlayScene.Load(level, false, pro);
			return GameObject.Find("_commandCenter").GetComponent<commandCenter>();
		}

		[Fact]
		public void Level1_DummiesRaiseArmsAndGoLimp_CutOutsBreak_BothBackToTheirPools()
		{
			commandCenter cc = Play(1);
			crashDummy raised = null, limp = null;
			car_cutout broken = null;
			Assert.True(RunUntil(() =>
			{
				raised = raised ?? All<crashDummy>().FirstOrDefault(d => !d.isDead && (d.myAnimator.IsPlaying("block1") || d.myAnimator.IsPlaying("block2")));
				limp = limp ?? All<crashDummy>().FirstOrDefault(d => d.isDead && !d.myRigidBodies[0].isKinematic);
				broken = broken ?? All<car_cutout>().FirstOrDefault(c => !c.myRigidbodies[0].isKinematic);
				return raised != null && limp != null && broken != null;
			}, 20f));
			Assert.Contains("manScream0", Engine.soundsPlayed);
			Assert.True(cc.gameManagerScript.health < 5);
			// passed and out of sight: the dummy is hidden and the cut-out put away, back in the static pools
			Assert.True(RunUntil(() => !limp.myRenderer.enabled && !broken.gameObject.activeSelf, 5f));
		}

		[Fact]
		public void Level4_TrainCrossingStartsWithItsSound_CameraDucks_HolesHaveAVehicleBeside()
		{
			commandCenter cc = Play(4);
			res_trainCrossing crossing = null;
			Assert.True(RunUntil(() => (crossing = All<res_trainCrossing>().FirstOrDefault(t => t.crossingBar.isPlaying)) != null, 15f));
			Host.Wait(0.2f);
			Assert.True(crossing.trainContainer.activeSelf && crossing.crossingOnLight[0].activeSelf && crossing.animation.isPlaying);
			Assert.Contains("train", Engine.soundsPlayed);
			Assert.Contains("crossingBell", Engine.soundsPlayed);
			float startX = crossing.trains[0].position.x;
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
			res_hole hole = All<res_hole>().First(h => h.holeObsticle[1].activeSelf);
			Assert.Single(hole.rightSideVehicles, v => v.activeSelf);
		}

		[Fact]
		public void Level4_AHoleRoadUsedAgainKeepsNoVehicleWithoutItsHole()
		{
			commandCenter cc = Play(4);
			int holeRoads = 0;
			Assert.True(RunUntil(() =>
			{
				foreach (res_hole h in All<res_hole>().Where(h => h.gameObject.activeInHierarchy))
				{
					Assert.True(h.holeObsticle[0].activeSelf || h.leftSideVehicles.All(v => !v.activeSelf));
					Assert.True(h.holeObsticle[1].activeSelf || h.rightSideVehicles.All(v => !v.activeSelf));
				}
				holeRoads = Math.Max(holeRoads, (int)cc.shoppingCart.transform.position.z / 120);
				return holeRoads >= 13;
			}, 90f));
		}
	}
}
