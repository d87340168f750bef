// The play scene's jobs: collisions and health, death and its panels, pause, the time card, endless, tutorials.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace RunawayBaby.Tests
{
	public class PlayTest : GameTest, IDisposable
	{
		protected gameManager gm;
		protected commandCenter cc;
		protected shoppingCart cart;

		protected PlayTest() { PlayJobs.Clear(); }
		public void Dispose() { PlayJobs.Clear(); }

		/// <summary>The map starts a level; the traffic light counts down and the cart rolls.</summary>
		protected void Play(int level, bool endless = false, bool pro = false)
		{
			gm = PlayScene.Load(level, endless, pro);
			cc = UnityEngine.Object.FindObjectOfType<commandCenter>();
			cart = cc.shoppingCartScript;
			Assert.True(RunUntil(() => cart.inputManagerScript.canStartMoving, 15), "the cart starts");
		}

		protected static bool RunUntil(Func<bool> done, float seconds)
		{
			for (int i = Mathf.RoundToInt(seconds / Engine.frameTime); i > 0 && !done(); i--) Engine.Step();
			return done();
		}

		protected bool Reach(float z, float seconds = 10) { return RunUntil(() => cart.isDead || cart.transform.position.z > z, seconds); }

		protected static bool Shown(string name) { return Host.AllObjects().Any(o => o.name == name && o.activeInHierarchy); }

		/// <summary>An animated icon of the pool (in its container of the same name) is on screen.</summary>
		protected static bool IconShown(string name) { return Host.AllObjects().Any(o => o.name == name && o.activeInHierarchy && o.transform.parent != null && o.transform.parent.name == name); }

		protected static int Played(string clip) { return Engine.soundsPlayed.Count(s => s == clip); }
	}

	public class PlayJobsTests : PlayTest
	{
		[Fact]
		public void BalloonsAddHealthHitsTakeItAndWithNoneLeftAHitKills()
		{
			PlayJobs.OnRoads(2,
				start => { for (int i = 1; i <= 6; i++) PlayJobs.Balloon(start, 3, 8 * i); },
				road => { PlayJobs.Obstacle(road, 10); PlayJobs.Balloon(road, 0, 25); PlayJobs.Obstacle(road, 45); });
			Play(2);
			Assert.Equal(5, gm.GetHealth());

			Reach(45);
			Assert.Equal(10, gm.GetHealth());
			Assert.False(IconShown("iconFull"));
			Reach(52);
			Assert.Equal(10, gm.GetHealth());
			Assert.True(IconShown("iconFull"));
			Assert.Equal(1, Played("powerUpFull"));

			Reach(72);
			Assert.Equal(9, gm.GetHealth());
			Assert.True(IconShown("iconIndemination"));
			Assert.True(Played("metalHit0") >= 1);
			Reach(87);
			Assert.Equal(1, gm.GetHealth());
			Assert.Equal(1, Played("balloonBlack"));
			Reach(107);
			Assert.Equal(0, gm.GetHealth());
			Assert.False(cart.isDead);

			Reach(132);
			Assert.True(cart.isDead);
			Assert.Equal(2, gm.GetRemainingLifes());
		}
	}
}
