// Stand-in for the Unity engine (UnityEngine): Object, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId = 1;
		internal int instanceId = nextId++;
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		internal Object ShallowCopy()
		{
			Object copy = (Object)MemberwiseClone();
			copy.instanceId = nextId++;
			return copy;
		}

		public int GetInstanceID() { return instanceId; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object x, Object y)
		{
			if (IsNull(x) || IsNull(y)) return IsNull(x) && IsNull(y);
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object exists) { return !IsNull(exists); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override int GetHashCode() { return instanceId; }
		/// <summary>
		/// Unity's ToString puts the namespace-qualified type name in the brackets, as in "Cube
		/// (UnityEngine.GameObject)"; this stub uses the bare type name, giving "Cube
		/// (GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null); }
		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Engine.ScheduleDestroy(obj, Time.time + t);
		}
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component c ? c.gameObject : target as GameObject;
			if (go != null && !go.isAsset) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Component
		{
			foreach (GameObject go in Engine.AllGameObjects())
			{
				if (!go.activeInHierarchy) continue;
				T c = go.GetComponent<T>();
				if (c != null) return c;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject ownerObject;

		public GameObject gameObject { get { return ownerObject; } }
		public Transform transform { get { return ownerObject.transform; } }
		public string tag { get { return ownerObject.tag; } set { ownerObject.tag = value; } }
		public override string name { get { return ownerObject != null ? ownerObject.name : base.name; } set { if (ownerObject != null) ownerObject.name = value; else base.name = value; } }

		public Rigidbody rigidbody { get { return ownerObject.GetComponent<Rigidbody>(); } }
		public Collider collider { get { return ownerObject.GetComponent<Collider>(); } }
		public Renderer renderer { get { return ownerObject.GetComponent<Renderer>(); } }
		public Animation animation { get { return ownerObject.GetComponent<Animation>(); } }
		public AudioSource audio { get { return ownerObject.GetComponent<AudioSource>(); } }
		public Camera camera { get { return ownerObject.GetComponent<Camera>(); } }
		public Light light { get { return ownerObject.GetComponent<Light>(); } }
		public HingeJoint hingeJoint { get { return ownerObject.GetComponent<HingeJoint>(); } }
		public ParticleEmitter particleEmitter { get { return ownerObject.GetComponent<ParticleEmitter>(); } }

		public T GetComponent<T>() where T : Component { return ownerObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return ownerObject.GetComponent(type); }
		public Component GetComponent(string type) { return ownerObject.GetComponent(type); }
		public T[] GetComponents<T>() where T : Component { return ownerObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return ownerObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return ownerObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return ownerObject.GetComponentsInChildren<T>(includeInactive); }
		/// <summary>
		/// A tag that is not defined just compares unequal in this stub, whereas Unity reports an
		/// error for an undefined tag.
		/// </summary>
		public bool CompareTag(string tag) { return ownerObject.tag == tag; }
		public void SendMessage(string methodName) { ownerObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { ownerObject.SendMessage(methodName, value); }

		// Engine side: called when the component joins an active object, and before it leaves the world.
		internal virtual void OnAttached() { }
		internal virtual void OnRemoved() { }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour mb && ownerObject != null && ownerObject.activeInHierarchy)
				{
					if (value) { mb.EnsureAwake(); mb.Message("OnEnable"); }
					else mb.Message("OnDisable");
				}
			}
		}
		internal bool enabledRaw { get { return isEnabled; } set { isEnabled = value; } }
		public bool isActiveAndEnabled { get { return isEnabled && ownerObject != null && ownerObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string methodName)
		{
			var key = (type, methodName);
			if (methodCache.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == methodName && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) { found = m; break; }
				}
				if (found != null) break;
			}
			methodCache[key] = found;
			return found;
		}

		// Calls a message method by name (as Unity does); an IEnumerator result runs as a coroutine.
		// An exception the method throws is logged, and the loop goes on, as in Unity.
		internal bool Message(string methodName, object arg = null)
		{
			MethodInfo m = FindMethod(GetType(), methodName);
			if (m == null) return false;
			object[] args = m.GetParameters().Length == 1 ? new object[] { arg } : null;
			object result;
			try { result = m.Invoke(this, args); }
			catch (TargetInvocationException e) { Engine.LogException(e.InnerException); return true; }
			if (result is IEnumerator routine) StartCoroutine(routine);
			return true;
		}

		internal void EnsureAwake()
		{
			if (awoken) return;
			awoken = true;
			Message("Awake");
		}

		internal void EnsureStarted()
		{
			if (started || destroyed) return;
			started = true;
			Message("Start");
		}

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.CancelInvokes(this, null); }
		public void CancelInvoke(string methodName) { Engine.CancelInvokes(this, methodName); }
		public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this); }

		public static void print(object message) { Debug.Log(message); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal bool done;
	}
}
