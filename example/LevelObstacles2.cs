// Levels 12 and 11 (issue 11 from its top; 9 and 10 are in LevelObstacles): their own obstacles and set-pieces, put into the play scene through PlayScene's level hooks:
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
			Hook("level11", Level11, 11);
		}

		static void Hook(string name, Action<levelSettings, commandCenter> hook, params int[] levels)
		{
			PlayScene.levelHooks["levels2_" + name] = hook;
			PlayScene.levelHookLevels["levels2_" + name] = levels;
		}

		// ---------- Level 12 ON-TRACK: trains beside the road (misc 5 engine, 6 box car, 7 flat car), tunnels, monkeys (static 20),
		// the convicts' hand car (misc 8) with its bombs (misc 9) and crash (misc 15) ----------

		const float TrackX = -9f;

		static void Level12(levelSettings ls, commandCenter cc)
		{
			level_trn trn = ls.gameObject.AddComponent<level_trn>();
			trn.trainMaterial = new Material[5];
			for (int i = 0; i < 5; i++) trn.trainMaterial[i] = new Material { name = "train" + i };
			trn.tunnelRightTurn = Host.Obj("tunnelRightTurn", ls.transform);
			ls.roads = new[] { ls.roads[0], LevelObstacles.Once("trnRoadA", () => TrackRoad("road_00_trn_a")), LevelObstacles.Once("trnRoadB", () => TrackRoad("road_00_trn_b")) };
			ls.roads[1].GetComponent<road>().hasPowerUps = ls.roads[2].GetComponent<road>().hasPowerUps = true;
			// checkpoints 0-2 end in either tunnel, 3 behind the hand car in the next; 4 is the chase on the last roads,
			// the last one long enough for the whole train that comes at the hand car
			GameObject levelEnd = LevelObstacles.Once("trnLevelEnd", () => TrackRoad("road_00_trn_levelEnd", 2 * PlayScene.RoadLength));
			levelEnd.GetComponent<road>().isLevelChangeRoad = true;
			ls.roadFixed = new[] { ls.roadFixed[0], ls.roadFixed[1], Tunnel("road_00_trn_tunnelL"), Tunnel("road_00_trn_tunnelR"),
				Tunnel("road_00_trn_tunnelToHandCar"), Tunnel("road_00_trn_tunnelHandCar"), LevelObstacles.Once("trnChase", ChaseRoad), levelEnd };
			ls.roadFixedActivationNum = new[] { 0, 1, 999, 999, 999, 999, 999, 999 };
			// the whole train (13 cars, 8 m apart) stands on the roads laid out ahead
			ls.startingRoadBlockAmount = 6;
			cc.miscPrefab[5] = Train("trainEngine", true, false);
			cc.miscPrefab[6] = Train("trainBoxCar", false, false);
			cc.miscPrefab[7] = Train("trainFlatCar", false, true);
			cc.miscPrefab[8] = HandCar();
			cc.miscPrefab[9] = Bomb();
			// misc 15 is the game's one crash explosion: level 9's UFOs may have it in place already
			if (cc.miscPrefab[15].GetComponent<Detonator>() == null) cc.miscPrefab[15] = Crash();
			ls.miscTypeToUse = new[] { 5, 6, 7, 8, 9, 15 };
			// the trains carry power-ups 1-5: seen and touched, so a blank one gets its renderer and collider
			for (int i = 1; i <= 5; i++) if (cc.powerUpPrefab[i].renderer == null) cc.powerUpPrefab[i] = PowerUp("powerUp" + i);
			cc.staticObjPrefab = LevelObstacles.Grow(cc.staticObjPrefab, 21, "staticObj");
			cc.staticObjPrefab[20] = Monkey();
			ls.staticTypeToUse = new[] { 20 };
			ls.staticOffset = new[] { 3.5f, 14.5f };
			ls.staticObjsPoolAmount = 4;
		}

		/// <summary>A road with the train track beside its left wall (pathTargets every 2 m) and the cart's path down its middle.</summary>
		static GameObject TrackRoad(string name, int length = PlayScene.RoadLength)
		{
			GameObject go = PlayScene.Road(name, 0, length);
			road r = go.GetComponent<road>();
			int count = length / 2 + 1;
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

		/// <summary>A tunnel road made once per world (each load of the play scene reuses it with its one checkpoint).</summary>
		static GameObject Tunnel(string name)
		{
			return LevelObstacles.Once(name, () => TunnelRoad(name));
		}

		/// <summary>A tunnel road: the sky turns black at its mouth and back at its end, the checkpoint trigger between.</summary>
		static GameObject TunnelRoad(string name)
		{
			GameObject go = TrackRoad(name);
			road r = go.GetComponent<road>();
			LevelObstacles.Trigger("toBlack", go.transform, new Vector3(0, 1, 2)).AddComponent<trn_skyboxToBlackTrigger>().isToBlackTrigger = true;
			LevelObstacles.Trigger("checkpoint", go.transform, new Vector3(0, 1, 30)).AddComponent<trn_trigger>().roadScript = r;
			LevelObstacles.Trigger("toNormal", go.transform, new Vector3(0, 1, PlayScene.RoadLength - 2)).AddComponent<trn_skyboxToBlackTrigger>();
			return go;
		}

		/// <summary>The road before the last: a detour stretch along it pushes the cart down harder the longer it stays.</summary>
		static GameObject ChaseRoad()
		{
			GameObject go = TrackRoad("road_00_trn_chase");
			GameObject zone = LevelObstacles.Trigger("detour", go.transform, new Vector3(0, 1, 25));
			zone.GetComponent<BoxCollider>().size = new Vector3(12, 2, 30);
			zone.AddComponent<trn_detour>().roadScript = go.GetComponent<road>();
			return go;
		}

		static GameObject Train(string name, bool isEngine, bool isFlatCar)
		{
			// a moving object (layer 13): it wrecks the hand car it runs into
			GameObject root = Host.Obj(name, null, Vector3.zero, 13);
			root.AddComponent<MeshRenderer>();
			root.AddComponent<Rigidbody>().isKinematic = true;
			root.AddComponent<BoxCollider>().size = new Vector3(3, 3, 7);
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
				GameObject hornZone = Host.Obj("horn", root.transform, new Vector3(TrackX * 0.5f, 1, 30), 2);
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
				GameObject jumpZone = Host.Obj("flatCarJump", root.transform, new Vector3(-TrackX * 0.5f, 1, 0), 2);
				BoxCollider box = jumpZone.AddComponent<BoxCollider>();
				box.isTrigger = true;
				box.size = new Vector3(-TrackX, 3, 6);
				t.trainFlatCarJumpScript = jumpZone.AddComponent<trainFlatCarJump>();
				t.trainFlatCarJumpScript.trainScript = t;
			}
			root.SetActive(false);
			return Host.Prefab(root);
		}

		/// <summary>The convicts' hand car: the body (its rigidbody moves it) and its "radar" trigger with the handCar script.</summary>
		static GameObject HandCar()
		{
			GameObject root = Host.Obj("handCar");
			root.AddComponent<MeshRenderer>();
			root.AddComponent<Rigidbody>().isKinematic = true;
			GameObject radar = Host.Obj("radar", root.transform);
			BoxCollider zone = radar.AddComponent<BoxCollider>();
			zone.isTrigger = true;
			zone.size = new Vector3(2, 2, 4);
			handCar h = radar.AddComponent<handCar>();
			h.lookHelper = Host.Obj("lookHelper", root.transform, new Vector3(0, 0, 2)).transform;
			h.handle = Host.Obj("handle", root.transform, new Vector3(0, 1, 0)).transform;
			h.handleLookTarget = Host.Obj("handleLookTarget", root.transform, new Vector3(0, 2, 1)).transform;
			h.thrower = Host.Anim(Host.Obj("thrower", root.transform, new Vector3(0, 1, -1)), 1f, "thrower");
			h.pumper = Host.Anim(Host.Obj("pumper", root.transform, new Vector3(0, 1, 1)), 1f, "pumper");
			h.convictsRigidbodies = new Rigidbody[12];
			for (int i = 0; i < 12; i++)
			{
				GameObject part = Host.Obj("convict" + i, root.transform, new Vector3(0, 1 + i * 0.1f, 0));
				h.convictsRigidbodies[i] = part.AddComponent<Rigidbody>();
				part.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
			}
			h.bomb = Host.Obj("bombPoint", root.transform, new Vector3(0, 2, 1)).transform;
			h.squeakyWheels = Host.Audio(root, "squeakyWheels");
			h.squeakyWheels.loop = true;
			root.SetActive(false);
			return Host.Prefab(root);
		}

		static GameObject Bomb()
		{
			GameObject go = Host.Obj("bomb");
			go.AddComponent<MeshRenderer>();
			go.AddComponent<Rigidbody>();
			go.AddComponent<SphereCollider>().radius = 0.3f;
			Host.Audio(go, "bombFuse").loop = true;
			go.AddComponent<bomb>();
			go.SetActive(false);
			return Host.Prefab(go);
		}

		/// <summary>The hand car's crash explosion (the Detonator stand-in).</summary>
		static GameObject Crash()
		{
			GameObject go = Host.Obj("crash");
			go.AddComponent<Detonator>();
			go.SetActive(false);
			return Host.Prefab(go);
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
			Rigidbody body = Host.KinematicBody(root);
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

		// ---------- Level 11 VERTIGO: the drop off a cliff and the detour jump into a left turn ----------

		static void Level11(levelSettings ls, commandCenter cc)
		{
			// mtn_detour turns it on for a jump
			ls.gameObject.AddComponent<level_mtn>().enabled = false;
			ls.roadFixed = new[] { ls.roadFixed[0], ls.roadFixed[1], LevelObstacles.Once("mtnDropRoad", DropRoad), LevelObstacles.Once("mtnDetourRoad", DetourRoad), ls.roadFixed[2] };
			ls.roadFixedActivationNum = new[] { 0, 1, 3, 5, 7 };
		}

		/// <summary>Path targets every metre along the road's middle, the first ones on the level, the later ones this far down.</summary>
		static Transform[] Targets(GameObject road, int count, Func<int, Vector3> position, Func<int, float> heading)
		{
			Transform[] targets = new Transform[count];
			for (int i = 0; i < count; i++)
			{
				targets[i] = Host.Obj("target_00_" + i, road.transform, position(i)).transform;
				targets[i].localRotation = Quaternion.Euler(0, heading(i), 0);
			}
			return targets;
		}

		/// <summary>A cliff 20 m down the road, the road going on 15 m below; the trigger before the edge takes the cart
		/// on to path target 56, down there.</summary>
		static GameObject DropRoad()
		{
			GameObject go = PlayScene.Road("road_00_mtn_drop");
			road r = go.GetComponent<road>();
			Transform floor = go.transform.Find("floor");
			floor.localPosition = new Vector3(0, -0.5f, 10);
			floor.GetComponent<BoxCollider>().size = new Vector3(12, 1, 20);
			Host.Obj("floorBelow", go.transform, new Vector3(0, -15.5f, 40), 8).AddComponent<BoxCollider>().size = new Vector3(12, 1, 40);
			r.pathTargets = Targets(go, 61, i => new Vector3(0, i <= 20 ? 0 : -15, i), i => 0);
			r.nextRoadConnectionPoint = new Vector3(0, -15, PlayScene.RoadLength);
			mtn_detour drop = LevelObstacles.Trigger("drop", go.transform, new Vector3(0, 1, 15)).AddComponent<mtn_detour>();
			drop.roadScript = r;
			drop.myFunction = 0;
			return go;
		}

		/// <summary>A left turn at the road's end: 64 m straight on, then 60 m to the left; the cart is sent into the air
		/// 6 m before it and must land turned into it.</summary>
		static GameObject DetourRoad()
		{
			GameObject go = PlayScene.Road("road_00_mtn_detour", 0, 76);
			road r = go.GetComponent<road>();
			Transform left = go.transform.Find("wallLeft");
			left.localPosition = new Vector3(-6.5f, 1, 32);
			left.GetComponent<BoxCollider>().size = new Vector3(1, 3, 64);
			Host.Obj("floorTurn", go.transform, new Vector3(-28, -0.5f, 70), 8).AddComponent<BoxCollider>().size = new Vector3(68, 1, 12);
			Host.Obj("wallTurn", go.transform, new Vector3(-28, 1, 76.5f), 8).AddComponent<BoxCollider>().size = new Vector3(70, 3, 1);
			r.pathTargets = Targets(go, 61, i => i <= 30 ? new Vector3(0, 0, i * 2) : new Vector3(-2 * (i - 30), 0, 70), i => i <= 30 ? 0 : -90);
			r.nextRoadConnectionPoint = new Vector3(-62, 0, 70);
			r.roadOriginalTurnAngle = -90;
			mtn_detour jump = LevelObstacles.Trigger("detour", go.transform, new Vector3(0, 1, 58)).AddComponent<mtn_detour>();
			jump.roadScript = r;
			jump.myFunction = 1;
			return go;
		}
	}
}
