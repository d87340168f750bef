// Stand-in for the Unity engine (UnityEngine): the player loop, and the host-facing calls that are not
// Unity API (step frames, register scene builders, read what was opened or played).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		static string pendingLevel;
		static float fixedAccumulator;
		internal static readonly List<Action> nextFrame = new List<Action>();

		class Invocation { public MonoBehaviour target; public string method; public float at; public float repeat; }
		static readonly List<Invocation> invokes = new List<Invocation>();

		class Routine { public MonoBehaviour owner; public Stack<IEnumerator> stack = new Stack<IEnumerator>(); public float waitUntil; public Coroutine waitFor; public int lastFrame = -1; public Coroutine handle = new Coroutine(); }
		static readonly List<Routine> routines = new List<Routine>();

		/// <summary>Real seconds one frame lasts (the host's frame rate).</summary>
		public static float frameTime = 1f / 60f;

		/// <summary>Every URL that Application.OpenURL opened, in order.</summary>
		public static readonly List<string> openedUrls = new List<string>();
		/// <summary>Every clip name an AudioSource started, in order.</summary>
		public static readonly List<string> soundsPlayed = new List<string>();
		/// <summary>Every scene loaded, in order.</summary>
		public static readonly List<string> levelsLoaded = new List<string>();
		/// <summary>GUI.Label texts drawn in the last frame.</summary>
		public static readonly List<string> guiLabels = new List<string>();
		public static bool quitRequested;
		/// <summary>When false, Debug.Log and the engine's notes are kept in <see cref="log"/> but not printed.</summary>
		public static bool printLog = true;
		public static readonly List<string> log = new List<string>();
		/// <summary>Every exception a script's message or coroutine threw (each logged, the loop going on, as in Unity).</summary>
		public static readonly List<Exception> exceptions = new List<Exception>();

		internal static void Print(string line)
		{
			log.Add(line);
			if (printLog) Console.WriteLine(line);
		}

		internal static void LogException(Exception e)
		{
			exceptions.Add(e);
			Print("Exception: " + Describe(e));
		}

		/// <summary>The exception as Unity's console shows it: its type, message and the script method it came from (file:line).</summary>
		public static string Describe(Exception e)
		{
			System.Diagnostics.StackFrame[] frames = new System.Diagnostics.StackTrace(e, true).GetFrames();
			System.Diagnostics.StackFrame f = Array.Find(frames, s => s.GetFileName() != null) ?? (frames.Length > 0 ? frames[0] : null);
			System.Reflection.MethodBase m = f != null ? f.GetMethod() : null;
			string at = m == null ? "" : " (at " + m.DeclaringType.Name + "." + m.Name + (f.GetFileName() != null ? ", " + System.IO.Path.GetFileName(f.GetFileName()) + ":" + f.GetFileLineNumber() : "") + ")";
			return e.GetType().Name + ": " + e.Message + at;
		}

		/// <summary>Empties the world and every engine state, for a fresh start (a test, a restart of the host).</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) { foreach (Component c in go.components) c.destroyed = true; go.destroyed = true; }
			foreach (MonoBehaviour mb in behaviours) mb.destroyed = true;
			objects.Clear(); behaviours.Clear(); destroyQueue.Clear(); invokes.Clear(); routines.Clear(); nextFrame.Clear();
			sceneBuilders.Clear(); pendingLevel = null; fixedAccumulator = 0f;
			openedUrls.Clear(); soundsPlayed.Clear(); levelsLoaded.Clear(); guiLabels.Clear(); log.Clear(); exceptions.Clear(); quitRequested = false;
			Application.loadedLevelName = "";
			Time.Reset();
			Input.Clear();
			Physics.Reset();
			Social.Reset();
			AndroidJavaObject.calls.Clear();
			AudioListener.volume = 1f;
			Screen.Reset();
		}

		public static void RegisterScene(string name, Action builder) { sceneBuilders[name] = builder; }
		public static bool HasScene(string name) { return sceneBuilders.ContainsKey(name); }

		/// <summary>Loads a scene at once (as the player does at launch): the world is emptied but for what DontDestroyOnLoad keeps.</summary>
		public static void LoadScene(string name)
		{
			pendingLevel = name;
			DoPendingLoad();
		}

		/// <summary>Makes an object a prefab asset: it stays out of the world (no messages, physics or Find) and
		/// survives scene loads; Instantiate makes live copies of it.</summary>
		public static GameObject MakeAsset(GameObject go)
		{
			go.isAsset = true;
			go.keepOnLoad = true;
			return go;
		}

		internal static bool building;
		internal static readonly List<GameObject> pendingRefresh = new List<GameObject>();

		/// <summary>Builds objects as a scene or prefab holds them: their Awake and OnEnable run once all are built
		/// and wired, as when Unity loads a scene.</summary>
		public static void Build(Action builder)
		{
			if (building) { builder(); return; }
			int first = objects.Count;
			building = true;
			try { builder(); }
			finally { building = false; }
			List<GameObject> built = objects.GetRange(first, objects.Count - first);
			built.AddRange(pendingRefresh);
			pendingRefresh.Clear();
			foreach (GameObject go in built.ToArray())
				if (!go.destroyed) go.RefreshActive();
		}

		internal static void RequestLoad(string name) { pendingLevel = name; }

		static void DoPendingLoad()
		{
			if (pendingLevel == null) return;
			string name = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.transform.root.gameObject.keepOnLoad) DestroyNow(go);
			foreach (var d in destroyQueue.ToArray()) if (d.obj.destroyed) destroyQueue.Remove(d);
			Application.loadedLevelName = name;
			levelsLoaded.Add(name);
			Time.OnLevelLoaded();
			if (sceneBuilders.TryGetValue(name, out Action builder)) Build(builder);
			else Print("[engine] scene '" + name + "' has no builder: it is empty");
			foreach (GameObject go in objects.ToArray()) if (go.keepOnLoad && go.activeInHierarchy) go.SendMessage("OnLevelWasLoaded", 0);
		}

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static void RegisterBehaviour(MonoBehaviour mb) { behaviours.Add(mb); }
		/// <summary>The top objects of the world, active or not.</summary>
		public static Transform[] Roots()
		{
			List<Transform> roots = new List<Transform>();
			foreach (GameObject go in objects) if (!go.destroyed && !go.isAsset && go.transform.parent == null) roots.Add(go.transform);
			return roots.ToArray();
		}

		internal static IEnumerable<GameObject> AllGameObjects() { return objects.ToArray(); }
		internal static int RootIndex(Transform t)
		{
			int i = 0;
			foreach (GameObject go in objects) { if (go.transform == t) return i; if (go.transform.parent == null) i++; }
			return -1;
		}

		/// <summary>Runs one frame: fixed steps with physics, Start, Update, invokes, coroutines, LateUpdate, OnGUI, destroys, a level load.</summary>
		public static void Step()
		{
			Time.Advance(frameTime);
			foreach (Action a in nextFrame.ToArray()) { nextFrame.Remove(a); a(); }
			fixedAccumulator += Time.deltaTime;
			while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				Each("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
				Time.inFixedStep = false;
			}
			Each("Update");
			RunInvokes();
			RunRoutines();
			Animation.AdvanceAll(Time.deltaTime);
			ParticleEmitter.AdvanceAll(Time.deltaTime);
			Each("OnAnimatorIK", typeof(Animator));
			Each("LateUpdate");
			guiLabels.Clear();
			Each("OnGUI");
			AudioSource.AdvanceAll(Time.unscaledDeltaTime);
			RunDestroys();
			Input.EndFrame();
			DoPendingLoad();
		}

		public static void Frames(int count) { for (int i = 0; i < count; i++) Step(); }

		/// <summary>Runs frames until this many real seconds have passed.</summary>
		public static void Seconds(float seconds)
		{
			int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / frameTime));
			Frames(frames);
		}

		static void Each(string message, Type needs = null)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.destroyed || !mb.enabledRaw || mb.ownerObject == null || !mb.ownerObject.activeInHierarchy) continue;
				if (needs != null && mb.ownerObject.GetComponent(needs) == null) continue;
				if (!mb.started) mb.EnsureStarted();
				if (mb.destroyed || !mb.enabledRaw || !mb.ownerObject.activeInHierarchy) continue;
				mb.Message(message);
			}
		}

		internal static void ScheduleDestroy(Object obj, float at) { destroyQueue.Add((obj, at)); }

		static void RunDestroys()
		{
			foreach (var d in destroyQueue.ToArray())
			{
				if (d.at > Time.time) continue;
				destroyQueue.Remove(d);
				DestroyNow(d.obj);
			}
			behaviours.RemoveAll(b => b.destroyed);
			objects.RemoveAll(o => o.destroyed);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				bool wasActive = go.activeInHierarchy;
				for (int i = go.transform.childCount - 1; i >= 0; i--) DestroyNow(go.transform.GetChild(i).gameObject);
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour mb)
					{
						if (wasActive && mb.enabledRaw && mb.awoken) mb.Message("OnDisable");
						if (mb.awoken) mb.Message("OnDestroy");
						StopCoroutines(mb);
						CancelInvokes(mb, null);
					}
					c.OnRemoved();
					c.destroyed = true;
				}
				go.transform.DetachForDestroy();
				go.destroyed = true;
			}
			else if (obj is Component comp)
			{
				if (comp is Transform) return;
				if (comp is MonoBehaviour mb)
				{
					if (mb.isActiveAndEnabled && mb.awoken) mb.Message("OnDisable");
					if (mb.awoken) mb.Message("OnDestroy");
					StopCoroutines(mb);
					CancelInvokes(mb, null);
				}
				comp.OnRemoved();
				comp.destroyed = true;
				comp.ownerObject.components.Remove(comp);
			}
			else obj.destroyed = true;
		}

		internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
		{
			invokes.Add(new Invocation { target = target, method = method, at = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvokes(MonoBehaviour target, string method)
		{
			invokes.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour target, string method)
		{
			return invokes.Exists(i => i.target == (object)target && i.method == method);
		}

		static void RunInvokes()
		{
			foreach (Invocation inv in invokes.ToArray())
			{
				if (!invokes.Contains(inv) || inv.at > Time.time) continue;
				if (inv.target.destroyed) { invokes.Remove(inv); continue; }
				if (!inv.target.ownerObject.activeInHierarchy) continue;
				if (inv.repeat > 0f) inv.at += inv.repeat; else invokes.Remove(inv);
				inv.target.Message(inv.method);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Routine r = new Routine { owner = owner };
			r.stack.Push(routine);
			routines.Add(r);
			Resume(r);
			return r.handle;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Routine r in routines.ToArray())
				if (r.owner == (object)owner) { routines.Remove(r); r.handle.done = true; }
		}

		static void RunRoutines()
		{
			foreach (Routine r in routines.ToArray())
			{
				if (!routines.Contains(r)) continue;
				if (r.waitFor != null && !r.waitFor.done) continue;
				if (r.waitUntil > Time.time || r.lastFrame == Time.frameCount) continue;
				Resume(r);
			}
		}

		static void Resume(Routine r)
		{
			r.waitFor = null;
			r.waitUntil = 0f;
			r.lastFrame = Time.frameCount;
			while (r.stack.Count > 0)
			{
				IEnumerator top = r.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { LogException(e); r.stack.Clear(); break; }
				if (!more) { r.stack.Pop(); continue; }
				object y = top.Current;
				if (y is WaitForSeconds w) { r.waitUntil = Time.time + w.seconds; return; }
				if (y is Coroutine c) { if (!c.done) { r.waitFor = c; return; } continue; }
				if (y is IEnumerator nested) { r.stack.Push(nested); continue; }
				return;
			}
			routines.Remove(r);
			r.handle.done = true;
		}
	}
}
