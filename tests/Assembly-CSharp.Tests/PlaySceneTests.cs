// The play scene run from its start: level start and roads, steering and jump, pause button and music toggle, HUD.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace RunawayBaby.Tests
{
	/// <summary>
	/// Tests that load the play scene directly on GameTest. They use a bare cart Transform and no
	/// road hooks, and StartLevel always loads the pro build.
	/// </summary>
	public class PlaySceneTests : GameTest
	{
		Transform cart;

		// The level starts the map's way; the traffic light turns green and the cart starts rolling.
		void StartLevel(int level, bool endless = false)
		{
			PlayScene.Load(level, endless, true);
			cart = Host.Find("shoppingCart").transform;
			float startZ = cart.position.z;
			// Returns once the cart has moved 0.01 past its start, meaning the light has turned
			// green. It fails after 10 s.
			Until(() => cart.position.z > startZ + 0.01f, 10f);
		}

		static void Until(Func<bool> done, float seconds)
		{
			// Unlike RunUntil, Until asserts the condition itself. The frame count is not rounded:
			// with a frame time of 0.02 s, 10 s allows i up to 499, so 500 steps.
			for (int i = 0; i < seconds / Engine.frameTime && !done(); i++) Engine.Step();
			Assert.True(done());
		}

		static List<Transform> ActiveRoads()
		{
			List<Transform> roads = new List<Transform>();
			// Only active roads are counted, so pooled or switched-off road objects are left out.
			foreach (GameObject go in Host.AllObjects()) if (go.activeInHierarchy && go.GetComponent<road>() != null) roads.Add(go.transform);
			return roads;
		}

		/// <summary>
		/// Returns the distance along z covered while the game runs for the given time.
		/// </summary>
		float Moved(float seconds)
		{
			float z = cart.position.z;
			Host.Wait(seconds);
			return cart.position.z - z;
		}

		static int BalloonsOnBaby()
		{
			// Unity's default leaves inactive children out of GetComponentsInChildren, so balloons
			// that have been switched off do not count.
			return Host.Find("balloonRotPivot").GetComponentsInChildren<balloonOnBaby>().Length;
		}

		static Vector2 ScreenCenter { get { return new Vector2(Screen.width * 0.5f, Screen.height * 0.5f); } }

		[Fact]
		public void LevelStartsOnItsRoadsRunsUpRecyclesRoadsTicksTheTimeAndChangesLevelWhenItsRoadsEnd()
		{
			PlayScene.Load(2, false, true);
			TextMesh time = Host.Find("timeDisplay").GetComponent<TextMesh>();
			// Before the cart moves, exactly four roads are laid out and the clock reads 0.
			Assert.Equal(4, ActiveRoads().Count);
			Assert.Equal("0", time.text);

			cart = Host.Find("shoppingCart").transform;
			float startZ = cart.position.z;
			Until(() => cart.position.z > startZ + 0.01f, 10f);
			float runUp = Moved(0.2f);
			Host.Wait(1f);
			float cruise = Moved(0.2f);
			// The run-up is slow: in the first 0.2 s the cart covers less than 70% of what it
			// covers in 0.2 s a second later.
			Assert.True(runUp < cruise * 0.7f, runUp + " then " + cruise);

			int shown = int.Parse(time.text);
			// The clock gains exactly one per second, counted from whatever it showed when the
			// loop began.
			for (int s = 1; s <= 3; s++)
			{
				Host.Wait(1f);
				Assert.Equal(shown + s, int.Parse(time.text));
			}

			// Three roads on, roads have been recycled. Between three and five are active, none
			// lies more than two road lengths behind, and one lies over a road length ahead.
			Until(() => cart.position.z > startZ + 3 * PlayScene.RoadLength, 20f);
			List<Transform> roads = ActiveRoads();
			Assert.InRange(roads.Count, 3, 5);
			foreach (Transform r in roads) Assert.True(r.position.z > cart.position.z - 2 * PlayScene.RoadLength, "a road left behind stays");
			Assert.Contains(roads, r => r.position.z > cart.position.z + PlayScene.RoadLength);

			GameObject card = Host.Find("timeReportContainer");
			Until(() => card.activeSelf, 30f);
			Assert.Equal("2", Host.Find("levelTxt").GetComponent<TextMesh>().text);
			// The level's end shows level 2's card and saves 3 as the player's level.
			Assert.Equal(3, PlayerPrefs.GetInt("playerLevel"));
		}

		[Fact]
		public void TiltSteersSwipingUpJumpsForABalloonTheCartLandsAndTheCameraFollows()
		{
			StartLevel(2);
			Transform cameraRig = Host.Find("cameraContainer").transform;
			Host.Wait(1f);
			// The camera rig keeps 4 to 12 units behind the cart, both before and after the jump.
			Assert.InRange(cart.position.z - cameraRig.position.z, 4f, 12f);
			float x = cart.position.x;
			Input.acceleration = new Vector3(0.4f, 0f, 0f);
			Host.Wait(0.3f);
			Input.acceleration = new Vector3(-0.4f, 0f, 0f);
			Host.Wait(0.3f);
			Input.acceleration = Vector3.zero;
			// The right and left tilts last equally long. Only the net move to the right is
			// checked, and it must exceed one unit.
			Assert.True(cart.position.x > x + 1f, "tilting right moves the cart right");

			Assert.Equal(5, BalloonsOnBaby());
			float groundY = cart.position.y;
			Host.Swipe(ScreenCenter, ScreenCenter + new Vector2(0f, 200f));
			Assert.Contains("jump", Engine.soundsPlayed);
			// A swipe up plays the jump sound at once and uses up a balloon, taking five down to
			// four.
			Assert.Equal(4, BalloonsOnBaby());
			Host.Wait(0.2f);
			Assert.True(cart.position.y > groundY + 0.3f, "the cart is in the air");
			// The sound list is cleared so that the metal hit heard next comes from the landing.
			Engine.soundsPlayed.Clear();
			Host.Wait(1.5f);
			Assert.Contains("metalHit0", Engine.soundsPlayed);
			Assert.InRange(cart.position.y, groundY - 0.1f, groundY + 0.1f);
			Assert.InRange(cart.position.z - cameraRig.position.z, 4f, 12f);

			Host.Swipe(ScreenCenter, ScreenCenter + new Vector2(0f, 200f));
			Assert.Equal(3, BalloonsOnBaby());
		}

		[Theory]
		[InlineData("rightBtnArea", 1f)]
		[InlineData("leftBtnArea", -1f)]
		public void InButtonModeTheLeftAndRightButtonsSteer(string button, float side)
		{
			// Control mode 1 is saved before the load, so the level starts with the left and right
			// buttons.
			PlayerPrefs.SetInt("controlMode", 1);
			StartLevel(2);
			Host.Wait(0.5f);
			float x = cart.position.x;
			Host.Hold(Host.ScreenPoint(Host.Find(button)), 0.4f);
			Host.Wait(0.5f);
			Assert.True((cart.position.x - x) * side > 1f, "the cart moves to the button's side");
		}

		[Fact]
		public void ThePauseButtonStopsTheGameAndDropsThePausePanelInAndTheMusicIconSwitchesTheMusic()
		{
			StartLevel(2);
			gameManager gm = Host.Find("_gameManager").GetComponent<gameManager>();
			GameObject icon = Host.Find("musicIcon");
			AudioSource music = icon.GetComponent<AudioSource>();
			Assert.True(music.isPlaying);
			// playerSound is 2 with the music on and 1 with it off, and each tap of the icon
			// switches between them.
			Assert.Equal(2, gm.playerSound);
			Host.Tap(icon);
			Assert.False(music.isPlaying);
			Assert.True(Host.Find("musicOff").activeSelf);
			Assert.False(Host.Find("musicOn").activeSelf);
			Assert.Equal(1, gm.playerSound);
			Host.Tap(icon);
			Assert.True(music.isPlaying);
			Assert.True(Host.Find("musicOn").activeSelf);
			Assert.Equal(2, gm.playerSound);

			GameObject stop = Host.Find("emergencyStopBtn");
			info_pausePanel panel = Host.Find("info_pausePanel").GetComponent<info_pausePanel>();
			// Before the pause, the panel's y is more than one decimal place away from its
			// on-screen spot. After two seconds it sits there to two places.
			Assert.NotEqual(panel.onScreenPos.y, panel.transform.position.y, 1);
			Host.Tap(stop);
			Host.Wait(2f);
			Assert.True(panel.gameObject.activeSelf);
			Assert.Equal(panel.onScreenPos.y, panel.transform.position.y, 2);
			Assert.Equal("emergencyStopOn", stop.renderer.sharedMaterial.name);
			float z = cart.position.z;
			Host.Wait(1f);
			Assert.Equal(z, cart.position.z);
		}

		static bool OnScreen(GameObject go)
		{
			Vector2 p = Host.ScreenPoint(go);
			// A point off the sides or the top or bottom of the screen counts as off screen. Depth
			// is not checked.
			return go.activeInHierarchy && p.x >= 0f && p.x <= Screen.width && p.y >= 0f && p.y <= Screen.height;
		}

		[Fact]
		public void TheHudShowsTheLivesLeftAsBabyHeadsAndMovesTheTimelinePinAlongTheLevel()
		{
			StartLevel(2);
			Host.Wait(0.5f);
			GameObject hud = Host.Find("UI_ingame");
			int heads = 0;
			foreach (Transform t in hud.transform) if (t.name.StartsWith("babyHead") && OnScreen(t.gameObject)) heads++;
			Assert.Equal(2, heads);
			Transform pin = Host.Find("pushPin").transform, line = Host.Find("line").transform;
			Assert.True(OnScreen(pin.gameObject));
			// The pin's x over the line's scale gives the fraction of the level passed. After 2.5
			// roads it must lie between 2 and 2.5 roads' worth; with 10 roads per level, for
			// example, that is 0.2 to 0.25.
			Assert.InRange(pin.localPosition.x / line.localScale.x, 0f, 0.05f);
			float startZ = cart.position.z;
			Until(() => cart.position.z > startZ + 2.5f * PlayScene.RoadLength, 20f);
			Assert.InRange(pin.localPosition.x / line.localScale.x, 2f / PlayScene.RoadsPerLevel, 2.5f / PlayScene.RoadsPerLevel);
		}

		[Fact]
		public void InEndlessModeTheHudShowsTheTimeToBeatAndTicksItOffWhenBeaten()
		{
			gameManager gm = null;
			// The game manager is built and given a longest time of 3 for level 2 before the level
			// loads, so endless mode has a time to beat.
			Engine.Build(() => gm = Prefabs.GameManager(true));
			gm.SetLevelLongestTime(2, 3, true, false);
			StartLevel(2, true);
			Host.Wait(1f);
			Assert.False(Host.Find("timelineContainer").activeInHierarchy);
			TextMesh toBeat = Host.Find("timeToBeat").GetComponent<TextMesh>();
			Assert.True(OnScreen(toBeat.gameObject));
			Assert.Equal("3", toBeat.text);
			GameObject check = Host.Find("endlessRunnerCheck");
			Assert.False(check.activeSelf);
			// After five seconds in all, the time played has passed 3. The check mark shows, the
			// number hides and the level-change sound plays.
			Host.Wait(4f);
			Assert.True(check.activeInHierarchy);
			Assert.False(toBeat.gameObject.activeSelf);
			Assert.Contains("levelChange", Engine.soundsPlayed);
		}

		// Each level starts under its own sky and ground textures and behind its own brick wall (or none).
		[Theory]
		[InlineData(1, "groundNormal0", "city", "brickWall0")]
		[InlineData(3, "groundNormal0", "city", "brickWall2")]
		[InlineData(5, "groundForest0", "rock_forest", "brickWall1")]
		[InlineData(13, "groundNormal0", "snow", "brickWall0")]
		[InlineData(16, "groundChn0", "a51_china", "brickWall2")]
		[InlineData(17, "groundNormal0", "black", null)]
		public void ALevelStartsUnderItsOwnSkyAndBehindItsOwnBrickWall(int level, string ground, string texture, string wall)
		{
			PlayScene.Load(level, false, true);
			Assert.Equal(texture, Host.Find(ground).GetComponent<Renderer>().sharedMaterial.mainTexture.name);
			Assert.Equal(wall != null, Host.Find("brickWall").activeSelf);
			// Of the three brick walls, only the level's own is active, and none is active when
			// the parent is off.
			for (int i = 0; i < 3; i++) Assert.Equal(wall == "brickWall" + i, Host.Find("brickWall" + i).activeInHierarchy);
		}

		[Fact]
		public void InEndlessModeTheLevelGoesOnPastItsLastRoad()
		{
			// a level without traffic (level 2's roundabouts send cars across the middle of the road)
			StartLevel(8, true);
			float startZ = cart.position.z;
			// Two roads past the level's length, endless mode shows no card, keeps level 8 as the
			// player's level and leaves time running.
			Until(() => cart.position.z > startZ + (PlayScene.RoadsPerLevel + 2) * PlayScene.RoadLength, 40f);
			Assert.False(Host.Find("timeReportContainer").activeSelf);
			Assert.Equal(8, PlayerPrefs.GetInt("playerLevel"));
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void WithNoBalloonLeftASwipeUpCannotJump()
		{
			StartLevel(2);
			for (int i = 5; i > 0; i--)
			{
				// Each swipe uses a balloon, and 1.5 s lets the cart land before the next, so five
				// swipes use up all five.
				Host.Swipe(ScreenCenter, ScreenCenter + new Vector2(0f, 200f));
				Host.Wait(1.5f);
			}
			Assert.Equal(0, BalloonsOnBaby());
			float groundY = cart.position.y;
			Engine.soundsPlayed.Clear();
			Host.Swipe(ScreenCenter, ScreenCenter + new Vector2(0f, 200f));
			// With no balloon left, the swipe plays the refusal sound instead of the jump sound.
			Assert.Contains("cannotDo", Engine.soundsPlayed);
			Assert.DoesNotContain("jump", Engine.soundsPlayed);
			Host.Wait(0.3f);
			Assert.True(cart.position.y < groundY + 0.3f, "no jump, a small hop at most");
			Assert.True(Moved(0.5f) > 5f, "the cart rolls on");
		}

		// Pressed against a wall by the tilt, the cart runs along it on either side instead of turning into it.
		[Theory]
		[InlineData(1f)]
		[InlineData(-1f)]
		public void TiltedIntoAWallTheCartRunsAlongItInsteadOfTurningIntoIt(float side)
		{
			StartLevel(2);
			Host.Wait(1f);
			// The gentle tilt is held for the whole test, so the cart is pressed against the wall
			// on that side.
			Input.acceleration = new Vector3(0.15f * side, 0f, 0f);
			Until(() => side * cart.position.x > 5f, 5f);
			Host.Wait(1f);
			// DeltaAngle brings the heading into the range -180 to 180, so 355° reads as -5 and
			// counts as straight.
			Assert.InRange(Mathf.DeltaAngle(0f, cart.eulerAngles.y), -10f, 10f);
			Assert.True(side * cart.position.x > 4.5f, "the cart stays at the wall");
		}
	}
}
