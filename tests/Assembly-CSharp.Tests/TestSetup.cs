// The engine stand-in is one world per process: tests run one at a time, each on its own prefs file.
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RunawayBaby.Tests
{
	public abstract class GameTest
	{
		protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "runawaybaby-tests", System.Guid.NewGuid().ToString("N") + ".json");

		protected GameTest()
		{
			Engine.Reset();
			Engine.printLog = false;
			AdNetwork.Reset();
			PlayerPrefs.path = prefsFile;
			Random.seed = 7;
		}
	}
}
