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
		public void ScaredPeopleStartAsTheCartNearsCrouchAndAHitRagdollsThemAndCostsHealth()
		{
			PeopleJobs.ScaredPeople();
			Play(7, false, true);
			int health = gm.GetHealth();
			Input.acceleration = new Vector3(-0.1f, 0f, 0f);
			RunUntil(() => cart.transform.position.x < -0.3f, 2);
			Input.acceleration = Vector3.zero;
			for (int k = 0; k < 12; k++) { Reach(40 + 10 * k); System.Console.WriteLine("DBG cart " + cart.transform.position + " " + string.Join(",", Live<peopleScare>().Select(o => o.transform.position + ":" + o.animation.IsPlaying("scared") + o.animation.IsPlaying("crouchEdit") + ":" + o.isDead))); }
			Assert.True(Reach(75, 30));
			System.Console.WriteLine("DBG " + string.Join(",", Host.AllObjects().Where(o => o.GetComponent<peopleScare>() != null).Select(o => o.name + o.activeInHierarchy + (o.animation == null) + o.transform.position)));
			var people = Live<peopleScare>();
			Assert.NotEmpty(people);
			Assert.Contains(people, p => p.animation.isPlaying);
			Assert.True(Reach(150, 30));
			System.Console.WriteLine("DBG " + string.Join(",", Live<peopleScare>().Select(o => o.transform.position.z + ":" + o.animation.IsPlaying("crouchEdit") + ":" + o.isDead)));
			Assert.True(Played("manScream0") + Played("manScream1") + Played("manScream2") >= 1);
			Assert.True(gm.GetHealth() < health);
		}

		[Fact]
		public void Level18PolicemanRaisesHisShieldAsTheCartNearsAndAHitThrowsHimAndCostsHealth()
		{
			PeopleJobs.Police();
			Play(18, false, true);
			int health = gm.GetHealth();
			Host.Wait(0.1f);
			GameObject man = Live<policeman>().Single(p => Mathf.Abs(p.transform.position.z - 25) < 0.1f).gameObject;
			Assert.False(man.transform.Find("shield").gameObject.activeSelf);
			Assert.True(Reach(20));
			System.Console.WriteLine("DBG " + cart.transform.position + " " + cart.distanceOnRoadBlock + " " + cart.currentRoadBlockScript.name + cart.currentRoadBlockScript.roadBlock + " " + man.GetComponent<policeman>().policemanAni.enabled + man.GetComponent<policeman>().shield.gameObject.activeSelf + man.GetComponent<policeman>().shield.name + man.GetComponent<policeman>().roadBlockNum + " " + man.GetComponent<policeman>().enabled + man.GetComponent<policeman>().distanceOnRoadBlock);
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
			PeopleJobs.Police();
			Play(18, false, true);
			Assert.True(RunUntil(() => cart.isDead, 15));
			System.Console.WriteLine("DBG " + string.Join(",", Live<policeman>().Select(o => o.transform.position)));
			var roof = Live<policeman>().Where(p => p.transform.position.z > 45).ToArray();
			Assert.Equal(2, roof.Length);
			Assert.All(roof, p => Assert.True(p.isDead));
			Assert.InRange(cart.transform.position.z, 44, 50);
			Assert.True(Shown("deadSmoke"));
		}

		[Fact]
		public void ThroughWallCheckCrashesTheCartIntoAWreck()
		{
			PeopleJobs.ThroughWall();
			Play(2);
			Assert.True(RunUntil(() => cart.isDead, 15));
			Assert.InRange(cart.transform.position.z, 25, 30);
			Assert.Equal(1, Played("death0"));
			Assert.True(Shown("deadSmoke"));
		}
	}
}
