// Stand-ins for services that can't be had here: the sign-in and leaderboard service behind Social
// (a local player signs in; reported scores are kept per board as reported; answers come on the next frame), and the
// Android Java bridge (AndroidJavaClass/AndroidJavaObject record each call).
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		/// <summary>The local player of the sign-in stand-in.</summary>
		public sealed class LocalPlayer : ILocalUser
		{
			/// <summary>Host: whether the next sign-in succeeds, and the id the service gives the player.</summary>
			public bool signInSucceeds = true;
			public string playerId = "local-player";
			public bool authenticated { get; private set; }
			public string id { get { return authenticated ? playerId : "0"; } }
			public string userName { get { return authenticated ? "Player" : ""; } }

			public void Authenticate(Action<bool> callback)
			{
				Engine.nextFrame.Add(() =>
				{
					authenticated = signInSucceeds;
					Engine.Print("[sign-in] " + (authenticated ? "signed in as " + playerId : "sign-in failed"));
					if (callback != null) callback(authenticated);
				});
			}

			internal void SignOut() { authenticated = false; }
		}

		static LocalPlayer player = new LocalPlayer();
		/// <summary>The score last reported on each board, kept as reported (story boards are times: the game posts a
		/// better time, the lower one; which is best is the service's own order).</summary>
		public static readonly Dictionary<string, long> scores = new Dictionary<string, long>();

		public static ILocalUser localUser { get { return player; } }
		public static LocalPlayer localPlayer { get { return player; } }

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Engine.nextFrame.Add(() =>
			{
				bool ok = player.authenticated;
				if (ok) scores[board] = score;
				Engine.Print("[leaderboard] " + board + " <- " + score + (ok ? "" : " refused: not signed in"));
				if (callback != null) callback(ok);
			});
		}

		internal static void Reset() { player = new LocalPlayer(); scores.Clear(); }
	}

	public class AndroidJavaObject
	{
		/// <summary>Every call made through the Java bridge, as "class.method(args)".</summary>
		public static readonly List<string> calls = new List<string>();
		readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			Record("new", args);
		}

		void Record(string method, object[] args)
		{
			string line = className + "." + method + "(" + string.Join(", ", Array.ConvertAll(args ?? new object[0], a => a == null ? "null" : a.ToString())) + ")";
			calls.Add(line);
			Engine.Print("[android] " + line);
		}

		public void Call(string methodName, params object[] args) { Record(methodName, args); }

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			Record(methodName, args);
			if (typeof(ReturnType) == typeof(AndroidJavaObject)) return (ReturnType)(object)this;
			return default(ReturnType);
		}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			if (typeof(FieldType) == typeof(string)) return (FieldType)(object)(className + "." + fieldName);
			if (typeof(FieldType) == typeof(AndroidJavaObject)) return (FieldType)(object)new AndroidJavaObject(className + "." + fieldName);
			return default(FieldType);
		}

		public override string ToString() { return className; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
