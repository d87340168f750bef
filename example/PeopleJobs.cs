// People and police in the play scene, put in through PlayScene's level hooks when a test asks for them: level 7's
// scared people (people pool), level 18's police spawned by its road (misc pools 16 and 18).
using System;
using UnityEngine;

namespace RunawayBaby
{
	public static class PeopleJobs
	{
		/// <summary>The work for the next play scene (null: none) and the level it applies to.</summary>
		public static Action<levelSettings, commandCenter> job;
		public static int level;

		public static void Register()
		{
			PlayScene.levelHooks["people"] = (ls, cc) => { if (job != null && ls.levelNum == level) job(ls, cc); };
		}

		public static void Clear() { job = null; }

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

		/// <summary>Level 7 starts on a plain start road and goes on 90 m roads where scared people stand on the path.</summary>
		public static void ScaredPeople()
		{
			level = 7;
			job = (ls, cc) =>
			{
				ls.roadFixed[1] = PlayScene.Road("road_00_start");
				GameObject r = PlayScene.Road("road_00_scare", 0, 90);
				r.GetComponent<road>().hasPeopleObjs = true;
				ls.roads = new[] { r, r, r };
				ls.peopleTypeToUse = new[] { 0 };
				ls.peopleOffset = new[] { 0f, 0f };
				ls.peopleObjPoolAmount = 4;
				cc.peoplePrefab[0] = Engine.MakeAsset(ScaredPerson());
			};
		}

		/// <summary>A scared person (layer 29): a body with the capsule the cart hits, the scare and crouch animations, the
		/// skinned renderer, and the ragdoll's bodies.</summary>
		static GameObject ScaredPerson()
		{
			GameObject go = Host.Obj("scaredPerson", null, Vector3.zero, 29);
			Body(go, 0);
			Capsule(go);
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

		/// <summary>Level 18 starts on a road whose end_spawnPolice puts a policeman on the path at z 40 and a police car
		/// with two policemen on its roof at z 55.</summary>
		public static void Police()
		{
			level = 18;
			job = (ls, cc) =>
			{
				GameObject r = PlayScene.Road("road_00_end_police");
				if (r.GetComponent<end_spawnPolice>() == null)
				{
					end_spawnPolice sp = r.AddComponent<end_spawnPolice>();
					sp.policemanPoints = new[] { Host.Obj("policemanPoint", r.transform, new Vector3(0, 0, 40)).transform };
					sp.randomPolicemanPoints = new Transform[0];
					sp.policecarPoints = new Transform[0];
					Transform car = Host.Obj("policecarPoint", r.transform, new Vector3(0, 0, 55)).transform;
					for (int i = 0; i < 2; i++) Host.Obj("roofPoint" + i, car, new Vector3(i - 0.5f, 1.6f, 0));
					sp.policemanOnCarPoints = new[] { car };
				}
				ls.roadFixed[1] = r;
				cc.miscPrefab[16] = Engine.MakeAsset(Policeman());
				cc.miscPrefab[18] = Engine.MakeAsset(PolicecarWithPeople());
				Transform shadow = cc.shoppingCartScript.deadCarShadow;
				if (shadow.childCount == 0) Host.Obj("decalProjector", shadow).AddComponent<Projector>();
			};
		}

		/// <summary>A policeman: a body (drag 1) holding his hit capsule (layer 29), static and animated renderers, the
		/// shield he raises, his animations and ragdoll.</summary>
		static GameObject Policeman()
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
		static GameObject PolicecarWithPeople()
		{
			GameObject go = Car("policecarWithPeople", 19, 10);
			go.AddComponent<policecarWithPeople>();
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
			GameObject point = Host.Obj("deadCarShadowPoint", go.transform);
			Host.Obj("aspect", point.transform, new Vector3(2, 0.5f, 0));
			Host.Obj("clip", point.transform, new Vector3(0.1f, 5, 0));
			Host.Obj("carShadow", go.transform, Vector3.zero, 18).AddComponent<Projector>();
			go.AddComponent<MeshRenderer>();
			return go;
		}
	}
}
