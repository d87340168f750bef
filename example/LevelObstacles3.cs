// Level 9 (issue 11 job 1, the mother UFO): what the fight up to the mother UFO rests on, put into the play scene
// through PlayScene's level hooks: the level's own roads carry power-ups, and when the ray gun is empty the road
// brings ray guns (power-ups 6-10, "rayGun", layer 20) to refill it. Blank placeholders for the art.
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace RunawayBaby
{
	public static class LevelObstacles3
	{
		[ModuleInitializer]
		internal static void Register()
		{
			PlayScene.levelHooks["levels3_level9"] = Level9;
			PlayScene.levelHookLevels["levels3_level9"] = new[] { 9 };
		}

		static void Level9(levelSettings ls, commandCenter cc)
		{
			ls.roads = new[] { ls.roads[0], PowerUpRoad("road_00_a51_a"), PowerUpRoad("road_00_a51_b") };
			for (int i = 0; i <= 10; i++)
				if (cc.powerUpPrefab[i].renderer == null) cc.powerUpPrefab[i] = PowerUp("powerUp" + i, i >= 6);
		}

		static GameObject PowerUpRoad(string name)
		{
			GameObject go = PlayScene.Road(name);
			go.GetComponent<road>().hasPowerUps = true;
			return go;
		}

		/// <summary>A power-up floating over the road: seen and touched (the ray guns reach down to the cart).</summary>
		static GameObject PowerUp(string name, bool isRayGun)
		{
			GameObject go = Host.Obj(name, null, Vector3.zero, isRayGun ? 20 : 0);
			if (isRayGun) go.tag = "rayGun";
			go.AddComponent<MeshRenderer>();
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(2, 4, 2);
			go.SetActive(false);
			return Host.Prefab(go);
		}
	}
}
