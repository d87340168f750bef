// The ending scene "animation3": the ray gun shoots the mother UFO down, the success panel counts up the total of the
// level times, continue shows the records (time) panel, continue again goes back to the main menu.
using UnityEngine;

namespace RunawayBaby
{
	public static class EndingScene
	{
		public static void Build()
		{
			Camera cameraUI = Prefabs.Cameras();
			GameObject root = Host.Obj("commandCenter");
			commandCenterEnding cc = root.AddComponent<commandCenterEnding>();
			cc.CameraUI = cameraUI;
			cc.gameManagerPrefab = Host.Prefab(Prefabs.GameManager().gameObject);
			cc.infoMenuPrefab = Host.Prefab(Prefabs.InfoMenu().gameObject);
			cc.swooshClip = Host.Audio(root, "swoosh").clip;
			cc.beepClip = new AudioClip("beep", 0.05f);
			cc.achievementClip = new AudioClip("achievement", 1f);

			// the mother UFO swirling over the town, the ray guy and the pylons it blows away
			cc.ufo = Host.Obj("ufo", null, new Vector3(0f, 20f, 30f)).transform;
			cc.swirlContainer = Host.Obj("swirlContainer", cc.ufo);
			GameObject show = Host.Obj("endingAnimation");
			animaitionEnding ae = show.AddComponent<animaitionEnding>();
			ae.commandCenterEndingScript = cc;
			ae.ufo = cc.ufo;
			ae.rayGuy = Host.Obj("rayGuy", show.transform, new Vector3(0f, 1f, 10f)).transform;
			ae.gunray = Host.Obj("gunray", show.transform).AddComponent<LineRenderer>();
			ae.gunray.enabled = false;
			ae.ufoDust = Host.Obj("ufoDust", cc.ufo).AddComponent<ParticleEmitter>();
			ae.ufoDust.emit = false;
			ae.pylons = new Rigidbody[3];
			for (int i = 0; i < 3; i++) ae.pylons[i] = Host.Obj("pylon" + i, show.transform, new Vector3(-6f + 6f * i, 0f, 25f)).AddComponent<Rigidbody>();
			ae.explosion = Host.Obj("explosion");
			ae.explosion.AddComponent<Detonator>();
			ae.explosion.SetActive(false);
			Host.Audio(show, "rayGun", 3f);
			Animation anim = Host.Anim(show, 5f, "ending");
			anim.playAutomatically = true;
			Event(anim, "ending", "ShootRay", 2f);
			Event(anim, "ending", "EventblowPylons", 3f);
			Event(anim, "ending", "EventExplosion", 4f);

			// the success panel with the seven digits of the total, its continue button (code 1) and sparkles
			cc.panel = Host.Obj("panel", null, new Vector3(0f, 0f, Prefabs.UIDepth));
			Host.Anim(cc.panel, 1f, "successPanelDown", "successPanelUp", "successContinueBtnOpen", "successContinueBtnClose");
			cc.successPanel = Host.Obj("successPanel", cc.panel.transform);
			cc.overallTimeTxtContainer = Host.Obj("overallTimeTxt", cc.successPanel.transform, new Vector3(0f, 1f, 0f)).transform;
			cc.overallTimeTxt = new TextMesh[7];
			for (int i = 0; i < 7; i++) cc.overallTimeTxt[i] = Host.Text("digit" + i, cc.overallTimeTxtContainer, new Vector3(1.5f - 0.5f * i, 0f, 0f));
			cc.continueBtn = Host.Button("continueBtn", cc.panel.transform, 1, new Vector3(0f, -2f, 0f));
			cc.sparkles = Host.Obj("sparkles", cc.panel.transform).AddComponent<ParticleEmitter>();
			cc.sparkles.emit = false;
			cc.sparkles.minEnergy = cc.sparkles.maxEnergy = 1.5f;
			cc.sparkles.gameObject.AddComponent<ParticleAnimator>();

			// the records panel (time card) the second continue leads to
			GameObject tp = Host.Obj("timePanel", null, new Vector3(0f, 0f, Prefabs.UIDepth));
			cc.timePanelScript = tp.AddComponent<timePanel>();
			cc.timePanelScript.cameraUI = cameraUI;
			Host.Anim(tp, 1f, "timePanelIn", "timePanelOut");
			Event(tp.GetComponent<Animation>(), "timePanelIn", "EventBackBtnIn", 1f);
			cc.timePanelScript.levelTime = new TextMesh[19];
			for (int i = 1; i <= 18; i++) cc.timePanelScript.levelTime[i] = Host.Text("levelTime" + i, tp.transform, new Vector3(-3f + 2f * ((i - 1) % 3), 3f - 0.5f * ((i - 1) / 3), 0f));
			cc.timePanelScript.commulativeTime = Host.Text("commulativeTime", tp.transform, new Vector3(0f, -2f, 0f));
			tp.SetActive(false);
			cc.timePanelContinueBtnPos = Host.Obj("timePanelContinueBtnPos", null, new Vector3(0f, -3f, Prefabs.UIDepth)).transform;

			// the music, faded out by musicEnding once the player leaves
			GameObject music = Host.Obj("music");
			cc.musicEndingScript = music.AddComponent<musicEnding>();
			cc.musicEndingScript.musicClip = Host.Audio(music, "endingMusic", 60f);
			cc.musicEndingScript.enabled = false;
		}

		static void Event(Animation anim, string clip, string function, float time)
		{
			anim.GetClip(clip).AddEvent(new AnimationEvent { functionName = function, time = time });
		}
	}
}
