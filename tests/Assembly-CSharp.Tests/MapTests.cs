// The intro (animation0), the level map and the traffic light that starts a level, run from their scenes through taps.
using System;
using UnityEngine;
using Xunit;

namespace RunawayBaby.Tests
{
	public class MapTests : GameTest
	{
		// Frames pass until the condition holds (or the time is up); true when it holds.
		static bool Until(Func<bool> done, float seconds)
		{
			for (int i = 0; i < seconds * 60f && !done(); i++) Engine.Step();
			return done();
		}

		static string Text(string name) { return Host.Find(name).GetComponent<TextMesh>().text; }

		[Fact]
		public void FirstVisitRollsTheCartToLevelOne()
		{
			Host.Start("map", prefsFile);
			Engine.printLog = true;
			GameObject ui = Host.Find("UI_map");
			Assert.True(Until(() => ui.activeSelf, 20f));
			Console.WriteLine("cart " + Host.Find("shoppingCart").transform.position + " t=" + Time.time);
			Assert.True(Until(() => Host.Find("info_backBtn").activeSelf, 20f));
			Console.WriteLine("cart " + Host.Find("shoppingCart").transform.position + " t=" + Time.time);
			Host.Wait(1f);
			Assert.Equal("level  1", Text("levelNum"));
		}
	}
}
