// Each level's own obstacles and set-pieces, put into the play scene through PlayScene's level hooks:
// the level prefab's own scripts and settings, its roads that carry set-pieces, and the pool prefabs
// (static, misc, people) its scripts take from commandCenter. Built as the prefabs hold them: the game's
// components, inspector fields, layers and drag codes; blank placeholders for the art.
using System;
using UnityEngine;

namespace RunawayBaby
{
	public static class LevelObstacles
	{
		public static void Register()
		{
			Hook("level1", Level1, 1);
			Hook("level4", Level4, 4);
			Hook("level5", Level5, 5);
			Hook("level7", Level7, 7);
			Hook("level8", Level8, 8);
			Hook("level9", Level9, 9);
			Hook("level10", Level10, 10);
		}

		static void Hook(string name, Action<levelSettings, commandCenter> hook, params int[] levels)
		{
			PlayScene.levelHooks["levels_" + name] = hook;
			PlayScene.levelHookLevels["levels_" + name] = levels;
		}

		// ---------- Level 1 CRASH COURSE: crash dummies (static type 23) and truck cut-outs (static type 24) ----------

		static void Level1(levelSettings ls, commandCenter cc)
		{
			cc.staticObjPrefab = Grow(cc.staticObjPrefab, 25, "staticObj");
			cc.staticObjPrefab[23] = Once("crashDummy", CrashDummy);
			cc.staticObjPrefab[24] = Once("truckCutout", TruckCutout);
			ls.staticTypeToUse = new[] { 23, 24 };
			ls.staticOffset = new[] { -5f, 5f };
			ls.staticObjsPoolAmount = 3;
			if (OnPlaceholders(ls.roads)) ls.roads = new[] { ls.roads[0], StaticRoad("road_00_crash_a", 5), StaticRoad("road_00_crash_b", 5) };
		}

		static GameObject CrashDummy()
		{
			GameObject root = Host.Obj("crashDummy");
			Rigidbody body = Host.KinematicBody(root);
			Animation anim = Host.Anim(root, 1f, "idle", "block1", "block2");
			anim.clip = anim.GetClip("idle");
			crashDummy dummy = root.AddComponent<crashDummy>();
			dummy.myRigidbody = body;
			dummy.myAnimator = anim;
			dummy.myRenderer = Host.Obj("dummyMesh", root.transform).AddComponent<SkinnedMeshRenderer>();
			GameObject hit = Host.Obj("dummyCollision", root.transform, new Vector3(0, 1, 0), 29);
			dummy.myCollisionCollider = hit.AddComponent<CapsuleCollider>();
			dummy.myCollisionCollider.isTrigger = true;
			dummy.myRigidBodies = Ragdoll(root.transform, "dummyBone", 3);
			root.SetActive(false);
			return Host.Prefab(root);
		}

		static GameObject TruckCutout()
		{
			GameObject root = Host.Obj("truckCutout", null, Vector3.zero, 22);
			Host.KinematicBody(root);
			BoxCollider box = root.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.center = new Vector3(0, 1.5f, 0);
			box.size = new Vector3(1.6f, 3, 0.5f);
			car_cutout cutout = root.AddComponent<car_cutout>();
			cutout.myRigidbodies = new Rigidbody[4];
			cutout.myRenderer = new Renderer[4];
			for (int i = 0; i < 4; i++)
			{
				GameObject piece = Host.Obj("cutoutPiece" + i, root.transform);
				cutout.myRenderer[i] = piece.AddComponent<MeshRenderer>();
				cutout.myRigidbodies[i] = piece.AddComponent<Rigidbody>();
				cutout.myRigidbodies[i].isKinematic = true;
			}
			root.SetActive(false);
			return Host.Prefab(root);
		}

		// ---------- Level 4 ZIGZAG-ITY: holes with a vehicle beside them, the train crossing ----------

		static void Level4(levelSettings ls, commandCenter cc)
		{
			level_res res = ls.gameObject.AddComponent<level_res>();
			res.trainSound = Host.Audio(Host.Obj("trainSound", ls.transform), "train", 3f);
			res.trainSound.loop = true;
			res.trainSound.volume = 0f;
			res.bellSound = Host.Audio(Host.Obj("bellSound", ls.transform), "crossingBell", 3f);
			res.bellSound.loop = true;
			res.bellSound.volume = 0f;
			ls.hasFixedIntervalRoad = true;
			ls.intervalBeforeFixedRoad = 2;
			if (OnPlaceholders(ls.roads)) ls.roads = new[] { Once("trainCrossingRoad", TrainCrossingRoad), Once("holeRoadA", () => HoleRoad("road_00_res_a")), Once("holeRoadB", () => HoleRoad("road_00_res_b")) };
			ls.roadFixedActivationNum = new[] { 0, 1, 40 };
			// people walk the crossing's sidewalks when no train comes
			cc.peoplePrefab = Grow(cc.peoplePrefab, 11, "people");
			cc.peoplePrefab[10] = Once("pedestrian", Person);
			if (ls.peopleTypeToUse.Length == 0)
			{
				ls.peopleTypeToUse = new[] { 10 };
				ls.peopleOffset = new[] { -5f, 5f };
				ls.peopleObjPoolAmount = 2;
			}
		}

		static GameObject HoleRoad(string name)
		{
			GameObject go = PlayScene.Road(name);
			road r = go.GetComponent<road>();
			GameObject holes = Host.Obj("holeObsticles", go.transform);
			res_hole hole = holes.AddComponent<res_hole>();
			hole.holeObsticle = new GameObject[2];
			hole.leftPos = new Transform[2];
			hole.rightPos = new Transform[2];
			hole.leftSideVehicles = new GameObject[3];
			hole.rightSideVehicles = new GameObject[3];
			for (int side = 0; side < 2; side++)
			{
				float x = side == 0 ? -3f : 3f;
				GameObject h = Solid(Host.Obj(side == 0 ? "holeLeft" : "holeRight", holes.transform, new Vector3(x, 0, 30)), new Vector3(4, 1, 4));
				h.SetActive(false);
				hole.holeObsticle[side] = h;
				Transform[] pos = side == 0 ? hole.leftPos : hole.rightPos;
				for (int p = 0; p < 2; p++) pos[p] = Host.Obj("vehiclePos" + side + p, holes.transform, new Vector3(x, 0, 24 + p * 12)).transform;
				GameObject[] vehicles = side == 0 ? hole.leftSideVehicles : hole.rightSideVehicles;
				for (int v = 0; v < 3; v++)
				{
					GameObject car = Solid(Host.Obj("holeVehicle" + side + v, holes.transform), new Vector3(3, 2, 5));
					car.SetActive(false);
					vehicles[v] = car;
				}
			}
			r.specialLevelGO = holes;
			r.hasPowerUps = true;
			return go;
		}

		static GameObject TrainCrossingRoad()
		{
			GameObject go = PlayScene.Road("road_00_res_trainCrossing");
			road r = go.GetComponent<road>();
			r.isFixedIntervalRoad = true;
			GameObject crossing = Host.Obj("trainCrossing", go.transform, new Vector3(0, 0, 30));
			res_trainCrossing tc = crossing.AddComponent<res_trainCrossing>();
			Animation lights = Host.Anim(crossing, 2f, "crossingLights");
			lights.clip = lights.GetClip("crossingLights");
			tc.roadScript = r;
			// the train sets off as the crossing road is laid ahead, from far enough to cross just behind the cart; past the
			// road its cars go round (from the target back behind the last) clear of it
			tc.trainEngineStartPoint = Host.Obj("trainEngineStartPoint", crossing.transform, new Vector3(-250, 0, 12)).transform;
			tc.trainTarget = Host.Obj("trainTarget", crossing.transform, new Vector3(80, 0, 12)).transform;
			tc.trainContainer = Host.Obj("trainContainer", crossing.transform);
			tc.trains = new Transform[5];
			tc.trainConnectionPoint = new Transform[5];
			for (int i = 0; i < 5; i++)
			{
				GameObject car = Host.Obj(i == 0 ? "trainEngine" : "trainCar" + i, tc.trainContainer.transform, new Vector3(-250 - 16 * i, 0, 12));
				tc.trains[i] = Solid(car, new Vector3(14, 3, 3)).transform;
			}
			// each car hooks on behind the one in front; the first car behind the last, going round
			for (int i = 0; i < 5; i++)
				tc.trainConnectionPoint[i] = Host.Obj("connectionPoint" + i, tc.trains[i == 0 ? 4 : i - 1], new Vector3(-16, 0, 0)).transform;
			tc.trainContainer.SetActive(false);
			tc.trainMat = new[] { new Material { name = "trainRed" }, new Material { name = "trainBlue" } };
			GameObject bar = Host.Obj("crossingBar", crossing.transform, new Vector3(-5, 1, 0));
			bar.AddComponent<MeshRenderer>();
			tc.crossingBar = Host.Anim(bar, 1f, "crossingBarDown");
			tc.crossingBar.clip = tc.crossingBar.GetClip("crossingBarDown");
			tc.crossingOnLight = new GameObject[2];
			for (int i = 0; i < 2; i++)
			{
				tc.crossingOnLight[i] = Host.Obj("crossingOnLight" + i, crossing.transform, new Vector3(i == 0 ? -6 : 6, 3, 0));
				tc.crossingOnLight[i].AddComponent<Light>();
				tc.crossingOnLight[i].SetActive(false);
			}
			// the tow truck beside the crossing pulls out as the cart goes by
			GameObject truck = Host.Obj("towTruck", crossing.transform, new Vector3(8, 0, -10), 2);
			truck.AddComponent<MeshRenderer>();
			Host.Anim(truck, 2f, "towTruckPullOut").clip = truck.animation.GetClip("towTruckPullOut");
			BoxCollider truckTrigger = truck.AddComponent<BoxCollider>();
			truckTrigger.isTrigger = true;
			truckTrigger.center = new Vector3(0, 1.1f, 0);
			truckTrigger.size = new Vector3(20, 2, 1);
			truck.AddComponent<towTruck>();
			tc.tollTruck = truck.transform;
			truck.SetActive(false);
			// under the bar the camera ducks; the rails give a bump that pushes the cart down after
			cameraDuck duck = Trigger("cameraDuck", crossing.transform, new Vector3(0, 1.1f, -6)).AddComponent<cameraDuck>();
			duck.roadScript = r;
			uphill rails = Trigger("rails", crossing.transform, new Vector3(0, 1.1f, 12)).AddComponent<uphill>();
			rails.roadScript = r;
			rails.hasMetalSound = true;
			r.specialLevelGO = crossing;
			return go;
		}

		// ---------- Level 5 MA' NATURE: venus fly traps (static type 1), worm holes (static type 2), bigfoot, the doors ----------

		static void Level5(levelSettings ls, commandCenter cc)
		{
			level_fun fun = ls.gameObject.AddComponent<level_fun>();
			GameObject fly = Host.Obj("butterFly", ls.transform);
			Host.Anim(fly, 1f, "butterflyBite").clip = fly.animation.GetClip("butterflyBite");
			Host.Audio(fly, "butterflyBite");
			fun.butterFly = fly.transform;
			fun.butterflyRenderer = Host.Obj("butterflyMesh", fly.transform).AddComponent<SkinnedMeshRenderer>();
			fun.butterflyFlapping = Host.Audio(fly, "butterflyFlapping");
			fun.worm = Host.Obj("worm", ls.transform);
			fun.bigFootSound = Host.Audio(Host.Obj("bigFootSound", ls.transform));
			cc.staticObjPrefab = Grow(cc.staticObjPrefab, 3, "staticObj");
			cc.staticObjPrefab[1] = Once("venusFlyTrap", VenusFlyTrap);
			cc.staticObjPrefab[2] = Once("wormHole", WormHole);
			ls.staticTypeToUse = new[] { 1, 2 };
			ls.staticOffset = new[] { -1f, 1f };
			ls.staticObjsPoolAmount = 3;
			ls.hasFixedIntervalRoad = true;
			ls.intervalBeforeFixedRoad = 2;
			if (OnPlaceholders(ls.roads)) ls.roads = new[] { Once("bigFootRoad", BigFootRoad), WideRoad(StaticRoad("road_00_fun_a", 3)), WideRoad(StaticRoad("road_00_fun_b", 3)) };
			if (OnPlaceholders(ls.roadFixed)) ls.roadFixed = new[] { WideRoad(PlayScene.Road("road_00_fun_restart")), WideRoad(PlayScene.Road("road_00_fun_start")), Once("forestExitRoad", ForestExitRoad) };
			ls.roadFixedActivationNum = new[] { 0, 1, 8 };
		}

		static GameObject VenusFlyTrap()
		{
			GameObject root = Host.Obj("venusFlyTrap");
			Host.KinematicBody(root);
			venusFlyTrap venus = root.AddComponent<venusFlyTrap>();
			GameObject mesh = Host.Obj("venusMesh", root.transform);
			venus.myRenderer = mesh.AddComponent<SkinnedMeshRenderer>();
			venus.myAnimator = Host.Anim(mesh, 1.5f, "swing1Edit", "biteEdit");
			venus.myAnimator.clip = venus.myAnimator.GetClip("swing1Edit");
			GameObject head = Host.Obj("venusHead", mesh.transform, new Vector3(0, 1, 0.8f), 29);
			venus.biteTrigger = head.AddComponent<CapsuleCollider>();
			venus.biteTrigger.isTrigger = true;
			venus.biteTrigger.radius = 0.6f;
			venus.myShadow = Host.Obj("venusShadow", root.transform);
			GameObject radar = Host.Obj("venusRadar", root.transform, new Vector3(0, 2.5f, 0));
			SphereCollider radarSphere = radar.AddComponent<SphereCollider>();
			radarSphere.isTrigger = true;
			radarSphere.radius = 2f;
			radar.AddComponent<venusRadar>().venusFlyTrapScript = venus;
			venus.venusRadar = radar;
			root.SetActive(false);
			return Host.Prefab(root);
		}

		static GameObject WormHole()
		{
			GameObject root = Host.Obj("wormHole", null, Vector3.zero, 29);
			Host.KinematicBody(root);
			BoxCollider hole = root.AddComponent<BoxCollider>();
			hole.isTrigger = true;
			hole.center = new Vector3(0, 0.6f, 0);
			hole.size = new Vector3(1.2f, 1f, 1.2f);
			wormHole wh = root.AddComponent<wormHole>();
			wh.myRenderer = root.AddComponent<MeshRenderer>();
			GameObject worm = Host.Obj("worm", root.transform);
			worm.AddComponent<SkinnedMeshRenderer>();
			wh.wormAnimator = Host.Anim(worm, 1f, "wormOut");
			wh.wormAnimator.clip = wh.wormAnimator.GetClip("wormOut");
			worm.SetActive(false);
			root.SetActive(false);
			return Host.Prefab(root);
		}

		static GameObject BigFootRoad()
		{
			GameObject go = WideRoad(PlayScene.Road("road_00_fun_bigFoot"));
			road r = go.GetComponent<road>();
			r.isFixedIntervalRoad = true;
			GameObject spot = Host.Obj("bigFoot", go.transform, new Vector3(-10, 0, 40));
			bigFoot foot = spot.AddComponent<bigFoot>();
			foot.roadScript = r;
			foot.bigFootGO = Host.Obj("bigFootMesh", spot.transform);
			foot.bigFootGO.AddComponent<SkinnedMeshRenderer>();
			Host.Anim(foot.bigFootGO, 3f, "bigFootWatch").clip = foot.bigFootGO.animation.GetClip("bigFootWatch");
			foot.monkeySound = new[] { new AudioClip("bigFootGrunt0", 1f), new AudioClip("bigFootGrunt1", 1f) };
			r.specialLevelGO = spot;
			return go;
		}

		/// <summary>The forest's way out: three paths from the road's start to the three exits roadManager lays the next level
		/// at (one opened each time, through a door at its start; the other two exits closed). Each path is a forest road of
		/// its own (floor and trees on layer 9, the road's own floor only at its start) turned and climbing towards its exit,
		/// its trees closing in from the forest road's width to the walls of the road laid at the exit.</summary>
		static GameObject ForestExitRoad()
		{
			GameObject go = PlayScene.Road("road_00_fun_levelEnd", 0, 70, true);
			road r = go.GetComponent<road>();
			go.transform.Find("floor").localPosition = new Vector3(0, -0.5f, 5);
			go.transform.Find("floor").GetComponent<BoxCollider>().size = new Vector3(12, 1, 10);
			go.transform.Find("wallLeft").gameObject.SetActive(false);
			go.transform.Find("wallRight").gameObject.SetActive(false);
			GameObject exits = Host.Obj("forestExits", go.transform);
			float[] exitX = { -20.97065f, -0.4485f, 16.88909f };
			for (int i = 0; i < 3; i++)
			{
				// from a step below the road's start (the cart drops onto it) up to the exit's height
				Vector3 exit = new Vector3(exitX[i], 0.8376f + 0.05f, 71.76455f);
				GameObject path = Host.Obj("path" + i, exits.transform, Vector3.down * 0.05f);
				Host.Audio(path, "doorCreak");
				GameObject floor = Host.Obj("pathFloor", path.transform, new Vector3(0, -0.5f, exit.magnitude * 0.5f), 9);
				floor.AddComponent<BoxCollider>().size = new Vector3(24, 1, exit.magnitude + 2);
				GameObject door = Host.Obj("door", path.transform, new Vector3(0, 1.1f, 1), 2);
				Host.Anim(door, 1f, "doorOpen").clip = door.animation.GetClip("doorOpen");
				BoxCollider box = door.AddComponent<BoxCollider>();
				box.isTrigger = true;
				box.size = new Vector3(24, 2, 1);
				door.AddComponent<fun_door>();
				path.transform.localRotation = Quaternion.LookRotation(exit);
				// the trees end on the next road's walls, so that the cart running along them rolls onto it; at most 12.5 degrees
				// off straight ahead, so that a cart going straight glances off them (wallDetector) and turns along them
				Quaternion toPath = Quaternion.Inverse(path.transform.localRotation);
				for (int side = -1; side <= 1; side += 2)
				{
					Vector3 end = new Vector3(exitX[i] + side * 6.5f, 1 + exit.y, exit.z);
					Vector3 start = new Vector3(side * Mathf.Min(12, side * end.x + exit.z * Mathf.Tan(12.5f * Mathf.Deg2Rad)), 1, 0);
					GameObject trees = Host.Obj("pathTrees", path.transform, toPath * (start + end) * 0.5f, 9);
					trees.transform.localRotation = toPath * Quaternion.LookRotation(end - start);
					trees.AddComponent<BoxCollider>().size = new Vector3(1, 3, (end - start).magnitude);
				}
				path.SetActive(false);
			}
			for (int i = 0; i < 2; i++) Host.Obj("closedPath" + i, exits.transform).AddComponent<MeshRenderer>();
			r.specialLevelGO = exits;
			return go;
		}

		/// <summary>A forest road: the path in the middle, room to stray off it before the trees (the side walls).</summary>
		static GameObject WideRoad(GameObject go)
		{
			for (int side = 0; side < 2; side++)
			{
				Transform wall = go.transform.Find(side == 0 ? "wallLeft" : "wallRight");
				wall.localPosition = new Vector3(side == 0 ? -12f : 12f, wall.localPosition.y, wall.localPosition.z);
			}
			go.transform.Find("floor").GetComponent<BoxCollider>().size = new Vector3(24, 1, PlayScene.RoadLength);
			return go;
		}

		// ---------- Level 7 ROCK 'N' ROLL: road and side-road set-pieces with their explosions ----------

		static void Level7(levelSettings ls, commandCenter cc)
		{
			cc.miscPrefab[1] = Once("explosionDia", () => Explosion("explosionDia"));
			ls.miscTypeToUse = new[] { 1 };
			if (OnPlaceholders(ls.roads)) ls.roads = new[] { ls.roads[0], Once("diaRoadA", () => DiaRoad("road_00_dia_a", true)), Once("diaRoadB", () => DiaRoad("road_00_dia_b", false)) };
			if (OnPlaceholders(ls.roadFixed)) ls.roadFixed = new[] { ls.roadFixed[0], Once("diaStartRoad", DiaStartRoad), ls.roadFixed[2] };
			ls.roadFixedActivationNum = new[] { 0, 1, 12 };
		}

		/// <summary>The level's first road: its set-piece starts at the trigger (where the free version's trial ends).</summary>
		static GameObject DiaStartRoad()
		{
			GameObject go = PlayScene.Road("road_00_dia_start");
			road r = go.GetComponent<road>();
			GameObject piece = Host.Obj("diaStartSetPiece", go.transform);
			for (int i = 0; i < 4; i++)
			{
				GameObject part = Host.Obj("diaStartPart" + i, piece.transform, new Vector3(i % 2 == 0 ? -9 : 9, 0, 30 + i * 5));
				part.AddComponent<MeshRenderer>();
				Host.Anim(part, 2f, "diaStart" + i).clip = part.animation.GetClip("diaStart" + i);
			}
			r.specialLevelGO = piece;
			Trigger("diaTrigger", go.transform, new Vector3(0, 1.1f, 20)).AddComponent<dia_trigger>();
			return go;
		}

		internal static GameObject DiaRoad(string name, bool hasExplosion, int length = PlayScene.RoadLength)
		{
			GameObject go = PlayScene.Road(name, 0, length);
			road r = go.GetComponent<road>();
			GameObject piece = Host.Obj("diaSetPiece", go.transform);
			dia_animation dia = piece.AddComponent<dia_animation>();
			dia.hasExplosion = hasExplosion;
			GameObject building = Host.Obj("building", piece.transform, new Vector3(-10, 0, 45));
			building.AddComponent<MeshRenderer>();
			dia.myAnimation = Host.Anim(building, 2f, "buildingFalls");
			dia.myAnimation.clip = dia.myAnimation.GetClip("buildingFalls");
			dia.buildingAnimation = dia.myAnimation;
			dia.sideRoadAnimationObj = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				GameObject side = Host.Obj("sideRoadPiece" + i, piece.transform, new Vector3(12, 0, 20 + i * 10));
				side.AddComponent<MeshRenderer>();
				Host.Anim(side, 2f, "sideRoad" + i).clip = side.animation.GetClip("sideRoad" + i);
				side.SetActive(false);
				dia.sideRoadAnimationObj[i] = side;
			}
			r.specialLevelGO = piece;
			Trigger("diaRoadTrigger", go.transform, new Vector3(0, 1.1f, 20)).AddComponent<dia_trigger>();
			Trigger("diaSideRoadTrigger", go.transform, new Vector3(0, 1.1f, 5)).AddComponent<dia_trigger>().isForSideRoad = true;
			r.hasPowerUps = true;
			return go;
		}

		// ---------- Level 8 TEETERING: bridges whose parts fall or are blown off as the cart comes ----------

		static void Level8(levelSettings ls, commandCenter cc)
		{
			cc.miscPrefab[0] = Once("explosionSpray", () => Explosion("explosionSpray"));
			PlayJobs.DeadCarShadowProjector(cc);
			if (OnPlaceholders(ls.roads)) ls.roads = new[] { ls.roads[0], Once("bridgeBlownOff", () => BridgeRoad("road_00_bri_blownOff", 2)), Once("bridgeFalling", () => BridgeRoad("road_00_bri_falling", 0)) };
		}

		static GameObject BridgeRoad(string name, int type)
		{
			GameObject go = PlayScene.Road(name);
			go.GetComponent<road>().hasPowerUps = true;
			bri_animation bridge = go.AddComponent<bri_animation>();
			bridge.myRoadType = type;
			bridge.activateTrigger = Trigger("briTrigger", go.transform, new Vector3(0, 1.1f, 10));
			bridge.activateTrigger.AddComponent<bri_trigger>();
			// the deck: its left side hinged at an end (type 0: nothing under it, the road's floor only on the right side),
			// or two halves blown off the road (type 2); placed by Reboot
			if (type == 0)
			{
				go.transform.Find("floor").localPosition = new Vector3(3, -0.5f, PlayScene.RoadLength * 0.5f);
				go.transform.Find("floor").GetComponent<BoxCollider>().size = new Vector3(6, 1, PlayScene.RoadLength);
			}
			GameObject parts = Host.Obj("bridgeParts", go.transform);
			int count = type == 2 ? 2 : 1;
			bridge.myRigidbodies = new Rigidbody[count];
			for (int i = 0; i < count; i++)
			{
				GameObject part = Host.Obj("bridgeDeck" + i, parts.transform, Vector3.zero, type == 2 ? 0 : 9);
				part.AddComponent<MeshRenderer>();
				BoxCollider deck = part.AddComponent<BoxCollider>();
				deck.center = type == 2 ? new Vector3(i == 0 ? -3 : 3, -0.5f, 10) : new Vector3(-3, -0.5f, 28.5f);
				deck.size = type == 2 ? new Vector3(6, 1, 20) : new Vector3(6, 1, 59);
				bridge.myRigidbodies[i] = part.AddComponent<Rigidbody>();
				bridge.myRigidbodies[i].isKinematic = true;
				part.AddComponent<bri_fallingObj>();
				HandCart(go.transform, new Vector3(type == 2 && i == 0 ? -5 : 5, 0, 31.5f));
			}
			return go;
		}

		/// <summary>A wrecked hand car left on the bridge (layer 19, kinematic): the deck going pushes it, or blows it up; the cart
		/// crashes into it (its dead-car shadow point, child 0, and shadow, child 1).</summary>
		static void HandCart(Transform road, Vector3 at)
		{
			GameObject go = Host.Obj("handCart", road, at, 19);
			go.AddComponent<MeshRenderer>();
			Host.KinematicBody(go);
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.center = new Vector3(0, 0.75f, 0);
			box.size = new Vector3(2, 1.5f, 3);
			PlayJobs.ShadowPoint(go);
			Host.Obj("handCartShadow", go.transform, Vector3.zero, 18).AddComponent<Projector>();
		}

		// ---------- Level 10 REST-IN-PEACE: sinking roads, rising columns, tomb doors, skeletons and bone piles ----------

		static void Level10(levelSettings ls, commandCenter cc)
		{
			ls.audio.clip = new AudioClip("egyDoor", 4f); // stone grinding, as long as stones move
			cc.peoplePrefab = Grow(cc.peoplePrefab, 12, "people");
			cc.peoplePrefab[11] = Once("skeleton", Skeleton);
			ls.peopleTypeToUse = new[] { 11 };
			ls.peopleOffset = new[] { -1.5f, 1.5f };
			ls.peopleObjPoolAmount = 3;
			if (OnPlaceholders(ls.roads)) ls.roads = new[] { ls.roads[0], Once("sinkingRoad", SinkingRoad), Once("columnsRoad", ColumnsRoad) };
		}

		static GameObject SinkingRoad()
		{
			GameObject go = PlayScene.Road("road_00_egy_sinking");
			road r = go.GetComponent<road>();
			r.hasPowerUps = true;
			egy_road egy = go.AddComponent<egy_road>();
			egy.myFunction = 0;
			egy.startPos = new Vector3(0, 3, 0);
			GameObject slab = Host.Obj("sinkingSlab", go.transform, egy.startPos);
			slab.AddComponent<MeshRenderer>();
			egy.roadMesh = new[] { slab.transform };
			egy.columnCollider = new GameObject[0];
			egy.isOpenningDoor = new bool[2];
			egy_trigger trigger = Trigger("egyTrigger", go.transform, new Vector3(0, 1.1f, 5)).AddComponent<egy_trigger>();
			trigger.roadScript = r;
			trigger.egyRoadScript = egy;
			trigger.bricks = new Rigidbody[0];
			egy.egy_triggerScript = trigger;
			SkeletonSpots(r, 40f, egy.startPos.y);
			return go;
		}

		static GameObject ColumnsRoad()
		{
			GameObject go = PlayScene.Road("road_00_egy_columns");
			road r = go.GetComponent<road>();
			r.hasPowerUps = true;
			egy_road egy = go.AddComponent<egy_road>();
			egy.myFunction = 1;
			egy.roadMesh = new Transform[6];
			egy.columnCollider = new GameObject[6];
			for (int i = 0; i < 6; i++)
			{
				Vector3 at = new Vector3(i % 3 * 4 - 4, 0, i < 3 ? 25 : 45);
				GameObject column = Host.Obj("column" + i, go.transform, at);
				column.AddComponent<MeshRenderer>();
				egy.roadMesh[i] = column.transform;
				egy.columnCollider[i] = Host.Obj("columnCollider" + i, go.transform, at + Vector3.up * 8, 8);
				egy.columnCollider[i].AddComponent<BoxCollider>().size = new Vector3(2, 16, 2);
			}
			egy.isOpenningDoor = new bool[2];
			egy_trigger rise = Trigger("egyTrigger", go.transform, new Vector3(0, 1.1f, 5)).AddComponent<egy_trigger>();
			rise.roadScript = r;
			rise.egyRoadScript = egy;
			rise.bricks = new Rigidbody[0];
			egy.egy_triggerScript = rise;
			// the tomb's entrance: its doors open as the cart comes
			GameObject entrance = Host.Obj("tombEntrance", go.transform, new Vector3(0, 0, 55));
			egy_entrance doors = entrance.AddComponent<egy_entrance>();
			doors.doors = new Animation[2];
			for (int i = 0; i < 2; i++)
			{
				GameObject door = Host.Obj(i == 0 ? "doorLeft" : "doorRight", entrance.transform, new Vector3(i == 0 ? -3 : 3, 0, 0));
				door.AddComponent<MeshRenderer>();
				doors.doors[i] = Host.Anim(door, 1.5f, "tombDoorOpen");
				doors.doors[i].clip = doors.doors[i].GetClip("tombDoorOpen");
			}
			egy_trigger open = Trigger("entranceTrigger", go.transform, new Vector3(0, 1.1f, 35)).AddComponent<egy_trigger>();
			open.triggerType = 1;
			open.roadScript = r;
			open.egy_entranceScript = doors;
			// a pile of bones in the cart's way
			GameObject pile = Host.Obj("bonePile", go.transform, new Vector3(0, 0, 15), 2);
			BoxCollider pileBox = pile.AddComponent<BoxCollider>();
			pileBox.isTrigger = true;
			pileBox.center = new Vector3(0, 0.6f, 0);
			pileBox.size = new Vector3(2, 1, 2);
			skeletonDead bones = pile.AddComponent<skeletonDead>();
			bones.roadScript = r;
			bones.hitSound = new AudioClip("bonesScatter", 0.5f);
			bones.myRigidbodies = Ragdoll(pile.transform, "bone", 3);
			SkeletonSpots(r, 0f, 0f);
			return go;
		}

		/// <summary>Where the road's skeletons stand (the people spawn points of levels 10 and 12), facing the coming cart.</summary>
		static void SkeletonSpots(road r, float z, float y)
		{
			r.hasPeopleObjs = true;
			r.specialLevelGO = r.specialLevelGO ?? Host.Obj("skeletonSpots", r.transform);
			for (int i = 0; i < 2; i++)
				Host.Obj("skeletonSpot" + i, r.specialLevelGO.transform, new Vector3(0, y, z + 10 + i * 10)).transform.localRotation = Quaternion.Euler(0, 180, 0);
		}

		static GameObject Skeleton()
		{
			GameObject root = Host.Obj("skeleton");
			Rigidbody body = Host.KinematicBody(root);
			skeleton s = root.AddComponent<skeleton>();
			s.myRigidbody = body;
			s.myAnimator = Host.Anim(root, 1f, "waiting", "crumble", "swordUp", "swing");
			s.ani_waiting = s.myAnimator.GetClip("waiting");
			s.ani_crumble = s.myAnimator.GetClip("crumble");
			s.myAnimator.clip = s.ani_waiting;
			s.myRenderer = Host.Obj("skeletonMesh", root.transform).AddComponent<SkinnedMeshRenderer>();
			s.mySwordRenderer = Host.Obj("sword", root.transform).AddComponent<MeshRenderer>();
			s.swingClip = new AudioClip("swordSwing", 0.5f);
			s.myCollisionCollider = Host.Obj("skeletonCollision", root.transform, new Vector3(0, 1, 0)).AddComponent<CapsuleCollider>();
			s.myCollisionCollider.isTrigger = true;
			s.myRigidBodies = Ragdoll(root.transform, "skeletonBone", 3);
			root.SetActive(false);
			return Host.Prefab(root);
		}

		// ---------- Level 9 BEYOND: UFOs (misc 13), the mother UFO (14), drones (4), their rays, flames and explosions; the ray gun ----------

		static void Level9(levelSettings ls, commandCenter cc)
		{
			ls.gameObject.AddComponent<level_a51>();
			cc.miscPrefab[0] = Once("explosionSpray", () => Explosion("explosionSpray"));
			cc.miscPrefab[2] = Once("flame", Flame);
			cc.miscPrefab[4] = Once("drone", Drone);
			cc.miscPrefab[13] = Once("ufo", Ufo);
			cc.miscPrefab[14] = Once("motherUFO", MotherUfo);
			cc.miscPrefab[15] = Once("explosionUfo", () => Explosion("explosionUfo"));
			ls.miscTypeToUse = new[] { 0, 2, 4, 13, 14, 15 };
			if (OnPlaceholders(ls.roadFixed)) ls.roadFixed = new[] { ls.roadFixed[0], ls.roadFixed[1], Once("ufoArrivalRoad", UfoArrivalRoad), ls.roadFixed[2] };
			ls.roadFixedActivationNum = new[] { 0, 1, 3, 99 }; // the level ends when the mother UFO falls
			ls.startingRoadBlockAmount = 7; // the UFOs fly over the roads ahead, as far as roadList[5]
			// the baby's ray gun and its ammo display (shown from level 9 on)
			babyIK ik = cc.shoppingCartScript.babyIKScript;
			ik.rayGunAmmoFull = 10;
			cc.powerUpSound = Sounds(cc.powerUpSound, "rayGunPickUp", 5);
			cc.explosionClip = Sounds(cc.explosionClip, "explosionBig", 2);
			if (cc.shoppingCartScript.rayGun.GetComponent<Animation>() == null)
				Host.Anim(cc.shoppingCartScript.rayGun, 0.5f, "rayGunIn").clip = cc.shoppingCartScript.rayGun.animation.GetClip("rayGunIn");
			ik.rayGunDisplay = Once("rayGunDisplay", () =>
			{
				GameObject display = Host.Obj("rayGunDisplay", null, Vector3.zero, Host.UILayer);
				Host.Anim(display, 0.5f, "rayGunDisplayIn", "rayGunDisplayDestroy").clip = display.animation.GetClip("rayGunDisplayIn");
				rayGunDisplay shown = display.AddComponent<rayGunDisplay>();
				shown.rayGunDisplayBar = Host.Obj("rayGunDisplayBar", display.transform).transform;
				shown.rayGunDisplayTxt = Host.Text("rayGunDisplayTxt", display.transform);
				return Host.Prefab(display);
			});
		}

		/// <summary>The road where the UFOs arrive, with the ray gun lying on it.</summary>
		static GameObject UfoArrivalRoad()
		{
			GameObject go = PlayScene.Road("road_00_a51_ufoArrival");
			road r = go.GetComponent<road>();
			Trigger("spawnUFOTrigger", go.transform, new Vector3(0, 1.1f, 5)).AddComponent<spawnUFOTrigger>().roadScript = r;
			GameObject gun = Host.Obj("rayGunPickup", go.transform, new Vector3(0, 1f, 25), 20);
			gun.tag = "rayGun";
			gun.AddComponent<MeshRenderer>();
			BoxCollider box = gun.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(12, 1.5f, 1);
			return go;
		}

		static GameObject Ufo()
		{
			GameObject root = Host.Obj("ufo", null, Vector3.zero, 19);
			Rigidbody body = Host.KinematicBody(root);
			body.drag = 7;
			ufo u = root.AddComponent<ufo>();
			u.myCollider = root.AddComponent<SphereCollider>();
			u.myCollider.isTrigger = true;
			Host.Audio(root, "ufoRay");
			u.ufoMesh = Host.Obj("ufoMesh", root.transform).transform;
			u.ufoMesh.gameObject.AddComponent<MeshRenderer>();
			u.rayRenderer = Host.Obj("ufoRay", root.transform).AddComponent<LineRenderer>();
			u.lifeDisplay = Host.Obj("lifeDisplay", root.transform, Vector3.up * 3).transform;
			u.lifeDisplayBar = Host.Obj("lifeDisplayBar", u.lifeDisplay).transform;
			root.SetActive(false);
			return Host.Prefab(root);
		}

		static GameObject MotherUfo()
		{
			GameObject root = Host.Obj("motherUFO", null, Vector3.zero, 19);
			Rigidbody body = Host.KinematicBody(root);
			body.drag = 7;
			SphereCollider sphere = root.AddComponent<SphereCollider>();
			sphere.isTrigger = true;
			sphere.radius = 12f;
			motherUFO m = root.AddComponent<motherUFO>();
			Host.Audio(root, "motherUfoRay");
			m.ufoMesh = Host.Obj("motherUfoMesh", root.transform).transform;
			m.ufoMesh.gameObject.AddComponent<MeshRenderer>();
			m.shootPoint = Host.Obj("shootPoint", root.transform, Vector3.down * 3).transform;
			m.rayRenderer = Host.Obj("motherUfoRay", root.transform).AddComponent<LineRenderer>();
			m.dyingFlame = Host.Obj("dyingFlame", root.transform);
			m.dyingFlame.SetActive(false);
			m.lifeDisplay = Host.Obj("lifeDisplay", root.transform, Vector3.up * 8).transform;
			m.lifeDisplayBar = Host.Obj("lifeDisplayBar", m.lifeDisplay).transform;
			root.SetActive(false);
			return Host.Prefab(root);
		}

		static GameObject Drone()
		{
			GameObject root = Host.Obj("drone", null, Vector3.zero, 13);
			Rigidbody body = Host.KinematicBody(root);
			body.drag = 8;
			root.AddComponent<SphereCollider>().isTrigger = true;
			drone d = root.AddComponent<drone>();
			GameObject mesh = Host.Obj("droneMesh", root.transform);
			mesh.AddComponent<MeshRenderer>();
			Host.Anim(mesh, 1f, "droneLand").clip = mesh.animation.GetClip("droneLand");
			d.droneMesh = mesh.transform;
			GameObject radar = Host.Obj("droneRadar", root.transform);
			radar.AddComponent<SphereCollider>().isTrigger = true;
			radar.AddComponent<droneRadar>().droneScript = d;
			root.SetActive(false);
			return Host.Prefab(root);
		}

		/// <summary>A flame left burning on the road where a ray hit: it costs a balloon (layer 18, the level's hazard).</summary>
		static GameObject Flame()
		{
			GameObject root = Host.Obj("flame", null, Vector3.zero, 18);
			Host.KinematicBody(root);
			BoxCollider box = root.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.center = new Vector3(0, 0.8f, 0);
			box.size = new Vector3(2, 1.4f, 2);
			root.AddComponent<MeshRenderer>();
			root.SetActive(false);
			return Host.Prefab(root);
		}

		/// <summary>A pooled explosion (misc pool): the Detonator stand-in, put away again when it is over.</summary>
		static GameObject Explosion(string name)
		{
			GameObject go = Host.Obj(name);
			go.AddComponent<Detonator>();
			go.SetActive(false);
			return Host.Prefab(go);
		}

		static GameObject Person()
		{
			GameObject root = Host.Obj("pedestrian", null, Vector3.zero, 29);
			Rigidbody body = Host.KinematicBody(root);
			CapsuleCollider cap = root.AddComponent<CapsuleCollider>();
			cap.isTrigger = true;
			cap.center = new Vector3(0, 1, 0);
			Animation anim = Host.Anim(root, 1f, "walk");
			anim.clip = anim.GetClip("walk");
			people p = root.AddComponent<people>();
			p.myRigidbody = body;
			p.myAnimator = anim;
			p.originalWalk = anim.clip;
			p.myRenderer = Host.Obj("pedestrianMesh", root.transform).AddComponent<SkinnedMeshRenderer>();
			p.myRigidbodies = Ragdoll(root.transform, "pedestrianBone", 3);
			root.SetActive(false);
			return Host.Prefab(root);
		}

		// ---------- shared pieces ----------

		/// <summary>A trigger box across the road, clear of its floor, on layer 2: the cart's alone.</summary>
		internal static GameObject Trigger(string name, Transform parent, Vector3 localPosition, float depth = 1f)
		{
			GameObject go = Host.Obj(name, parent, localPosition, 2);
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(12, 2, depth);
			return go;
		}

		/// <summary>A fixed obstacle the cart crashes into (layer 13, drag 6: the cart's collision kills it head on): its box standing on the road, a renderer.</summary>
		static GameObject Solid(GameObject go, Vector3 size)
		{
			go.layer = 13;
			go.AddComponent<MeshRenderer>();
			Host.KinematicBody(go).drag = 6;
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.center = new Vector3(0, size.y * 0.5f, 0);
			box.size = size;
			return go;
		}

		/// <summary>Ragdoll bones: kinematic rigidbodies with their colliders off until the body goes limp.</summary>
		static Rigidbody[] Ragdoll(Transform parent, string name, int count)
		{
			Rigidbody[] bones = new Rigidbody[count];
			for (int i = 0; i < count; i++)
			{
				GameObject bone = Host.Obj(name + i, parent, new Vector3(0, 0.5f + i * 0.5f, 0));
				bones[i] = bone.AddComponent<Rigidbody>();
				bones[i].isKinematic = true;
				bone.AddComponent<BoxCollider>().enabled = false;
			}
			return bones;
		}

		/// <summary>A level's own road (an asset) that carries static obstacles at its path targets and brings power-ups.</summary>
		static GameObject StaticRoad(string name, int maxStaticObjs)
		{
			GameObject go = PlayScene.Road(name);
			road r = go.GetComponent<road>();
			r.hasStaticObjs = true;
			r.maxStaticObjs = maxStaticObjs;
			r.hasPowerUps = true;
			return go;
		}

		/// <summary>Whether the level still holds the placeholder roads (not roads another hook has put in for a job of its own).</summary>
		static bool OnPlaceholders(GameObject[] roads)
		{
			foreach (GameObject r in roads) if (r != null && r.name.StartsWith("road_00_jobs")) return false;
			return true;
		}

		static readonly System.Collections.Generic.Dictionary<string, GameObject> made = new System.Collections.Generic.Dictionary<string, GameObject>();

		/// <summary>A prefab or road made once per world (a new world empties it): reloading the play scene reuses it.</summary>
		internal static GameObject Once(string key, Func<GameObject> build)
		{
			GameObject go;
			if (made.TryGetValue(key, out go) && go != null) return go;
			return made[key] = build();
		}

		/// <summary>The scene's sound list with this clip at this index (when the list is shorter).</summary>
		static AudioClip[] Sounds(AudioClip[] clips, string name, int index)
		{
			if (clips.Length > index) return clips;
			AudioClip[] more = new AudioClip[index + 1];
			Array.Copy(clips, more, clips.Length);
			for (int i = clips.Length; i <= index; i++) more[i] = new AudioClip(name, 1f);
			return more;
		}

		/// <summary>A pool prefab array grown to this length, new slots blank.</summary>
		internal static GameObject[] Grow(GameObject[] list, int length, string name)
		{
			if (list.Length >= length) return list;
			GameObject[] grown = new GameObject[length];
			Array.Copy(list, grown, list.Length);
			for (int i = list.Length; i < length; i++) grown[i] = PlayScene.Blank(name + i);
			return grown;
		}
	}
}
