// The game's prefabs that more than one scene holds, built as Unity's prefab holds them.
using UnityEngine;

namespace RunawayBaby
{
	public static class Prefabs
	{
		/// <summary>Where the UI camera puts touchable panels: infoMenu's touchablePanelDistanceFromCamera in front of CameraUI.</summary>
		public const float UIDepth = 9f;

		/// <summary>The _gameManager prefab: gameManager with its random pool, ad network manager, the anti-tamper screen,
		/// the click sound, and myGooglePlayGames with its sign-in, leaderboard-select and warning panels.</summary>
		public static gameManager GameManager(bool isProVersion = false)
		{
			GameObject root = Host.Obj("_gameManager");
			root.AddComponent<randomNumPool>();
			adNetworkManager ads = root.AddComponent<adNetworkManager>();
			bannerIdleChecker banner = root.AddComponent<bannerIdleChecker>();
			banner.adNetworkManagerScript = ads;
			ads.bannerIdleCheckerScript = banner;
			gameManager gm = root.AddComponent<gameManager>();
			gm.isProVersion = isProVersion;
			gm.hasVideoAds = true; // the build carries the video ad networks
			gm.adNetworkManagerScript = ads;
			gm.levelCompleteTime = new int[19];
			gm.levelLongestTime = new int[19];
			gm.levelAttempts = new int[19];
			Host.Audio(root, "btnClick", 0.2f);

			GameObject specialScreen = Host.Obj("special", root.transform);
			specialScreen.AddComponent<special>().gameManagerScript = gm;
			specialScreen.SetActive(false);
			gm.special = specialScreen;

			GameObject gpg = Host.Obj("googlePlayGames", root.transform);
			myGooglePlayGames g = gpg.AddComponent<myGooglePlayGames>();
			g.gameManagerScript = gm;
			gm.myGooglePlayGamesScript = g;

			GameObject sign = Panel("signInPanel", gpg.transform);
			signInPanel s = sign.AddComponent<signInPanel>();
			s.myGooglePlayGamesScript = g;
			s.bluePanel = Host.Obj("bluePanel", sign.transform).transform;
			s.bluePanelBtns = new Transform[] { Host.Button("blueYesBtn", s.bluePanel, 0, new Vector3(-1.5f, -1f, 0f)).transform, Host.Button("blueNoBtn", s.bluePanel, 1, new Vector3(1.5f, -1f, 0f)).transform };
			s.redPanel = Host.Obj("redPanel", sign.transform).transform;
			s.redPanelBtns = new Transform[] { Host.Button("redYesBtn", s.redPanel, 0, new Vector3(-1.5f, -1f, 0f)).transform, Host.Button("redNoBtn", s.redPanel, 1, new Vector3(1.5f, -1f, 0f)).transform };
			g.signInPanelScript = s;

			GameObject select = Panel("leaderBoardSelect", gpg.transform);
			leaderBoardSelect l = select.AddComponent<leaderBoardSelect>();
			l.myGooglePlayGamesScript = g;
			Transform boards = Host.Obj("boards", select.transform).transform;
			for (int i = 0; i <= 18; i++)
				Host.Button(i == 0 ? "boardTotal" : "boardLevel" + i, boards, i, new Vector3(-6f + (i % 7) * 2f, 2f - (i / 7) * 2f, 0f));
			g.leaderBoardSelectScript = l;

			GameObject warn = Panel("wanningMessagePanel", gpg.transform);
			wanningMessagePanel w = warn.AddComponent<wanningMessagePanel>();
			w.myGooglePlayGamesScript = g;
			w.messageTop = Host.Text("messageTop", warn.transform, new Vector3(0f, 1f, 0f));
			w.messageBottom = Host.Text("messageBottom", warn.transform);
			w.getProVersion = Host.Button("getProVersionBtn", warn.transform, 6, new Vector3(0f, -1.5f, 0f));
			w.getProVersion.SetActive(false);
			Host.Audio(warn, "warning");
			g.wanningMessagePanelScript = w;

			sign.SetActive(false);
			select.SetActive(false);
			warn.SetActive(false);
			return gm;
		}

		/// <summary>The scene's cameras: the main camera (tag MainCamera) and the UI camera "CameraUI" at the origin looking
		/// down +z, through which touches reach the layer-12 buttons. Returns the UI camera.</summary>
		public static Camera Cameras()
		{
			GameObject main = Host.Obj("Main Camera", null, new Vector3(0f, 0f, -100f));
			main.tag = "MainCamera";
			main.AddComponent<Camera>();
			GameObject ui = Host.Obj("CameraUI");
			Camera cam = ui.AddComponent<Camera>();
			cam.depth = 1f;
			cam.cullingMask = 1 << Host.UILayer; // draws the UI layer only
			cam.farClipPlane = 50f; // the UI close in front; the play world lies farther (PlayScene.WorldY)
			return cam;
		}

		/// <summary>The infoMenu prefab: the panels every scene shares (settings, reset, help, quit warning, traffic light,
		/// crash, death, replay, extra life, pause, road select, pro version), the back button and the loading cover.</summary>
		public static infoMenu InfoMenu()
		{
			GameObject root = Host.Obj("infoMenu");
			infoMenu im = root.AddComponent<infoMenu>();
			Host.Audio(root, "whoosh");
			im.preloadPlane = Host.Obj("preloadPlane", root.transform, new Vector3(0f, 0f, 9.8f));
			im.preloadPlane.AddComponent<MeshRenderer>();

			// back button, top right corner (placed by infoMenu.Awake), sphere collider with code 77
			GameObject back = Host.Obj("info_backBtn", root.transform, Vector3.zero, Host.UILayer);
			im.backBtnScript = back.AddComponent<info_backBtn>();
			im.backBtnScript.myCollider = back.AddComponent<SphereCollider>();
			im.backBtnScript.myCollider.radius = 1f;
			Host.KinematicBody(back).drag = 77;
			im.backBtnScript.pageBtn = Art("pageBtn", back.transform, Vector3.zero).transform;
			back.SetActive(false);

			// loading cover: two halves that close over the screen and open again
			GameObject bg = Host.Obj("info_bgPlane", root.transform, new Vector3(0f, 0f, 8.5f));
			info_bgPlane b = im.bgPlaneScript = bg.AddComponent<info_bgPlane>();
			b.infoMenuScript = im;
			b.topPanel = Art("topPanel", bg.transform, new Vector3(0f, 7f, 0f)).transform;
			b.bottomPanel = Art("bottomPanel", bg.transform, new Vector3(0f, -7f, 0f)).transform;
			b.norrotoLogo = Art("norrotoLogo", bg.transform, Vector3.zero).transform;
			b.loading = Art("loading", bg.transform, Vector3.zero).transform;
			b.offScreenPosTop = new Vector3(0f, 7f, 0f);
			b.offScreenPosBottom = new Vector3(0f, -7f, 0f);

			// settings: sound, sensitivity and control-mode sliders, reset, get pro; closes with the back button
			GameObject set = Panel("info_settingsPanel", root.transform);
			Art(set);
			Host.Audio(set, "slider");
			info_settingsPanel sp = im.settingsPanelScript = set.AddComponent<info_settingsPanel>();
			sp.offScreenHelper = Host.Obj("offScreenHelper", set.transform, new Vector3(0f, -6f, 0f)).transform;
			sp.topLimit = Host.Obj("topLimit", set.transform, new Vector3(0f, 0f, 0f)).transform;
			sp.bottomLimit = Host.Obj("bottomLimit", set.transform, new Vector3(0f, -1f, 0f)).transform;
			sp.soundBtnPos = new float[] { -2f, 0f, 2f };
			sp.soundBtn = Host.Button("soundBtn", set.transform, 0, new Vector3(0f, 3f, 0f), 0.8f).transform;
			sp.noSoundIcon = Art("noSoundIcon", set.transform, new Vector3(-3f, 3f, 0f));
			sp.musicIcon = Art("musicIcon", set.transform, new Vector3(3f, 3f, 0f));
			sp.sensitivityBtnPos = new float[] { -3f, -2f, -1f, 0f, 1f, 2f, 3f };
			sp.sensitivityBtn = Host.Button("sensitivityBtn", set.transform, 1, new Vector3(0f, 1.5f, 0f), 0.8f).transform;
			sp.controlModeBtnPos = new float[] { -1f, 1f };
			sp.controlModeBtn = Host.Button("controlModeBtn", set.transform, 5, new Vector3(-1f, 0f, 0f), 0.8f).transform;
			sp.divOverrideBtn = Art("divOverrideBtn", set.transform, new Vector3(0f, 0f, 0f));
			sp.txtModeTilt = Art("txtModeTilt", set.transform, new Vector3(-2f, -0.8f, 0f));
			sp.txtModeBtn = Art("txtModeBtn", set.transform, new Vector3(2f, -0.8f, 0f));
			GameObject reset = Host.Button("resetBtn", set.transform, 4, new Vector3(-2f, -2.5f, 0f));
			sp.resetBtnRenderer = Art("resetBtnPressed", reset.transform, Vector3.zero).GetComponent<Renderer>();
			sp.resetBtnRenderer.enabled = false;
			sp.getProBtn = Host.Button("getProBtn", set.transform, 6, new Vector3(2f, -2.5f, 0f));
			sp.versionLight = Art("versionLight", set.transform, new Vector3(-0.166f, -4f, 0f)).transform;
			set.SetActive(false);

			// reset: yes wipes the progress, no returns to settings
			GameObject rp = Panel("info_resetPanel", root.transform);
			info_resetPanel r = im.info_resetPanelScript = rp.AddComponent<info_resetPanel>();
			r.yesBtn = Host.Button("resetYesBtn", rp.transform, 0, new Vector3(-1.5f, -1f, 0f)).transform;
			r.noBtn = Host.Button("resetNoBtn", rp.transform, 1, new Vector3(1.5f, -1f, 0f)).transform;
			rp.SetActive(false);

			// help: scrolls, closes with the back button
			GameObject help = Panel("info_helpPanel", root.transform);
			Art(help);
			info_helpPanel h = im.info_helpPanelScript = help.AddComponent<info_helpPanel>();
			h.offScreenHelper = Host.Obj("offScreenHelper", help.transform, new Vector3(0f, -6f, 0f)).transform;
			h.topLimit = Host.Obj("topLimit", help.transform, new Vector3(0f, 0f, 0f)).transform;
			h.bottomLimit = Host.Obj("bottomLimit", help.transform, new Vector3(0f, -8f, 0f)).transform;
			help.SetActive(false);

			// quit / end-game warning: yes 0, no 1
			GameObject eg = Panel("info_endGameWarning", root.transform);
			info_endGameWarning e = im.endGameWarningScript = eg.AddComponent<info_endGameWarning>();
			e.yesBtn = Host.Button("endGameYesBtn", eg.transform, 0, new Vector3(-1.5f, -1f, 0f)).transform;
			e.noBtn = Host.Button("endGameNoBtn", eg.transform, 1, new Vector3(1.5f, -1f, 0f)).transform;
			eg.SetActive(false);

			// traffic light before a level: five lights and the control mode switch (0 tilt, 1 button, 2 toggle)
			GameObject tl = Panel("info_trafficLight", root.transform);
			Host.Anim(tl, 1f, "trafficLightIn", "trafficLightOut");
			Host.Audio(tl, "trafficLightBtn");
			info_trafficLight t = im.trafficLightScript = tl.AddComponent<info_trafficLight>();
			t.infoMenuScript = im;
			t.theLights = new GameObject[5];
			for (int i = 0; i < 5; i++) t.theLights[i] = Art("light" + i, tl.transform, new Vector3(0f, 2f - i, 0f));
			t.controlMode = Host.Obj("controlMode", tl.transform, new Vector3(0f, -7f, 0f)).transform;
			t.controlModeBtnBg = Art("controlModeBtnBg", t.controlMode, new Vector3(-1f, 0f, 0f)).transform;
			t.controlModeRedMark = Art("controlModeRedMark", t.controlMode, new Vector3(-1f, 0.5f, 0f)).transform;
			t.controlModeTxt = Host.Text("controlModeTxt", t.controlMode, new Vector3(0f, -0.8f, 0f));
			Host.Button("tiltBtn", t.controlMode, 0, new Vector3(-2.5f, 0f, 0f));
			Host.Button("buttonBtn", t.controlMode, 1, new Vector3(2.5f, 0f, 0f));
			Host.Button("toggleBtn", t.controlMode, 2, new Vector3(0f, 0f, 0f));
			tl.SetActive(false);

			// crash panel: the lives left, then the death panel, replay and the extra-life offer
			GameObject cp = Panel("info_crashPanel", root.transform);
			Animation cpa = Host.Anim(cp, 1.5f, "crashPanelIn");
			Host.Event(cpa, "crashPanelIn", "EventMoveTimelineOffScreen", 0.5f);
			Host.Event(cpa, "crashPanelIn", "EventTurnCrashPanelOff");
			info_crashPanel c = im.crashPanelScript = cp.AddComponent<info_crashPanel>();
			c.infoMenuScript = im;
			c.remainingLives = Host.Text("remainingLives", cp.transform);
			cp.SetActive(false);

			GameObject dp = Panel("info_deathPanel", root.transform);
			Art("deathMesh", dp.transform, Vector3.zero);
			Host.Anim(dp, 1.5f, "deathPanelIn");
			im.deathPanelScript = dp.AddComponent<info_deathPanel>();
			im.deathPanelScript.infoMenuScript = im;
			dp.SetActive(false);

			GameObject rep = Panel("info_replay", root.transform);
			Host.Anim(rep, 0.5f, "replayIn");
			info_replay rr = im.replayScript = rep.AddComponent<info_replay>();
			rr.myTransform = Art("replayPlate", rep.transform, Vector3.zero).transform;
			rr.yesBtn = Host.Button("replayYesBtn", rep.transform, 0, new Vector3(-1.5f, -1f, 0f)).transform;
			rr.noBtn = Host.Button("replayNoBtn", rep.transform, 1, new Vector3(1.5f, -1f, 0f)).transform;
			rep.SetActive(false);

			GameObject xl = Panel("info_extraLifeBaby", root.transform);
			Art("extraLifeBabyMesh", xl.transform, Vector3.zero);
			Host.Anim(xl, 1f, "extraLifeBabyIn");
			info_extraLifeBaby x = im.extraLifeBabyScript = xl.AddComponent<info_extraLifeBaby>();
			x.yesBtn = Host.Button("extraLifeYesBtn", xl.transform, 0, new Vector3(-1.5f, -1f, 0f)).transform;
			x.noBtn = Host.Button("extraLifeNoBtn", xl.transform, 1, new Vector3(1.5f, -1f, 0f)).transform;
			x.extraLifeBabyReward = Art("extraLifeBabyReward", xl.transform, new Vector3(0f, 1f, 0f)).transform;
			x.extraBabyOutClip = new AnimationClip("extraBabyOut", 1f);
			xl.SetActive(false);

			// pause: chains holding the plate with settings 0, help 1, end 2; the 3-2-1 countdown
			GameObject pp = Panel("info_pausePanel", root.transform);
			info_pausePanel p = im.pausePanelScript = pp.AddComponent<info_pausePanel>();
			p.infoMenuScript = im;
			p.offScreenHelper = Host.Obj("offScreenHelper", pp.transform, new Vector3(0f, -4f, 0f)).transform;
			p.lowPosHelper = Host.Obj("lowPosHelper", pp.transform, new Vector3(0f, -0.5f, 0f)).transform;
			p.highPosHelper = Host.Obj("highPosHelper", pp.transform, new Vector3(0f, 0.3f, 0f)).transform;
			p.leftChain = Art("leftChain", pp.transform, new Vector3(-2f, 3f, 0f)).transform;
			p.rightChain = Art("rightChain", pp.transform, new Vector3(2f, 3f, 0f)).transform;
			p.posHelper = Host.Obj("posHelper", p.leftChain, new Vector3(2f, -3f, 0f)).transform;
			p.pausePanel = Art("pausePlate", pp.transform, Vector3.zero).transform;
			p.settingsBtn = Host.Button("pauseSettingsBtn", p.pausePanel, 0, new Vector3(-2f, 0f, 0f)).transform;
			p.helpBtn = Host.Button("pauseHelpBtn", p.pausePanel, 1, new Vector3(0f, 0f, 0f)).transform;
			p.endBtn = Host.Button("pauseEndBtn", p.pausePanel, 2, new Vector3(2f, 0f, 0f)).transform;
			p.countDown = Host.Obj("countDown", pp.transform, new Vector3(0f, 2f, 0f)).transform;
			p.countDownNum = new GameObject[4];
			for (int i = 0; i < 4; i++) p.countDownNum[i] = Art("countDown" + i, p.countDown, Vector3.zero);
			pp.SetActive(false);

			// road select on the map
			GameObject rs = Panel("info_roadSelect", root.transform);
			Host.Anim(rs, 1f, "roadSelectIn").clip.AddEvent(new AnimationEvent { functionName = "EventStartMapAni", time = 0.8f });
			im.roadSelectScript = rs.AddComponent<info_roadSelect>();
			im.roadSelectScript.infoMenuScript = im;
			rs.SetActive(false);

			// loading dots, placed at the bottom left corner by infoMenu.Awake
			GameObject an = Host.Obj("info_animating", root.transform);
			info_animating a = im.animatingScript = an.AddComponent<info_animating>();
			a.animatingIcon = Art("animatingIcon", an.transform, Vector3.zero).transform;
			a.dots = new GameObject[4];
			for (int i = 0; i < 4; i++) a.dots[i] = Art("dot" + i, a.animatingIcon, new Vector3(0.3f * i, 0f, 0f));
			an.SetActive(false);

			// pro version upsell: yes 1 opens the store, no 2 closes (removed by infoMenu.Awake in the pro build)
			GameObject pv = Panel("proVersionPanel", root.transform);
			Host.Audio(pv, "proVersion");
			proVersionPanel pro = im.proVersionPanelScript = pv.AddComponent<proVersionPanel>();
			pro.infoMenuScript = im;
			pro.proVersionTransform = Art("proVersion", pv.transform, Vector3.zero).transform;
			pro.btnYes = Host.Button("proYesBtn", pv.transform, 1, new Vector3(-10f, -6f, 0f), 5f);
			Host.Anim(pro.btnYes, 0.3f, "proYesBtnClick");
			pro.btnNo = Host.Button("proNoBtn", pv.transform, 2, new Vector3(10f, -6f, 0f), 5f);
			Host.Anim(pro.btnNo, 0.3f, "proNoBtnClick");
			pro.proVersionInClip = new AnimationClip("proVersionIn", 1f);
			pro.proVersionOutClip = new AnimationClip("proVersionOut", 1f);
			pv.SetActive(false);
			return im;
		}

		/// <summary>A panel root on the UI layer's plane.</summary>
		static GameObject Panel(string name, Transform parent)
		{
			return Host.Obj(name, parent, new Vector3(0f, 0f, UIDepth));
		}

		/// <summary>Blank art: an object with a renderer (missing meshes and textures are placeholders).</summary>
		internal static GameObject Art(string name, Transform parent, Vector3 localPosition)
		{
			GameObject go = Host.Obj(name, parent, localPosition);
			go.AddComponent<MeshRenderer>();
			return go;
		}

		static void Art(GameObject go) { go.AddComponent<MeshRenderer>(); }
	}
}
