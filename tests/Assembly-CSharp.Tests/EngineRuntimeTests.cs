// The stand-in engine's runtime as the game's own scripts meet it: triggers, gravity, a script that throws.
using System;
using UnityEngine;
using Xunit;

namespace RunawayBaby.Tests
{
	public class EngineRuntimeTests : GameTest
	{
		static GameObject Road(out road roadScript)
		{
			GameObject go = Host.Obj("road");
			go.AddComponent<MeshRenderer>();
			BoxCollider box = go.AddComponent<BoxCollider>();
			// A unit cart resting on this box settles near y 1, which the test below checks as 0.9
			// to 1.1.
			box.size = new Vector3(10f, 1f, 100f);
			roadScript = go.AddComponent<road>();
			return go;
		}

		static Rigidbody Cart(Vector3 position)
		{
			GameObject cart = Host.Obj("shoppingCart", null, position);
			cart.AddComponent<BoxCollider>();
			Rigidbody rb = cart.AddComponent<Rigidbody>();
			rb.mass = 100f;
			return rb;
		}

		[Fact]
		public void CartEnteringATriggerReachesTheGamesOnTriggerEnter()
		{
			Road(out road roadScript);
			GameObject trigger = Host.Obj("specialJumpTrigger", null, new Vector3(0f, 1.5f, 10f));
			trigger.AddComponent<BoxCollider>().isTrigger = true;
			specialJump jump = trigger.AddComponent<specialJump>();
			jump.roadScript = roadScript;
			jump.isOnTrigger = true;
			jump.jumpHeightSpecial = 55000;
			// With the trigger a unit box at z 10, the two first touch when the cart reaches z 9,
			// about 0.9 s at 10 a second. At 0.5 s the cart is at z 5 and the road still holds
			// 40000; by 1.5 s the cart is through the trigger.
			Rigidbody cart = Cart(new Vector3(0f, 1.01f, 0f));
			// With gravity off, the cart keeps its height just above the road and its steady 10 a
			// second along z.
			cart.useGravity = false;
			cart.velocity = new Vector3(0f, 0f, 10f);

			Host.Wait(0.5f);
			Assert.Equal(40000, roadScript.jumpHeightNormal);
			Host.Wait(1f);
			Assert.Equal(55000, roadScript.jumpHeightNormal);
		}

		[Fact]
		public void AJumpRisesAndFallsBackOntoTheRoad()
		{
			Road(out road roadScript);
			Rigidbody cart = Cart(new Vector3(0f, 1.2f, 0f));
			Host.Wait(1f);
			float restY = cart.position.y;
			Assert.InRange(restY, 0.9f, 1.1f);

			cart.AddForce(Vector3.up * roadScript.jumpHeightNormal);
			Host.Wait(0.3f);
			Assert.True(cart.position.y > restY + 1f, "the cart rises");
			Host.Wait(3f);
			// The cart must come back to within 0.05 of its resting height and be nearly still,
			// not bouncing or sinking into the road.
			Assert.InRange(cart.position.y, restY - 0.05f, restY + 0.05f);
			Assert.InRange(cart.velocity.y, -0.5f, 0.5f);
		}

		// Unity logs an exception thrown in a message and goes on: special (wired to no game manager) throws at its
		// second frame, having marked its screen loaded, and its later frames still quit the game.
		[Fact]
		public void AScriptThatThrowsIsLoggedAndItsLaterFramesStillRun()
		{
			Host.Obj("special").AddComponent<special>();
			Host.Wait(3.5f);
			Assert.IsType<NullReferenceException>(Assert.Single(Engine.exceptions));
			Assert.True(Engine.quitRequested);
			Engine.exceptions.Clear(); // the one this test meant
		}
	}
}
