// Stand-in for the Unity engine (UnityEngine): legacy Animation, Animator and audio as state that runs in
// time. Clips carry no curves (missing art) but those the host sets (SetCurve: transform position and scale); their length is set by the host, 1 second by default.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's legacy Animation, AnimationCurve, Animator and AudioSource as plain state
	/// that their AdvanceAll methods move forward in time. Animation states gain time, fire their
	/// clips' events through SendMessage and sample only the curves set with SetCurve. Audio
	/// sources count play time against the clip's length, which is 1 second unless one is given.
	/// Nothing is heard and nothing blends.
	/// </summary>
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum QueueMode { CompleteOthers, PlayNow }
	public enum PlayMode { StopSameLayer, StopAll }
	public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

	public class AnimationClip : Object
	{
		public float length = 1f;
		public float frameRate = 30f;
		public WrapMode wrapMode;
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public AnimationClip() { }
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
		public void AddEvent(AnimationEvent evt) { events.Add(evt); }

		readonly List<(string path, System.Type type, string property, AnimationCurve curve)> curves = new List<(string, System.Type, string, AnimationCurve)>();
		/// <summary>Animates a property of the object at relativePath ("" the object itself): Transform localPosition.x/y/z, localScale.x/y/z; GameObject m_IsActive.</summary>
		public void SetCurve(string relativePath, System.Type type, string propertyName, AnimationCurve curve) { curves.Add((relativePath, type, propertyName, curve)); }
		internal bool hasCurves { get { return curves.Count > 0; } }

		/// <summary>Puts the clip's curves at this time on the object's tree.</summary>
		internal void SampleOn(GameObject go, float time)
		{
			foreach (var c in curves)
			{
				Transform t = c.path == "" ? go.transform : go.transform.Find(c.path);
				if (t != null && c.type == typeof(GameObject) && c.property == "m_IsActive") { t.gameObject.SetActive(c.curve.Evaluate(time) > 0.5f); continue; }
				if (t == null || c.type != typeof(Transform)) continue;
				string[] parts = c.property.Split('.');
				if (parts.Length != 2) continue;
				int axis = parts[1] == "x" ? 0 : parts[1] == "y" ? 1 : 2;
				float v = c.curve.Evaluate(time);
				if (parts[0] == "localPosition") { Vector3 p = t.localPosition; p[axis] = v; t.localPosition = p; }
				else if (parts[0] == "localScale") { Vector3 p = t.localScale; p[axis] = v; t.localScale = p; }
			}
		}
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	/// <summary>Keys joined by cubic Hermite pieces with the keys' tangents, held flat past the ends.</summary>
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public int length { get { return keys.Length; } }

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float slope = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
		}

		public float Evaluate(float time)
		{
			if (keys == null || keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
			{
				Keyframe a = keys[i - 1], b = keys[i];
				if (time > b.time) continue;
				float dt = b.time - a.time;
				if (dt <= 0f) return b.value;
				float u = (time - a.time) / dt, u2 = u * u, u3 = u2 * u;
				return (2f * u3 - 3f * u2 + 1f) * a.value + (u3 - 2f * u2 + u) * dt * a.outTangent + (-2f * u3 + 3f * u2) * b.value + (u3 - u2) * dt * b.inTangent;
			}
			return keys[keys.Length - 1].value;
		}
	}

	/// <summary>A call a clip makes at a time of its own (as Unity's animation events): a message sent to the animation's object.</summary>
	public sealed class AnimationEvent
	{
		public string functionName;
		public float time;
		public string stringParameter;
		public float floatParameter;
		public int intParameter;
		public Object objectReferenceParameter;
		public AnimationEvent() { }
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time;
		public float speed = 1f;
		/// <summary>
		/// Nothing here reads the weight, so states never mix, unlike Unity, which blends the
		/// playing states by their weights.
		/// </summary>
		public float weight = 1f;
		public bool enabled;
		public WrapMode wrapMode;
		internal bool queued;
		public float length { get { return clip != null ? clip.length : 0f; } }
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }

		internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		internal List<AnimationState> states = new List<AnimationState>();
		internal AnimationClip lastSampled;
		internal float lastSampledTime;
		bool autoPlayDone;
		static readonly List<Animation> all = new List<Animation>();

		public Animation() { all.Add(this); }

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = this[newName];
			if (s == null) { s = new AnimationState { name = newName }; states.Add(s); }
			s.clip = clip;
			if (this.clip == null) this.clip = clip;
		}

		public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s != null ? s.clip : null; }
		public int GetClipCount() { return states.Count; }

		public AnimationState this[string name]
		{
			get { foreach (AnimationState s in states) if (s.name == name) return s; return null; }
		}

		public bool isPlaying { get { foreach (AnimationState s in states) if (s.enabled) return true; return false; } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		AnimationState DefaultState()
		{
			if (clip == null) return null;
			foreach (AnimationState s in states) if (s.clip == clip) return s;
			AddClip(clip, clip.name);
			return this[clip.name];
		}

		public bool Play() { AnimationState s = DefaultState(); return s != null && Start(s); }

		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null) { Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!"); return false; }
			return Start(s);
		}

		/// <summary>
		/// The mode is ignored and every other state is stopped, unlike Unity, whose StopSameLayer
		/// stops only the animations in the same layer.
		/// </summary>
		public bool Play(string animation, PlayMode mode) { return Play(animation); }

		bool Start(AnimationState s)
		{
			foreach (AnimationState other in states) if (other != s) { other.enabled = false; other.time = 0f; other.queued = false; }
			if (!s.enabled) s.time = 0f;
			s.enabled = true;
			s.queued = false;
			return true;
		}

		/// <summary>
		/// The fade length is ignored and the new clip starts at once, unlike Unity, which blends
		/// from the playing animations over fadeLength seconds.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers); }
		public AnimationState PlayQueued(string animation, QueueMode queue)
		{
			AnimationState s = this[animation];
			if (s == null) return null;
			if (queue == QueueMode.PlayNow || !isPlaying) { Start(s); return s; }
			s.queued = true;
			return s;
		}

		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0f; s.queued = false; } }
		public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0f; } }
		public void Rewind() { foreach (AnimationState s in states) s.time = 0f; }
		public void Rewind(string name) { AnimationState s = this[name]; if (s != null) s.time = 0f; }

		internal void Sample(AnimationClip clip, float time) { lastSampled = clip; lastSampledTime = time; }

		internal override void OnAttached() { autoPlayDone = false; }

		internal void CopyStatesFrom(Animation source)
		{
			states = new List<AnimationState>();
			foreach (AnimationState s in source.states) states.Add(s.Copy());
		}

		void Advance(float dt)
		{
			if (!autoPlayDone) { autoPlayDone = true; if (playAutomatically && clip != null && !isPlaying) Play(); }
			bool anyPlaying = false;
			List<AnimationEvent> fired = new List<AnimationEvent>();
			foreach (AnimationState s in states)
			{
				if (!s.enabled) continue;
				float before = s.time;
				s.time += dt * s.speed;
				if (s.clip != null) CollectEvents(s.clip, before, s.time, fired);
				WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode != WrapMode.Default ? wrapMode : s.clip != null ? s.clip.wrapMode : WrapMode.Default;
				if (s.clip != null && s.clip.hasCurves) s.clip.SampleOn(ownerObject, mode == WrapMode.Loop && s.length > 0f ? s.time % s.length : Mathf.Min(s.time, s.length));
				// PingPong only keeps the state enabled. Its time keeps growing and is sampled
				// clamped at the clip's end, unlike Unity, which plays the clip forward and back.
				if (mode == WrapMode.Loop || mode == WrapMode.PingPong) { anyPlaying = true; continue; }
				if (mode == WrapMode.ClampForever) { if (s.time > s.length) s.time = s.length; anyPlaying = true; continue; }
				if ((s.speed >= 0f && s.time >= s.length) || (s.speed < 0f && s.time <= 0f)) { s.enabled = false; s.time = 0f; }
				else anyPlaying = true;
			}
			if (!anyPlaying)
				foreach (AnimationState s in states) if (s.queued) { Start(s); break; }
			foreach (AnimationEvent e in fired)
			{
				if (ownerObject == null || destroyed) break;
				object arg = e.objectReferenceParameter != null ? e.objectReferenceParameter : e.stringParameter != null ? e.stringParameter : e.floatParameter != 0f ? e.floatParameter : (object)e.intParameter;
				ownerObject.SendMessage(e.functionName, arg);
			}
		}

		// The events whose time the state passed in (before, after], counting each loop of the clip (forward play).
		static void CollectEvents(AnimationClip clip, float before, float after, List<AnimationEvent> fired)
		{
			if (clip.events.Count == 0 || after <= before) return;
			float len = clip.length > 0f ? clip.length : 1f;
			foreach (AnimationEvent e in clip.events)
				for (float t = e.time + Mathf.Floor(before / len) * len; t <= after; t += len)
					if (t > before || (before == 0f && t == 0f)) fired.Add(e);
		}

		internal static void AdvanceAll(float dt)
		{
			all.RemoveAll(a => a.destroyed);
			foreach (Animation a in all.ToArray())
				if (a.ownerObject != null && a.enabled && a.ownerObject.activeInHierarchy) a.Advance(dt);
		}
	}

	public struct AnimatorStateInfo
	{
		internal string stateName;
		public bool IsName(string name) { return stateName == name; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
		readonly Dictionary<int, string> layerStates = new Dictionary<int, string>();
		readonly Dictionary<AvatarIKGoal, Vector3> ikPositions = new Dictionary<AvatarIKGoal, Vector3>();
		readonly Dictionary<AvatarIKGoal, Quaternion> ikRotations = new Dictionary<AvatarIKGoal, Quaternion>();
		readonly Dictionary<AvatarIKGoal, float> ikPositionWeights = new Dictionary<AvatarIKGoal, float>();
		readonly Dictionary<AvatarIKGoal, float> ikRotationWeights = new Dictionary<AvatarIKGoal, float>();
		public Vector3 lookAtPosition { get; private set; }
		public float lookAtWeight { get; private set; }
		public float speed = 1f;

		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) && v is float f ? f : 0f; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }

		public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }
		public float GetLayerWeight(int layerIndex) { return layerWeights.TryGetValue(layerIndex, out float w) ? w : layerIndex == 0 ? 1f : 0f; }

		/// <summary>Puts a layer into a state (the controller's states are missing art: the host names them).</summary>
		public void Play(string stateName, int layer) { layerStates[layer] = stateName; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { stateName = layerStates.TryGetValue(layerIndex, out string s) ? s : "" };
		}

		public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { ikPositions[goal] = goalPosition; }
		public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { ikRotations[goal] = goalRotation; }
		public void SetIKPositionWeight(AvatarIKGoal goal, float value) { ikPositionWeights[goal] = value; }
		public void SetIKRotationWeight(AvatarIKGoal goal, float value) { ikRotationWeights[goal] = value; }
		public Vector3 GetIKPosition(AvatarIKGoal goal) { return ikPositions.TryGetValue(goal, out Vector3 v) ? v : Vector3.zero; }
		public void SetLookAtPosition(Vector3 lookAtPosition) { this.lookAtPosition = lookAtPosition; }
		public void SetLookAtWeight(float weight) { lookAtWeight = weight; }
	}

	public class AudioClip : Object
	{
		public float length = 1f;
		public int frequency = 44100;
		public int samples { get { return (int)(length * frequency); } }
		public AudioClip() { }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public bool isPlaying { get; private set; }
		public float time;
		bool paused;
		bool awakeDone;
		static readonly List<AudioSource> all = new List<AudioSource>();

		public AudioSource() { all.Add(this); }

		public int timeSamples
		{
			get { return clip == null ? 0 : (int)(time * clip.frequency); }
			set { time = clip == null ? 0f : (float)value / clip.frequency; }
		}

		public void Play()
		{
			if (clip == null) return;
			if (!paused) time = 0f;
			paused = false;
			isPlaying = true;
			Engine.soundsPlayed.Add(clip.name);
		}

		public void Stop() { isPlaying = false; paused = false; time = 0f; }
		public void Pause() { if (isPlaying) { isPlaying = false; paused = true; } }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		/// <summary>
		/// This only records the clip's name. Nothing plays, and isPlaying and time stay as they
		/// were, unlike Unity, which plays the clip once over the source's current sound, scaled by
		/// volumeScale.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) Engine.soundsPlayed.Add(clip.name); }

		internal override void OnAttached() { awakeDone = false; }

		internal static void AdvanceAll(float dt)
		{
			all.RemoveAll(a => a.destroyed);
			foreach (AudioSource a in all.ToArray())
			{
				if (a.ownerObject == null || !a.ownerObject.activeInHierarchy) continue;
				if (!a.awakeDone) { a.awakeDone = true; if (a.playOnAwake && a.enabled && !a.isPlaying) a.Play(); }
				if (!a.isPlaying || a.clip == null) continue;
				a.time += dt * Mathf.Abs(a.pitch);
				if (a.time >= a.clip.length)
				{
					if (a.loop) a.time = a.clip.length > 0f ? a.time % a.clip.length : 0f;
					else { a.isPlaying = false; a.time = 0f; }
				}
			}
		}
	}
}
