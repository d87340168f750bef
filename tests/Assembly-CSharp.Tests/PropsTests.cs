// Decoration, props and the debug and leftover scripts: each runs its own messages in a scene and does its one thing.
using UnityEngine;
using Xunit;

namespace RunawayBaby.Tests
{
	public class PropsTests : GameTest
	{
		static GameObject MainCamera()
		{
			GameObject cam = Host.Obj("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			return cam;
		}

		[Fact]
		public void DebugScriptsShowAndPrintWhatTheyMeasure()
		{
			resolutionChecker rc = null;
			TEST4 test4 = null;
			findAsset finder = null;
			GameObject cam = null, deep = null;
			specialCarPath path = null;
			Engine.Build(() =>
			{
				cam = MainCamera();
				GameObject dbg = Host.Obj("debug");
				dbg.AddComponent<fpsScript>();
				timeTestStart start = dbg.AddComponent<timeTestStart>();
				dbg.AddComponent<timeTestEnd>().timeTestStartScript = start;
				rc = dbg.AddComponent<resolutionChecker>();
				rc.checker1 = Host.Text("checker1", dbg.transform);
				rc.checker2 = Host.Text("checker2", dbg.transform);
				dbg.AddComponent<test2>().sphereObj = Host.Obj("sphere", null, new Vector3(3f, 4f, 0f));
				dbg.AddComponent<test3>();
				dbg.AddComponent<test5>().testnums = new int[] { 1, 2 };
				test4 = Host.Obj("test4").AddComponent<TEST4>();
				test4.myPrefab = Host.Prefab(Host.Obj("box"));
				dbg.AddComponent<myPlayerPrefTest>();
				dbg.AddComponent<newsVanWithPhotographer>();
				dbg.AddComponent<riv_triggers>();
				dbg.AddComponent<rayCastDetectFallStartEnd>();
				dbg.AddComponent<pedestrian>();

				GameObject container = Host.Obj("findContainer");
				Host.Obj("a", container.transform, Vector3.zero, 12);
				deep = Host.Obj("b", Host.Obj("group", container.transform, Vector3.zero, 3).transform, Vector3.zero, 12);
				finder = Host.Obj("finder").AddComponent<findAsset>();
				finder.findContainer = container.transform;

				path = Host.Obj("specialCarPath").AddComponent<specialCarPath>();
				path.forwardTarget = new[] { Host.Obj("fwd00", path.transform, new Vector3(2f, 0f, 5f)).transform };
				path.backwardTarget = new[] { Host.Obj("bwd00", path.transform, new Vector3(-3f, 0f, 1f)).transform };
				Host.Obj("rrr").AddComponent<rrr>().specialCarPathScript = path;
			});

			Host.Wait(10.2f);
			Assert.Contains(Engine.guiLabels, l => l.StartsWith("fps: 6") && l.Contains("real 6"));
			Assert.Contains("timeUsed: 0", Engine.guiLabels);
			Assert.Contains(Engine.log, l => l.StartsWith("total : "));
			Assert.Single(Engine.log, l => l.StartsWith("result: 60"));
			Assert.Contains("fx", Engine.log);
			Assert.True(Quaternion.Angle(Quaternion.identity, cam.transform.rotation) > 30f);

			int w = Screen.width, h = Screen.height;
			Assert.Equal(w + " x " + h, rc.checker1.text);
			Screen.SetResolution(800, 480, true);
			Engine.Step();
			Screen.SetResolution(w, h, true);
			Assert.Equal("800 x 480", rc.checker2.text);
			Assert.Equal(w + " x " + h, rc.checker1.text);

			Assert.Equal(new[] { "0", "1", "4", "3", "2" }, test4.abc.ConvertAll(o => o.name));
			Assert.Equal(5, test4.transform.childCount);

			Assert.Equal(new[] { "a", "b" }, finder.Layer12.ConvertAll(o => o.name));
			Assert.Equal("group", Assert.Single(finder.Layer3).name);
			Assert.False(deep.activeSelf);

			Assert.Equal("bwd00", path.forwardTarget[0].name);
			Assert.Equal("fwd00", path.backwardTarget[0].name);
			Assert.Equal(-2f, path.forwardTarget[0].localPosition.x, 3);
			Assert.Equal(3f, path.backwardTarget[0].localPosition.x, 3);
		}

		[Fact]
		public void SetupSceneMakesTheGameManagerAndGoesToTheMainMenu()
		{
			Engine.Build(() =>
			{
				setupScene setup = Host.Obj("setup").AddComponent<setupScene>();
				setup.gameManagerPrefab = Host.Prefab(Prefabs.GameManager().gameObject);
			});
			Engine.Frames(2);
			Assert.NotNull(GameObject.Find("_gameManager").GetComponent<gameManager>());
			Assert.Equal("", Application.loadedLevelName);
			Host.Wait(0.2f);
			Assert.Equal("mainMenu", Application.loadedLevelName);
		}
	}
}
