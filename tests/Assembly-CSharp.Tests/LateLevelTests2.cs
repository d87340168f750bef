// Levels 15 ABOMINABLE and 17 DEATH DROP: the parts the first late-level tests leave out.
using UnityEngine;
using Xunit;

namespace RunawayBaby.Tests
{
	public class LateLevelTests2 : GameTest, System.IDisposable
	{
		// These scenes read taps in FixedUpdate: a phone's 30 frames a second gives every frame a fixed step.
		public LateLevelTests2() { Engine.frameTime = 1f / 30f; }
		/// <summary>
		/// Back to 1/60 so that tests after this class run at the host's usual rate.
		/// </summary>
		public void Dispose() { Engine.frameTime = 1f / 60f; }

		// Level 15 past its tutorial panel (continue tapped): the snowman chases the cart.
		static shoppingCart StartAbominable(out gameManager gm)
		{
			gm = PlayScene.Load(15, false, true);
			shoppingCart cart = Object.FindObjectOfType<shoppingCart>();
			// The tutorial panel comes once the cart is 15 units along.
			for (int i = 0; i < 600 && cart.transform.position.z < 15f; i++) Engine.Step();
			for (int i = 0; i < 600 && Time.timeScale != 0f; i++) Engine.Step();
			Host.Wait(3f);
			Host.Tap(Object.FindObjectOfType<instuctions>().continueBtn.gameObject);
			return cart;
		}

		internal static GameObject OnScreen(string name)
		{
			foreach (GameObject go in Host.AllObjects())
			{
				// A box counts only by its exact name, with a powerUpBox whose renderer is on. A
				// taken box stays active but hidden.
				if (!go.activeInHierarchy || go.name != name || go.GetComponent<powerUpBox>() == null || !go.GetComponent<powerUpBox>().myRenderer.enabled) continue;
				Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
				// In front of the camera (z > 0) and strictly inside the screen.
				if (p.z > 0f && p.x > 0f && p.x < Screen.width && p.y > 0f && p.y < Screen.height) return go;
			}
			return null;
		}

		[Fact]
		public void AbominableTappingAHealthBoxGivesHealth()
		{
			shoppingCart cart = StartAbominable(out gameManager gm);
			GameObject box = null;
			for (int i = 0; i < 600 && box == null; i++)
			{
				Engine.Step();
				box = OnScreen("healthBox");
			}
			int health = gm.GetHealth();
			Vector3 p = Camera.main.WorldToScreenPoint(box.transform.position);
			Host.Tap(new Vector2(p.x, p.y));
			// Health goes up on the tap itself, with no step in between.
			Assert.Equal(health + 1, gm.GetHealth());
			Assert.False(box.renderer.enabled);
			Assert.False(cart.isDead);
		}

		[Fact]
		public void AbominableTreesStandBesideTheRoadForFiveSeconds()
		{
			shoppingCart cart = StartAbominable(out gameManager gm);
			abm_tree tree = null;
			for (int i = 0; i < 600 && tree == null; i++)
			{
				Engine.Step();
				foreach (GameObject go in Host.AllObjects()) if (go.activeInHierarchy && go.GetComponent<abm_tree>() != null) tree = go.GetComponent<abm_tree>();
			}
			float shown = Time.time;
			// The tree stands at ground height (to one decimal) and more than 3 units off the
			// road's middle.
			Assert.Equal(PlayScene.WorldY, tree.transform.position.y, 1);
			Assert.True(Mathf.Abs(tree.transform.position.x) > 3f);
			while (tree.gameObject.activeSelf && Time.time < shown + 10f) Engine.Step();
			// Five seconds on show, with 0.1 below and 0.2 above for frame steps of 1/30 second.
			Assert.InRange(Time.time - shown, 4.9f, 5.2f);
			// Once hidden, its index is listed as free in the static pool numbered by its parent's
			// index.
			Assert.Contains(tree.transform.GetSiblingIndex(), cart.commandCenterScript.staticObjTypeVancant[tree.transform.parent.GetSiblingIndex()]);
		}

		[Fact]
		public void DeathDropSteeringIntoFallingDebrisCostsHealth()
		{
			gameManager gm = PlayScene.Load(17, false, true);
			shoppingCart cart = Object.FindObjectOfType<shoppingCart>();
			// a balloon the shafts bring may be taken on the way: the health just before the hit counts
			int health = gm.GetHealth();
			for (int f = 0; f < 900 && gm.GetHealth() >= health && !cart.isDead; f++)
			{
				// the player tilts the phone towards the nearest debris below the cart
				Transform near = null;
				foreach (GameObject d in Host.AllObjects())
					if (d.activeInHierarchy && d.GetComponent<div_fallingObj>() != null && d.transform.position.y < cart.transform.position.y && (near == null || d.transform.position.y > near.position.y)) near = d.transform;
				Vector3 to = near != null ? near.position - cart.transform.position : Vector3.zero;
				// Tilt is clamped to ±0.5 on each axis: sideways from the x gap, forward from the
				// z gap.
				Input.acceleration = new Vector3(Mathf.Clamp(to.x, -0.5f, 0.5f), Mathf.Clamp(to.z, -0.5f, 0.5f), 0f);
				health = gm.GetHealth();
				Engine.Step();
			}
			// Input.acceleration is static: put back to zero so it does not carry into later
			// tests.
			Input.acceleration = Vector3.zero;
			Assert.Equal(health - 1, gm.GetHealth());
			Assert.Contains("metalHit0", Engine.soundsPlayed);
			Assert.False(cart.isDead);
			Assert.Equal(2, cart.inputManagerScript.controlMode);
		}

		[Fact]
		public void DeathDropDebrisExplodesOnDebrisAndTheLastShaftTiltsMore()
		{
			PlayScene.Load(17, false, true);
			shoppingCart cart = Object.FindObjectOfType<shoppingCart>();
			Assert.Equal(20f, cart.inputManagerScript.divTurnLimit);
			// 900 frames is 30 seconds.
			for (int f = 0; f < 900 && !cart.currentRoadBlockScript.isLevelChangeRoad; f++) Engine.Step();
			Detonator blast = Object.FindObjectOfType<Detonator>();
			Assert.True(blast.exploded);
			// The blast went off more than 100 units below the world level, down the shafts.
			Assert.True(blast.transform.position.y < PlayScene.WorldY - 100f);
			Assert.Contains(Engine.soundsPlayed, s => s.StartsWith("explosion"));
			Host.Wait(0.3f);
			// On the last shaft the tilt limit rises from 20 to 45 within 0.3 seconds.
			Assert.Equal(45f, cart.inputManagerScript.divTurnLimit);
		}

		[Fact]
		public void DeathDropLeaningIntoTheWallCostsHealthAndTheLastShaftsWallKills()
		{
			gameManager gm = PlayScene.Load(17, false, true);
			shoppingCart cart = Object.FindObjectOfType<shoppingCart>();
			// a gentle tilt held all the way down: the cart rides the wall, leaning 20 degrees at most until the last shaft
			Input.acceleration = new Vector3(0.2f, 0f, 0f);
			// The cart starts with 5 health; runs until the first wall hit.
			for (int f = 0; f < 900 && gm.GetHealth() == 5 && !cart.isDead; f++) Engine.Step();
			Assert.Equal(4, gm.GetHealth());
			Assert.False(cart.isDead);
			Assert.True(cart.currentRoadBlockScript.isLevelChangeRoad);
			// Leaning 20 to 40 degrees: past the 20-degree limit of the earlier shafts.
			Assert.InRange(cart.shoppingCartMesh.eulerAngles.z, 20f, 40f);
			// lower down the last shaft a wall hit kills whatever health is left
			for (int f = 0; f < 300 && !cart.isDead; f++) Engine.Step();
			Input.acceleration = Vector3.zero;
			Assert.True(cart.isDead);
			// Health stays at 4: the last shaft's kill does not come from health running out.
			Assert.Equal(4, gm.GetHealth());
		}

		[Fact]
		public void DeathDropFromWalledInTheCartDrivesOffTheRoadIntoTheShaft()
		{
			PlayScene.Load(16, false, true);
			shoppingCart cart = Object.FindObjectOfType<shoppingCart>();
			camera cam = cart.commandCenterScript.cameraScript;
			// 3000 frames is 100 seconds.
			for (int f = 0; f < 3000 && cart.inputManagerScript.controlMode != 2 && !cart.isDead; f++)
			{
				// level 16's time report pauses the game until its continue button is tapped
				timeReportContainer report = Object.FindObjectOfType<timeReportContainer>();
				// The button is tapped only while the game is paused and the button is shown.
				if (Time.timeScale == 0f && report != null && report.continueBtn.gameObject.activeInHierarchy) Host.Tap(report.continueBtn.gameObject);
				Engine.Step();
			}
			// div_startTrigger: the fall starts as the cart leaves the road; the camera turns down before the player steers
			Assert.Equal(2, cart.inputManagerScript.controlMode);
			Assert.Equal(17, cart.currentRoadBlockScript.levelSettingsScript.levelNum);
			// Right as the fall starts the player cannot steer yet, and the wall detector is off.
			Assert.False(cart.inputManagerScript.canStartMoving);
			Assert.False(cart.wallDetectorScript.gameObject.activeSelf);
			float top = cart.transform.position.y;
			for (int f = 0; f < 300 && !cart.inputManagerScript.canStartMoving; f++) Engine.Step();
			Assert.True(cart.inputManagerScript.canStartMoving);
			Assert.False(cart.isDead);
			// The cart has fallen more than 50 units before steering is allowed.
			Assert.True(cart.transform.position.y < top - 50f);
			Assert.Equal(cam.cameraFallingPos, cam.cameraTarget.localPosition);
		}
	}
}
