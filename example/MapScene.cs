// The map scene: the road of the 18 levels that the cart rolls along (its "baby" clip runs one second per level),
// UI_map choosing a level, the road sign naming the levels passed, and the set-pieces some levels show.
using UnityEngine;

namespace RunawayBaby
{
	public static class MapScene
	{
		/// <summary>World units between two levels on the map's road (placeholder geometry: the road runs along x).</summary>
		public const float LevelSpacing = 40f;
		const float RoadZ = 500f;

		public static void Build()
		{
			Camera cameraUI = Host.Obj("CameraUI").AddComponent<Camera>();
			cameraUI.depth = 1f;
			GameObject cameraMain = Host.Obj("Main Camera", null, new Vector3(0f, 30f, RoadZ - 100f));
			cameraMain.tag = "MainCamera";
			cameraMain.AddComponent<Camera>();
			AlongRoad(Host.Anim(cameraMain, 18f, "mapCamera").clip);

			GameObject center = Host.Obj("commandCenterMap");
			commandCenterMap cc = center.AddComponent<commandCenterMap>();
			cc.gameManagerPrefab = GameManagerAsset();
			cc.infoMenuPrefab = InfoMenuAsset();
			cc.cameraMain = cameraMain;
			cc.cameraUI = cameraUI;
			cc.skyBox = Host.Obj("skyBox").transform;
			cc.blogShadow = Host.Obj("blobShadow").transform;

			// the road: one target per level, a power-up floating over each
			Transform path = Host.Obj("shoppingCartPath").transform;
			cc.shoppingCartPathTargets = new Transform[19];
			cc.levelPathTarget = new int[19];
			cc.powerUpLevelPathTargetRef = new int[19];
			for (int i = 0; i < 19; i++)
			{
				cc.shoppingCartPathTargets[i] = Host.Obj("pathTarget" + i, path, new Vector3(i * LevelSpacing, 0f, RoadZ)).transform;
				cc.levelPathTarget[i] = i;
				cc.powerUpLevelPathTargetRef[i] = i;
			}
			cc.powerUpContainer = Host.Obj("powerUps").transform;
			string[] kinds = { "powerUpBalloon", "powerUpShield", "powerUpBottle" };
			cc.powerUpPrefab = new GameObject[kinds.Length];
			for (int i = 0; i < kinds.Length; i++)
			{
				GameObject p = Art(kinds[i], null, Vector3.zero);
				p.layer = 20;
				p.AddComponent<SphereCollider>();
				cc.powerUpPrefab[i] = Engine.MakeAsset(p);
			}

			// the cart: its clip carries it down the road; a tall trigger picks up the power-ups over the road
			GameObject cart = Host.Obj("shoppingCart", null, new Vector3(0f, 0f, RoadZ));
			cc.shoppingCart = cart.transform;
			cc.shoppingCartAni = Host.Anim(cart, 18f, "baby");
			AlongRoad(cc.shoppingCartAni.clip);
			Host.KinematicBody(cart);
			BoxCollider box = cart.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(4f, 24f, 4f);
			shoppingCartMap scm = cc.shoppingCartMapScript = cart.AddComponent<shoppingCartMap>();
			scm.commandCenterMapScript = cc;
			scm.rollingSound = Host.Audio(cart, "cartRolling");
			scm.rollingSound.loop = true;
			scm.bubbleAudioSouce = Host.Audio(Host.Obj("bubble", cart.transform));
			scm.powerUpSound = new[] { new AudioClip("powerUp0", 0.5f), new AudioClip("powerUp1", 0.5f), new AudioClip("powerUp2", 0.5f) };
			cc.shoppignCartMesh = Art("shoppingCartMesh", cart.transform, Vector3.zero).transform;
			cc.babyAnimator = Host.Obj("baby", cart.transform, Vector3.up * 2f).AddComponent<Animator>();
			cc.babyLookAtTarget = Host.Obj("babyLookAtTarget", cart.transform, new Vector3(0f, 2f, 5f)).transform;

			cc.UI_mapScript = UIMap(cc);
			cc.roadSignScript = RoadSign(cc);
			scm.map_roadSignScript = cc.roadSignScript;

			for (int i = 0; i < 3; i++) Art("tree" + i, null, new Vector3(i * 200f + 20f, 0f, RoadZ + 30f)).AddComponent<treeLookAtCamera_map>();
			// signs by the road that keep facing the camera
			for (int i = 0; i < 3; i++) Art("deco" + i, null, new Vector3(i * 200f + 120f, 0f, RoadZ + 20f)).AddComponent<decoLookAtCamera>().target = cameraMain.transform;
		}

		static GameObject gameManagerAsset, infoMenuAsset;

		/// <summary>The _gameManager and infoMenu prefabs that the scenes hold, for when they start without them (made once per world).</summary>
		internal static GameObject GameManagerAsset() { return gameManagerAsset != null ? gameManagerAsset : (gameManagerAsset = Engine.MakeAsset(Prefabs.GameManager().gameObject)); }
		internal static GameObject InfoMenuAsset() { return infoMenuAsset != null ? infoMenuAsset : (infoMenuAsset = Engine.MakeAsset(Prefabs.InfoMenu().gameObject)); }

		/// <summary>The clip's x runs down the road: level n at n seconds.</summary>
		static void AlongRoad(AnimationClip clip)
		{
			clip.SetCurve("", typeof(Transform), "localPosition.x", AnimationCurve.Linear(0f, 0f, 18f, 18f * LevelSpacing));
		}

		// The level panel: number, name, best time, attempts; go/replay, the locks, the arrows, the intro button and the mode switch.
		static UI_map UIMap(commandCenterMap cc)
		{
			GameObject go = Host.Obj("UI_map", null, new Vector3(0f, 0f, Prefabs.UIDepth));
			UI_map ui = go.AddComponent<UI_map>();
			ui.commandCenterMapScript = cc;
			Host.KinematicBody(go);
			Host.Audio(go, "levelTile");
			Transform t = go.transform;

			ui.levelNum = Host.Text("levelNum", t, new Vector3(0f, 2.5f, 0f));
			ui.levelName = Host.Text("levelName", t, new Vector3(0f, 1.8f, 0f));
			ui.levelTime = Host.Text("levelTime", t, new Vector3(-1f, 1f, 0f));
			ui.levelTimeEndlessRunner = Host.Text("levelTimeEndlessRunner", t, new Vector3(-1f, 1f, 0f));
			ui.levelAttempts = Host.Text("levelAttempts", t, new Vector3(1f, 1f, 0f));
			ui.attemptsCheck = Art("attemptsCheck", t, new Vector3(1.5f, 1f, 0f));
			ui.bgSaveTheBaby = Art("bgSaveTheBaby", t, new Vector3(0f, 0f, 0.5f));
			ui.bgEndlessRunner = Art("bgEndlessRunner", t, new Vector3(0f, 0f, 0.5f));
			ui.levelDistanceCompensator = new float[19];
			for (int i = 0; i < 19; i++) ui.levelDistanceCompensator[i] = 1f;

			ui.goBtn = Host.Button("goBtn", t, 0, new Vector3(0f, -2.5f, 0f));
			ui.replayBtn = Host.Button("replayBtn", t, 1, new Vector3(0f, -2.5f, 0f));
			Host.Audio(ui.replayBtn, "switch");
			GameObject modeSwitch = Host.Button("endlessRunnerSwitch", t, 9, new Vector3(3f, -2.5f, 0f));
			ui.endlessRunnerOff = Art("endlessRunnerOff", modeSwitch.transform, Vector3.zero);
			ui.endlessRunnerOn = Art("endlessRunnerOn", modeSwitch.transform, Vector3.zero);

			// locks: the level tile turns to the locked picture; the pro lock's baby turns to the pro picture with its store button
			ui.lockBtn = Host.Button("lockBtn", t, 2, Vector3.zero, 2f);
			ui.lockProBtn = Host.Button("lockProBtn", t, 7, Vector3.zero, 2f);
			ui.lockedLevelPic = Art("lockedLevelPic", t, new Vector3(0f, 0f, -1.5f));
			ui.proVersionPic = Art("proVersionPic", t, new Vector3(0f, 0f, -1.5f));
			Host.Button("proPurchaseBtn", ui.proVersionPic.transform, 8, new Vector3(0f, -1f, -0.1f));
			ui.lockedLevelPic.SetActive(false);
			ui.proVersionPic.SetActive(false);
			Animation turns = Host.Anim(go, 0.5f, "lockedLevelRotate", "lockedLevelOut", "proVersionBabyRotate", "proVersionBabyOut");
			Turn(turns, "lockedLevelRotate", "lockedLevelPic", true);
			Turn(turns, "lockedLevelOut", "lockedLevelPic", false);
			Turn(turns, "proVersionBabyRotate", "proVersionPic", true);
			Turn(turns, "proVersionBabyOut", "proVersionPic", false);

			// level 0 (the view): the button that replays the intro
			ui.animationPlane = Art("animationPlane", t, Vector3.zero);
			GameObject animationBtn = Host.Button("animationBtn", ui.animationPlane.transform, 6, Vector3.zero, 2f);
			ui.animationBtn = Host.Anim(animationBtn, 0.5f, "animationBtnPress");

			ui.arrowOn = new GameObject[2];
			ui.arrowOff = new GameObject[2];
			ui.arrowCollider = new GameObject[2];
			for (int i = 0; i < 2; i++)
			{
				float x = i == 0 ? -4f : 4f;
				ui.arrowCollider[i] = Host.Button(i == 0 ? "arrowLeft" : "arrowRight", t, i == 0 ? 4 : 5, new Vector3(x, 0f, 0f));
				ui.arrowOn[i] = Art("arrowOn" + i, t, new Vector3(x, 0f, 0.1f));
				Host.Anim(ui.arrowOn[i], 1f, "arrowBlink").clip.wrapMode = WrapMode.Loop;
				ui.arrowOff[i] = Art("arrowOff" + i, t, new Vector3(x, 0f, 0.1f));
			}
			go.SetActive(false);

			// the set-pieces on the map
			ui.diaFlames = Host.Obj("dia_flames").AddComponent<ParticleEmitter>();
			ui.diaSmoke = Host.Obj("dia_smoke").AddComponent<ParticleEmitter>();
			ui.diaSign = Host.Anim(Art("dia_sign", null, Level(7)), 2f, "dia_signSwing");
			ui.diaBrokenRoad = Host.Anim(Art("dia_brokenRoad", null, Level(7)), 2f, "dia_brokenRoad");
			ui.briWobble = Host.Anim(Art("bri_bridge", null, Level(8)), 2f, "bri_wobble");
			ui.briSmoke = Host.Obj("bri_smoke").AddComponent<ParticleEmitter>();
			GameObject flare = Host.Obj("end_homeComingFlare", null, Level(18));
			ui.homeComingFlare = flare.AddComponent<LensFlare>();
			ui.homeComingFlare.brightness = 0f;
			Host.Anim(flare, 1f, "end_flareIn", "end_flareRepeat");

			GameObject ufo = Host.Obj("a51_ufo", null, Level(9) + Vector3.up * 20f);
			ui.ufoAnimatior = Host.Anim(ufo, 3f, "a51_ufoFly");
			ufoMap um = ufo.AddComponent<ufoMap>();
			um.ufoMesh = Art("ufoMesh", ufo.transform, Vector3.zero).transform;
			um.myRenderer = um.ufoMesh.renderer;

			// the trn train: the engine comes out of the tunnel (horn, light) and pulls the last car after it
			map_train last = Train("trn_lastTrain", ui, false);
			map_train engine = Train("trn_trainEngine", ui, true);
			engine.engineHorn = Host.Audio(engine.gameObject, "trainHorn");
			engine.trainSound = Host.Audio(Host.Obj("trainSound", engine.transform), "trainRolling");
			engine.trainSound.loop = true;
			engine.lightFlare = Host.Obj("trainLight", engine.transform);
			engine.lightFlare.SetActive(false);
			engine.nextTrainAnimation = engine.lastTrain = last.animation;
			engine.animation.clip.AddEvent(new AnimationEvent { functionName = "EventTurnOnRenderer", time = 0.5f });
			engine.animation.clip.AddEvent(new AnimationEvent { functionName = "EventEngineStart", time = 1f });
			engine.animation.clip.AddEvent(new AnimationEvent { functionName = "EventFromEngine", time = 2f });
			engine.animation.clip.AddEvent(new AnimationEvent { functionName = "EventTurnOffRenderer", time = 3.5f });
			ui.trainEngine = engine.animation;
			ui.trainLastTrain = last.animation;
			return ui;
		}

		static map_train Train(string name, UI_map ui, bool isEngine)
		{
			GameObject go = Host.Obj(name, null, Level(12) + Vector3.forward * 20f);
			Host.Anim(go, 4f, name);
			map_train train = go.AddComponent<map_train>();
			train.isEngine = isEngine;
			train.isLastTrain = !isEngine;
			train.UI_mapScript = ui;
			train.trainRenderer = Art(name + "Mesh", go.transform, Vector3.zero).renderer;
			return train;
		}

		// The sign that names each level the cart passes on its first roll, with its best time.
		static roadSign RoadSign(commandCenterMap cc)
		{
			GameObject go = Host.Obj("roadSign", null, new Vector3(0f, 0f, Prefabs.UIDepth));
			roadSign sign = go.AddComponent<roadSign>();
			sign.commandCenterMapScript = cc;
			Host.Anim(go, 1f, "roadSignIn");
			sign.myRenderer = Art("roadSignMesh", go.transform, Vector3.zero).renderer;
			sign.offScreenHelper = Host.Obj("offScreenHelper", go.transform, new Vector3(0f, 3f, 0f)).transform;
			sign.text_Level = Host.Text("text_Level", go.transform, new Vector3(0f, 1f, 0f));
			sign.text_Name = Host.Text("text_Name", go.transform, Vector3.zero);
			sign.text_Time = Host.Text("text_Time", go.transform, new Vector3(0f, -1f, 0f));
			return sign;
		}

		/// <summary>A clip that turns a child of the animated object on (or off) halfway through.</summary>
		static void Turn(Animation animation, string clip, string child, bool on)
		{
			float from = on ? 0f : 1f;
			animation.GetClip(clip).SetCurve(child, typeof(GameObject), "m_IsActive", new AnimationCurve(new Keyframe(0f, from), new Keyframe(0.25f, from), new Keyframe(0.26f, 1f - from)));
		}

		static Vector3 Level(int level) { return new Vector3(level * LevelSpacing, 0f, RoadZ); }

		static GameObject Art(string name, Transform parent, Vector3 localPosition)
		{
			GameObject go = Host.Obj(name, parent, localPosition);
			go.AddComponent<MeshRenderer>();
			return go;
		}
	}
}
