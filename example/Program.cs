// The start: runs the game from its first scene, the splash screen (the free version), and takes the player's input,
// one command a line, from the arguments or standard input:
// tap NAME | drag NAME DX DY | hold NAME SECONDS | wait SECONDS | frames N | tilt X Y Z | show.
// After each command it prints what the player sees or keeps: scene, panels and buttons on screen, texts, saved prefs,
// scores posted, the leaderboard shown, URLs opened, Android calls (the share intent), sounds played, and each
// exception a script threw (Unity logs it and goes on).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace RunawayBaby
{
	public static class Program
	{
		static readonly Dictionary<string, string> shown = new Dictionary<string, string>();
		static int urls, sounds, calls, errors;

		public static int Main(string[] args)
		{
			// A path must follow "--prefs"; given alone it is read as a command and only prints
			// the usage line.
			string prefs = args.Length > 1 && args[0] == "--prefs" ? args[1] : null;
			IEnumerable<string> commands = prefs != null ? args.Skip(2) : args;
			// Any() is only ever called on the argument sequence, so no line of standard input is
			// read and lost before the loop. Lines are then read as the loop asks for them.
			if (!commands.Any()) commands = ReadLines(Console.In);
			Engine.printLog = false;
			// Both counters and the shown set start empty. The first print therefore lists
			// everything and reports every URL, call, sound and error the engine lists already
			// hold.
			shown.Clear(); urls = sounds = calls = errors = 0;
			Host.Start("splashScreen", prefs);
			foreach (string line in commands)
			{
				string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
				if (w.Length == 0) continue;
				Console.WriteLine("> " + line.Trim());
				switch (w[0])
				{
					case "tap":
					case "drag":
					case "hold":
						if (w.Length < (w[0] == "tap" ? 2 : w[0] == "drag" ? 4 : 3)) goto default; // a name, and the numbers a drag or hold takes
						// An active object with the name wins over Host.Find. Among objects
						// sharing a name, the visible one is the one the input hits.
						GameObject target = Host.AllObjects().FirstOrDefault(go => go.name == w[1] && go.activeInHierarchy) ?? Host.Find(w[1]);
						if (target == null) { Console.WriteLine("  no object " + w[1]); break; }
						Camera cam = OnScreen(target, Host.UICamera()) ? Host.UICamera() : Camera.main; // where the player sees it: the UI, else the world
						if (w[0] == "tap") Host.Tap(target, cam);
						else if (w[0] == "drag") Host.Drag(target, new Vector2(F(w[2]), F(w[3])), cam);
						else Host.Hold(target, F(w[2]), cam);
						break;
					case "wait": if (w.Length < 2) goto default; Host.Wait(F(w[1])); break;
					case "frames": if (w.Length < 2) goto default; Engine.Frames(int.Parse(w[1])); break;
					// One frame runs so that scripts read the new acceleration before the print.
					case "tilt": if (w.Length < 4) goto default; Input.acceleration = new Vector3(F(w[1]), F(w[2]), F(w[3])); Engine.Step(); break;
					case "show": shown.Clear(); break; // everything again
					default: Console.WriteLine("  commands: tap NAME | drag NAME DX DY | hold NAME SECONDS | wait SECONDS | frames N | tilt X Y Z | show"); break;
				}
				Print();
				// This is checked after the print, so the state at the moment of quitting is still
				// shown.
				if (Engine.quitRequested) { Console.WriteLine("  the game quit"); break; }
			}
			return 0;
		}

		static IEnumerable<string> ReadLines(TextReader reader) { string l; while ((l = reader.ReadLine()) != null) yield return l; }
		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
		static string V(Vector3 v) { return string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", v.x, v.y, v.z); }

		// On screen through the UI camera (a scene without one, as the special screen, shows none of them).
		static bool OnScreen(GameObject go, Camera cam)
		{
			// Anything scaled below 0.01 counts as off screen, so a panel shrunk to nothing is not
			// listed.
			if (cam == null || !go.activeInHierarchy || go.transform.lossyScale.x < 0.01f) return false;
			Vector3 v = cam.WorldToViewportPoint(go.transform.position);
			const float edge = 0.001f; // a button set on the screen's corner (the pause button) is on screen
			// A positive z puts the point in front of the camera; points behind it also map into
			// the 0 to 1 range.
			return v.z > 0f && v.x >= -edge && v.x <= 1f + edge && v.y >= -edge && v.y <= 1f + edge;
		}

		// Prints the scene and panels on screen, then what changed since the last print: texts, saved prefs, URLs,
		// Android calls, sounds, and the exceptions scripts threw.
		static void Print()
		{
			List<GameObject> all = Host.AllObjects();
			Camera cam = Host.UICamera();
			Console.WriteLine("  scene: " + Application.loadedLevelName + (Time.timeScale == 0f ? " (paused)" : ""));
			Console.WriteLine("  panels: " + string.Join(", ", all.Where(go => OnScreen(go, cam) && go.GetComponents<MonoBehaviour>().Any(IsPanel)).Select(go => go.name)));
			Console.WriteLine("  buttons: " + string.Join(", ", all.Where(go => go.layer == Host.UILayer && go.collider != null && go.collider.enabled && OnScreen(go, cam)).Select(go => go.name)));
			var now = new Dictionary<string, string>();
			foreach (GameObject go in all)
				if (go.GetComponent<TextMesh>() != null && go.GetComponent<TextMesh>().text != "" && OnScreen(go, cam)) now["text " + go.name] = go.GetComponent<TextMesh>().text.Replace("\n", " ");
			if (File.Exists(PlayerPrefs.path))
				foreach (var kv in System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, object>>(File.ReadAllText(PlayerPrefs.path)))
					now["saved " + kv.Key] = kv.Value.ToString();
			shoppingCart cart = UnityEngine.Object.FindObjectOfType<shoppingCart>();
			// The heading is rounded to whole degrees (89.6 prints as 90), so a turn of a fraction
			// of a degree never shows as a change.
			if (cart != null) now["cart"] = "at " + V(cart.transform.position) + ", heading " + Mathf.RoundToInt(cart.transform.eulerAngles.y) + " degrees";
			foreach (var kv in Social.scores) now["posted to board " + kv.Key] = kv.Value.ToString();
			if (GooglePlayGames.PlayGamesPlatform.lastLeaderboardShown != null) now["board shown"] = GooglePlayGames.PlayGamesPlatform.lastLeaderboardShown;
			// On the first print, or after "show", saved prefs are given only as a count. Every
			// other entry is printed in full.
			if (shown.Count == 0) Console.WriteLine("  saved: " + now.Keys.Count(k => k.StartsWith("saved ")) + " prefs");
			foreach (var kv in now)
				if (shown.Count == 0 ? !kv.Key.StartsWith("saved ") : !shown.TryGetValue(kv.Key, out string old) || old != kv.Value) Console.WriteLine("  " + kv.Key + ": " + kv.Value);
			// Keys that drop out of "now" stay in shown. A text that vanishes and comes back with
			// the same value is not printed again.
			foreach (var kv in now) shown[kv.Key] = kv.Value;
			foreach (string u in Engine.openedUrls.Skip(urls)) Console.WriteLine("  opened: " + u);
			// Only items added since the last print are printed. If a list is cleared in between,
			// Skip passes over nothing new, and the count restarts from its new length.
			urls = Engine.openedUrls.Count;
			foreach (string c in AndroidJavaObject.calls.Skip(calls)) Console.WriteLine("  android: " + c.Replace("\n", " "));
			calls = AndroidJavaObject.calls.Count;
			if (Engine.soundsPlayed.Count > sounds) Console.WriteLine("  sounds: " + string.Join(", ", Engine.soundsPlayed.Skip(sounds)));
			sounds = Engine.soundsPlayed.Count;
			foreach (Exception e in Engine.exceptions.Skip(errors)) Console.WriteLine("  error: " + Engine.Describe(e));
			errors = Engine.exceptions.Count;
		}

		static bool IsPanel(MonoBehaviour mb)
		{
			string n = mb.GetType().Name;
			// && binds tighter than ||. The rule is: an "info_" type other than info_backBtn, or
			// any type ending in "Panel", or leaderBoardSelect.
			return n.StartsWith("info_") && n != "info_backBtn" || n.EndsWith("Panel") || n == "leaderBoardSelect";
		}
	}
}
