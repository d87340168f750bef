// Level 9's mother UFO (issue 11 job 1): it comes only after enough UFOs are down, so the test plays the fight
// from the start (a pro build: the level lies behind the free version's trial), the ray gun refilled by the
// ray guns the road brings when it is empty.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace RunawayBaby.Tests
{
	public class LevelTests3 : LevelTest
	{
		/// <summary>The player taps what the condition picks whenever it is in sight and tilts the phone to steer round
		/// the cars and bikers ahead (they kill or cost a balloon), then round the flames burning on the road, and to what
		/// <paramref name="goal"/> picks lying there (by default the ray guns; others are steered round; a goal of its own is taken
		/// past the traffic beyond it), until done (false if never within the time).</summary>
		internal static bool ShootUntil(Func<Component> pick, Func<bool> done, float seconds, Func<GameObject, bool> goal = null)
		{
			Transform cart = GameObject.Find("shoppingCart").transform;
			// Traffic is watched up to this far past the goal. For example, with a goal of its own
			// 15 m ahead, cars beyond 25 m are ignored so the cart commits to the goal. With no
			// goal in range, the reach is 40 m.
			float beyond = goal != null ? 10f : 40f;
			goal = goal ?? (f => f.CompareTag("rayGun") && f.layer == 20);
			// Each 0.1 s step is made up of five 0.02 s steering waits.
			for (float t = 0; t < seconds; t += 0.1f)
			{
				if (done()) return true;
				Component target = pick();
				if (target != null) Host.Tap(Host.ScreenPoint(target.gameObject, Camera.main));
				// the lane clear of the traffic, then of the flames, on the next 40 m nearest to the next goal lying there (or to the cart)
				GameObject[] ahead = Host.AllObjects().Where(f => f.activeInHierarchy && (f.name == "flame" || f.GetComponent<car>() != null || f.CompareTag("rayGun") && f.layer == 20 || goal(f))
					&& f.transform.position.z > cart.position.z - 2f && f.transform.position.z < cart.position.z + 40f).OrderBy(f => f.transform.position.z).ToArray();
				float reach = ahead.Where(goal).Select(f => f.transform.position.z - cart.position.z + beyond).DefaultIfEmpty(40f).First();
				// Everything that is neither a flame nor the goal counts as traffic, ray guns
				// included when the goal is another one.
				Vector3[] cars = ahead.Where(f => f.name != "flame" && !goal(f) && f.transform.position.z - cart.position.z < reach).Select(f => f.transform.position - cart.position).ToArray();
				float[] flames = ahead.Where(f => f.name == "flame").Select(f => f.transform.position.x).ToArray();
				float to = ahead.Where(goal).Select(f => f.transform.position.x).DefaultIfEmpty(cart.position.x).First();
				// Seven lanes are tried, from -4.5 to 4.5 in steps of 1.5. The clearance from cars
				// is capped at 2 m and from flames at 2.5 m, so lanes that are clear enough tie
				// and the one nearest the goal wins. With nothing to avoid, the clearance is 9.
				float x = Enumerable.Range(0, 7).Select(i => -4.5f + i * 1.5f).OrderByDescending(l => Mathf.Min(2f, cars.Select(d => Gap(d, l - cart.position.x)).DefaultIfEmpty(9f).Min()))
					.ThenByDescending(l => Mathf.Min(2.5f, flames.Select(f => Mathf.Abs(f - l)).DefaultIfEmpty(9f).Min()))
					.ThenBy(l => Mathf.Abs(l - to)).First();
				for (int i = 0; i < 5; i++)
				{
					float heading = Mathf.DeltaAngle(0f, cart.eulerAngles.y);
					// The wanted heading is 6 degrees per metre of offset, capped at ±30. The tilt
					// is the heading error over 5, capped at ±1. For example, 2 m to the left
					// gives -12 degrees, so from heading 0 the tilt is -2.4, clamped to -1.
					float tilt = Mathf.Clamp((Mathf.Clamp((x - cart.position.x) * 6f, -30f, 30f) - heading) / 5f, -1f, 1f);
					// A tilt under 0.1 is sent as 0.
					Input.acceleration = new Vector3(Mathf.Abs(tilt) < 0.1f ? 0f : tilt, 0f, 0f);
					Host.Wait(0.02f);
				}
			}
			// The tilt is released so that nothing after this keeps steering.
			Input.acceleration = Vector3.zero;
			return done();
		}

		/// <summary>How far the cart passes beside what lies at <paramref name="d"/> from it going to <paramref name="dx"/> from its
		/// side offset (on the next 10 m it crosses over to there).</summary>
		static float Gap(Vector3 d, float dx)
		{
			// Within the first 10 m the cart is somewhere between its offset and dx, so an object
			// inside that span gives a gap of 0. Beyond 10 m the cart is at dx. For example, d.x 1
			// and dx 3 give 0 at d.z 5 and 2 at d.z 20.
			return Mathf.Abs(d.x - (d.z < 10f ? Mathf.Clamp(d.x, Mathf.Min(0f, dx), Mathf.Max(0f, dx)) : dx));
		}

		[Fact]
		public void Level9_TheMotherUfoComesWhenTwelveUfosAreDown_ItShootsAndTheRayGunBringsItDown()
		{
			PlayScene.Load(9, false, true);
			commandCenter cc = GameObject.Find("_commandCenter").GetComponent<commandCenter>();
			shoppingCart sc = cc.shoppingCartScript;
			level_a51 a51 = All<level_a51>().Single();
			Assert.True(ShootUntil(() => All<ufo>().FirstOrDefault(u => u.gameObject.activeSelf && u.ufoMesh.renderer.isVisible),
				() => All<motherUFO>().Any(m => m.gameObject.activeSelf), 150f));
			// every UFO down was a checkpoint: the twelfth brings the mother UFO, and no more UFOs come
			Assert.Equal(12, a51.motherUFOCheckpoint);
			Assert.Equal(12, cc.gameManagerScript.GetCheckpoint());
			Assert.DoesNotContain(All<ufo>(), u => u.gameObject.activeSelf);
			// the empty ray gun was filled again from the ray guns the road brought
			Assert.True(Engine.soundsPlayed.Count(n => n == "rayGunPickUp") > 1);
			motherUFO mother = All<motherUFO>().Single(m => m.gameObject.activeSelf);
			Assert.Equal(a51.motherUFOStartHealth, mother.health);
			// No taps are made until the mother UFO has fired its ray, which the cart must
			// survive.
			Assert.True(ShootUntil(() => null, () => mother.rayRenderer.enabled, 20f));
			Assert.False(sc.isDead);
			// each hit costs it health and counts as a checkpoint, until it dies and falls burning
			Assert.True(ShootUntil(() => mother.ufoMesh.renderer.isVisible ? mother : null, () => mother.isDead, 60f));
			Assert.Equal(1, mother.health);
			Assert.Equal(12 + a51.motherUFOStartHealth, cc.gameManagerScript.GetCheckpoint());
			Assert.True(mother.dyingFlame.activeSelf);
			Assert.False(mother.lifeDisplay.gameObject.activeSelf);
			Assert.Contains("explosionBig", Engine.soundsPlayed);
			Assert.Contains(All<Detonator>(), d => d.gameObject.activeSelf && d.exploded && d.transform.parent == cc.miscTypeParent[15]);
			Assert.False(sc.isDead);
			// then the level's last roads come, round the flames and ray guns, to level 10 (a ray gun taken there would aim
			// at a road past the last one: wallDetector.cs:330)
			Assert.True(ShootUntil(() => null, () => cc.gameManagerScript.GetPlayerLevel() == 10, 60f, f => false));
		}
	}
}
