// The mainMenu scene: the rolling cart intro, the menu buttons, the credits and records panels, the cameras and
// music. _gameManager and infoMenu are prefabs that mainMenu.Start instantiates unless they are already kept.
using UnityEngine;

namespace RunawayBaby
{
	/// <summary>
	/// Builds every object of the main menu and hands each one to the mainMenu,
	/// inputManager_mainMenu, panel and switch components that use it, so those components find
	/// their references already set when they start.
	/// </summary>
	public static class MainMenuScene
	{
		/// <summary>
		/// Camera.main has to exist once Prefabs.Cameras() returns, or reading its transform
		/// throws. The panels, the music and the wobbler UI are built inactive and stay hidden
		/// until something turns them on.
		/// </summary>
		public static void Build()
		{
			Camera ui = Prefabs.Cameras();
			Transform cam = Camera.main.transform;
			cam.parent = Host.Obj("mainMenuCameraRig", null, new Vector3(0f, 0f, -100f)).transform;
			// The rig sits at z -100, so this local offset puts the camera at (0, -0.5, -99) in
			// the world.
			cam.localPosition = new Vector3(0f, -0.5f, 1f);
			cam.gameObject.AddComponent<FishEye>();
			// FishEye is added first so that GetComponent on the next line finds it. The lerp
			// starts disabled, so it leaves the lens alone until something enables it.
			mainMenuFishEyeLerp fish = cam.gameObject.AddComponent<mainMenuFishEyeLerp>();
			fish.fishEyeScript = cam.GetComponent<FishEye>();
			fish.enabled = false;

			GameObject root = Host.Obj("mainMenu");
			mainMenu m = root.AddComponent<mainMenu>();
			// The object carries a 2.5 s "mainMenu" clip and a looping "mainMenuRepeat" clip. The
			// events below fall inside the first clip at 0.1, 0.2, 1.5, 2.2 and 2.4 s, so they
			// fire in that order on each play.
			Animation anim = Host.Anim(root, 2.5f, "mainMenu", "mainMenuRepeat");
			anim.playAutomatically = true;
			anim["mainMenuRepeat"].clip.wrapMode = WrapMode.Loop;
			Host.Event(anim, "mainMenu", "EventTurnOnDisapperingRoad", 0.1f);
			Host.Event(anim, "mainMenu", "EventRollingPlay", 0.2f);
			Host.Event(anim, "mainMenu", "EventMetalHit", 1.5f);
			Host.Event(anim, "mainMenu", "EventRollingSoundOff", 2.2f);
			Host.Event(anim, "mainMenu", "EventTurnOffDisapperingRoad", 2.4f);
			m.cameraGO = cam;
			m.cameraUI = ui.gameObject;
			m.vignettingScript = cam.gameObject.AddComponent<Vignetting>();
			// The Find runs at build time. If an object with that name already exists, the field
			// is left null instead of getting a second prefab.
			m.gameManagerPrefab = GameObject.Find("_gameManager") != null ? null : Host.Prefab(Prefabs.GameManager().gameObject);
			m.infoMenuPrefab = GameObject.Find("infoMenu") != null ? null : Host.Prefab(Prefabs.InfoMenu().gameObject);

			m.bgBox = Art("bgBox", root.transform, new Vector3(0f, 0f, 9.5f));
			m.bgBox.renderer.material.color = Color.black;
			// The colour pair runs from black to white. The transparent value is white with alpha
			// 0, so fading to it changes only the opacity.
			m.bgBoxColor = new Color[] { Color.black, Color.white };
			m.bgBoxBlack = Color.black;
			m.bgBoxTransparent = new Color(1f, 1f, 1f, 0f);
			m.galteRixLogo = Art("galteRixLogo", root.transform, new Vector3(0f, 0f, 9.4f));
			Host.Anim(m.galteRixLogo, 1.5f, "galteRixLogo");
			m.copyrightTxt = Host.Text("copyrightTxt", root.transform, new Vector3(0f, -4f, 9.4f));
			m.copyrightTxt.text = "(c) Runaway Baby";
			m.copyrightTxt.gameObject.SetActive(false);
			m.copyrightTxtColorOff = new Color(1f, 1f, 1f, 0f);
			// Built inactive. The roll's events named for turning it on and off at 0.1 s and 2.4 s
			// follow.
			m.disappearingRoad = Art("disappearingRoad", root.transform, Vector3.zero);
			m.disappearingRoad.SetActive(false);
			m.shoppingCart = Art("shoppingCartMenu", root.transform, Vector3.zero).transform;
			m.blogShadow = Art("blogShadow", root.transform, Vector3.zero).transform;
			// The shadow's target is the cart made just above, so the cart has to exist before
			// this wiring.
			blogShadowMaineMenu shadow = m.blogShadow.gameObject.AddComponent<blogShadowMaineMenu>();
			shadow.myTransform = m.blogShadow;
			shadow.blogShadowTarget = m.shoppingCart;
			m.rollingSource = Host.Audio(Host.Obj("rollingSound", root.transform), "cartRolling", 3f);
			m.metalHitSource = Host.Audio(Host.Obj("metalHitSound", root.transform), "metalHit");
			m.sparksEmitter = Host.Obj("sparks", root.transform).AddComponent<ParticleEmitter>();
			m.smokeEmitter = Host.Obj("smoke", root.transform).AddComponent<ParticleEmitter>();

			GameObject music = Host.Obj("music", root.transform);
			m.music = Host.Audio(music, "mainMenuMusic", 60f);
			music.AddComponent<musicMainMenu>().musicClip = m.music;
			// The music object starts inactive, so musicMainMenu and its 60 s source stay silent
			// until something activates it.
			music.SetActive(false);

			// the UI on CameraUI's plane: the wobbling logo with play, settings, help; credit and share; timer; badge; quit; rate
			m.wobblerContainer = Art("wobbler", root.transform, new Vector3(0f, 0f, Prefabs.UIDepth));
			Host.Anim(m.wobblerContainer, 0.5f, "wobblerLogoIn", "wobblerLogoOut");
			m.wobblerSizePivot = Host.Obj("wobblerSizePivot", m.wobblerContainer.transform, new Vector3(-3f, 1f, 0f)).transform;
			m.menuBtnContainer = Host.Obj("menuBtns", m.wobblerContainer.transform, new Vector3(4f, 0f, 0f));
			// Each button is placed at y = 2 - 2i (Play 2, Settings 0, Help -2). It takes i as its
			// button id and the lower-cased name plus "Btn" as its icon name, for example
			// "settingsBtn".
			string[] btn = { "Play", "Settings", "Help" };
			m.mainMenuBtns = new GameObject[3];
			// The five slots are filled as 0-2 by the loop, 3 for credit and 4 for share. The
			// whole array goes to the input manager as mainMenuIcons.
			GameObject[] icons = new GameObject[5];
			for (int i = 0; i < 3; i++)
			{
				m.mainMenuBtns[i] = Host.Obj("btn" + btn[i], m.menuBtnContainer.transform, new Vector3(0f, 2f - 2f * i, 0f));
				Host.Anim(m.mainMenuBtns[i], 0.3f, "btn" + btn[i] + "In", "btn" + btn[i] + "Out");
				icons[i] = Host.Button(btn[i].ToLower() + "Btn", m.mainMenuBtns[i].transform, i, Vector3.zero, 1.5f);
				Host.Anim(icons[i], 0.3f, "btn" + btn[i] + "Click");
			}

			GameObject square = Host.Obj("squareIcons", root.transform, new Vector3(0f, 0f, Prefabs.UIDepth));
			m.squareIconsScript = square.AddComponent<mainMenu_squareIcons>();
			// The assignment inside the parentheses stores the credit button in icons[3] and also
			// hands its transform to the square-icons script.
			m.squareIconsScript.creditBtn = (icons[3] = Host.Button("creditBtn", square.transform, 3, Vector3.zero, 1.5f)).transform;
			Host.Anim(icons[3], 0.3f, "creditBtnClick");
			m.squareIconsScript.shareBtn = (icons[4] = Host.Button("shareBtn", square.transform, 4, Vector3.zero, 1.5f)).transform;
			Host.Anim(icons[4], 0.3f, "shareBtnClick");

			GameObject timer = Host.Obj("mainMenuTimer", root.transform, new Vector3(0f, 0f, Prefabs.UIDepth));
			Host.Anim(timer, 0.3f, "timerClick");
			m.mainMenuTimerScript = timer.AddComponent<mainMenuTimer>();
			m.mainMenuTimerScript.myTimer = Host.Button("timerBtn", timer.transform, 5, Vector3.zero, 1.5f).transform;
			m.mainMenuTimerScript.pointer = Art("timerPointer", m.mainMenuTimerScript.myTimer, Vector3.zero).transform;

			m.badge = Host.Obj("badge", root.transform, new Vector3(0f, 0f, Prefabs.UIDepth)).transform;
			Host.Anim(m.badge.gameObject, 0.5f, "badgeIn", "badgeOut");
			Art("badgeMesh", m.badge, Vector3.zero);
			// There are three separate materials, one per slot.
			m.badgeMat = new Material[] { new Material(), new Material(), new Material() };
			m.badgeLevel = Host.Text("badgeLevel", m.badge, new Vector3(0f, 0.5f, 0f));
			m.badgeName = Host.Text("badgeName", m.badge, Vector3.zero);
			m.badgeTime = Host.Text("badgeTime", m.badge, new Vector3(0f, -0.5f, 0f));

			// This is turned off only after all its children are built, so the logo and the three
			// menu buttons start hidden together.
			m.wobblerContainer.SetActive(false);
			m.quitBtn = Host.Button("quitBtn", root.transform, 6, new Vector3(0f, 0f, Prefabs.UIDepth)).transform;
			m.quitBtn.gameObject.SetActive(false);
			m.rateBtn = Host.Button("rateBtn", root.transform, 7, new Vector3(0f, 4f, Prefabs.UIDepth));

			// the input manager and its panels: credits, story and endless records, the records switch
			inputManager_mainMenu input = Host.Obj("inputManager_mainMenu").AddComponent<inputManager_mainMenu>();
			m.inputManager_mainMenuScript = input;
			input.cameraUI = ui.gameObject;
			input.mainMenuScript = m;
			input.mainMenuIcons = icons;

			GameObject credit = Host.Obj("creditPanel", null, new Vector3(0f, 0f, Prefabs.UIDepth));
			Animation ca = Host.Anim(credit, 0.5f, "creditPanelIn", "creditPanelOut");
			Host.Event(ca, "creditPanelIn", "EventBackBtnIn");
			input.creditPanelScript = credit.AddComponent<creditPanel>();
			input.creditPanelScript.inputManager_mainMenuScript = input;
			input.creditPanelScript.cameraUI = ui;
			// Each link button uses its array index as both its id and its slot: x = -5 + 2i gives
			// -5, -3, -1, 3 and 5. The null slot leaves id 3 and x 1 empty.
			string[] links = { "facebookBtn", "twitterBtn", "youTubeBtn", null, "websiteBtn", "emailBtn" };
			for (int i = 0; i < links.Length; i++)
				if (links[i] != null) Host.Button(links[i], credit.transform, i, new Vector3(-5f + 2f * i, 0f, 0f), 1.5f);
			credit.SetActive(false);

			input.timePanelScript = TimePanel("timePanel", input, ui, false);
			input.timePanelEndlessRunnerScript = TimePanel("timePanelEndlessRunner", input, ui, true);

			// Button id 65. The switch and its target object both start at (6, 3) on the UI plane.
			GameObject sw = Host.Button("timePanelSwitch", null, 65, new Vector3(6f, 3f, Prefabs.UIDepth), 1.5f);
			Animation sa = Host.Anim(sw, 0.3f, "timePanelSwitchIn", "timePanelSwitchOut", "timePanelSwitchRotateTo0", "timePanelSwitchRotateTo1");
			Host.Event(sa, "timePanelSwitchIn", "EventSwitchInDone");
			Host.Event(sa, "timePanelSwitchOut", "EventSwitchOutDone");
			input.timePanelSwitchScript = sw.AddComponent<timePanelSwitch>();
			input.timePanelSwitchScript.myTransform = sw.transform;
			input.timePanelSwitchScript.myTarget = Host.Obj("timePanelSwitchTarget", null, new Vector3(6f, 3f, Prefabs.UIDepth)).transform;
		}

		/// <summary>
		/// One records panel. It is called twice, for story and for endless, and only the flag and
		/// the object names differ.
		/// </summary>
		static timePanel TimePanel(string name, inputManager_mainMenu input, Camera ui, bool endless)
		{
			GameObject go = Host.Obj(name, null, new Vector3(0f, 0f, Prefabs.UIDepth));
			Animation a = Host.Anim(go, 0.5f, "timePanelIn", "timePanelOut");
			Host.Event(a, "timePanelIn", "EventBackBtnIn");
			timePanel t = go.AddComponent<timePanel>();
			t.inputManager_mainMenuScript = input;
			t.cameraUI = ui;
			t.isForEndlessRunner = endless;
			// The array holds 19 slots so that levels 1-18 use their own number as the index. Slot
			// 0 stays null.
			t.levelTime = new TextMesh[19];
			for (int i = 1; i <= 18; i++)
			{
				// A grid of six columns 2.4 apart from x -6, with rows 1.5 apart down from y 3,
				// using integer division for the row. Level 8 gives (7 % 6, 7 / 6) = (1, 1), so x
				// -3.6 and y 1.5. Level 18 gives x 6 and y 0.
				t.levelTime[i] = Host.Text(name + "Level" + i, go.transform, new Vector3(-6f + ((i - 1) % 6) * 2.4f, 3f - ((i - 1) / 6) * 1.5f, 0f));
				t.levelTime[i].text = "-";
			}
			t.commulativeTime = Host.Text(name + "Total", go.transform, new Vector3(0f, -2f, 0f));
			t.commulativeTime.text = "-";
			t.rankStar = Art(name + "RankStar", go.transform, new Vector3(4f, -3.5f, 0f)).transform;
			// Both panels use button id 5 and differ only by name. The button sits on the rank
			// star's position.
			GameObject gp = Host.Button(endless ? "googlePlayBtnEndless" : "googlePlayBtn", go.transform, 5, new Vector3(4f, -3.5f, 0f), 1.5f);
			t.rankAni = Host.Anim(gp, 0.5f, "googlePlayRotate");
			go.SetActive(false);
			return t;
		}

		/// <summary>
		/// Gives the object a MeshRenderer, so calls such as the bgBox colour setting above find a
		/// renderer on it.
		/// </summary>
		static GameObject Art(string name, Transform parent, Vector3 localPosition)
		{
			GameObject go = Host.Obj(name, parent, localPosition);
			go.AddComponent<MeshRenderer>();
			return go;
		}
	}
}
