// The host's part that Unity plays for the game: building objects as the scenes and prefabs hold them,
// starting a scene, tapping, dragging and holding buttons through the UI camera, letting time pass.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RunawayBaby
{
	public static class Host
	{
		public const int UILayer = 12;

		/// <summary>Empties the world, points PlayerPrefs at a file (kept as it is), registers the scenes and loads the first one.</summary>
		public static void Start(string scene, string prefsPath = null)
		{
			Engine.Reset();
			AdNetwork.Reset();
			if (prefsPath != null) PlayerPrefs.path = prefsPath;
			Scenes.RegisterAll();
			Engine.LoadScene(scene);
			Engine.Step();
		}

		public static GameObject Obj(string name, Transform parent = null, Vector3 localPosition = default(Vector3), int layer = 0)
		{
			GameObject go = new GameObject(name);
			go.layer = layer;
			if (parent != null) go.transform.parent = parent;
			go.transform.localPosition = localPosition;
			return go;
		}

		/// <summary>Makes the object a prefab asset (as in Unity's project, not the scene): the game Instantiates live copies of it.</summary>
		public static GameObject Prefab(GameObject go) { return Engine.MakeAsset(go); }

		public static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

		/// <summary>A touchable 3D button on the UI layer: a box collider and a kinematic rigidbody whose drag is its code.</summary>
		public static GameObject Button(string name, Transform parent, float dragCode, Vector3 localPosition, float size = 1f)
		{
			GameObject go = Obj(name, parent, localPosition, UILayer);
			go.AddComponent<BoxCollider>().size = Vector3.one * size;
			KinematicBody(go).drag = dragCode;
			return go;
		}

		/// <summary>A rigidbody that only the scripts move: kinematic (out of gravity while it is).</summary>
		public static Rigidbody KinematicBody(GameObject go)
		{
			Rigidbody rb = go.AddComponent<Rigidbody>();
			rb.isKinematic = true;
			return rb;
		}

		public static AnimationClip Clip(Animation animation, string name, float length = 1f)
		{
			AnimationClip clip = new AnimationClip(name, length);
			animation.AddClip(clip, name);
			return clip;
		}

		/// <summary>An animation event: when the clip's time passes this time (its end if negative), the function is sent to the object.</summary>
		public static void Event(Animation animation, string clip, string function, float time = -1f)
		{
			AnimationClip c = animation.GetClip(clip);
			c.AddEvent(new AnimationEvent { functionName = function, time = time < 0f ? c.length : time });
		}

		/// <summary>An Animation holding blank clips of these names (the first is the default clip).</summary>
		public static Animation Anim(GameObject go, float length, params string[] clips)
		{
			Animation a = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
			a.playAutomatically = false;
			foreach (string c in clips) Clip(a, c, length);
			return a;
		}

		public static AudioSource Audio(GameObject go, string clipName = null, float length = 1f)
		{
			AudioSource a = go.AddComponent<AudioSource>();
			a.playOnAwake = false;
			if (clipName != null) a.clip = new AudioClip(clipName, length);
			return a;
		}

		public static TextMesh Text(string name, Transform parent, Vector3 localPosition = default(Vector3))
		{
			GameObject go = Obj(name, parent, localPosition);
			go.AddComponent<MeshRenderer>();
			return go.AddComponent<TextMesh>();
		}

		/// <summary>The camera that UI touches go through: the one named CameraUI, else the main camera.</summary>
		public static Camera UICamera()
		{
			GameObject go = GameObject.Find("CameraUI");
			Camera cam = go != null ? go.GetComponent<Camera>() : null;
			return cam ?? Camera.main;
		}

		public static Vector2 ScreenPoint(GameObject target, Camera cam = null)
		{
			Vector3 p = (cam ?? UICamera()).WorldToScreenPoint(target.transform.position);
			return new Vector2(p.x, p.y);
		}

		/// <summary>A finger goes down on the target's screen point and lifts a frame later.</summary>
		public static void Tap(GameObject target, Camera cam = null)
		{
			Tap(ScreenPoint(target, cam));
		}

		public static void Tap(Vector2 screenPoint)
		{
			Input.QueueTouches(new Touch(0, screenPoint, TouchPhase.Began, Vector2.zero));
			Input.QueueTouches(new Touch(0, screenPoint, TouchPhase.Ended, Vector2.zero));
			Engine.Frames(2);
		}

		/// <summary>A finger drags from one screen point to another over a few frames.</summary>
		public static void Swipe(Vector2 from, Vector2 to, int frames = 5)
		{
			Input.QueueTouches(new Touch(0, from, TouchPhase.Began, Vector2.zero));
			Vector2 last = from;
			for (int i = 1; i <= frames; i++)
			{
				Vector2 p = from + (to - from) * ((float)i / frames);
				Input.QueueTouches(new Touch(0, p, TouchPhase.Moved, p - last));
				last = p;
			}
			Input.QueueTouches(new Touch(0, to, TouchPhase.Ended, Vector2.zero));
			Engine.Frames(frames + 2);
		}

		/// <summary>A finger goes down on the target's screen point, moves by (dx, dy) pixels over a few frames and lifts.</summary>
		public static void Drag(GameObject target, Vector2 by, Camera cam = null)
		{
			Vector2 from = ScreenPoint(target, cam);
			Swipe(from, from + by);
		}

		/// <summary>A finger goes down on the target's screen point, stays there this many seconds and lifts.</summary>
		public static void Hold(GameObject target, float seconds, Camera cam = null)
		{
			Hold(ScreenPoint(target, cam), seconds);
		}

		public static void Hold(Vector2 screenPoint, float seconds)
		{
			int frames = Mathf.RoundToInt(seconds / Engine.frameTime);
			Input.QueueTouches(new Touch(0, screenPoint, TouchPhase.Began, Vector2.zero));
			for (int i = 0; i < frames; i++) Input.QueueTouches(new Touch(0, screenPoint, TouchPhase.Stationary, Vector2.zero));
			Input.QueueTouches(new Touch(0, screenPoint, TouchPhase.Ended, Vector2.zero));
			Engine.Frames(frames + 2);
		}

		public static void Wait(float seconds) { Engine.Seconds(seconds); }

		public static GameObject Find(string name)
		{
			foreach (GameObject go in AllObjects()) if (go.name == name) return go;
			return null;
		}

		/// <summary>Every object, active or not (GameObject.Find sees only the active ones).</summary>
		public static List<GameObject> AllObjects()
		{
			List<GameObject> all = new List<GameObject>();
			foreach (Transform t in Roots()) Collect(t, all);
			return all;
		}

		static void Collect(Transform t, List<GameObject> all)
		{
			all.Add(t.gameObject);
			for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), all);
		}

		static IEnumerable<Transform> Roots()
		{
			foreach (Transform t in Engine.Roots()) yield return t;
		}
	}
}
