// Decoration, props and the debug and leftover scripts: each runs its own messages in a scene and does its one thing.
using System.Linq;
using UnityEngine;
using Xunit;

namespace RunawayBaby.Tests
{
	/// <summary>
	/// Drives level scenes, and small scenes built by hand, through the engine and checks what each
	/// decoration, prop or debug script leaves behind: positions, rotations, emitter and collider
	/// states, GUI labels and log lines. Level scenes come from Play or from Go, which first waits
	/// for Time.timeScale to reach 1. Hand-built scenes come from Engine.Build. Most checks poll
	/// with RunUntil under a time limit or wait with Host.Wait, so a broken script fails on a
	/// timeout instead of hanging. The two tests that switch Engine.frameTime to a thirtieth of a
	/// second put it back in a finally block, so a failed assertion still restores it.
	/// </summary>
	public class PropsTests : LevelTest
	{
		/// <summary>
		/// Tags the object MainCamera so that Camera.main finds it in scenes built by hand; the
		/// Build-based tests that need a camera call this first.
		/// </summary>
		static GameObject MainCamera()
		{
			GameObject cam = Host.Obj("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			return cam;
		}

		/// <summary>The level played from its start: the traffic light has let the cart go.</summary>
		static commandCenter Go(int level, bool pro = false)
		{
			commandCenter cc = Play(level, pro);
			// Play can return while the scene is still held at timeScale 0; the poll allows 10
			// seconds for the release and fails the test if it never comes.
			Assert.True(RunUntil(() => Time.timeScale == 1f, 10f));
			return cc;
		}

		/// <summary>
		/// Returns the first component of type T whose object is active in the hierarchy, or null
		/// when there is none, so callers can poll on it with RunUntil.
		/// </summary>
		static T Active<T>() where T : Component { return All<T>().FirstOrDefault(c => c.gameObject.activeInHierarchy); }

		static bool Faces(Transform t, Vector3 target)
		{
			// The target is raised or lowered to the transform's own height, so only the
			// horizontal heading counts and a camera above the object does not lower the dot
			// product.
			target.y = t.position.y;
			// A dot product above 0.999 between the forward axis and the unit direction means an
			// angle under about 2.6 degrees, since acos(0.999) is about 0.0447 radians.
			return Vector3.Dot(t.forward, (target - t.position).normalized) > 0.999f;
		}

		[Fact]
		public void SplashKeepsItsLoadingArt_MenuShadowFollowsTheCart_MapSignsFaceTheCamera()
		{
			Host.Start("splashScreen", prefsFile);
			// The splash must hand over to mainMenu within 5 seconds, and its splashLoading object
			// must still be found after the switch.
			Assert.True(RunUntil(() => Application.loadedLevelName == "mainMenu", 5f));
			Assert.NotNull(GameObject.Find("splashLoading"));
			Host.Wait(1f);
			Transform shadow = GameObject.Find("blogShadow").transform, cart = GameObject.Find("shoppingCartMenu").transform;
			// After one second in the menu, the shadow sits exactly on the cart's position.
			Assert.Equal(cart.position, shadow.position);

			Host.Start("map", prefsFile);
			Host.Wait(2f);
			Transform cam = Camera.main.transform;
			// Exactly three decoLookAtCamera objects must face the camera after two seconds on the
			// map; any other count fails.
			Assert.Equal(3, All<decoLookAtCamera>().Count(d => Faces(d.transform, cam.position)));
		}

		[Fact]
		public void Level5TreesTurnWithTheCameraAndToFaceIt()
		{
			Go(5);
			treeLookAtCamera tree = null;
			// Assigning inside the lambda keeps the active, visible tree that the poll found, for
			// the checks after the wait.
			Assert.True(RunUntil(() => (tree = All<treeLookAtCamera>().FirstOrDefault(t => t.gameObject.activeInHierarchy && t.renderer.isVisible)) != null, 20f));
			Host.Wait(0.5f);
			// treeLookAtCamera takes on the camera's rotation exactly, while treeLookAtExact is
			// only checked to point at the camera's position.
			Assert.Equal(Camera.main.transform.rotation, tree.transform.rotation);
			treeLookAtExact exact = All<treeLookAtExact>().First(t => t.gameObject.activeInHierarchy && t.renderer.isVisible);
			Assert.True(Faces(exact.transform, Camera.main.transform.position));
		}

		[Fact]
		public void Level7SmokeStartsAndStopsAtRandomTimes()
		{
			Go(7, true);
			// on the road furthest ahead, that stays out while its smoke runs
			RandomEmitterToggle smoke = All<RandomEmitterToggle>().Where(t => t.gameObject.activeInHierarchy).OrderBy(t => t.transform.position.z).Last();
			// The emitter starts off, must switch on within 2.5 seconds and then off again within
			// a further 4, so both random delays have to fit inside those limits.
			Assert.False(smoke.particleEmitter.emit);
			Assert.True(RunUntil(() => smoke.particleEmitter.emit, 2.5f));
			Assert.True(RunUntil(() => !smoke.particleEmitter.emit, 4f));
		}

		[Fact]
		public void Level8BridgesRaiseTheJumpAndSetItBack()
		{
			commandCenter cc = Play(8, pro: true);
			road r = null;
			// Each poll reads the cart's current road block into r, so r ends on the block where
			// jumpHeightNormal first reads 60000; the second poll then watches that same block
			// until it is back at 40000.
			Assert.True(RunUntil(() => (r = cc.shoppingCartScript.currentRoadBlockScript).jumpHeightNormal == 60000, 30f));
			Assert.True(RunUntil(() => r.jumpHeightNormal == 40000, 10f));
		}

		[Fact]
		public void Level10GhostFadesIn()
		{
			Play(10, pro: true);
			ghostMaterialFadeIn ghost = null;
			Assert.True(RunUntil(() => (ghost = Active<ghostMaterialFadeIn>()) != null, 10f));
			Host.Wait(2f);
			// After two seconds of fading, the alpha must lie from 0.1 to 0.59, so a ghost that is
			// still invisible or already fully opaque fails.
			Assert.InRange(ghost.renderer.material.color.a, 0.1f, 0.59f);
		}

		[Fact]
		public void Level12TheTunnelTurnsOnItsBlackBox()
		{
			Play(12, pro: true);
			// The tunnel road gets up to 90 seconds to come round; its blackBox child must exist
			// under an active road and be active itself.
			Assert.True(RunUntil(() => All<road>().Any(r => r.gameObject.activeInHierarchy && r.transform.Find("blackBox") != null && r.transform.Find("blackBox").gameObject.activeSelf), 90f, 0.25f));
		}

		[Fact]
		public void Level13BellsHangBackOnEachRoadBlock()
		{
			Go(13, true);
			candyCaneBell bell = null;
			Assert.True(RunUntil(() => (bell = Active<candyCaneBell>()) != null, 20f));
			Host.Wait(0.2f);
			// The bell must rest at its parent's origin as a kinematic body, with powerUpCol on
			// and its own collider off.
			Assert.Equal(Vector3.zero, bell.transform.localPosition);
			Assert.True(bell.rigidbody.isKinematic);
			Assert.True(bell.powerUpCol.enabled);
			Assert.False(bell.collider.enabled);
		}

		[Fact]
		public void Level11SlopesChangeThePushDownSpeedAndTheCamera()
		{
			// Runs at 30 frames a second; the finally block sets 60 again even when an assertion
			// throws.
			Engine.frameTime = 1f / 30f;
			try
			{
				PlayScene.Load(11, false, true);
				shoppingCart cart = Object.FindObjectOfType<shoppingCart>();
				inputManager im = cart.inputManagerScript;
				camera cam = cart.commandCenterScript.cameraScript;
				float normal = im.normalCartPushDownSpeed;
				downHill push = null;
				// A pushDown trigger that has deactivated itself is taken as one that has fired.
				Assert.True(RunUntil(() => (push = All<downHill>().FirstOrDefault(d => d.myFunction == "pushDown" && !d.gameObject.activeSelf)) != null, 30f, 0.05f));
				Assert.True(cart.transform.position.z > push.transform.position.z - 10f, "set off by the cart (not by the traffic)");
				Assert.True(im.cartPushDownSpeed < normal, "pushed down harder: " + im.cartPushDownSpeed); // three times the speed the cart had on entering
				// While the slope holds, the camera target sits at (0, 6, -4.5).
				Assert.Equal(new Vector3(0f, 6f, -4.5f), cam.cameraTarget.localPosition);
				// Once the sibling restore object has deactivated, both the push-down speed and
				// the camera target must be back at the values read before.
				Assert.True(RunUntil(() => !push.transform.parent.Find("restore").gameObject.activeSelf, 5f, 0.05f));
				Assert.Equal(normal, im.cartPushDownSpeed);
				Assert.Equal(cam.cameraHighPos, cam.cameraTarget.localPosition);
			}
			finally { Engine.frameTime = 1f / 60f; }
		}

		[Fact]
		public void PoliceCarFlashesAndItsShadowKeepsLevel()
		{
			Play(18, pro: true);
			policecarWithPeople car = null;
			Assert.True(RunUntil(() => (car = Active<policecarWithPeople>()) != null, 20f));
			Light lamp = car.GetComponentInChildren<Light>();
			float low = 10f, high = 0f;
			// Samples the lamp over 120 frames, two seconds at the default 60 a second; low starts
			// at 10 and high at 0, so the first sample sets both.
			for (int i = 0; i < 120; i++)
			{
				Engine.Step();
				low = Mathf.Min(low, lamp.intensity);
				high = Mathf.Max(high, lamp.intensity);
			}
			// Within that window the flash must dip to 0.2 or below and rise above 3.
			Assert.True(low <= 0.2f && high > 3f, low + ".." + high);
			Transform shadow = car.transform.Find("carShadow");
			// The shadow's rotation is compared with a rotation about Y alone, so any pitch or
			// roll on the shadow fails the check.
			Assert.True(Quaternion.Angle(Quaternion.Euler(0f, car.transform.eulerAngles.y, 0f), shadow.rotation) < 0.01f);
		}

		[Fact]
		public void DebugScriptsShowAndPrintWhatTheyMeasure()
		{
			resolutionChecker rc = null;
			TEST4 test4 = null;
			findAsset finder = null;
			GameObject cam = null, deep = null;
			specialCarPath path = null;
			// All the debug scripts go into one Build call, so their messages run together over
			// the same frames.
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

				GameObject container = Host.Obj("findContainer");
				Host.Obj("trigger", container.transform).AddComponent<levelChangeTrigger>(); // on no road: the scan goes on past it
				Host.Obj("a", container.transform, Vector3.zero, 12);
				// a sits on layer 12; b is also on layer 12 but nested under group, which is on
				// layer 3, so the scan has to reach grandchildren.
				deep = Host.Obj("b", Host.Obj("group", container.transform, Vector3.zero, 3).transform, Vector3.zero, 12);
				finder = Host.Obj("finder").AddComponent<findAsset>();
				finder.findContainer = container.transform;

				path = Host.Obj("specialCarPath").AddComponent<specialCarPath>();
				// One forward target at x 2 and one backward target at x -3, for
				// mirrorSpecialCarPath to work on.
				path.forwardTarget = new[] { Host.Obj("fwd00", path.transform, new Vector3(2f, 0f, 5f)).transform };
				path.backwardTarget = new[] { Host.Obj("bwd00", path.transform, new Vector3(-3f, 0f, 1f)).transform };
				Host.Obj("mirrorSpecialCarPath").AddComponent<mirrorSpecialCarPath>().specialCarPathScript = path;
			});

			Host.Wait(10.2f);
			// At 60 frames a second, both the game rate and the real rate read in the sixties.
			Assert.Contains(Engine.guiLabels, l => l.StartsWith("fps: 6") && l.Contains("real 6"));
			Assert.Contains("timeUsed: 0", Engine.guiLabels);
			Assert.Contains(Engine.log, l => l.StartsWith("total : "));
			// Exactly one result line reading 60 may appear.
			Assert.Single(Engine.log, l => l.StartsWith("result: 60"));
			Assert.Contains("fx", Engine.log);
			Assert.True(Quaternion.Angle(Quaternion.identity, cam.transform.rotation) > 30f);

			int w = Screen.width, h = Screen.height;
			Assert.Equal(w + " x " + h, rc.checker1.text);
			// checker2 follows the resolution set here while checker1 keeps the one it read at
			// start; the original resolution is set again before the asserts.
			Screen.SetResolution(800, 480, true);
			Engine.Step();
			Screen.SetResolution(w, h, true);
			Assert.Equal("800 x 480", rc.checker2.text);
			Assert.Equal(w + " x " + h, rc.checker1.text);

			// TEST4 holds its five instances in the order 0, 1, 4, 3, 2 and parents every one of
			// them under itself.
			Assert.Equal(new[] { "0", "1", "4", "3", "2" }, test4.abc.ConvertAll(o => o.name));
			Assert.Equal(5, test4.transform.childCount);

			Assert.Equal(new[] { "a", "b" }, finder.Layer12.ConvertAll(o => o.name));
			Assert.Equal("group", Assert.Single(finder.Layer3).name);
			Assert.False(deep.activeSelf);

			// After mirroring, the names trade places while each slot's x is negated: 2 becomes -2
			// and -3 becomes 3, checked to three decimal places.
			Assert.Equal("bwd00", path.forwardTarget[0].name);
			Assert.Equal("fwd00", path.backwardTarget[0].name);
			Assert.Equal(-2f, path.forwardTarget[0].localPosition.x, 3);
			Assert.Equal(3f, path.backwardTarget[0].localPosition.x, 3);
		}

		[Fact]
		public void Level14OuterTreeTurnsToTheCameraOnceTheBabyIsDead()
		{
			Engine.frameTime = 1f / 30f;
			try
			{
				PlayScene.Load(14, false, true);
				shoppingCart cart = Object.FindObjectOfType<shoppingCart>();
				// Steps at most 1200 frames, 40 seconds at 30 a second, until the cart is on the
				// level-change road that holds the outer tree.
				for (int i = 0; i < 1200 && !cart.currentRoadBlockScript.isLevelChangeRoad; i++) Engine.Step();
				Transform tree = cart.currentRoadBlockScript.transform.Find("deco/outerTree");
				Quaternion standing = tree.rotation;
				// the player steers to the middle of the road, into the snowman: the tree stands still until then
				TrafficTests.Drive(cart.transform, 0f, () => cart.isDead || tree.rotation != standing, 5f);
				Assert.True(cart.isDead);
				Host.Wait(0.5f);
				// Half a second after the death, the tree is within 5 degrees of the camera's
				// rotation and has turned more than a degree from where it stood.
				Assert.True(Quaternion.Angle(Camera.main.transform.rotation, tree.rotation) < 5f);
				Assert.True(Quaternion.Angle(standing, tree.rotation) > 1f);
			}
			finally { Engine.frameTime = 1f / 60f; }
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
				// Five path targets ten units apart along z, from 0 to 40.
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
			// One step lets the new components run their first messages before RebootPerson and
			// Setup are called.
			Engine.Step();
			walker.RebootPerson(r.transform);
			ghost.Setup();
			Assert.False(ghost.frontlights[0].activeSelf);
			// The walker starts at the first target moved sideways by its 4-unit offset.
			Assert.Equal(new Vector3(4f, 0f, 0f), walker.transform.position);
			Host.Wait(4f);
			Assert.True(walker.transform.position.z > 5f);
			Assert.Equal(4f, walker.transform.position.x, 2);
			// At a carSpeed of 10, four seconds carry the ghost car past z 30.
			Assert.True(ghost.transform.position.z > 30f);
			Assert.NotNull(GameObject.Find("rabbit"));
			// Once its road is deactivated, both the ghost car and the rabbit object must be gone
			// within two frames.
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
			// Two frames create the gameManager from the prefab, but the level name is still
			// empty; mainMenu is loaded within a further 0.2 seconds.
			Engine.Frames(2);
			Assert.NotNull(GameObject.Find("_gameManager").GetComponent<gameManager>());
			Assert.Equal("", Application.loadedLevelName);
			Host.Wait(0.2f);
			Assert.Equal("mainMenu", Application.loadedLevelName);
		}
	}
}
