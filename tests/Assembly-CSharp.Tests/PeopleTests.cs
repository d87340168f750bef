// People who react as the cart nears (level 7), level 18's police and their car, the cart's through-wall check.
using System.Linq;
using UnityEngine;
using Xunit;

namespace RunawayBaby.Tests
{
	public class PeopleTests : PlayTest
	{
		[Fact]
		public void ScaredPeopleStartAsTheCartNearsAHitRagdollsThemAndCostsHealthAndTheExplosionThrowsTheCarsLeftByTheRoad()
		{
			// The pro build, so level 7 has no trial end to stop the cart.
			Play(7, false, true);
			// the player keeps a little to the left of the path
			Assert.True(TrafficTests.Drive(cart.transform, -0.5f, () => TrafficTests.Live<peopleScare>().Any(), 40), "people on the road ahead");
			int health = gm.GetHealth();
			// The person with the lowest z; it is checked below to be no more than 25 ahead once
			// scared.
			peopleScare person = TrafficTests.Live<peopleScare>().OrderBy(p => p.transform.position.z).First();
			Assert.False(person.animation.isPlaying);
			Assert.True(RunUntil(() => person.animation.IsPlaying("scared"), 5));
			Assert.InRange(person.transform.position.z - cart.transform.position.z, 0, 25);
			Assert.True(Reach(person.transform.position.z + 2));
			Assert.True(person.isDead);
			Assert.False(person.myRigidbodies[0].isKinematic);
			Assert.Equal(health - 1, gm.GetHealth());
			// Exactly one scream, whichever of the three clips.
			Assert.Equal(1, Played("manScream0") + Played("manScream1") + Played("manScream2"));
			// each people road's explosion goes off only as the cart reaches its trigger (not for a person placed in it or a ragdoll
			// bone) and throws the cars left by that road
			var armed = new System.Collections.Generic.HashSet<Transform>();
			road exploded = null;
			Assert.True(TrafficTests.Drive(cart.transform, -0.5f, () =>
			{
				foreach (road r in TrafficTests.Live<road>().Where(r => r.name == "road_00_dia_people"))
				{
					Transform trigger = r.transform.Find("diaRoadTrigger");
					if (trigger.gameObject.activeSelf) armed.Add(trigger);
					else if (armed.Remove(trigger))
					{
						// The cart must be within 2 units short of the trigger, so it was the cart
						// that set it off.
						Assert.InRange(cart.transform.position.z - trigger.position.z, -2, 0);
						exploded = r;
					}
				}
				return exploded != null;
			}, 30), "the explosion goes off");
			GameObject thrown = exploded.crossingSpawnedList.First();
			Vector3 stood = thrown.transform.position;
			Assert.True(RunUntil(() => !thrown.rigidbody.isKinematic, 2), "the explosion throws the cars left by the road");
			// thrown up, the car comes down again where it stood beside the road, and the scared people it throws onto the road
			Assert.True(RunUntil(() => thrown.transform.position.y > stood.y + 0.05f, 1), "thrown up");
			Host.Wait(2);
			// Back within 0.1 of where it stood once landed.
			Assert.True(Vector3.Distance(stood, thrown.transform.position) < 0.1f);
			// Everyone within 30 of the cart stands on the road surface, between WorldY - 0.2 and
			// WorldY.
			Assert.All(TrafficTests.Live<peopleScare>().Where(p => Mathf.Abs(p.transform.position.z - cart.transform.position.z) < 30), p => Assert.InRange(p.transform.position.y, PlayScene.WorldY - 0.2f, PlayScene.WorldY));
		}

		[Fact]
		public void Level18PolicemanRaisesHisShieldAsTheCartNearsAndAHitThrowsHimAndCostsHealth()
		{
			Play(18, false, true);
			int health = gm.GetHealth();
			Host.Wait(0.1f);
			GameObject man = TrafficTests.Live<policeman>().Single().gameObject;
			// Compared to one decimal place.
			Assert.Equal(25f, man.transform.position.z, 1);
			Assert.False(man.transform.Find("shield").gameObject.activeSelf);
			// The shield is up by z 18, 7 units before him. He is hit by z 28.
			Assert.True(Reach(18));
			Assert.True(man.transform.Find("shield").gameObject.activeSelf);
			Assert.True(man.animation.IsPlaying("waitingEdit"));
			Assert.True(Reach(28));
			Assert.True(man.GetComponent<policeman>().isDead);
			Assert.False(man.GetComponent<policeman>().myRigidbodies[0].isKinematic);
			Assert.Equal(health - 1, gm.GetHealth());
		}

		[Fact]
		public void Level18PoliceCarHitKillsTheCartAndThrowsThePolicemenOnItsRoof()
		{
			Play(18, false, true);
			Assert.True(TrafficTests.Drive(cart.transform, -4f, () => cart.isDead, 15));
			// Only the policemen on the car's roof stand past z 30, and there are two of them.
			var roof = TrafficTests.Live<policeman>().Where(p => p.transform.position.z > 30).ToArray();
			Assert.Equal(2, roof.Length);
			Assert.All(roof, p => Assert.True(p.isDead));
			Assert.InRange(cart.transform.position.z, 30, 36);
			Assert.True(Shown("deadSmoke"));
		}

		[Fact]
		public void ThroughWallCheckKeepsTheCartSteeredIntoTheSideWallOnTheRoad()
		{
			Play(2);
			// A 0.3 s tilt to the left, then level, sends the cart into the left wall.
			Input.acceleration = new Vector3(-0.2f, 0f, 0f);
			Host.Wait(0.3f);
			Input.acceleration = Vector3.zero;
			Assert.True(Reach(60));
			Assert.False(cart.isDead);
			// Between -6 and -4: against the wall, not through it.
			Assert.InRange(cart.transform.position.x, -6f, -4f);
			Assert.InRange(cart.transform.position.y, PlayScene.WorldY - 0.2f, PlayScene.WorldY + 0.2f);
			Assert.True(Played("metalHit0") >= 1);
		}
	}
}
