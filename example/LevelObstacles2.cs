// Levels 12 down to 9: their own obstacles and set-pieces, put into the play scene through PlayScene's level hooks:
// the level prefab's own scripts and settings, its roads that carry set-pieces, and the pool prefabs its scripts
// take from commandCenter. Built as the prefabs hold them: the game's components, inspector fields, layers;
// blank placeholders for the art.
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace RunawayBaby
{
	public static class LevelObstacles2
	{
		[ModuleInitializer]
		internal static void Register()
		{
			Hook("level12", Level12, 12);
		}

		static void Hook(string name, Action<levelSettings, commandCenter> hook, params int[] levels)
		{
			PlayScene.levelHooks["levels2_" + name] = hook;
			PlayScene.levelHookLevels["levels2_" + name] = levels;
		}

		// ---------- Level 12 ON-TRACK: trains beside the road (misc 5 engine, 6 box car, 7 flat car), tunnels, monkeys (static 20) ----------

		const float TrackX = -9f;

		static void Level12(levelSettings ls, commandCenter cc)
		{
			level_trn trn = ls.gameObject.AddComponent<level_trn>();
			trn.trainMaterial = new Material[5];
			for (int i = 0; i < 5; i++) trn.trainMaterial[i] = new Material { name = "train" + i };
			trn.tunnelRightTurn = Host.Obj("tunnelRightTurn", ls.transform);
			ls.roads = new[] { ls.roads[0], TrackRoad("road_00_trn_a"), TrackRoad("road_00_trn_b") };
			ls.roadFixed = new[] { ls.roadFixed[0], ls.roadFixed[1], TunnelRoad("road_00_trn_tunnelL"), TunnelRoad("road_00_trn_tunnelR"), ls.roadFixed[2] };
			ls.roadFixedActivationNum = new[] { 0, 1, 999, 999, 999 };
			// the whole train (13 cars, 8 m apart) stands on the roads laid out ahead
			ls.startingRoadBlockAmount = 6;
			cc.miscPrefab[5] = Train("trainEngine", true, false);
			cc.miscPrefab[6] = Train("trainBoxCar", false, false);
			cc.miscPrefab[7] = Train("trainFlatCar", false, true);
			ls.miscTypeToUse = new[] { 5, 6, 7 };
			for (int i = 1; i <= 5; i++) cc.powerUpPrefab[i] = PowerUp("powerUp" + i);
			cc.staticObjPrefab = Grow(cc.staticObjPrefab, 21, "staticObj");
			cc.staticObjPrefab[20] = Monkey();
			ls.staticTypeToUse = new[] { 20 };
			ls.staticOffset = new[] { 3.5f, 14.5f };
			ls.staticObjsPoolAmount = 4;
		}

		/// <summary>A road with the train track beside its left wall (pathTargets every 2 m) and the cart's path down its middle.</summary>
		static GameObject TrackRoad(string name)
		{
			GameObject go = PlayScene.Road(name);
			road r = go.GetComponent<road>();
			int count = PlayScene.RoadLength / 2 + 1;
			r.pathTargets = new Transform[count];
			r.pathTargetsCart = new Transform[count];
			for (int i = 0; i < count; i++)
			{
				r.pathTargets[i] = Host.Obj("target_00_" + i, go.transform, new Vector3(TrackX, 0, i * 2)).transform;
				r.pathTargetsCart[i] = Host.Obj("target_00_" + i, go.transform, new Vector3(0, 0, i * 2)).transform;
			}
			r.hasStaticObjs = true;
			r.maxStaticObjs = 6;
			return go;
		}

		/// <summary>A tunnel road: the sky turns black at its mouth and back at its end, the checkpoint trigger between.</summary>
		static GameObject TunnelRoad(string name)
		{
			GameObject go = TrackRoad(name);
			road r = go.GetComponent<road>();
			Trigger("toBlack", go.transform, new Vector3(0, 1, 2)).AddComponent<trn_skyboxToBlackTrigger>().isToBlackTrigger = true;
			Trigger("checkpoint", go.transform, new Vector3(0, 1, 30)).AddComponent<trn_trigger>().roadScript = r;
			Trigger("toNormal", go.transform, new Vector3(0, 1, PlayScene.RoadLength - 2)).AddComponent<trn_skyboxToBlackTrigger>();
			return go;
		}

		static GameObject Train(string name, bool isEngine, bool isFlatCar)
		{
			GameObject root = Host.Obj(name);
			root.AddComponent<MeshRenderer>();
			root.AddComponent<Rigidbody>().isKinematic = true;
			train t = root.AddComponent<train>();
			t.isEngineSize = isEngine;
			t.rearConnectionPoint = Host.Obj("rearConnectionPoint", root.transform, new Vector3(0, 0, -1)).transform;
			t.myLight = Host.Obj("light", root.transform, new Vector3(0, 2, 3));
			t.myLight.AddComponent<Light>();
			t.shadowOutside = Host.Obj("shadowOutside", root.transform);
			t.shadowInTunnel = Host.Obj("shadowInTunnel", root.transform);
			t.powerUpTarget = Host.Obj("powerUpTarget", root.transform, new Vector3(0, 3, 0)).transform;
			t.meetingDistanceOnRoad = new float[] { 60, 40, 20 };
			if (isEngine)
			{
				// the horn sounds for the cart ahead of an oncoming engine (turned round: its right is the road's left)
				GameObject hornZone = Host.Obj("horn", root.transform, new Vector3(TrackX * 0.5f, 1, 30));
				BoxCollider box = hornZone.AddComponent<BoxCollider>();
				box.isTrigger = true;
				box.size = new Vector3(-TrackX, 3, 20);
				trainEngineHorn horn = hornZone.AddComponent<trainEngineHorn>();
				horn.tranScript = t;
				horn.hornClip = new AudioClip("trainHorn", 1f);
			}
			if (isFlatCar)
			{
				// beside a flat car the cart jumps high enough to land on it
				GameObject jumpZone = Host.Obj("flatCarJump", root.transform, new Vector3(-TrackX * 0.5f, 1, 0));
				BoxCollider box = jumpZone.AddComponent<BoxCollider>();
				box.isTrigger = true;
				box.size = new Vector3(-TrackX, 3, 6);
				t.trainFlatCarJumpScript = jumpZone.AddComponent<trainFlatCarJump>();
				t.trainFlatCarJumpScript.trainScript = t;
			}
			root.SetActive(false);
			return Host.Prefab(root);
		}

		static GameObject PowerUp(string name)
		{
			GameObject go = Host.Obj(name);
			go.AddComponent<MeshRenderer>();
			go.AddComponent<SphereCollider>().isTrigger = true;
			go.SetActive(false);
			return Host.Prefab(go);
		}

		static GameObject Monkey()
		{
			GameObject root = Host.Obj("monkey");
			Rigidbody body = root.AddComponent<Rigidbody>();
			body.isKinematic = true;
			body.useGravity = false;
			monkey m = root.AddComponent<monkey>();
			m.myRigidbody = body;
			m.myAnimator = Host.Anim(root, 1f, "idle", "reaction1Edit", "reaction2Edit");
			m.myAnimator.clip = m.myAnimator.GetClip("idle");
			m.myRenderer = Host.Obj("monkeyMesh", root.transform).AddComponent<SkinnedMeshRenderer>();
			GameObject hit = Host.Obj("monkeyCollision", root.transform, new Vector3(0, 1, 0));
			m.myCollisionCollider = hit.AddComponent<CapsuleCollider>();
			m.myCollisionCollider.isTrigger = true;
			m.myRigidBodies = new Rigidbody[11];
			for (int i = 0; i < 11; i++)
			{
				GameObject bone = Host.Obj("monkeyBone" + i, root.transform, new Vector3(0, 0.5f + i * 0.1f, 0));
				m.myRigidBodies[i] = bone.AddComponent<Rigidbody>();
				m.myRigidBodies[i].isKinematic = true;
				bone.AddComponent<BoxCollider>().enabled = false;
			}
			root.SetActive(false);
			return Host.Prefab(root);
		}

		// ---------- shared pieces ----------

		/// <summary>A trigger box across the road, clear of its floor.</summary>
		static GameObject Trigger(string name, Transform parent, Vector3 localPosition)
		{
			GameObject go = Host.Obj(name, parent, localPosition);
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(12, 2, 1);
			return go;
		}

		/// <summary>A pool prefab array grown to this length, new slots blank.</summary>
		static GameObject[] Grow(GameObject[] list, int length, string name)
		{
			if (list.Length >= length) return list;
			GameObject[] grown = new GameObject[length];
			Array.Copy(list, grown, list.Length);
			for (int i = list.Length; i < length; i++) grown[i] = PlayScene.Blank(name + i);
			return grown;
		}
	}
}
