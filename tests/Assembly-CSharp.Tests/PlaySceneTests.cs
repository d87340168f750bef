// The play scene run from its start: level start and roads, steering and jump, pause button and music toggle, HUD.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace RunawayBaby.Tests
{
	public class PlaySceneTests : GameTest
	{
		Transform cart;

		// The level starts the map's way; the traffic light turns green and the cart starts rolling.
		void StartLevel(int level, bool endless = false)
		{
			PlayScene.Load(level, endless, true);
			cart = Host.Find("shoppingCart").transform;
			float startZ = cart.position.z;
			Until(() => cart.position.z > startZ + 0.01f, 10f);
		}

		static void Until(Func<bool> done, float seconds)
		{
			for (int i = 0; i < seconds / Engine.frameTime && !done(); i++) Engine.Step();
			Assert.True(done());
		}

		static List<Transform> ActiveRoads()
		{
			List<Transform> roads = new List<Transform>();
			foreach (GameObject go in Host.AllObjects()) if (go.activeInHierarchy && go.GetComponent<road>() != null) roads.Add(go.transform);
			return roads;
		}

		float Moved(float seconds)
		{
			float z = cart.position.z;
			Host.Wait(seconds);
			return cart.position.z - z;
		}

		[Fact]
		public void LevelStartsOnItsRoadsRunsUpRecyclesRoadsTicksTheTimeAndChangesLevelWhenItsRoadsEnd()
		{
			PlayScene.Load(1, false, true);
			TextMesh time = Host.Find("timeDisplay").GetComponent<TextMesh>();
			Assert.Equal(4, ActiveRoads().Count);
			Assert.Equal("0", time.text);

			cart = Host.Find("shoppingCart").transform;
			float startZ = cart.position.z;
			Until(() => cart.position.z > startZ + 0.01f, 10f);
			float runUp = Moved(0.2f);
			Host.Wait(1f);
			float cruise = Moved(0.2f);
			Assert.True(runUp < cruise * 0.7f, runUp + " then " + cruise);

			int shown = int.Parse(time.text);
			for (int s = 1; s <= 3; s++)
			{
				Host.Wait(1f);
				Assert.Equal(shown + s, int.Parse(time.text));
			}

			Until(() => cart.position.z > startZ + 3 * PlayScene.RoadLength, 20f);
			List<Transform> roads = ActiveRoads();
			Assert.InRange(roads.Count, 3, 5);
			foreach (Transform r in roads) Assert.True(r.position.z > cart.position.z - 2 * PlayScene.RoadLength, "a road left behind stays");
			Assert.Contains(roads, r => r.position.z > cart.position.z + PlayScene.RoadLength);

			GameObject card = Host.Find("timeReportContainer");
			Until(() => card.activeSelf, 30f);
			Assert.Equal("1", Host.Find("levelTxt").GetComponent<TextMesh>().text);
			Assert.Equal(2, PlayerPrefs.GetInt("playerLevel"));
		}
	}
}
