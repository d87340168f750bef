// People and police of the play scene's pools, as their prefabs hold them (put on the levels by TrafficLevels): level 7's
// scared people and the cars its explosions throw, level 18's police spawned by its road (misc pools 16 and 18).
using System;
using UnityEngine;

namespace RunawayBaby
{
	public static class PeopleJobs
	{
		static Rigidbody[] Bones(Transform parent, int count)
		{
			Rigidbody[] bodies = new Rigidbody[count];
			for (int i = 0; i < count; i++)
			{
				GameObject bone = Host.Obj("bone" + i, parent, new Vector3(0, 1 - 0.3f * i, 0));
				bone.AddComponent<SphereCollider>().enabled = false;
				bodies[i] = bone.AddComponent<Rigidbody>();
				bodies[i].isKinematic = true;
			}
			return bodies;
		}

		static Rigidbody Body(GameObject go, float drag)
		{
			Rigidbody rb = Host.KinematicBody(go);
			rb.drag = drag;
			return rb;
		}

		static CapsuleCollider Capsule(GameObject go)
		{
			CapsuleCollider c = go.AddComponent<CapsuleCollider>();
			c.isTrigger = true;
			c.center = new Vector3(0, 1, 0);
			c.radius = 0.4f;
			c.height = 1.8f;
			return c;
		}

		/// <summary>A scared person (layer 29): a body with the capsule the cart hits, the scare and crouch animations, the
		/// skinned renderer, and the ragdoll's bodies.</summary>
		public static GameObject ScaredPerson()
		{
			GameObject go = Host.Obj("scaredPerson", null, Vector3.zero, 29);
			Body(go, 0);
			Capsule(go).isTrigger = false; // a body of its own once rebooted: it stands on the road
			peopleScare p = go.AddComponent<peopleScare>();
			p.myAnimator = Host.Anim(go, 5f, "scared", "crouchEdit");
			p.myAnimator.clip = p.myAnimator.GetClip("scared");
			p.myAnimator["crouchEdit"].wrapMode = WrapMode.ClampForever;
			p.startAni = new AnimationClip("scaredStart", 1f);
			p.myRenderer = Host.Obj("body", go.transform).AddComponent<SkinnedMeshRenderer>();
			p.myRigidbodies = Bones(go.transform, 3);
			go.SetActive(false);
			return go;
		}

		/// <summary>A policeman: a body (drag 1) holding his hit capsule (layer 29), static and animated renderers, the
		/// shield he raises, his animations and ragdoll.</summary>
		public static GameObject Policeman()
		{
			GameObject go = Host.Obj("policeman");
			Body(go, 1);
			policeman p = go.AddComponent<policeman>();
			p.myCollisionCollider = Capsule(Host.Obj("hitCollider", go.transform, Vector3.zero, 29));
			p.myAnimator = Host.Anim(go, 2f, "alert", "waitingEdit");
			p.myAnimator.clip = p.myAnimator.GetClip("alert");
			p.myAnimator["waitingEdit"].wrapMode = WrapMode.Loop;
			p.startPos = new AnimationClip("policemanStart", 1f);
			p.policemanStatic = Host.Obj("static", go.transform).AddComponent<MeshRenderer>();
			p.policemanAni = Host.Obj("skin", go.transform).AddComponent<SkinnedMeshRenderer>();
			p.shield = Host.Obj("shield", go.transform, new Vector3(0, 1, 0.4f)).transform;
			p.shield.gameObject.AddComponent<MeshRenderer>();
			p.myRigidbodies = Bones(go.transform, 3);
			go.SetActive(false);
			return go;
		}

		/// <summary>A parked police car (layer 19, drag 10) the cart crashes into: its box, renderer, dead-car shadow point
		/// (child 0) and shadow (child 1).</summary>
		public static GameObject PolicecarWithPeople()
		{
			GameObject go = Car("policecarWithPeople", 19, 10);
			go.AddComponent<policecarWithPeople>();
			Props.PoliceLights(go.transform);
			go.SetActive(false);
			return go;
		}

		/// <summary>A car left by the road on level 7 (crossing pool): a dead car (layer 19, drag 3) that the explosions throw.</summary>
		public static GameObject AbandonedCar()
		{
			GameObject go = Car("abandonedCar", 19, 3);
			go.SetActive(false);
			return go;
		}

		static GameObject Car(string name, int layer, float drag)
		{
			GameObject go = Host.Obj(name, null, Vector3.zero, layer);
			Body(go, drag);
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.center = new Vector3(0, 0.75f, 0);
			box.size = new Vector3(2, 1.5f, 4);
			PlayJobs.ShadowPoint(go);
			Host.Obj("carShadow", go.transform, Vector3.zero, 18).AddComponent<Projector>();
			Props.CarShadow(go);
			go.AddComponent<MeshRenderer>();
			return go;
		}
	}
}
