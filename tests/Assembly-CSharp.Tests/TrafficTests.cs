// Traffic and people on the road: cars and people from the pools, and what a hit costs.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace RunawayBaby.Tests
{
	public class TrafficTests : PlayTest
	{
		static List<car> ActiveCars() { return Host.AllObjects().Where(o => o.activeInHierarchy && o.GetComponent<car>() != null).Select(o => o.GetComponent<car>()).ToList(); }

		[Fact]
		public void CarsComeFromThePoolIntoTheirLanesHonkAtTheCartAndGoBackWhenPassed()
		{
			PlayJobs.Traffic(2);
			Play(2);
			Assert.Empty(ActiveCars());
			Assert.True(RunUntil(() => ActiveCars().Count(c => c.myRenderers[0].enabled) >= 2, 10), "cars come in sight");
			var cars = ActiveCars().ToDictionary(c => c, c => c.transform.position);
			Host.Wait(1);
			foreach (var kv in cars)
			{
				Vector3 now = kv.Key.transform.position;
				bool forward = kv.Value.x > 0;
				Assert.Equal(forward ? 3f : -3f, now.x, 1);
				Assert.True(forward ? now.z > kv.Value.z + 3 : now.z < kv.Value.z - 3, "it drives its lane");
			}
			Assert.True(RunUntil(() => Played("horn") > 0, 15), "an oncoming car honks");
			Assert.True(RunUntil(() => cc.movingObjTypeVancant[0].Count > 0 && cars.Keys.Any(c => !c.gameObject.activeSelf), 20), "a passed car goes back to the pool");
			Assert.False(cart.isDead);
		}
	
		[Fact]
		public void HittingAnOncomingCarHeadOnWrecksItAndKillsTheBaby()
		{
			PlayJobs.Traffic(2, null, 0f, 0f);
			Play(2);
			Assert.True(RunUntil(() => cart.isDead, 20), "the cart hits a car");
			car wreck = ActiveCars().Single(c => c.isDead && c.gameObject.layer == 19);
			Assert.False(wreck.rigidbody.isKinematic);
			Assert.True(Played("death0") >= 1);
			Assert.True(Host.Find("deadCarShadow").activeSelf);
			Assert.Equal(2, gm.GetRemainingLifes());
			Assert.True(RunUntil(() => Shown("info_crashPanel"), 6), "the crash panel");
		}
	
		[Fact]
		public void CarsStopAtAFenceAndTheCarsBehindStopBehindThem()
		{
			PlayJobs.Traffic(2, road => PlayJobs.Fence(road, 3, 55), 3f, 3f);
			Play(2);
			var last = new Dictionary<car, Vector3>();
			var restedAt = new List<Vector3>();
			RunUntil(() =>
			{
				foreach (car c in ActiveCars())
				{
					Vector3 p = c.transform.position;
					if (c.brakelights[0].activeSelf && last.TryGetValue(c, out Vector3 was) && was == p && !restedAt.Contains(p)) restedAt.Add(p);
					last[c] = p;
				}
				return restedAt.Count >= 2;
			}, 15);
			Assert.True(restedAt.Count >= 2, "cars stand with their brake lights on");
			foreach (Vector3 p in restedAt)
			{
				Assert.Equal(3f, p.x, 1);
				Assert.InRange(p.z % 60, 0f, 55f);
			}
		}
	
		static List<people> ActivePeople() { return Host.AllObjects().Where(o => o.activeInHierarchy && o.GetComponent<people>() != null).Select(o => o.GetComponent<people>()).ToList(); }

		[Fact]
		public void PeopleWalkBesideTheRoadStartAsTheCartNearsAndGoBackToThePool()
		{
			PlayJobs.People(4, -2.5f, 2.5f);
			Play(4);
			Assert.True(RunUntil(() => ActivePeople().Any(p => p.myAnimator.isPlaying), 15), "someone starts walking as the cart nears");
			people walker = ActivePeople().First(p => p.myAnimator.isPlaying);
			Vector3 from = walker.transform.position;
			Host.Wait(0.5f);
			Assert.NotEqual(from, walker.transform.position);
			Assert.Equal(2.5f, Mathf.Abs(walker.transform.position.x), 1);
			Assert.True(RunUntil(() => !walker.myRenderer.enabled, 10), "passed, back to the pool");
			Assert.NotEmpty(cc.peopleTypeVancant[0]);
			Assert.False(walker.isDead);
			Assert.Equal(5, gm.GetHealth());
		}

		[Fact]
		public void HittingAPersonRagdollsThemAndCostsABalloon()
		{
			PlayJobs.People(4, 0f, 0f);
			Play(4);
			Assert.True(RunUntil(() => ActivePeople().Any(p => p.isDead), 20), "the cart hits someone");
			people hit = ActivePeople().First(p => p.isDead);
			Assert.False(hit.myRigidbodies[0].isKinematic);
			Assert.True(Engine.soundsPlayed.Any(c => c.StartsWith("manScream")));
			Assert.Equal(4, gm.GetHealth());
			Assert.True(IconShown("iconIndemination"));
			Assert.False(cart.isDead);
		}
	
		[Fact]
		public void CarsWaitingAtTheSideCrossTheRoadAsTheCartComesAndGoBackToThePoolWhenItHasPassed()
		{
			PlayJobs.Crossings(6);
			Play(6);
			Func<List<obsticleCrossing>> crossing = () => Host.AllObjects().Where(o => o.activeInHierarchy && o.GetComponent<obsticleCrossing>() != null).Select(o => o.GetComponent<obsticleCrossing>()).ToList();
			Assert.True(RunUntil(() => crossing().Count == 2, 10), "two cars wait at the side");
			var cars = crossing().ToDictionary(c => c, c => c.transform.position);
			foreach (var kv in cars) Assert.Equal(19f, Mathf.Abs(kv.Value.x), 1);
			Assert.True(RunUntil(() => cars.Keys.Any(c => Mathf.Abs(c.transform.position.x) < 18), 10), "a car drives across");
			foreach (var kv in cars) Assert.Equal(kv.Value.z, kv.Key.transform.position.z, 1);
			Assert.True(RunUntil(() => cars.Keys.All(c => !c.gameObject.activeSelf), 10), "back to the pool");
			Assert.Equal(2, cc.crossingTypeVancant[0].Count);
		}
	
		[Fact]
		public void ACarComingOutOfTheRoundaboutLoopStraightOnDoesNotBrake()
		{
			PlayJobs.Traffic(2, PlayJobs.Roundabout);
			Play(2);
			var before = new Dictionary<car, int>();
			var brakedOnReentry = new List<bool>();
			RunUntil(() =>
			{
				foreach (car c in ActiveCars())
				{
					if (before.TryGetValue(c, out int was) && was < -1 && c.targetPoint == 3 && c.directionIsForward && c.myRenderers[0].enabled)
						brakedOnReentry.Add(c.brakelights[0].activeSelf);
					before[c] = c.targetPoint;
				}
				return brakedOnReentry.Count > 0;
			}, 60);
			Assert.NotEmpty(brakedOnReentry);
			Assert.DoesNotContain(true, brakedOnReentry);
		}
	
		[Fact]
		public void APhotographerFlashesAtTheCartAsItNearsAndAHitRagdollsHimForABalloon()
		{
			PlayJobs.OnRoads(2, null, road => PlayJobs.Photographer(road, 0, 40));
			Play(2);
			Assert.True(Reach(65));
			Assert.Equal(0, Played("cameraFlash"));
			Assert.True(RunUntil(() => Played("cameraFlash") > 0, 2), "a flash as the cart nears");
			Assert.True(Reach(102));
			press man = Host.AllObjects().Select(o => o.GetComponent<press>()).First(p => p != null && p.isDead);
			Assert.False(man.myRigidbodies[0].isKinematic);
			Assert.False(man.myCollider.activeSelf);
			Assert.True(Engine.soundsPlayed.Any(c => c.StartsWith("manScream")));
			Assert.Equal(4, gm.GetHealth());
		}
	
		[Fact]
		public void ALaneTriggerMovesTheCarsPassingItOver()
		{
			PlayJobs.Traffic(2, road => PlayJobs.LaneShift(road, 30, -1, 1));
			Play(2);
			Assert.True(RunUntil(() => ActiveCars().Any(c => Mathf.Abs(c.transform.position.x) > 3.9f), 20), "a car moves over");
			foreach (car c in ActiveCars().Where(c => Mathf.Abs(c.transform.position.x) > 3.1f))
				Assert.Equal(4f, Mathf.Abs(c.carOffset));
		}
	
		[Fact]
		public void BeachPeopleLookAtTheCartAsItPassesAHitRagdollsOneAndTheyGoBackToThePool()
		{
			PlayJobs.Beach(new Vector2(-4, 8), new Vector2(4, 14), new Vector2(-4, 20), new Vector2(0, 30), new Vector2(4, 38), new Vector2(-4, 44), new Vector2(4, 50));
			Play(3);
			Func<List<beachPeople>> beach = () => Host.AllObjects().Where(o => o.activeInHierarchy && o.GetComponent<beachPeople>() != null).Select(o => o.GetComponent<beachPeople>()).ToList();
			Assert.True(RunUntil(() => beach().Count >= 7, 10), "the beach fills");
			var heads = beach().ToDictionary(b => b, b => b.myHead.rotation);
			Assert.True(RunUntil(() => heads.Any(kv => kv.Key.myHead.rotation != kv.Value), 10), "a head turns to the cart");
			Assert.True(RunUntil(() => beach().Any(b => b.isDead), 5), "the cart hits the one in its way");
			beachPeople hit = beach().Single(b => b.isDead);
			Assert.True(hit.myRagdoll.activeSelf);
			Assert.False(hit.myRigidbodies[0].isKinematic);
			Assert.Equal(4, gm.GetHealth());
			RunUntil(() => !hit.gameObject.activeSelf, 10); Console.WriteLine($"hit={hit.transform.position} cart={cart.transform.position} dead={cart.isDead} skin={hit.myRendererSkin.isVisible} mesh={hit.myRendererMesh.isVisible} road={cart.currentRoadBlockScript.roadBlock} hr={hit.roadScript.roadBlock}");
			Assert.True(RunUntil(() => !hit.gameObject.activeSelf, 10), "back to the pool");
			Assert.NotEmpty(cc.peopleTypeVancant[0]);
		}
	
		[Fact]
		public void RoadsideTriggersStartTheTowTruckAndTheBystandersReactionAsTheCartComesThrough()
		{
			PlayJobs.OnRoads(2, start => { PlayJobs.TowTruck(start, 20); PlayJobs.Bystander(start, 30, "jumpAside"); }, null);
			Play(2);
			GameObject truck = Host.Find("towTruck"), man = Host.Find("bystander");
			Assert.False(truck.animation.isPlaying);
			Assert.True(Reach(23));
			Assert.True(truck.animation.isPlaying);
			Assert.False(truck.collider.enabled);
			Assert.False(man.animation.IsPlaying("jumpAside"));
			Assert.True(Reach(33));
			Assert.True(man.animation.IsPlaying("jumpAside"));
		}
	}
}
