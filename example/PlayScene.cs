// The play scene: commandCenter with what it reads, the level prefabs with their roads (blank placeholders
// with their path targets), the pools' prefabs, the shopping cart with its managers, the HUD, cameras and skybox.
// The level and mode are chosen the game's own way: the gameManager (kept across scenes) holds the player
// level and gameMode when "play" loads (see Load).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RunawayBaby
{
	public static class PlayScene
	{
		/// <summary>Used for the gameManager prefab when the scene loads without a gameManager (a pro build or not).</summary>
		public static bool pro;

		/// <summary>Hooks for level-specific work: called with each level's placeholder (levelSettings on an asset,
		/// its roads already set) and the scene's commandCenter (whose pool prefab arrays they may fill), keyed by level.
		/// Several hooks per level may be set under different names.</summary>
		public static readonly Dictionary<string, Action<levelSettings, commandCenter>> levelHooks = new Dictionary<string, Action<levelSettings, commandCenter>>();
		/// <summary>The levels a hook applies to, by hook name (no entry: every level).</summary>
		public static readonly Dictionary<string, int[]> levelHookLevels = new Dictionary<string, int[]>();

		public const int RoadLength = 60;
		/// <summary>The height the world's roads start at, away from the UI panels in front of CameraUI at the origin.</summary>
		public const float WorldY = -50f;
		/// <summary>Road blocks in a placeholder level: the start road, normal roads, and the level change road at this number.</summary>
		public const int RoadsPerLevel = 6;

		/// <summary>What the map does before a level starts: the gameManager (kept across scenes, made if missing) gets the
		/// player level and the mode, then "play" loads (through the kept infoMenu's cover and traffic light, if there is one,
		/// as after the map's go button; else at once, as when the player opens the scene itself).</summary>
		public static gameManager Load(int level, bool endless = false, bool isPro = false)
		{
			pro = isPro;
			Scenes.RegisterAll();
			GameObject found = GameObject.Find("_gameManager");
			gameManager gm = found != null ? found.GetComponent<gameManager>() : null;
			if (gm == null) Engine.Build(() => gm = Prefabs.GameManager(isPro));
			gm.SetPlayerLevel(level);
			gm.gameMode = endless ? 1 : 0;
			GameObject menu = GameObject.Find("infoMenu");
			if (menu == null)
			{
				Engine.LoadScene("play");
				Engine.Step();
				return gm;
			}
			infoMenu im = menu.GetComponent<infoMenu>();
			int loads = Engine.levelsLoaded.Count;
			im.bgPlaneScript.FadeIn();
			im.trafficLightScript.TrafficLightIn(false);
			for (int i = 0; i < 600 && Engine.levelsLoaded.Count == loads; i++) Engine.Step();
			Engine.Step();
			return gm;
		}

		public static void Build()
		{
			GameObject gmObj = GameObject.Find("_gameManager");
			bool isPro = gmObj != null ? gmObj.GetComponent<gameManager>().isProVersion : pro;

			// inputManager starts before commandCenter, whose Start sets up the start speed through it
			GameObject imObj = Host.Obj("_inputManager");
			inputManager im = imObj.AddComponent<inputManager>();
			GameObject ccObj = Host.Obj("_commandCenter");
			commandCenter cc = ccObj.AddComponent<commandCenter>();
			cc.gameManagerPrefab = Asset("_gameManager" + (isPro ? "Pro" : ""), () => Prefabs.GameManager(isPro).gameObject);
			cc.infoMenuPrefab = Asset("infoMenu", () => Prefabs.InfoMenu().gameObject);
			cc.roadList = new List<GameObject>();

			// Cameras
			cc.CameraUI = Prefabs.Cameras();
			GameObject camUI = cc.CameraUI.gameObject;
			GameObject camRig = Host.Obj("cameraContainer");
			GameObject mainCam = Host.Find("Main Camera");
			mainCam.transform.parent = camRig.transform;
			mainCam.transform.localPosition = Vector3.zero;
			mainCam.transform.localRotation = Quaternion.Euler(9, 0, 0);
			mainCam.AddComponent<FlareLayer>().enabled = false;

			// Shopping cart
			GameObject cart = Host.Obj("shoppingCart", null, new Vector3(0, WorldY, 2), 14);
			cart.tag = "baby";
			Rigidbody cartBody = cart.AddComponent<Rigidbody>();
			cartBody.mass = 100;
			cartBody.freezeRotation = true;
			BoxCollider normalCollider = cart.AddComponent<BoxCollider>();
			normalCollider.center = new Vector3(0, 0.5f, 0);
			normalCollider.size = new Vector3(1, 1, 1.6f);
			AudioSource roll = Host.Audio(cart, "rolling");
			roll.loop = true;
			shoppingCart sc = cart.AddComponent<shoppingCart>();
			sc.enabled = false;
			sc.shoppingCartRoll = roll;
			sc.normalCollider = normalCollider;
			sc.commandCenterScript = cc;
			cc.shoppingCart = cart;
			cc.shoppingCartScript = sc;

			GameObject mesh = Host.Obj("shoppingCartMesh", cart.transform);
			mesh.AddComponent<MeshRenderer>();
			mesh.AddComponent<Rigidbody>();
			mesh.AddComponent<BoxCollider>().enabled = false;
			// the ball the cart falls in (level 17): the mesh's, where the fall's hits are read (divDetector)
			SphereCollider sphereCollider = sc.sphereCollider = mesh.AddComponent<SphereCollider>();
			sphereCollider.center = new Vector3(0, 0.5f, 0);
			sphereCollider.radius = 0.5f;
			sphereCollider.enabled = false;
			sc.myHingeJoint = mesh.AddComponent<HingeJoint>();
			sc.myHingeJoint.connectedBody = cartBody;
			sc.shoppingCartMesh = mesh.transform;
			sc.wheels = new Transform[4];
			for (int i = 0; i < 4; i++)
			{
				GameObject wheel = Host.Obj("wheel" + i, mesh.transform, new Vector3(i % 2 == 0 ? -0.4f : 0.4f, 0.1f, i < 2 ? 0.6f : -0.6f));
				wheel.AddComponent<SphereCollider>().enabled = false;
				sc.wheels[i] = wheel.transform;
			}
			sc.tireMarksTrail = new TrailRenderer[2];
			for (int i = 0; i < 2; i++) sc.tireMarksTrail[i] = Host.Obj("tireMarks" + i, cart.transform).AddComponent<TrailRenderer>();
			sc.sparksEmitter = Emitter("sparks", cart.transform);
			sc.trailSnow = Emitter("trailSnow", cart.transform);
			sc.trailSnow.gameObject.SetActive(false);
			sc.snowDust = Emitter("snowDust", cart.transform);
			sc.snowDust.gameObject.SetActive(false);

			GameObject baby = Host.Obj("baby", mesh.transform, new Vector3(0, 0.8f, 0));
			sc.babyAnimator = baby.AddComponent<Animator>();
			babyIK ik = baby.AddComponent<babyIK>();
			ik.enabled = false;
			ik.shoppingCartScript = sc;
			ik.gun = Host.Obj("gun", baby.transform);
			ik.gunBeam = ik.gun.AddComponent<LineRenderer>();
			ik.gunBeam.enabled = false;
			ik.babyAmmoDisplay = Host.Obj("babyAmmoDisplay", baby.transform);
			Host.Anim(ik.babyAmmoDisplay, 1f, "rayGunDisplayDestroy");
			ik.rayGunDisplayBar = Host.Obj("rayGunDisplayBar", ik.babyAmmoDisplay.transform).transform;
			ik.rayGunDisplayTxt = Host.Text("rayGunDisplayTxt", ik.babyAmmoDisplay.transform);
			sc.babyIKScript = ik;
			sc.babyLookAtTarget = Host.Obj("babyLookAtTarget", cart.transform, new Vector3(0, 1, 5)).transform;
			sc.follower = Host.Obj("follower").transform;

			sc.rayGun = Host.Obj("rayGun", baby.transform);
			Host.Audio(sc.rayGun, "rayGun");
			sc.dynamite = Host.Obj("dynamite", baby.transform);
			sc.frontTrigger = Host.Obj("frontTrigger", cart.transform, new Vector3(0, 0.5f, 1));

			sc.balloonRotPivot = Host.Obj("balloonRotPivot", cart.transform, new Vector3(0, 1.5f, 0)).transform;
			sc.balloonTarget = Host.Obj("balloonTarget", cart.transform, new Vector3(0, 1.5f, 0)).transform;
			GameObject balloonString = Host.Obj("balloon_onBabyString", null, sc.balloonTarget.position);
			balloonString.AddComponent<MeshRenderer>();
			sc.balloon_onBabyString = balloonString.transform;
			GameObject blackBalloon = Host.Obj("balloonBlack");
			blackBalloon.AddComponent<MeshRenderer>();
			sc.balloonBlackScript = blackBalloon.AddComponent<balloonBlack>();
			sc.balloonBlackScript.myTransform = blackBalloon.transform;
			blackBalloon.SetActive(false);
			sc.deathPhysicsMaterial = new PhysicMaterial();

			GameObject shadow = Host.Obj("blobShadow", cart.transform);
			sc.blobShadow = shadow.transform;
			blogShadowOrientation shadowScript = shadow.AddComponent<blogShadowOrientation>();
			shadowScript.shoppingCartMesh = mesh.transform;
			shadowScript.cameraMain = mainCam.transform;
			shadowScript.myTransform = shadow.transform;
			shadowScript.myProjector = Host.Obj("projector", shadow.transform).AddComponent<Projector>();
			sc.blogShadowOrientationScript = shadowScript;

			GameObject deadBaby = Host.Obj("deadBaby");
			sc.deadBabyRigidbody = new Rigidbody[11];
			sc.deadBabyJoint = new CharacterJoint[10];
			for (int i = 0; i < 11; i++)
			{
				GameObject part = i == 0 ? deadBaby : Host.Obj("deadBabyPart" + i, deadBaby.transform);
				sc.deadBabyRigidbody[i] = part.AddComponent<Rigidbody>();
				if (i > 0) sc.deadBabyJoint[i - 1] = part.AddComponent<CharacterJoint>();
			}
			sc.deadBaby = deadBaby.transform;
			deadBaby.SetActive(false);
			sc.brokenCart = Host.Obj("brokenCart").transform;
			sc.brokenCart.gameObject.SetActive(false);
			sc.deadSmoke = Host.Obj("deadSmoke").transform;
			sc.deadSmokeWhite = Emitter("deadSmokeWhite", sc.deadSmoke);
			sc.deadSmoke.gameObject.SetActive(false);
			sc.deadCarShadow = Host.Obj("deadCarShadow").transform;
			sc.deadCarShadow.gameObject.SetActive(false);

			GameObject sensor = Host.Obj("jumpLandingSensor", cart.transform, new Vector3(0, 0.05f, 0));
			BoxCollider sensorBox = sensor.AddComponent<BoxCollider>();
			sensorBox.isTrigger = true;
			sensorBox.size = new Vector3(0.8f, 0.2f, 0.8f);
			jumpLandingSensor sensorScript = sensor.AddComponent<jumpLandingSensor>();
			sc.jumpLandingSensor = sensor;
			sensor.SetActive(false);

			GameObject wallDet = Host.Obj("wallDetector", cart.transform, new Vector3(0, 1f, 0), 14);
			BoxCollider wallBox = wallDet.AddComponent<BoxCollider>();
			wallBox.isTrigger = true;
			wallBox.size = new Vector3(1.2f, 0.6f, 1.8f);
			wallDetector wd = wallDet.AddComponent<wallDetector>();
			wd.shoppingCartScript = sc;
			wd.shoppingCart = cart.transform;
			sc.wallDetectorScript = wd;

			// the through-wall check: a trigger box just ahead of the wall detector's front that keeps the cart off the side walls
			// (off with the wall detector: level 17's fall, the mother's balloon); what it meets head-on it takes before the wall
			// detector does (a bite once), on layer 15 (the cart's other layer, uphill.cs:26) that cars' horns and layer 2's zones skip
			GameObject twc = Host.Obj("throughWallCheck", wallDet.transform, new Vector3(0, 0, 1.1f), 15);
			BoxCollider twcBox = twc.AddComponent<BoxCollider>();
			twcBox.isTrigger = true;
			twcBox.size = new Vector3(0.8f, 0.6f, 0.4f);
			throughWallCheck twcScript = twc.AddComponent<throughWallCheck>();
			twcScript.shoppingCartScript = sc;
			twcScript.wallDetectorScript = wd;
			sc.throughWallCheck = twc;

			// Managers
			GameObject rmObj = Host.Obj("_roadManager");
			roadManager rm = rmObj.AddComponent<roadManager>();
			rm.shoppingCart = cart.transform;
			rm.shoppingCartScript = sc;
			rm.commandCenterScript = cc;
			sc.roadManagerScript = rm;
			cc.roadManagerScript = rm;

			im.shoppingCartTrans = cart.transform;
			im.commandCenterScript = cc;
			im.shoppingCartScript = sc;
			im.follower = sc.follower;
			im.cameraMain = mainCam.transform;
			restartSpeedControl rsc = imObj.AddComponent<restartSpeedControl>();
			rsc.inputManagerScript = im;
			rsc.shoppingCartScript = sc;
			sc.inputManagerScript = im;
			sensorScript.inputManagerScript = im;

			// Camera rig following the cart
			camera cam = camRig.AddComponent<camera>();
			cam.cameraHighPos = new Vector3(0, 4, -8);
			cam.cameraReversePos = new Vector3(0, 3, 8);
			cam.cameraVeryHighPos = new Vector3(0, 12, -10);
			cam.cameraFallingPos = new Vector3(0, 10, 0);
			cam.cameraCurrentPos = cam.cameraHighPos;
			cam.cameraLight = Host.Obj("cameraLight", mainCam.transform).AddComponent<Light>();
			cam.cameraLight.gameObject.SetActive(false);
			cam.underWater = Host.Obj("underWater").transform;
			cam.underWater.gameObject.AddComponent<MeshRenderer>();
			cam.underWater.gameObject.SetActive(false);
			cam.underWaterBubblesForBaby = Host.Obj("underWaterBubbles").transform;
			cam.waterSplash = Emitter("waterSplash", null);
			cam.undeWaterRays = Host.Obj("underWaterRays");
			cam.undeWaterRays.SetActive(false);
			cam.underWaterSpawmMat = new Material();
			cam.venusFlyTrapContainer = Host.Obj("venusFlyTrapContainer").transform;
			cam.venusFlyTrapContainer.gameObject.SetActive(false);
			cam.shoppingCart = cart.transform;
			cam.shoppingCartScript = sc;
			cam.shoppingCartMesh = mesh.transform;
			cam.inputManagerScript = im;
			cam.cameraTarget = Host.Obj("cameraTarget", cart.transform, cam.cameraHighPos).transform;
			cam.lookAtHelper = Host.Obj("lookAtHelper", camRig.transform).transform;
			cam.deathLookAtTarget = Host.Obj("deathLookAtTarget").transform;
			camRig.transform.position = cart.transform.TransformPoint(cam.cameraHighPos);
			cc.cameraScript = cam;
			rsc.cameraScript = cam;
			sc.blogShadowOrientationScript.cameraMain = mainCam.transform;
			sc.balloonBlackScript.gameCamera = mainCam.transform;

			// Music icon (drag 111) and the HUD
			sc.UI_ingameScript = BuildHud(cc, sc, camUI);
			sc.musicPlayScript = sc.UI_ingameScript.musicIcon.GetComponent<musicPlay>();
			sc.timeReportContainerScript = BuildTimeReport(cc, sc, camUI);

			// Skybox
			cc.skyboxScript = BuildSkybox(sc);

			// Brick wall
			GameObject wall = Host.Obj("brickWall");
			cc.brickWall = wall.transform;
			cc.brickWallElements = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				// a breakable (layer 19): the ray gun aims at it, a drone meeting it goes down
				GameObject element = Host.Obj("brickWall" + i, wall.transform, new Vector3(0, 1, -1), 19);
				element.AddComponent<BoxCollider>().size = new Vector3(12, 3, 1);
				element.AddComponent<MeshRenderer>();
				Host.KinematicBody(element).drag = 10; // read on hits: not a car, a biker or a drone
				element.SetActive(false);
				cc.brickWallElements[i] = element;
			}

			// Sound pool
			GameObject soundPool = Host.Obj("soundEffectsPool");
			cc.soundEffectsPool = new AudioSource[8];
			for (int i = 0; i < cc.soundEffectsPool.Length; i++) cc.soundEffectsPool[i] = Host.Audio(Host.Obj("sound" + i, soundPool.transform));
			cc.rollingClips = Clips("rolling", "rollingSnow");
			sc.shoppingCartRoll.clip = cc.rollingClips[0];
			cc.trafficLightSound = Clips("trafficLightRed", "trafficLightGreen");
			cc.manScream = Clips("manScream0", "manScream1", "manScream2");
			cc.monkeySound = Clips("monkey0", "monkey1", "monkey2", "monkey3");
			cc.powerUpSound = Clips("powerUpFull", "balloonBlack", "powerUp0", "powerUp1", "powerUp2");
			cc.deathSoundClip = Clips("death0", "death1", "deathWater");
			cc.metalHitClip = Clips("metalHit0", "metalHit1", "metalHit2", "metalHit3", "metalHit4", "metalHit5");
			cc.jumpSoundClip = new AudioClip("jump", 0.5f);
			cc.cannotDoClip = new AudioClip("cannotDo", 0.5f);
			cc.explosionClip = Clips("explosion0", "explosion1");
			cc.explosionClipFar = Clips("explosionFar0", "explosionFar1");
			cc.rayGunOutOfAmmoClip = new AudioClip("rayGunOutOfAmmo", 0.5f);
			cc.levelChangeClip = new AudioClip("levelChange", 1f);
			cc.cameraFlashClip = new AudioClip("cameraFlash", 0.5f);

			// Pools: containers and blank prefabs of each type
			cc.movingObjContainer = Host.Obj("movingObjContainer").transform;
			cc.staticObjContainer = Host.Obj("staticObjContainer").transform;
			cc.peopleObjContainer = Host.Obj("peopleObjContainer").transform;
			cc.crossingContainer = Host.Obj("crossingContainer").transform;
			cc.miscObjContainer = Host.Obj("miscObjContainer").transform;
			cc.powerUpContainer = Host.Obj("powerUpContainer").transform;
			cc.balloonOnBabyContainer = Host.Obj("balloonOnBabyContainer").transform;
			cc.animatedIconsContainer = Host.Obj("animatedIconsContainer", mainCam.transform).transform;
			cc.movingObjPrefab = Blanks("movingObj", 12);
			cc.staticObjPrefab = Blanks("staticObj", 20);
			cc.peoplePrefab = Blanks("people", 10);
			cc.crossingPrefab = Blanks("crossing", 4);
			cc.miscPrefab = Blanks("misc", 21);
			// power-ups 0-5 balloons of colours 0 (black) to 5; 11-16 the same on a swinging body (levels 1, 7, 8, 17);
			// 6-10 level 9's ray guns (blank here)
			cc.powerUpPrefab = Blanks("powerUp", 17);
			for (int i = 0; i <= 16; i++)
				if (i <= 5 || i >= 11) cc.powerUpPrefab[i] = Asset("balloon" + i, () => PlayJobs.Balloon(i % 11, i >= 11));
			cc.pylonPrefab = Blank("pylon");
			cc.barrierPrefab = Blank("barrier");
			cc.animatedIconsPrefab = new GameObject[5];
			string[] icons = { "iconBird", "iconYes", "iconIndemination", "iconFull", "iconPow" };
			foreach (string name in icons)
				cc.animatedIconsPrefab[Array.IndexOf(icons, name)] = Asset(name, () =>
				{
					GameObject icon = Host.Obj(name);
					GameObject face = Host.Obj(name + "Anim", icon.transform);
					face.AddComponent<MeshRenderer>();
					Host.Anim(face, 1f, name).clip = face.animation.GetClip(name);
					face.AddComponent<pointSystem>();
					icon.SetActive(false);
					return icon;
				});
			cc.balloonOnBabyPrefab = new GameObject[6];
			cc.balloonOnBabyScript = new balloonOnBaby[12];
			cc.balloonOnBabyTarget = new Transform[12];
			for (int i = 0; i < 6; i++)
			{
				string name = "balloonOnBaby" + i;
				cc.balloonOnBabyPrefab[i] = Asset(name, () =>
				{
					GameObject balloon = Host.Obj(name);
					balloon.AddComponent<MeshRenderer>();
					balloon.AddComponent<balloonOnBaby>();
					balloon.SetActive(false);
					return balloon;
				});
			}
			for (int i = 0; i < cc.balloonOnBabyTarget.Length; i++)
				cc.balloonOnBabyTarget[i] = Host.Obj("balloonTarget" + i, sc.balloonRotPivot, new Vector3((i % 3 - 1) * 0.3f, 0.2f * i, 0)).transform;

			// Levels: placeholders 1-18 (a free build holds them up to 8), with the hooks of level-specific work
			cc.levels = new GameObject[19];
			for (int n = 1; n <= 18; n++)
			{
				if (!isPro && n > 8) break;
				levelSettings level = LevelPrefab(n);
				foreach (var hook in levelHooks)
				{
					int[] only;
					if (levelHookLevels.TryGetValue(hook.Key, out only) && Array.IndexOf(only, n) < 0) continue;
					hook.Value(level, cc);
				}
				cc.levels[n] = level.gameObject;
			}
		}

		// ---------- Levels and roads ----------

		/// <summary>A level prefab (an asset) as a blank placeholder: levelSettings with its roads (shared blank roads, the two
		/// normal ones bringing balloon power-ups from pools of two each, up to 4 m off the path),
		/// its fixed roads (restart road, start road, level change road at <see cref="RoadsPerLevel"/>; level 18 ends on a
		/// last road instead) and no obstacles; levels 7, 10 and 12 carry the AudioSource their levelSettings plays.
		/// Level-specific parts are the hooks' work (<see cref="levelHooks"/>): the level's own component that the
		/// generic code reads (level_res 4, level_fun 5, level_a51 9, level_trn 12, level_abm 15), level 5's
		/// level change road (specialLevelGO), level 7's roads (dia_animation) and the obstacles and their pools.</summary>
		public static levelSettings LevelPrefab(int n)
		{
			GameObject go = Host.Obj("level" + n);
			levelSettings ls = go.AddComponent<levelSettings>();
			ls.levelNum = n;
			ls.levelName = "level" + n;
			ls.roads = new[] { Road("road_00_interval"), Road("road_00_a"), Road("road_00_b") };
			ls.roads[1].GetComponent<road>().hasPowerUps = ls.roads[2].GetComponent<road>().hasPowerUps = true;
			ls.powerUpPoolAmount = 2;
			ls.powerUpOffsetDist = 4;
			if (n < 18)
			{
				ls.roadFixed = new[] { Road("road_00_restart"), Road("road_00_start"), Road("road_00_levelEnd", 0, RoadLength, true) };
				ls.roadFixedActivationNum = new[] { 0, 1, RoadsPerLevel };
			}
			else
			{
				ls.roadFixed = new[] { Road("road_00_restart"), Road("road_00_start"), Road("road_00_finish"), Road("road_00_last") };
				ls.roadFixedActivationNum = new[] { 0, 1, RoadsPerLevel, 999 };
			}
			if (n == 7 || n == 10 || n == 12) Host.Audio(go, n == 7 ? "diaSiren" : n == 10 ? "egyDoor" : "train");
			ls.transFrom0 = new GameObject[0];
			ls.transFrom10 = new GameObject[0];
			ls.transFrom20 = new GameObject[0];
			ls.carTypeToUse = new int[0];
			ls.carOffset = new float[0];
			ls.decosObj = new GameObject[0];
			ls.staticTypeToUse = new int[0];
			ls.staticOffset = new float[0];
			ls.peopleTypeToUse = new int[0];
			ls.peopleOffset = new float[0];
			ls.crossingTypeToUse = new int[0];
			ls.miscTypeToUse = new int[0];
			ls.startingRoadBlockAmount = 4;
			ls.roadBlockActivateDistance = 2;
			ls.roadsPoolAmount = 3;
			ls.transFrom0PoolAmount = 2;
			ls.transFrom10PoolAmount = 2;
			ls.transFrom20PoolAmount = 2;
			Engine.MakeAsset(go);
			return ls;
		}


		/// <summary>A road block prefab (an asset, made once per world): a straight blank road along z with its floor
		/// and side walls (layer 8; no extra colliders in myColliders), a renderer and path targets "target_SS_i" every 10 m. The name
		/// carries the slope at [5,2] ("road_00_..."). The name is the key: every level shares the placeholder roads,
		/// so a level's own road gets its own name (e.g. "road_00_res_hole") and its obstacles added to it.</summary>
		public static GameObject Road(string name, int slope = 0, int length = RoadLength, bool isLevelChangeRoad = false)
		{
			return Asset("road " + name, () => BuildRoad(name, slope, length, isLevelChangeRoad));
		}

		static GameObject BuildRoad(string name, int slope, int length, bool isLevelChangeRoad)
		{
			GameObject go = Host.Obj(name, null, new Vector3(0, WorldY, 0));
			go.AddComponent<MeshRenderer>();
			road r = go.AddComponent<road>();
			r.slope = slope;
			r.isLevelChangeRoad = isLevelChangeRoad;
			r.nextRoadConnectionPoint = new Vector3(0, 0, length);
			GameObject floor = Host.Obj("floor", go.transform, new Vector3(0, -0.5f, length * 0.5f), 8);
			floor.AddComponent<BoxCollider>().size = new Vector3(12, 1, length);
			for (int side = 0; side < 2; side++)
			{
				GameObject wall = Host.Obj(side == 0 ? "wallLeft" : "wallRight", go.transform, new Vector3(side == 0 ? -6.5f : 6.5f, 1, length * 0.5f), 8);
				wall.AddComponent<BoxCollider>().size = new Vector3(1, 3, length);
			}
			r.myColliders = new GameObject[0];
			GameObject look = Host.Obj("look", go.transform);
			r.myRenderers = new Renderer[] { look.AddComponent<MeshRenderer>() };
			int targets = length / 10 + 1;
			r.pathTargets = new Transform[targets];
			for (int i = 0; i < targets; i++)
				r.pathTargets[i] = Host.Obj("target_" + slope.ToString("00") + "_" + i, go.transform, new Vector3(0, 0, i * 10)).transform;
			r.pathTargetsCart = new Transform[0];
			r.decoPoints = new Transform[0];
			r.obsticleCrossingPoints = new Transform[0];
			r.pylonPoints = new Transform[0];
			r.barrierPoints = new Transform[0];
			r.signObjs = new Transform[0];
			r.differentSideObjs = new GameObject[0];
			go.SetActive(false);
			return go;
		}

		// ---------- HUD ----------

		static UI_ingame BuildHud(commandCenter cc, shoppingCart sc, GameObject camUI)
		{
			GameObject hud = Host.Obj("UI_ingame", camUI.transform, new Vector3(0, 0, 10), Host.UILayer);
			UI_ingame ui = hud.AddComponent<UI_ingame>();
			ui.commandCenterScript = cc;
			ui.shoppingCartScript = sc;
			ui.UICamera = cc.CameraUI;

			ui.timelineContainer = Host.Obj("timelineContainer", hud.transform).transform;
			ui.line = Host.Obj("line", ui.timelineContainer).transform;
			ui.lineRed = Host.Obj("lineRed", ui.timelineContainer).transform;
			ui.pushPin = Host.Obj("pushPin", ui.timelineContainer).transform;
			ui.destination = Host.Obj("destination", hud.transform).transform;

			ui.endlessRunnerContainer = Host.Obj("endlessRunnerContainer", hud.transform).transform;
			ui.endlessRunnerTimeToBeatTxt = Host.Text("timeToBeat", ui.endlessRunnerContainer);
			ui.endlessRunnderCheck = Host.Obj("endlessRunnerCheck", ui.endlessRunnerContainer);
			Host.Anim(ui.endlessRunnderCheck, 1f, "endlessRunnerCheck").clip = ui.endlessRunnderCheck.animation.GetClip("endlessRunnerCheck");
			ui.endlessRunnderCheck.SetActive(false);

			ui.timeCircle = Host.Obj("timeCircle", hud.transform).transform;
			ui.timeCirclePosHelper = Host.Obj("timeCirclePosHelper", ui.timeCircle, new Vector3(0.6f, 0.3f, 0)).transform;
			ui.timeDisplay = Host.Text("timeDisplay", ui.timeCircle);
			ui.timeDisplay.characterSize = 0.03f;

			ui.babyHeadPrefab = Asset("babyHead", () =>
			{
				GameObject head = Host.Obj("babyHead");
				head.AddComponent<MeshRenderer>();
				Host.Obj("babyHeadOffScreen", head.transform, new Vector3(-0.5f, 0, 0));
				Host.Obj("babyHeadOnScreen", head.transform, new Vector3(0.3f, -0.3f, 0));
				return head;
			});

			GameObject stop = Host.Button("emergencyStopBtn", hud.transform, 88, Vector3.zero, 0.6f);
			stop.AddComponent<MeshRenderer>();
			Host.Obj("emergencyStopOffset", stop.transform, new Vector3(-0.4f, 0.4f, 0));
			ui.emergencyStopBtn = stop.transform;
			ui.emergencyStopMatOff = new Material { name = "emergencyStopOff" };
			ui.emergencyStopMatOn = new Material { name = "emergencyStopOn" };
			stop.renderer.sharedMaterial = ui.emergencyStopMatOff;

			GameObject lr = Host.Obj("leftRightBtns", hud.transform, Vector3.zero, Host.UILayer);
			leftRightBtns lrScript = lr.AddComponent<leftRightBtns>();
			for (int side = 0; side < 2; side++)
			{
				GameObject btn = Host.Obj(side == 0 ? "leftBtnArea" : "rightBtnArea", lr.transform, Vector3.zero, Host.UILayer);
				btn.AddComponent<SphereCollider>().radius = 0.5f;
				Rigidbody rb = Host.KinematicBody(btn);
				rb.drag = side == 0 ? 55 : 66;
				GameObject look = Host.Obj(side == 0 ? "leftBtn" : "rightBtn", btn.transform, new Vector3(side == 0 ? 0.3f : -0.3f, 0, 0), Host.UILayer);
				look.AddComponent<MeshRenderer>();
				if (side == 0) lrScript.leftBtn = look.transform; else lrScript.rightBtn = look.transform;
			}
			ui.leftRightBtnContainer = lr.transform;
			ui.leftRightBtnsScript = lrScript;

			GameObject music = Host.Button("musicIcon", hud.transform, 111, Vector3.zero, 0.5f);
			musicPlay mp = music.AddComponent<musicPlay>();
			mp.enabled = false;
			mp.commandCenterScript = cc;
			mp.musicClip = Host.Audio(music, "music", 120f);
			mp.musicClip.loop = true;
			mp.musicOn = Host.Obj("musicOn", music.transform, Vector3.zero, Host.UILayer);
			mp.musicOff = Host.Obj("musicOff", music.transform, Vector3.zero, Host.UILayer);
			mp.musicOn.AddComponent<MeshRenderer>();
			mp.musicOff.AddComponent<MeshRenderer>();
			mp.musicOff.SetActive(false);
			ui.musicIcon = music.transform;
			return ui;
		}

		static timeReportContainer BuildTimeReport(commandCenter cc, shoppingCart sc, GameObject camUI)
		{
			GameObject card = Host.Obj("timeReportContainer", camUI.transform, new Vector3(0, 0, 9), Host.UILayer);
			timeReportContainer t = card.AddComponent<timeReportContainer>();
			t.commandCenterScript = cc;
			t.shoppingCartScript = sc;
			t.CameraUI = cc.CameraUI;
			t.myTransform = card.transform;
			t.bestTime = Host.Obj("bestTime", card.transform).transform;
			t.okTime = Host.Obj("okTime", card.transform).transform;
			t.worstTime = Host.Obj("worstTime", card.transform).transform;
			t.continueBtn = Host.Button("continueBtn", card.transform, 99, new Vector3(0, -1, 0), 1f).transform;
			t.timeTxt = Host.Text("timeTxt", card.transform);
			t.levelTxt = Host.Text("levelTxt", card.transform);
			t.loading = Host.Obj("loading", card.transform);
			t.sparkles = Host.Obj("sparkles", card.transform).AddComponent<ParticleSystem>();
			return t;
		}

		static skybox BuildSkybox(shoppingCart sc)
		{
			GameObject sky = Host.Obj("skybox");
			skybox s = sky.AddComponent<skybox>();
			s.shoppingCartScript = sc;
			s.groundNormal = Renderers(sky, "groundNormal", 4);
			s.groundChn = Renderers(sky, "groundChn", 4);
			s.groundForest = Renderers(sky, "groundForest", 4);
			s.skyNormal = Renderers(sky, "skyNormal", 5);
			s.skyForest = Renderers(sky, "skyForest", 4);
			s.groundUVNormal = Host.Obj("groundUVNormal", sky.transform);
			s.groundUVChina = Host.Obj("groundUVChina", sky.transform);
			s.goundUVForest = Host.Obj("groundUVForest", sky.transform);
			s.skyUVNormal = Host.Obj("skyUVNormal", sky.transform);
			s.skyUVForest = Host.Obj("skyUVForest", sky.transform);
			s.normalMat = new Material { name = "normal" };
			s.blendMat = new Material { name = "blend" };
			s.skyNormalMat = new Material { name = "skyNormal" };
			s.skyBlendMat = new Material { name = "skyBlend" };
			s.blendMatForest = new Material { name = "blendForest" };
			s.skyBlendMatForest = new Material { name = "skyBlendForest" };
			s.a51_china = new Texture { name = "a51_china" };
			s.city = new Texture { name = "city" };
			s.rock_forest = new Texture { name = "rock_forest" };
			s.res = new Texture { name = "res" };
			s.snow = new Texture { name = "snow" };
			s.black = new Texture { name = "black" };
			s.skyboxTop = new[] { new Texture { name = "skyTopDark" }, new Texture { name = "skyTopDay" }, new Texture { name = "skyTopSnow" } };
			return s;
		}

		// ---------- small helpers ----------

		static Renderer[] Renderers(GameObject parent, string name, int count)
		{
			Renderer[] list = new Renderer[count];
			for (int i = 0; i < count; i++) list[i] = Host.Obj(name + i, parent.transform).AddComponent<MeshRenderer>();
			return list;
		}

		/// <summary>A legacy emitter that emits only when told (Emit, or emit turned on).</summary>
		static ParticleEmitter Emitter(string name, Transform parent)
		{
			ParticleEmitter e = Host.Obj(name, parent).AddComponent<ParticleEmitter>();
			e.emit = false;
			return e;
		}

		static AudioClip[] Clips(params string[] names)
		{
			AudioClip[] clips = new AudioClip[names.Length];
			for (int i = 0; i < names.Length; i++) clips[i] = new AudioClip(names[i], 0.5f);
			return clips;
		}

		/// <summary>A blank inactive prefab (an asset, made once per world).</summary>
		public static GameObject Blank(string name)
		{
			return Asset(name, () =>
			{
				GameObject go = Host.Obj(name);
				go.SetActive(false);
				return go;
			});
		}

		static readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();

		/// <summary>A prefab asset made once per world (Engine.Reset empties it) under its key, so that reloading the
		/// scene does not pile up copies of the assets that survive every load.</summary>
		static GameObject Asset(string key, Func<GameObject> build)
		{
			GameObject cached;
			if (assets.TryGetValue(key, out cached) && cached != null) return cached;
			GameObject go = Engine.MakeAsset(build());
			assets[key] = go;
			return go;
		}

		static GameObject[] Blanks(string name, int count)
		{
			GameObject[] list = new GameObject[count];
			for (int i = 0; i < count; i++) list[i] = Blank(name + i);
			return list;
		}
	}
}
