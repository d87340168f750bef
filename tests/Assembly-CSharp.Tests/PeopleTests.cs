// People who react as the cart nears, level 18's police and their car, the cart's through-wall check.
using System.Linq;
using UnityEngine;
using Xunit;

namespace RunawayBaby.Tests
{
	public class PeopleTests : PlayTest, System.IDisposable
	{
		public PeopleTests() { PeopleJobs.Clear(); }
		public new void Dispose() { PeopleJobs.Clear(); base.Dispose(); }

		static T[] Live<T>() where T : Component { return Host.AllObjects().Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray(); }

		[Fact]
		public void ScaredPeopleStartAsTheCartNearsAndAHitRagdollsThemAndCostsHealth()
		{
			PeopleJobs.ScaredPeople();
			Play(7, false, true);
			// the player steers a little to the left of the path and straight again
			Input.acceleration = new Vector3(-0.2f, 0f, 0f);
			Host.Wait(0.1f);
			Input.acceleration = new Vector3(0.2f, 0f, 0f);
			Host.Wait(0.1f);
			Input.acceleration = Vector3.zero;
			int health = gm.GetHealth();
			Assert.True(Reach(55));
			peopleScare person = Live<peopleScare>().OrderBy(p => p.transform.position.z).First();
			Assert.False(person.animation.isPlaying);
			Assert.True(RunUntil(() => person.animation.IsPlaying("scared"), 3));
			Assert.InRange(person.transform.position.z - cart.transform.position.z, 0, 25);
			Assert.True(Reach(person.transform.position.z + 2));
			Assert.True(person.isDead);
			Assert.False(person.myRigidbodies[0].isKinematic);
			Assert.Equal(health - 1, gm.GetHealth());
			Assert.Equal(1, Played("manScream0") + Played("manScream1") + Played("manScream2"));
		}

		[Fact]
		public void Level18PolicemanRaisesHisShieldAsTheCartNearsAndAHitThrowsHimAndCostsHealth()
		{
			PeopleJobs.Police();
			Play(18, false, true);
			int health = gm.GetHealth();
			Host.Wait(0.1f);
			GameObject man = Live<policeman>().Single(p => Mathf.Abs(p.transform.position.z - 40) < 0.1f).gameObject;
			Assert.False(man.transform.Find("shield").gameObject.activeSelf);
			Assert.True(Reach(30));
			Assert.True(man.transform.Find("shield").gameObject.activeSelf);
			Assert.True(man.animation.IsPlaying("waitingEdit"));
			Assert.True(Reach(43));
			Assert.True(man.GetComponent<policeman>().isDead);
			Assert.False(man.GetComponent<policeman>().myRigidbodies[0].isKinematic);
			Assert.Equal(health - 1, gm.GetHealth());
		}

		[Fact]
		public void Level18PoliceCarHitKillsTheCartAndThrowsThePolicemenOnItsRoof()
		{
			PeopleJobs.Police();
			Play(18, false, true);
			Assert.True(RunUntil(() => cart.isDead, 15));
			var roof = Live<policeman>().Where(p => p.transform.position.z > 50).ToArray();
			Assert.Equal(2, roof.Length);
			Assert.All(roof, p => Assert.True(p.isDead));
			Assert.InRange(cart.transform.position.z, 49, 55);
			Assert.True(Shown("deadSmoke"));
		}

		[Fact]
		public void ThroughWallCheckKeepsTheCartSteeredIntoTheSideWallOnTheRoad()
		{
			Play(2);
			Input.acceleration = new Vector3(-0.2f, 0f, 0f);
			Host.Wait(0.3f);
			Input.acceleration = Vector3.zero;
			Assert.True(Reach(60));
			Assert.False(cart.isDead);
			Assert.InRange(cart.transform.position.x, -6f, -4f);
			Assert.InRange(cart.transform.position.y, PlayScene.WorldY - 0.2f, PlayScene.WorldY + 0.2f);
			Assert.True(Played("metalHit0") >= 1);
		}
	}
}
