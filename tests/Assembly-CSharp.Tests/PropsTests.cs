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

		static Quaternion Yaw(Transform t) { return Quaternion.Euler(0f, t.eulerAngles.y, 0f); }

		[Fact]
		public void BillboardsLightsAndEmittersDoTheirOneThing()
		{
			GameObject cam = null, tree = null, exact = null, deco = null, shadow = null, bell = null, blackBox = null, ghost = null, follower = null, target = null, kept = null;
			road roadScript = null;
			Light flashing = null;
			RandomEmitterToggle toggle = null;
			Material first = new Material { name = "first" }, second = new Material { name = "second" };
			Engine.Build(() =>
			{
				cam = MainCamera();
				cam.transform.position = new Vector3(0f, 0f, -10f);
				GameObject roadGo = Host.Obj("road");
				roadGo.AddComponent<MeshRenderer>();
				roadScript = roadGo.AddComponent<road>();
				roadScript.isActivated = true;
				tree = Host.Obj("tree", Host.Obj("decoPoint", roadGo.transform).transform, new Vector3(2f, 0f, 10f));
				tree.AddComponent<MeshRenderer>();
				tree.AddComponent<treeLookAtCamera>();
				exact = Host.Obj("treeExact", null, new Vector3(-3f, 1f, 10f));
				exact.AddComponent<treeLookAtExact>().myRenderer = exact.AddComponent<MeshRenderer>();
				deco = Host.Obj("deco", null, new Vector3(1f, 2f, 5f));
				deco.AddComponent<decoLookAtCamera>().target = cam.transform;
				GameObject car = Host.Obj("car");
				car.transform.rotation = Quaternion.Euler(10f, 30f, 5f);
				shadow = Host.Obj("carShadow", car.transform);
				shadow.AddComponent<carShadow>();

				GameObject lamp = Host.Obj("lamp");
				flashing = lamp.AddComponent<Light>();
				lamp.AddComponent<lightsFlashing>();
				GameObject smoke = Host.Obj("smoke");
				smoke.AddComponent<ParticleEmitter>().emit = true;
				smoke.AddComponent<MeshRenderer>();
				toggle = smoke.AddComponent<RandomEmitterToggle>();
				toggle.startTimeMin = 1f; toggle.startTimeMax = 2f;
				toggle.stopTimeMin = 4f; toggle.stopTimeMax = 5f;
				toggle.firstMaterial = first; toggle.secondMaterial = second;

				// the candy cane bell hangs four levels under its road; knocked off, it falls freely
				bell = Host.Obj("bell", Host.Obj("c", Host.Obj("b", Host.Obj("a", roadGo.transform).transform).transform).transform, new Vector3(0.5f, -1f, 0f));
				candyCaneBell cb = bell.AddComponent<candyCaneBell>();
				bell.AddComponent<BoxCollider>();
				cb.powerUpCol = Host.Obj("powerUp", bell.transform).AddComponent<CapsuleCollider>();
				cb.powerUpCol.enabled = false;
				bell.AddComponent<Rigidbody>().useGravity = false;

				GameObject jump = Host.Obj("specialJump", null, new Vector3(0f, -20f, 0f));
				jump.AddComponent<BoxCollider>().isTrigger = true;
				specialJump sj = jump.AddComponent<specialJump>();
				sj.roadScript = roadScript; sj.isOnTrigger = true; sj.jumpHeightSpecial = 90000;
				GameObject boxTrigger = Host.Obj("blackBoxTrigger", null, new Vector3(0f, -20f, 0f));
				boxTrigger.AddComponent<BoxCollider>().isTrigger = true;
				blackBox = Host.Obj("blackBox");
				blackBox.SetActive(false);
				boxTrigger.AddComponent<blackBoxTrigger>().blackBox = blackBox;

				ghost = Host.Obj("ghost");
				ghostMaterialFadeIn fade = ghost.AddComponent<ghostMaterialFadeIn>();
				fade.ghostMeshRenderer = ghost.AddComponent<MeshRenderer>();
				fade.colorStart = new Color(1f, 1f, 1f, 0f);
				fade.colorFinal = new Color(1f, 1f, 1f, 1f);

				target = Host.Obj("blob", null, new Vector3(1f, 2f, 3f));
				target.transform.rotation = Quaternion.Euler(20f, 45f, 0f);
				follower = Host.Obj("blobShadow");
				blogShadowMaineMenu bs = follower.AddComponent<blogShadowMaineMenu>();
				bs.myTransform = follower.transform;
				bs.blogShadowTarget = target.transform;
				kept = Host.Obj("keep");
				kept.AddComponent<dontDestoryOnLoad>();
			});

			Engine.Step();
			Assert.False(toggle.particleEmitter.emit);
			Assert.Contains(toggle.renderer.material, new[] { first, second });
			cam.transform.rotation = Quaternion.Euler(0f, 10f, 0f);
			Host.Wait(0.5f);
			Assert.Equal(cam.transform.rotation, tree.transform.rotation);
			Vector3 toCam = cam.transform.position - exact.transform.position;
			toCam.y = 0f;
			Assert.True(Vector3.Dot(exact.transform.forward, toCam.normalized) > 0.999f);
			Assert.True(Vector3.Dot(deco.transform.forward, (new Vector3(0f, 2f, -10f) - deco.transform.position).normalized) > 0.999f);
			Assert.True(Quaternion.Angle(Quaternion.Euler(0f, 30f, 0f), shadow.transform.rotation) < 0.01f);
			Assert.Equal(target.transform.position, follower.transform.position);
			Assert.True(Quaternion.Angle(Quaternion.Euler(0f, 45f, 0f), follower.transform.rotation) < 0.01f);

			// the bell was knocked off; its road block comes round again
			bell.transform.localPosition = new Vector3(3f, -2f, 1f);
			roadScript.roadBlock = 4;
			Engine.Frames(2);
			Assert.Equal(Vector3.zero, bell.transform.localPosition);
			Assert.True(bell.rigidbody.isKinematic);
			Assert.True(bell.GetComponentInChildren<CapsuleCollider>().enabled);
			Assert.False(bell.GetComponent<BoxCollider>().enabled);

			// a baby rolls through the jump and black-box triggers
			GameObject baby = Host.Obj("baby", null, new Vector3(0f, -20f, 0f));
			baby.tag = "baby";
			baby.AddComponent<BoxCollider>();
			baby.AddComponent<Rigidbody>().isKinematic = true;
			Engine.Frames(2);
			Assert.Equal(90000, roadScript.jumpHeightNormal);
			Assert.True(blackBox.activeSelf);
			Assert.Null(Object.FindObjectOfType<blackBoxTrigger>());

			float low = 10f, high = 0f;
			bool emitted = false;
			for (int i = 0; i < 330; i++)
			{
				Engine.Step();
				low = Mathf.Min(low, flashing.intensity);
				high = Mathf.Max(high, flashing.intensity);
				emitted |= toggle.particleEmitter.emit;
			}
			Assert.True(low <= 0.2f && high > 3f, low + ".." + high);
			Assert.True(emitted);
			Assert.False(toggle.particleEmitter.emit);
			float alpha = ghost.renderer.material.color.a;
			Assert.InRange(alpha, 0.5f, 0.99f);

			Engine.LoadScene("next");
			Assert.False(kept == null);
			Assert.True(tree == null);
		}

		static GameObject Zone(string name, road r, float from, float to)
		{
			GameObject go = Host.Obj(name, r.transform, new Vector3(0f, 1f, (from + to) * 0.5f));
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(12f, 4f, to - from);
			return go;
		}

		static void RideTo(shoppingCart cart, float z)
		{
			for (int i = 0; i < 900 && cart.transform.position.z < z; i++) Engine.Step();
		}

		[Fact]
		public void SlopeTriggersChangeThePushDownSpeedAndTheCamera()
		{
			// a road of level 16 with a downhill, the restore after it and an uphill; the cart on its own layer
			PlayScene.levelHooks["propsTest"] = (level, cc) =>
			{
				if (level.levelNum != 16) return;
				cc.shoppingCart.layer = 15;
				GameObject go = PlayScene.Road("road_00_props_slopes");
				road r = go.GetComponent<road>();
				if (go.transform.Find("pushDown") == null)
				{
					downHill down = Zone("pushDown", r, 2f, 18f).AddComponent<downHill>();
					down.roadScript = r; down.myFunction = "pushDown";
					downHill restore = Zone("restore", r, 24f, 40f).AddComponent<downHill>();
					restore.roadScript = r; restore.myFunction = "restore";
					uphill up = Zone("uphill", r, 46f, 54f).AddComponent<uphill>();
					up.roadScript = r; up.climbAmount = 2f;
				}
				level.roads = new[] { level.roads[0], go };
			};
			try
			{
				Engine.frameTime = 1f / 30f;
				PlayScene.Load(16, false, true);
				shoppingCart cart = Object.FindObjectOfType<shoppingCart>();
				inputManager im = cart.inputManagerScript;
				camera cam = cart.commandCenterScript.cameraScript;
				float normal = im.normalCartPushDownSpeed;

				RideTo(cart, 80f);
				Assert.Equal(-im.cartForwardSpeed * 3f, im.cartPushDownSpeed);
				Assert.Equal(new Vector3(0f, 6f, -4.5f), cam.cameraTarget.localPosition);
				Assert.False(cart.currentRoadBlockScript.transform.Find("pushDown").gameObject.activeSelf);
				RideTo(cart, 101f);
				Assert.Equal(normal, im.cartPushDownSpeed);
				Assert.Equal(cam.cameraHighPos, cam.cameraTarget.localPosition);
				RideTo(cart, 108f);
				Assert.Equal(-normal * 2f, im.cartPushDownSpeed);
				RideTo(cart, 118f);
				Assert.Equal(normal, im.cartPushDownSpeed);
			}
			finally
			{
				PlayScene.levelHooks.Remove("propsTest");
				Engine.frameTime = 1f / 60f;
			}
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
		public void OuterTreesTurnToTheCameraOnceTheBabyIsDead()
		{
			// a tree by the last road of level 14, where the snowman's ambush waits
			PlayScene.levelHooks["propsOuterTree"] = (level, cc) =>
			{
				if (level.levelNum != 14) return;
				GameObject end = PlayScene.Road("road_00_levelEnd_vac", 0, PlayScene.RoadLength, true);
				if (end.transform.Find("deco") != null) return;
				GameObject tree = Host.Obj("outerTree", Host.Obj("deco", end.transform).transform, new Vector3(4f, 0f, 46f));
				tree.AddComponent<MeshRenderer>();
				tree.AddComponent<treeLookAtCameraOuter>();
			};
			try
			{
				Engine.frameTime = 1f / 30f;
				PlayScene.Load(14, false, true);
				shoppingCart cart = Object.FindObjectOfType<shoppingCart>();
				for (int i = 0; i < 1200 && !cart.currentRoadBlockScript.isLevelChangeRoad; i++) Engine.Step();
				// the player steers to the middle of the road, into the snowman
				Input.acceleration = new Vector3(0.3f, 0f, 0f);
				Host.Wait(0.3f);
				Input.acceleration = new Vector3(-0.3f, 0f, 0f);
				Host.Wait(0.3f);
				Input.acceleration = Vector3.zero;
				Transform tree = cart.currentRoadBlockScript.transform.Find("deco/outerTree");
				Quaternion standing = tree.rotation;
				for (int i = 0; i < 120 && !cart.isDead; i++)
				{
					Assert.Equal(standing, tree.rotation);
					Engine.Step();
				}
				Host.Wait(0.5f);
				Assert.True(cart.isDead);
				Assert.True(Quaternion.Angle(Camera.main.transform.rotation, tree.rotation) < 5f);
				Assert.True(Quaternion.Angle(standing, tree.rotation) > 1f);
			}
			finally
			{
				PlayScene.levelHooks.Remove("propsOuterTree");
				Engine.frameTime = 1f / 60f;
			}
		}

		// pedestrian and carGhost have lost their spawners: set up by their own public calls as a spawner would, they go along their road
		[Fact]
		public void LeftoverWalkerAndGhostCarGoAlongTheirRoad()
		{
			road r = null;
			pedestrian walker = null;
			carGhost ghost = null;
			Engine.Build(() =>
			{
				MainCamera();
				GameObject roadGo = Host.Obj("road");
				roadGo.AddComponent<MeshRenderer>();
				r = roadGo.AddComponent<road>();
				r.pathTargets = new Transform[5];
				for (int i = 0; i < 5; i++) r.pathTargets[i] = Host.Obj("target" + i, roadGo.transform, new Vector3(0f, 0f, 10f * i)).transform;
				walker = Host.Obj("pedestrian").AddComponent<pedestrian>();
				walker.currentRoadBlockScript = r;
				walker.isWalker = true;
				walker.useLegacyAnimation = true;
				walker.directionIsForward = true;
				walker.sideOfRoad = 1;
				walker.peopleOffset = new Vector2(4f, 0f);
				GameObject car = Host.Obj("carGhost", null, new Vector3(-2f, 0f, 0f));
				car.AddComponent<Rigidbody>().isKinematic = true;
				ghost = car.AddComponent<carGhost>();
				ghost.carSpeed = 10f;
				ghost.currentRoadBlock = roadGo;
				ghost.currentRoadBlockScript = r;
				ghost.direction = "forward";
				ghost.carOffset = -2f;
				ghost.brakelights = new[] { Host.Obj("brakelight", car.transform) };
				ghost.frontlights = new[] { Host.Obj("frontlight", car.transform) };
			});
			Engine.Step();
			walker.RebootPerson(r.transform);
			ghost.Setup();
			Assert.False(ghost.frontlights[0].activeSelf);
			Assert.Equal(new Vector3(4f, 0f, 0f), walker.transform.position);
			Host.Wait(4f);
			Assert.True(walker.transform.position.z > 5f);
			Assert.Equal(4f, walker.transform.position.x, 2);
			Assert.True(ghost.transform.position.z > 30f);
			Assert.NotNull(GameObject.Find("rabbit"));
			r.gameObject.SetActive(false);
			Engine.Frames(2);
			Assert.False(ghost.gameObject.activeSelf);
			Assert.Null(GameObject.Find("rabbit"));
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
