// Each level's own obstacles and set-pieces, put into the play scene through PlayScene's level hooks:
// the level prefab's own scripts and settings, its roads that carry set-pieces, and the pool prefabs
// (static, misc, people) its scripts take from commandCenter. Built as the prefabs hold them: the game's
// components, inspector fields, layers and drag codes; blank placeholders for the art.
using System;
using UnityEngine;

namespace RunawayBaby
{
	public static class LevelObstacles
	{
		public static void Register()
		{
			Hook("level1", Level1, 1);
		}

		static void Hook(string name, Action<levelSettings, commandCenter> hook, params int[] levels)
		{
			PlayScene.levelHooks["levels_" + name] = hook;
			PlayScene.levelHookLevels["levels_" + name] = levels;
		}

		// ---------- Level 1 CRASH COURSE: crash dummies (static type 23) and truck cut-outs (static type 24) ----------

		static void Level1(levelSettings ls, commandCenter cc)
		{
			cc.staticObjPrefab = Grow(cc.staticObjPrefab, 25, "staticObj");
			cc.staticObjPrefab[23] = CrashDummy();
			cc.staticObjPrefab[24] = TruckCutout();
			ls.staticTypeToUse = new[] { 23, 24 };
			ls.staticOffset = new[] { -0.5f, 0.5f };
			ls.staticObjsPoolAmount = 3;
			ls.roads = new[] { ls.roads[0], StaticRoad("road_00_crash_a", 5), StaticRoad("road_00_crash_b", 5) };
			ls.roadFixedActivationNum = new[] { 0, 1, 10 };
		}

		static GameObject CrashDummy()
		{
			GameObject root = Host.Obj("crashDummy");
			Rigidbody body = root.AddComponent<Rigidbody>();
			body.isKinematic = true;
			body.useGravity = false;
			Animation anim = Host.Anim(root, 1f, "idle", "block1", "block2");
			anim.clip = anim.GetClip("idle");
			crashDummy dummy = root.AddComponent<crashDummy>();
			dummy.myRigidbody = body;
			dummy.myAnimator = anim;
			dummy.myRenderer = Host.Obj("dummyMesh", root.transform).AddComponent<SkinnedMeshRenderer>();
			GameObject hit = Host.Obj("dummyCollision", root.transform, new Vector3(0, 1, 0), 29);
			dummy.myCollisionCollider = hit.AddComponent<CapsuleCollider>();
			dummy.myCollisionCollider.isTrigger = true;
			dummy.myRigidBodies = Ragdoll(root.transform, "dummyBone", 3);
			root.SetActive(false);
			return Host.Prefab(root);
		}

		static GameObject TruckCutout()
		{
			GameObject root = Host.Obj("truckCutout", null, Vector3.zero, 22);
			Rigidbody body = root.AddComponent<Rigidbody>();
			body.isKinematic = true;
			body.useGravity = false;
			BoxCollider box = root.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.center = new Vector3(0, 1.5f, 0);
			box.size = new Vector3(3, 3, 0.5f);
			car_cutout cutout = root.AddComponent<car_cutout>();
			cutout.myRigidbodies = new Rigidbody[4];
			cutout.myRenderer = new Renderer[4];
			for (int i = 0; i < 4; i++)
			{
				GameObject piece = Host.Obj("cutoutPiece" + i, root.transform);
				cutout.myRenderer[i] = piece.AddComponent<MeshRenderer>();
				cutout.myRigidbodies[i] = piece.AddComponent<Rigidbody>();
				cutout.myRigidbodies[i].isKinematic = true;
			}
			root.SetActive(false);
			return Host.Prefab(root);
		}

		// ---------- shared pieces ----------

		/// <summary>Ragdoll bones: kinematic rigidbodies with their colliders off until the body goes limp.</summary>
		static Rigidbody[] Ragdoll(Transform parent, string name, int count)
		{
			Rigidbody[] bones = new Rigidbody[count];
			for (int i = 0; i < count; i++)
			{
				GameObject bone = Host.Obj(name + i, parent, new Vector3(0, 0.5f + i * 0.5f, 0));
				bones[i] = bone.AddComponent<Rigidbody>();
				bones[i].isKinematic = true;
				bone.AddComponent<BoxCollider>().enabled = false;
			}
			return bones;
		}

		/// <summary>A level's own road (an asset) that carries static obstacles at its path targets.</summary>
		static GameObject StaticRoad(string name, int maxStaticObjs)
		{
			GameObject go = PlayScene.Road(name);
			road r = go.GetComponent<road>();
			r.hasStaticObjs = true;
			r.maxStaticObjs = maxStaticObjs;
			return go;
		}

		/// <summary>A pool prefab array grown to this length, new slots blank.</summary>
		static GameObject[] Grow(GameObject[] list, int length, string name)
		{
			if (list.Length >= length) return list;
			GameObject[] grown = new GameObject[length];
			Array.Copy(list, grown, list.Length);
			for (int i = list.Length; i < length; i++) grown[i] = PlayScene.Blank(name + i);
			return grown;
		}
	}
}
