// The engine stand-in is one world per process: tests run one at a time, each on its own prefs file.
// A test fails when a script threw while it ran (Unity logs it and goes on; so does the stand-in).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RunawayBaby.Tests
{
	[NoScriptException]
	public abstract class GameTest
	{
		/// <summary>
		/// A new file for every test instance, so saved prefs never carry from one test into the
		/// next.
		/// </summary>
		protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "runawaybaby-tests", System.Guid.NewGuid().ToString("N") + ".json");

		protected GameTest()
		{
			// Reset first, so that no object, log or exception from the previous test is left in
			// the world.
			Engine.Reset();
			Engine.printLog = false;
			AdNetwork.Reset();
			PlayerPrefs.path = prefsFile;
			// A fixed seed makes spawns and pool picks repeat from run to run.
			UnityEngine.Random.seed = 7;
		}
	}

	/// <summary>After each test: fails it when a script's message or coroutine threw.</summary>
	[AttributeUsage(AttributeTargets.Class, Inherited = true)]
	public sealed class NoScriptExceptionAttribute : BeforeAfterTestAttribute
	{
		public override void After(MethodInfo methodUnderTest)
		{
			Assert.True(Engine.exceptions.Count == 0, "a script threw: " + string.Join("; ", Engine.exceptions.Select(Engine.Describe)));
		}
	}
}
