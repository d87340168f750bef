// Stand-in for the Unity engine (UnityEngine): cameras with a real perspective projection; renderers,
// materials, text, lights, particles, lines and projectors as plain state (missing art is a blank placeholder).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public int cullingMask = -1;
		static readonly List<Camera> all = new List<Camera>();

		public Camera() { all.Add(this); }

		/// <summary>The cameras of the world that are on, in the order they were made.</summary>
		internal static List<Camera> Live()
		{
			all.RemoveAll(c => c.destroyed);
			return all.FindAll(c => c.ownerObject != null && c.isActiveAndEnabled);
		}

		public static Camera main
		{
			get
			{
				foreach (Camera c in Live()) if (c.ownerObject.tag == "MainCamera") return c;
				return null;
			}
		}

		/// <summary>
		/// Here the aspect is always the screen's width over its height (1 when the height is zero)
		/// and cannot be set. In Unity a script may set it.
		/// </summary>
		public float aspect { get { return Screen.height == 0 ? 1f : (float)Screen.width / Screen.height; } }
		float TanHalf { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		// Camera space: x right, y up, z forward (distance in front of the camera).
		Vector3 ScreenToCamera(Vector3 position)
		{
			float nx = Screen.width == 0 ? 0f : 2f * position.x / Screen.width - 1f;
			float ny = Screen.height == 0 ? 0f : 2f * position.y / Screen.height - 1f;
			return new Vector3(nx * TanHalf * aspect * position.z, ny * TanHalf * position.z, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToCamera(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(transform.position + transform.rotation * near, transform.rotation * near);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.position + transform.rotation * ScreenToCamera(position);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			if (Mathf.Abs(local.z) < 1e-6f) return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, local.z);
			float nx = local.x / (local.z * TanHalf * aspect);
			float ny = local.y / (local.z * TanHalf);
			return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, local.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 s = WorldToScreenPoint(position);
			return new Vector3(Screen.width == 0 ? 0f : s.x / Screen.width, Screen.height == 0 ? 0f : s.y / Screen.height, s.z);
		}

		internal bool Sees(Vector3 position, int layer)
		{
			if (!isActiveAndEnabled || (cullingMask & (1 << layer)) == 0) return false;
			Vector3 v = WorldToViewportPoint(position);
			return v.z > nearClipPlane && v.z < farClipPlane && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f;
		}
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Material() { }
		public Material(Material source)
		{
			name = source.name; color = source.color; mainTexture = source.mainTexture;
			foreach (var kv in source.floats) floats[kv.Key] = kv.Value;
			foreach (var kv in source.textures) textures[kv.Key] = kv.Value;
			foreach (var kv in source.offsets) offsets[kv.Key] = kv.Value;
		}

		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) { return floats.TryGetValue(propertyName, out float v) ? v : 0f; }
		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; if (propertyName == "_MainTex") mainTexture = texture; }
		public Texture GetTexture(string propertyName) { return propertyName == "_MainTex" ? mainTexture : textures.TryGetValue(propertyName, out Texture t) ? t : null; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { return offsets.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.zero; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		bool ownsMaterial;

		// As in Unity: the first read makes the renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (!ownsMaterial)
				{
					sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
					ownsMaterial = true;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; ownsMaterial = true; }
		}

		// Seen when enabled, active and inside the view of an active camera that draws its layer.
		public bool isVisible
		{
			get
			{
				if (!enabled || ownerObject == null || !ownerObject.activeInHierarchy) return false;
				// This stub tests only the object's position against the view, so a renderer whose
				// position is off screen counts as unseen. Unity tests the renderer's bounds.
				foreach (Camera c in Camera.Live()) if (c.Sees(transform.position, ownerObject.layer)) return true;
				return false;
			}
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { public float time = 5f; }

	public class LineRenderer : Renderer
	{
		public readonly List<Vector3> positions = new List<Vector3>();
		public float startWidth = 1f, endWidth = 1f;
		public void SetVertexCount(int count) { while (positions.Count < count) positions.Add(Vector3.zero); if (positions.Count > count) positions.RemoveRange(count, positions.Count - count); }
		public void SetPosition(int index, Vector3 position) { if (index >= positions.Count) SetVertexCount(index + 1); positions[index] = position; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	public class TextMesh : Component
	{
		string shown = "";
		/// <summary>The text shown; set to null it shows empty, as in Unity.</summary>
		public string text { get { return shown; } set { shown = value ?? ""; } }
		public Color color = Color.white;
		public float characterSize = 1f;
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
		public Color color = Color.white;
		public float range = 10f;
	}

	public class LensFlare : Behaviour
	{
		public float brightness = 1f;
	}

	// The camera's flare layer: lets the camera show lens flares while enabled.
	public class FlareLayer : Behaviour { }

	public class Projector : Behaviour
	{
		public float nearClipPlane = 0.1f;
		public float farClipPlane = 100f;
		public float fieldOfView = 60f;
		public float aspectRatio = 1f;
	}

	// Legacy particles: while emit is on, minEmission..maxEmission a second are born (their mean); each lives
	// minEnergy..maxEnergy seconds (their mean). An autodestruct ParticleAnimator destroys the object once the
	// emitter had particles and none is left.
	public class ParticleEmitter : Component
	{
		public bool enabled = true;
		public bool emit = true;
		public float minEnergy = 3f, maxEnergy = 3f;
		public float minEmission = 50f, maxEmission = 50f;
		List<float> lives = new List<float>();
		float toEmit;
		bool hadParticles;
		static readonly List<ParticleEmitter> all = new List<ParticleEmitter>();

		public ParticleEmitter() { all.Add(this); }

		public int particleCount { get { return lives.Count; } }
		/// <summary>
		/// Each particle here gets the mean of minEnergy and maxEnergy. Unity draws each particle's
		/// energy at random between the two.
		/// </summary>
		public void Emit(int count) { for (int i = 0; i < count; i++) lives.Add((minEnergy + maxEnergy) * 0.5f); if (count > 0) hadParticles = true; }
		public void Emit() { Emit(1); }
		public void ClearParticles() { lives.Clear(); }

		void Advance(float dt)
		{
			for (int i = lives.Count - 1; i >= 0; i--) { lives[i] -= dt; if (lives[i] <= 0f) lives.RemoveAt(i); }
			if (emit && enabled)
			{
				toEmit += (minEmission + maxEmission) * 0.5f * dt;
				int n = (int)toEmit;
				toEmit -= n;
				Emit(n);
			}
			ParticleAnimator animator = GetComponent<ParticleAnimator>();
			if (animator != null && animator.autodestruct && hadParticles && lives.Count == 0) { hadParticles = false; Object.Destroy(gameObject); }
		}

		internal static void AdvanceAll(float dt)
		{
			all.RemoveAll(e => e.destroyed);
			foreach (ParticleEmitter e in all.ToArray())
				if (e.ownerObject != null && e.ownerObject.activeInHierarchy) e.Advance(dt);
		}
	}

	public class ParticleAnimator : Component
	{
		public bool autodestruct;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public float time { get; private set; }
		/// <summary>
		/// Play and Stop only set isPlaying here. No particles exist, and time moves only through
		/// Simulate. In Unity, a playing system advances every frame.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Simulate(float t, bool withChildren, bool restart) { time = restart ? t : time + t; }
	}
}
