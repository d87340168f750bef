// Stand-in for the Unity engine (UnityEngine): Time, Input, Screen, Application, PlayerPrefs, Debug, GUI.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's runtime services for a host that drives the frames itself: the host
	/// advances Time and moves queued touches into Input each frame, while the Application, Debug
	/// and GUI calls print to Engine or record there instead of acting on a device.
	/// </summary>
	public static class Time
	{
		static float scale = 1f;
		public static float time { get; private set; }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
		static float frameDelta;
		public static float unscaledDeltaTime { get; private set; }
		public static float fixedDeltaTime = 0.02f;
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		static float levelLoadTime;
		public static int frameCount { get; private set; }
		internal static bool inFixedStep;

		public static float timeScale
		{
			get { return scale; }
			set { if (value < 0f) throw new ArgumentException("Time.timeScale is out of range."); scale = value; }
		}

		internal static void Advance(float realSeconds)
		{
			frameCount++;
			unscaledDeltaTime = realSeconds;
			realtimeSinceStartup += realSeconds;
			frameDelta = realSeconds * scale;
			time += frameDelta;
		}

		internal static void OnLevelLoaded() { levelLoadTime = time; }

		internal static void Reset()
		{
			scale = 1f; time = 0f; frameDelta = 0f; unscaledDeltaTime = 0f; realtimeSinceStartup = 0f;
			frameCount = 0; levelLoadTime = 0f; fixedDeltaTime = 0.02f; inFixedStep = false;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }

		public Touch(int fingerId, Vector2 position, TouchPhase phase, Vector2 deltaPosition)
		{
			this.fingerId = fingerId; this.position = position; this.phase = phase; this.deltaPosition = deltaPosition;
			deltaTime = 0f; tapCount = 1;
		}
	}

	public static class Input
	{
		static readonly List<Touch> touches = new List<Touch>();
		static readonly List<Touch[]> queued = new List<Touch[]>();
		public static Vector3 acceleration { get; set; }

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		/// <summary>Host: the touches the next frame sees (each later call adds a following frame).</summary>
		public static void QueueTouches(params Touch[] frameTouches)
		{
			queued.Add(frameTouches);
			if (queued.Count == 1) Load();
		}

		static void Load()
		{
			touches.Clear();
			if (queued.Count > 0) touches.AddRange(queued[0]);
		}

		internal static void EndFrame()
		{
			if (queued.Count > 0) queued.RemoveAt(0);
			Load();
		}

		internal static void Clear() { touches.Clear(); queued.Clear(); acceleration = Vector3.zero; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static float dpi = 320f;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
		public static bool fullScreen = true;

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}

		// A fresh start is a fresh launch: the device's own screen again, not the resolution the last run set.
		internal static void Reset() { width = 1280; height = 720; dpi = 320f; fullScreen = true; sleepTimeout = SleepTimeout.SystemSetting; }
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static bool isLoadingLevel { get; private set; }

		public static void LoadLevel(string name)
		{
			Engine.Print("[engine] LoadLevel " + name);
			Engine.RequestLoad(name);
		}

		/// <summary>
		/// Unlike Unity, no browser or other app is opened: the address is only recorded in
		/// Engine.openedUrls and printed.
		/// </summary>
		public static void OpenURL(string url)
		{
			Engine.openedUrls.Add(url);
			Engine.Print("[engine] OpenURL " + url);
		}

		/// <summary>
		/// Unlike Unity in a player build, the process is not ended: the stub only sets
		/// Engine.quitRequested, saves the prefs and prints.
		/// </summary>
		public static void Quit()
		{
			Engine.quitRequested = true;
			PlayerPrefs.Save();
			Engine.Print("[engine] Quit");
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;
		/// <summary>
		/// Prefs live in one indented JSON file at this path, not in Unity's store for each
		/// platform.
		/// </summary>
		static string storePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".runawaybaby", "playerprefs.json");

		/// <summary>Host: the file the prefs are saved to (read at once).</summary>
		public static string path
		{
			get { return storePath; }
			set { storePath = value; values = null; }
		}

		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (values == null)
				{
					values = File.Exists(storePath)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(storePath)) ?? new Dictionary<string, JsonElement>()
						: new Dictionary<string, JsonElement>();
				}
				return values;
			}
		}

		static JsonElement Box<T>(T v) { return JsonSerializer.SerializeToElement(v); }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }
		public static void SetInt(string key, int value) { Values[key] = Box(value); }
		public static void SetFloat(string key, float value) { Values[key] = Box(value); }
		public static void SetString(string key, string value) { Values[key] = Box(value); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;
		}
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
		}

		public static void Save()
		{
			string dir = Path.GetDirectoryName(storePath);
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			File.WriteAllText(storePath, JsonSerializer.Serialize(Values, new JsonSerializerOptions { WriteIndented = true }));
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Engine.Print("Warning: " + message); }
		public static void LogError(object message) { Engine.Print("Error: " + message); }
		/// <summary>
		/// DrawLine and DrawRay draw nothing here, unlike Unity, which draws the line in the Scene
		/// view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
	}

	public sealed class GUIStyle { }

	public static class GUI
	{
		/// <summary>
		/// Only the text is recorded in Engine.guiLabels, and the position and style are ignored;
		/// Unity draws the label on screen.
		/// </summary>
		public static void Label(Rect position, string text) { Engine.guiLabels.Add(text); }
		public static void Label(Rect position, string text, GUIStyle style) { Engine.guiLabels.Add(text); }
	}

	public static class Shader
	{
		public static bool warmedUp;
		public static void WarmupAllShaders() { warmedUp = true; }
	}
}
