// Traffic and people on the levels that hold them: cars and bikers from the pools, walkers, crossing cars, beach people,
// photographers, level 3's river road, and what a hit costs.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace RunawayBaby.Tests
{
	/// <summary>
	/// Plays the traffic levels through the engine and checks what pooled cars, bikers, walkers,
	/// crossing cars, beach people and photographers do, and what hitting them costs in balloons
	/// and lives. Drive stands in for the player and is used by other test classes too: each frame
	/// it sets Input.acceleration toward a side offset and steps the engine until a condition
	/// holds. Live gathers components from active objects only, so a pooled object that has been
	/// switched off drops out of every count. OnRoads and PlayJobs add fences, lane triggers and
	/// roadside props to the roads before Play loads the level.
	/// </summary>
	public class TrafficTests : PlayTest
	{
		/// <summary>
		/// Collects the T from each object active in the hierarchy, so objects under an inactive
		/// parent are left out.
		/// </summary>
		internal static List<T> Live<T>() where T : Component { return Host.AllObjects().Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null).ToList(); }

		static List<car> ActiveCars() { return Live<car>(); }

		/// <summary>The player tilts the phone to take the cart to this side offset and keep it there, until the condition holds.</summary>
		internal static bool Drive(Transform cart, float x, Func<bool> done, float seconds)
		{
			// Time moves on by Time.deltaTime each step, so seconds counts game time; the
			// condition is checked before every step.
			for (float t = 0; t < seconds && !done(); t += Time.deltaTime)
			{
				// The heading wanted is twice the side error in degrees, clamped to ±20; for
				// example, a cart at x 0 aiming for -3 wants -6.
				float want = Mathf.Clamp((x - cart.position.x) * 2f, -20f, 20f);
				// DeltaAngle turns the 0..360 yaw into -180..180. The heading error over 5 gives
				// the tilt, clamped to ±1: a heading of 0 against a wanted -6 gives -1.2, which is
				// clamped to -1.
				float tilt = Mathf.Clamp((want - Mathf.DeltaAngle(0f, cart.eulerAngles.y)) / 5f, -1f, 1f);
				// Tilts under 0.1 are sent as 0, so the cart is not nudged back and forth around
				// its target.
				Input.acceleration = new Vector3(Mathf.Abs(tilt) < 0.1f ? 0f : tilt, 0f, 0f);
				Engine.Step();
			}
			// Zeroing the acceleration stops the last tilt from steering after the call returns.
			Input.acceleration = Vector3.zero;
			// Returns the condition's final value, so running out of time reads as false.
			return done();
		}

		[Fact]
		public void CarsComeFromThePoolIntoTheirLanesHonkAtTheCartAndGoBackWhenPassed()
		{
			Play(2);
			Assert.Empty(ActiveCars());
			Assert.True(RunUntil(() => ActiveCars().Count(c => c.myRenderers[0].enabled) >= 2, 10), "cars come in sight");
			var cars = ActiveCars().Where(c => !c.isBike).ToDictionary(c => c, c => c.transform.position);
			Host.Wait(1);
			foreach (var kv in cars)
			{
				Vector3 now = kv.Key.transform.position;
				// A car that started at positive x must hold the +3 lane driving forward, and one
				// at negative x must hold -3 coming the other way, to one decimal place.
				bool forward = kv.Value.x > 0;
				Assert.Equal(forward ? 3f : -3f, now.x, 1);
				Assert.True(forward ? now.z > kv.Value.z + 3 : now.z < kv.Value.z - 3, "it drives its lane");
			}
			Assert.True(RunUntil(() => Played("horn") > 0, 15), "an oncoming car honks");
			Assert.True(RunUntil(() => cc.movingObjTypeVancant[0].Count > 0 && cars.Keys.Any(c => !c.gameObject.activeSelf), 20), "a passed car goes back to the pool");
			Assert.False(cart.isDead);
		}

		[Fact]
		public void InTheOncomingLaneABikerHittingTheCartCostsABalloonAndACarHeadOnKills()
		{
			Play(2);
			// At -3 the cart is in the oncoming lane; the first hit must be a biker, which takes
			// one balloon of five and leaves the cart alive.
			Assert.True(Drive(cart.transform, -3f, () => gm.GetHealth() < 5 || cart.isDead, 30), "the cart meets the traffic");
			car biker = ActiveCars().Single(c => c.isDead);
			Assert.True(biker.isBike);
			Assert.False(cart.isDead);
			Assert.Equal(4, gm.GetHealth());
			Assert.True(IconShown("iconIndemination"));
			Assert.True(Drive(cart.transform, -3f, () => cart.isDead, 30), "a car hits the cart");
			// The car that killed the cart is the dead one on layer 19, and it has turned
			// non-kinematic.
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
			// Each road of level 2 is given moving traffic and a fence from PlayJobs.Fence before
			// the level loads.
			OnRoads(2, null, road => { road.GetComponent<road>().hasMovingObj = true; PlayJobs.Fence(road, 3, 55); });
			Play(2);
			var last = new Dictionary<car, Vector3>();
			var restedAt = new List<Vector3>();
			RunUntil(() =>
			{
				foreach (car c in ActiveCars())
				{
					Vector3 p = c.transform.position;
					// A car counts as resting when its brake light is on and it has not moved
					// since the last frame; each resting spot is kept once, and two are needed.
					if (c.brakelights[0].activeSelf && last.TryGetValue(c, out Vector3 was) && was == p && !restedAt.Contains(p)) restedAt.Add(p);
					last[c] = p;
				}
				return restedAt.Count >= 2;
			}, 15);
			Assert.True(restedAt.Count >= 2, "cars stand with their brake lights on");
			foreach (Vector3 p in restedAt)
			{
				Assert.InRange(p.x, 2f, 4f);
				Assert.InRange(p.z % 60, 0f, 55f);
			}
		}

		[Fact]
		public void PeopleWalkBesideTheRoadStartAsTheCartNearsAndGoBackToThePool()
		{
			Play(6);
			// a car crossing the road in front of the cart: it keeps to the right lane until past it
			Func<bool> crossing = () => Live<obsticleCrossing>().Any(c => Mathf.Abs(c.transform.position.x) < 8.9f && c.transform.position.z > cart.transform.position.z - 1);
			// The cart holds -0.5 until a crossing car is within 8.9 of the middle and not behind
			// it, then holds 3.5 until none is, and must still be alive.
			Assert.True(Drive(cart.transform, -0.5f, crossing, 10) && Drive(cart.transform, 3.5f, () => !crossing(), 5) && !cart.isDead, "the cart gets round a crossing car");
			Assert.True(Drive(cart.transform, -0.5f, () => Live<people>().Any(p => p.myAnimator.isPlaying), 15), "someone starts walking as the cart nears");
			people walker = Live<people>().First(p => p.myAnimator.isPlaying);
			Vector3 from = walker.transform.position;
			Host.Wait(0.5f);
			Assert.NotEqual(from, walker.transform.position);
			// A moving walker keeps 5 units from the middle, to one decimal place.
			Assert.Equal(5f, Mathf.Abs(walker.transform.position.x), 1);
			Assert.True(RunUntil(() => !walker.myRenderer.enabled, 15), "passed, back to the pool");
			Assert.NotEmpty(cc.peopleTypeVancant[0]);
			Assert.Equal(2, cc.crossingTypeVancant[0].Count);
			Assert.False(walker.isDead);
			Assert.True(gm.GetHealth() >= 5, "no balloon lost (the road brings balloons)");
		}

		/// <summary>Level 6's walkers, and level 4's at its train crossing.</summary>
		[Theory]
		[InlineData(6)]
		[InlineData(4)]
		public void HittingAWalkerRagdollsThemAndCostsABalloon(int level)
		{
			Play(level);
			int health = 0;
			// Health is recorded on each frame before the hit, so the loss is measured from the
			// value just before it.
			Assert.True(Drive(cart.transform, -5f, () => { bool hit = Live<people>().Any(p => p.isDead); if (!hit) health = gm.GetHealth(); return hit; }, 30), "the cart hits someone on the sidewalk");
			people hit = Live<people>().First(p => p.isDead);
			Assert.False(hit.myRigidbodies[0].isKinematic);
			Assert.True(Engine.soundsPlayed.Any(c => c.StartsWith("manScream")));
			Assert.Equal(health - 1, gm.GetHealth());
			Assert.True(IconShown("iconIndemination"));
			Assert.False(cart.isDead);
		}

		[Fact]
		public void CarsWaitingAtTheSideCrossTheRoadInFrontOfTheCartAndACartGoingStraightHitsOne()
		{
			Play(6);
			Assert.True(RunUntil(() => Live<obsticleCrossing>().Count == 2, 10), "two cars wait at the side");
			var cars = Live<obsticleCrossing>().ToDictionary(c => c, c => c.transform.position);
			// Both waiting cars start 9 units from the middle.
			foreach (var kv in cars) Assert.Equal(9f, Mathf.Abs(kv.Value.x), 1);
			Assert.True(RunUntil(() => cars.Keys.Any(c => Mathf.Abs(c.transform.position.x) < 2 && c.transform.position.z > cart.transform.position.z + 2), 10), "a car drives across in front of the cart");
			// The crossing cars move only sideways: each one's z stays where it started, to one
			// decimal place.
			foreach (var kv in cars) Assert.Equal(kv.Value.z, kv.Key.transform.position.z, 1);
			// Within two more seconds the cart has died and exactly one crossing car is dead.
			Assert.True(RunUntil(() => cart.isDead, 2) && cars.Keys.Count(c => c.isDead) == 1, "the cart going straight hits it");
		}

		[Fact]
		public void ACrossingCarCountsOnlyTheCarsThatPassInFrontOfItsBumper()
		{
			Play(6);
			// the level played on, the cart left going straight (it dies on a crossing car and the level starts again)
			for (int i = 0; i < 60 * 40; i++)
			{
				Engine.Step();
				foreach (obsticleCrossing c in Live<obsticleCrossing>().Where(c => !c.isDead))
					Assert.True(c.carInFrontCount >= 0 && c.carIsInFront == (c.carInFrontCount > 0), "cars in front: " + c.carInFrontCount);
			}
		}

		[Fact]
		public void ACarComingOutOfTheRoundaboutLoopStraightOnDoesNotBrake()
		{
			Play(2, true);
			var before = new Dictionary<car, int>();
			var brakedOnReentry = new List<bool>();
			// the cart keeps right of the cars turning back into the loop
			Drive(cart.transform, 1.5f, () =>
			{
				foreach (car c in ActiveCars())
				{
					// A car re-entering the loop is one whose targetPoint was below -1 on the
					// previous frame and is now 3, going forward and visible; its brake light at
					// that moment is recorded.
					if (before.TryGetValue(c, out int was) && was < -1 && c.targetPoint == 3 && c.directionIsForward && c.myRenderers[0].enabled)
						brakedOnReentry.Add(c.brakelights[0].activeSelf);
					before[c] = c.targetPoint;
				}
				return brakedOnReentry.Count > 0;
			}, 40);
			Assert.NotEmpty(brakedOnReentry);
			Assert.DoesNotContain(true, brakedOnReentry);
		}

		[Fact]
		public void PhotographersFlashAtTheCartAsItNearsAndAHitRagdollsOneForABalloon()
		{
			Play(18, false, true);
			Assert.Equal(0, Played("cameraFlash"));
			// The first flash must come within two seconds, with the cart then between z 5 and 20.
			Assert.True(Drive(cart.transform, -2.5f, () => Played("cameraFlash") > 0, 2), "a flash as the cart nears");
			Assert.InRange(cart.transform.position.z, 5f, 20f);
			// Keeping to -2.5 past z 31 runs the cart into a photographer, who must be the only
			// dead one.
			Assert.True(Drive(cart.transform, -2.5f, () => cart.transform.position.z > 31, 5));
			press man = Live<press>().Single(p => p.isDead);
			Assert.False(man.myRigidbodies[0].isKinematic);
			Assert.False(man.myCollider.activeSelf);
			Assert.True(Engine.soundsPlayed.Any(c => c.StartsWith("manScream")));
			Assert.Equal(4, gm.GetHealth());
		}

		[Fact]
		public void ALaneTriggerMovesTheCarsPassingItOver()
		{
			OnRoads(2, null, road => { road.GetComponent<road>().hasMovingObj = true; PlayJobs.LaneShift(road, 30, -1, 1); });
			Play(2);
			// A car more than 3.9 from the middle has left the 3 lane; every car beyond 3.1 must
			// then carry a carOffset of 4 on either side.
			Assert.True(RunUntil(() => ActiveCars().Any(c => !c.isBike && Mathf.Abs(c.transform.position.x) > 3.9f), 20), "a car moves over");
			foreach (car c in ActiveCars().Where(c => !c.isBike && Mathf.Abs(c.transform.position.x) > 3.1f))
				Assert.Equal(4f, Mathf.Abs(c.carOffset));
		}

		[Fact]
		public void BeachPeopleLookAtTheCartAsItPassesAHitRagdollsOneAndTheyGoBackToThePool()
		{
			Play(3);
			Assert.True(RunUntil(() => Live<beachPeople>().Count >= 7, 10), "the beach fills");
			// Head rotations are recorded once seven or more people are on the beach; a change in
			// any of them counts as a turn toward the cart.
			var heads = Live<beachPeople>().ToDictionary(b => b, b => b.myHead.rotation);
			Assert.True(RunUntil(() => heads.Any(kv => kv.Key.myHead.rotation != kv.Value), 10), "a head turns to the cart");
			Assert.True(RunUntil(() => Live<beachPeople>().Any(b => b.isDead), 10), "the cart hits the one in its way");
			beachPeople hit = Live<beachPeople>().Single(b => b.isDead);
			Assert.True(hit.myRagdoll.activeSelf);
			Assert.False(hit.myRigidbodies[0].isKinematic);
			Assert.Equal(4, gm.GetHealth());
			Assert.True(RunUntil(() => !hit.gameObject.activeSelf, 10), "back to the pool");
			Assert.NotEmpty(cc.peopleTypeVancant[1]);
		}

		[Theory]
		[InlineData(-8f, "deathWater")]
		[InlineData(6f, "metalHit0")]
		public void OnLevel3sDirtRoadTheCartFallsInTheRiverOrHitsTheInvisibleWall(float x, string sound)
		{
			Play(3, true);
			// Waits for the dirt road block by name, then steers off it to the side given by the
			// inline data.
			Assert.True(RunUntil(() => cart.currentRoadBlock.name == "road_00_rs_dirt", 30));
			Assert.True(Drive(cart.transform, x, () => cart.isDead, 5), "the cart leaves the road");
			// -8 pairs with the water death sound and 6 with the metal hit of the wall; exactly
			// one of the sound must play.
			Assert.Equal(1, Played(sound));
		}

		[Fact]
		public void RoadsideTriggersStartTheTowTruckAndTheBystandersReactionAsTheCartComesThrough()
		{
			OnRoads(2, start => { PlayJobs.TowTruck(start, 20); PlayJobs.Bystander(start, 30, "jumpAside"); }, null);
			Play(2);
			GameObject truck = Host.Find("towTruck"), man = Host.Find("bystander");
			Assert.False(truck.animation.isPlaying);
			// Reach is given 23 and 33, just beyond the 20 and 30 passed to the tow truck and
			// bystander triggers, so each reaction is checked before and after its trigger.
			Assert.True(Reach(23));
			Assert.True(truck.animation.isPlaying);
			Assert.False(truck.collider.enabled);
			Assert.False(man.animation.IsPlaying("jumpAside"));
			Assert.True(Reach(33));
			Assert.True(man.animation.IsPlaying("jumpAside"));
		}
	}
}
