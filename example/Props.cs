// Props and leftover pieces of play, put where their own code, names and fields place them: on the levels' roads
// through PlayScene's level hooks (added once to each road, an asset made once per world), on the cars, the police
// car and the photographer through their builders, on the splash, main menu and map through their scenes. Blank art.
using System;
using UnityEngine;

namespace RunawayBaby
{
	public static class Props
	{
		public static void Register()
		{
			Hook(3, (ls, cc) => OnRoads(ls, "riv", "riv_triggers", r => LevelObstacles.Trigger("riv_triggers", r, new Vector3(0f, 1f, 30f)).AddComponent<riv_triggers>()));
			Hook(4, Level4);
			Hook(5, (ls, cc) => OnRoads(ls, "fun", "deco", Trees));
			Hook(7, (ls, cc) => OnRoads(ls, "dia", "smoke", Smoke));
			Hook(8, (ls, cc) => OnRoads(ls, "bri", "specialJump", Jumps));
			Hook(10, (ls, cc) => OnRoads(ls, "egy", "ghost", Ghost));
			Hook(11, (ls, cc) =>
			{
				OnFixed(ls, "drop", "rayCastDetectFallStart", FallStartEnd);
				OnRoads(ls, "mtn", "pushDown", Slopes);
			});
			Hook(12, (ls, cc) => OnFixed(ls, "tunnel", "blackBoxTrigger", BlackBox));
			Hook(13, (ls, cc) => OnRoads(ls, "wonder", "candyCane", Bell));
			Hook(14, (ls, cc) => OnFixed(ls, "levelEnd", "deco", OuterTree));
			Hook(15, Level15);
		}

		static void Hook(int level, Action<levelSettings, commandCenter> hook)
		{
			PlayScene.levelHooks["props" + level] = hook;
			PlayScene.levelHookLevels["props" + level] = new[] { level };
		}

		/// <summary>Puts the prop (once, found by its name) on the level's normal roads; a road every level shares is
		/// first swapped for the level's own copy of it.</summary>
		static void OnRoads(levelSettings ls, string tag, string name, Action<Transform> add)
		{
			for (int i = 1; i < ls.roads.Length; i++)
			{
				if (Shared(ls.roads[i])) ls.roads[i] = PlayScene.Road(ls.roads[i].name + "_" + tag);
				if (ls.roads[i].transform.Find(name) == null) add(ls.roads[i].transform);
			}
		}

		/// <summary>Puts the prop (once) on the level's own fixed roads whose name holds this word.</summary>
		static void OnFixed(levelSettings ls, string word, string name, Action<Transform> add)
		{
			foreach (GameObject r in ls.roadFixed)
				if (!Shared(r) && r.name.Contains(word) && r.transform.Find(name) == null) add(r.transform);
		}

		/// <summary>Whether the road is one of the placeholder roads every level shares.</summary>
		static bool Shared(GameObject road)
		{
			return Array.IndexOf(new[] { "a", "b", "interval", "restart", "start", "levelEnd", "finish", "last" }, road.name.Substring(8)) >= 0;
		}

		// ---------- on the roads ----------

		/// <summary>Level 5's forest: a tree that turns with the camera and one that turns to face it, under the road's decos.</summary>
		static void Trees(Transform road)
		{
			Transform deco = Host.Obj("deco", road).transform;
			Prefabs.Art("tree", deco, new Vector3(8f, 0f, 20f)).AddComponent<treeLookAtCamera>();
			GameObject exact = Prefabs.Art("treeExact", deco, new Vector3(-8f, 0f, 40f));
			exact.AddComponent<treeLookAtExact>().myRenderer = exact.renderer;
		}

		/// <summary>Level 14's last road: a tree that turns to the camera once the baby is dead.</summary>
		static void OuterTree(Transform road)
		{
			Prefabs.Art("outerTree", Host.Obj("deco", road).transform, new Vector3(4f, 0f, 46f)).AddComponent<treeLookAtCameraOuter>();
		}

		/// <summary>Level 7's wrecks smoke: an emitter that starts and stops at random times, in one of two materials.</summary>
		static void Smoke(Transform road)
		{
			GameObject go = Prefabs.Art("smoke", road, new Vector3(-7f, 0f, 30f));
			go.AddComponent<ParticleEmitter>().emit = true;
			RandomEmitterToggle t = go.AddComponent<RandomEmitterToggle>();
			t.startTimeMin = 1f;
			t.startTimeMax = 2f;
			t.stopTimeMin = 4f;
			t.stopTimeMax = 5f;
			t.firstMaterial = new Material { name = "smokeDark" };
			t.secondMaterial = new Material { name = "smokeLight" };
		}

		/// <summary>Level 8's bridges: the road's jump is raised from the start of the road and set back at its end.</summary>
		static void Jumps(Transform road)
		{
			road r = road.GetComponent<road>();
			for (int i = 0; i < 2; i++)
			{
				specialJump j = LevelObstacles.Trigger(i == 0 ? "specialJump" : "specialJumpEnd", road, new Vector3(0f, 1f, i == 0 ? 5f : 55f)).AddComponent<specialJump>();
				j.roadScript = r;
				j.isOnTrigger = i == 0;
				j.jumpHeightNormal = r.jumpHeightNormal;
				j.jumpHeightSpecial = r.jumpHeightNormal * 3 / 2;
			}
		}

		/// <summary>Level 10's tombs: a ghost beside the road that fades in.</summary>
		static void Ghost(Transform road)
		{
			GameObject go = Prefabs.Art("ghost", road, new Vector3(-4f, 1f, 30f));
			ghostMaterialFadeIn g = go.AddComponent<ghostMaterialFadeIn>();
			g.ghostMeshRenderer = (MeshRenderer)go.renderer;
			g.colorStart = new Color(1f, 1f, 1f, 0f);
			g.colorFinal = new Color(1f, 1f, 1f, 0.6f);
		}

		/// <summary>Level 11's drop off the cliff: the fall's start and end marks.</summary>
		static void FallStartEnd(Transform road)
		{
			Host.Obj("rayCastDetectFallStart", road, new Vector3(0f, 0f, 40f)).AddComponent<rayCastDetectFallStartEnd>();
			Host.Obj("rayCastDetectFallEnd", road, new Vector3(0f, 0f, 60f)).AddComponent<rayCastDetectFallStartEnd>();
		}

		/// <summary>Level 12's tunnels (the black hole): at the mouth the baby turns on the black box inside.</summary>
		static void BlackBox(Transform road)
		{
			GameObject box = Prefabs.Art("blackBox", road, new Vector3(0f, 1f, 30f));
			box.SetActive(false);
			LevelObstacles.Trigger("blackBoxTrigger", road, new Vector3(0f, 1f, 2f)).AddComponent<blackBoxTrigger>().blackBox = box;
		}

		/// <summary>Level 13's candy canes: a bell hanging four levels under the road, falling free once knocked; each
		/// new road block hangs it back with its power-up collider on.</summary>
		static void Bell(Transform road)
		{
			Transform cane = Prefabs.Art("candyCane", road, new Vector3(7f, 0f, 30f)).transform;
			Transform hook = Host.Obj("hook", Host.Obj("arm", cane, new Vector3(0f, 4f, 0f)).transform, new Vector3(-1.5f, -0.5f, 0f)).transform;
			GameObject bell = Prefabs.Art("bell", hook, Vector3.zero);
			bell.AddComponent<BoxCollider>();
			bell.AddComponent<Rigidbody>();
			candyCaneBell b = bell.AddComponent<candyCaneBell>();
			b.powerUpCol = Host.Obj("powerUp", bell.transform).AddComponent<CapsuleCollider>();
			b.powerUpCol.isTrigger = true;
			b.powerUpCol.enabled = false;
		}

		/// <summary>Level 11's steep part: the push down (the camera lowered from its high place) and the restore after it.</summary>
		static void Slopes(Transform road)
		{
			road r = road.GetComponent<road>();
			string[] functions = { "pushDown", "restore" };
			for (int i = 0; i < 2; i++)
			{
				downHill d = LevelObstacles.Trigger(functions[i], road, new Vector3(0f, 1f, 10f + 24f * i), 16f).AddComponent<downHill>();
				d.roadScript = r;
				d.myFunction = functions[i];
			}
		}

		// ---------- on the pools' prefabs ----------

		/// <summary>Level 4's walkers (people type 10): the pedestrian prefab carries its pedestrian part too.</summary>
		static void Level4(levelSettings ls, commandCenter cc)
		{
			GameObject go = cc.peoplePrefab.Length > 10 ? cc.peoplePrefab[10] : null;
			if (go == null || go.GetComponent<people>() == null || go.GetComponent<pedestrian>() != null) return;
			pedestrian p = go.AddComponent<pedestrian>();
			p.useLegacyAnimation = true;
			p.myRigidbodies = go.GetComponent<people>().myRigidbodies;
		}

		/// <summary>Level 15's thrown dynamite (misc type 11) carries its fuse counter.</summary>
		static void Level15(levelSettings ls, commandCenter cc)
		{
			GameObject go = cc.miscPrefab[11];
			if (go.GetComponent<dynamite>() == null || go.transform.Find("defuseCounter") != null) return;
			GameObject counter = Host.Obj("defuseCounter", go.transform, new Vector3(0f, 0.4f, 0f));
			counter.AddComponent<ParticleEmitter>().emit = true;
			counter.AddComponent<powerUpDefuseCounter>();
		}

		// ---------- on the cars and people (called from their builders) ----------

		/// <summary>The car's shadow (its child "carShadow") keeps level, turning only with the car's heading.</summary>
		public static void CarShadow(GameObject car)
		{
			car.transform.Find("carShadow").gameObject.AddComponent<carShadow>();
		}

		/// <summary>The police car's two roof lights, flashing.</summary>
		public static void PoliceLights(Transform car)
		{
			for (int i = 0; i < 2; i++) Host.Obj("policeLight" + i, car, new Vector3(i - 0.5f, 1.6f, 0f)).AddComponent<Light>().gameObject.AddComponent<lightsFlashing>();
		}

		/// <summary>The photographer's news van, parked behind him, with his parts.</summary>
		public static void NewsVan(press p)
		{
			GameObject van = Prefabs.Art("newsVanWithPhotographer", p.transform.parent, p.transform.localPosition + new Vector3(3f, 0f, 4f));
			Host.KinematicBody(van);
			newsVanWithPhotographer n = van.AddComponent<newsVanWithPhotographer>();
			n.currentRoadBlockScript = p.currentRoadBlockScript;
			n.myRigidbodies = p.myRigidbodies;
			n.myEquipment = p.myEquipment;
			n.myEquipmentHand = p.myEquipmentHand;
			n.myPose = p.myPose;
			n.myRenderer = p.myRenderer;
			n.myCollider = p.myCollider;
			n.cameraFlash = p.cameraFlash;
		}

		// ---------- in the splash, main menu and map ----------

		/// <summary>The splash's loading art, kept over the load of the main menu (the splash's objects to destroy after it).</summary>
		public static void SplashKept(splashScreen s)
		{
			GameObject go = Prefabs.Art("splashLoading", null, new Vector3(0f, 0f, Prefabs.UIDepth + 0.5f));
			go.AddComponent<dontDestoryOnLoad>();
			s.GOToDestroyAfterLoad = new[] { go };
		}
	}
}
