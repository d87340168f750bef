// The intro (animation0): one long clip tells the story; its events bring the sounds, the falling fruit, the captions
// on the UI camera and the skip (back) button, and at its end the traffic light of level 1 (or the way back to the map).
using UnityEngine;

namespace RunawayBaby
{
	public static class IntroScene
	{
		/// <summary>When the clip's events come, in seconds; cameraPosChange jumps the clip to 38.6 s.</summary>
		static readonly (float time, string call)[] events =
		{
			(0.5f, "EventFadeOutBgPlane"), (1.5f, "EventBackBtnIn"), (2f, "EventText1"), (3f, "officeManComing"),
			(4f, "EventPlayFootstep"), (4.5f, "EventPlayFootstep"), (5f, "leafFall"), (6f, "doorBell"), (7f, "catScreem"),
			(8f, "catLanding"), (9f, "watermelonHitCart"), (10f, "EventText2"), (11f, "EventText3"), (12f, "cameraPosChange"),
			(39.5f, "EventText4"), (41f, "EventEndingFadeOut"),
		};

		/// <summary>
		/// Wires the intro scene: the manager, a UI camera holding the caption clips, the main
		/// camera with its holder, and the story object whose 42-second clip carries each event
		/// from the table.
		/// </summary>
		public static void Build()
		{
			introManager manager = Host.Obj("introManager").AddComponent<introManager>();
			manager.gameManagerPrefab = MapScene.GameManagerAsset();

			GameObject ui = Host.Obj("CameraUI");
			Camera cameraUI = ui.AddComponent<Camera>();
			// Depth 1 draws the UI camera after cameras of lower depth, so the captions sit over
			// the scene.
			cameraUI.depth = 1f;
			Host.Anim(ui, 3f, "text1", "text2", "text3", "text4");
			manager.introText = Host.Obj("introText", ui.transform, new Vector3(0f, 0f, Prefabs.UIDepth)).transform;

			GameObject cam = Host.Obj("Main Camera");
			// Camera.main finds a camera by this tag.
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			cam.AddComponent<cameraIntro>().cameraHolder = Host.Obj("cameraHolder", null, new Vector3(0f, 2f, -10f)).transform;

			GameObject story = Host.Obj("intro_animation");
			Animation clip = Host.Anim(story, 42f, "intro_animation");
			// Playing automatically starts the story as the scene loads; the 42 s length keeps the
			// last event, at 41 s, inside the clip.
			clip.playAutomatically = true;
			foreach (var e in events)
				clip.clip.AddEvent(new AnimationEvent { functionName = e.call, time = e.time, floatParameter = e.call == "EventPlayFootstep" ? 0.6f : 0f });
			intro_animationEvent ev = story.AddComponent<intro_animationEvent>();
			ev.introAnimation = clip;
			ev.infoMenuPrefab = MapScene.InfoMenuAsset();
			ev.cameraUI = cameraUI;
			ev.cameraGO = cam;
			ev.cameraPoint2 = Host.Obj("cameraPoint2", null, new Vector3(30f, 2f, 0f)).transform;
			ev.shoppingCartRolling = Host.Audio(Host.Obj("shoppingCart", story.transform), "cartRolling");
			// The rolling sound starts looping silently on wake, so it is heard only once
			// something raises its volume.
			ev.shoppingCartRolling.loop = true;
			ev.shoppingCartRolling.playOnAwake = true;
			ev.shoppingCartRolling.volume = 0f;
			ev.leavesParticleSystem = Host.Obj("leaves", story.transform).AddComponent<ParticleSystem>();
			ev.cartBangAudio = new AudioClip("cartBang", 0.5f);
			ev.doorBellAudio = new AudioClip("doorBell", 1f);
			ev.catScreemAudio = new AudioClip("catScreem", 1f);
			ev.bangAudio = new AudioClip("bang", 0.5f);
			ev.footstepAudio = new[] { new AudioClip("footstep0", 0.3f), new AudioClip("footstep1", 0.3f) };
			// A pool of three sources, each on its own child object, so that up to three event
			// sounds can play at once.
			ev.eventAudioPool = new AudioSource[3];
			for (int i = 0; i < 3; i++) ev.eventAudioPool[i] = Host.Audio(Host.Obj("eventAudio" + i, story.transform));
			// Two watermelons and three oranges, all kinematic, so physics leaves them in place
			// until that is switched off.
			ev.watermelonRigidbodies = Fruit("watermelon", 2, story.transform);
			ev.orangeRigidbodies = Fruit("orange", 3, story.transform);
			ev.officeManSmokeTrail = Host.Obj("officeManSmokeTrail", story.transform);
			ev.officeManSmokeTrail.SetActive(false);
			ev.introText = new GameObject[4];
			// The four captions are children of manager.introText, so they move with the transform
			// the manager holds.
			for (int i = 0; i < 4; i++) ev.introText[i] = Host.Text("introText" + (i + 1), manager.introText).gameObject;
		}

		/// <summary>
		/// Lines up count kinematic bodies one unit apart along x at height 1. For example,
		/// Fruit("orange", 3, parent) gives orange0, orange1 and orange2 at x 0, 1 and 2.
		/// </summary>
		static Rigidbody[] Fruit(string name, int count, Transform parent)
		{
			Rigidbody[] bodies = new Rigidbody[count];
			for (int i = 0; i < count; i++)
			{
				GameObject go = Host.Obj(name + i, parent, new Vector3(i, 1f, 0f));
				go.AddComponent<MeshRenderer>();
				bodies[i] = go.AddComponent<Rigidbody>();
				bodies[i].isKinematic = true;
			}
			return bodies;
		}
	}
}
