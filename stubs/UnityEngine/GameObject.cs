// Stand-in for the Unity engine (UnityEngine): GameObject, its components and its active state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Holds an object's components, with its Transform always first, and its active state. Added
	/// components and RefreshActive fire Awake and OnEnable as activeInHierarchy changes, and
	/// RefreshActive also fires OnDisable; both wait for the engine's Build while a scene is being
	/// built. The Find methods search every registered object and return only active ones.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		bool isActive = true;
		internal bool wasActiveInHierarchy;
		Transform myTransform;

		/// <summary>
		/// Any int is kept here, whereas Unity refuses a layer outside 0 to 31.
		/// </summary>
		public int layer;
		/// <summary>
		/// Any string can be set here, unlike Unity, which throws for a tag not defined in the
		/// project.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (Type t in components) AddComponent(t);
		}

		internal GameObject(string name, bool register)
		{
			this.name = name;
			myTransform = new Transform();
			myTransform.ownerObject = this;
			components.Add(myTransform);
			wasActiveInHierarchy = !Engine.building;
			if (register) Engine.Register(this);
		}

		public Transform transform { get { return myTransform; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return isActive; } }
		// A prefab asset is no part of the world: it never wakes, updates, collides or is found; its copies are.
		internal bool isAsset;
		public bool activeInHierarchy { get { return isActive && !destroyed && !isAsset && (myTransform.parent == null || myTransform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		internal bool activeRaw { get { return isActive; } set { isActive = value; } }

		public void SetActive(bool value)
		{
			if (isActive == value) return;
			isActive = value;
			RefreshActive();
		}

		// Fires Awake/OnEnable/OnDisable for every object below this one whose activeInHierarchy changed.
		internal void RefreshActive()
		{
			if (Engine.building) { Engine.pendingRefresh.Add(this); return; }
			bool now = activeInHierarchy;
			if (now != wasActiveInHierarchy)
			{
				wasActiveInHierarchy = now;
				foreach (Component c in components.ToArray())
				{
					if (c.destroyed) continue;
					if (c is MonoBehaviour mb)
					{
						if (now)
						{
							mb.EnsureAwake();
							if (mb.enabledRaw && !mb.destroyed && activeInHierarchy) mb.Message("OnEnable");
						}
						else if (mb.awoken && mb.enabledRaw)
						{
							mb.Message("OnDisable");
							Engine.StopCoroutines(mb);
						}
					}
					else if (now) c.OnAttached();
				}
			}
			for (int i = 0; i < myTransform.childCount; i++) myTransform.GetChild(i).gameObject.RefreshActive();
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public HingeJoint hingeJoint { get { return GetComponent<HingeJoint>(); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			AttachComponent(c);
			if (activeInHierarchy && !Engine.building)
			{
				if (c is MonoBehaviour mb)
				{
					mb.EnsureAwake();
					if (mb.enabledRaw && !mb.destroyed) mb.Message("OnEnable");
				}
				else c.OnAttached();
			}
			return c;
		}

		internal void AttachComponent(Component c)
		{
			c.ownerObject = this;
			components.Add(c);
			if (c is MonoBehaviour mb) { Engine.RegisterBehaviour(mb); EmptySerializedCollections(mb); }
		}

		// As Unity's serializer does: a script's serialized arrays and lists are empty, never null.
		static void EmptySerializedCollections(MonoBehaviour mb)
		{
			for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (System.Reflection.FieldInfo f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && !Attribute.IsDefined(f, typeof(SerializeField))) || f.GetValue(mb) != null) continue;
					Type ft = f.FieldType;
					if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(mb, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(mb, Activator.CreateInstance(ft));
				}
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (!c.destroyed && c.GetType().Name == type) return c;
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
				if (!c.destroyed && c is T t) found.Add(t);
			return found.ToArray();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			if (!activeInHierarchy) return null;
			T mine = GetComponent<T>();
			if (mine != null) return mine;
			for (int i = 0; i < myTransform.childCount; i++)
			{
				T found = myTransform.GetChild(i).gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> found = new List<T>();
			CollectInChildren(found, includeInactive);
			return found.ToArray();
		}

		void CollectInChildren<T>(List<T> found, bool includeInactive) where T : Component
		{
			if (!includeInactive && !activeInHierarchy) return;
			found.AddRange(GetComponents<T>());
			for (int i = 0; i < myTransform.childCount; i++) myTransform.GetChild(i).gameObject.CollectInChildren(found, includeInactive);
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) mb.Message(methodName, value);
		}

		public void SampleAnimation(AnimationClip animation, float time)
		{
			Animation anim = GetComponent<Animation>();
			if (anim != null) anim.Sample(animation, time);
			if (animation != null) animation.SampleOn(this, time);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.AllGameObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (name.Contains("/"))
				{
					if (go.transform.parent == null)
					{
						string trimmed = name.TrimStart('/');
						int slash = trimmed.IndexOf('/');
						if (slash > 0 && go.name == trimmed.Substring(0, slash))
						{
							Transform t = go.transform.Find(trimmed.Substring(slash + 1));
							if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
						}
					}
				}
				else if (go.name == name) return go;
			}
			return null;
		}

		/// <summary>
		/// An undefined tag simply finds nothing here, while Unity throws for it.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in Engine.AllGameObjects())
				if (go.activeInHierarchy && go.tag == tag) return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Engine.AllGameObjects())
				if (go.activeInHierarchy && go.tag == tag) found.Add(go);
			return found.ToArray();
		}
	}
}
