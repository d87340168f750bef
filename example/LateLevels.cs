// The objects of levels 13 to 18 in the play scene, put in through PlayScene's level hooks: the level prefab's own
// scripts and the triggers, props and set-pieces its roads hold (blank art), as the level prefabs hold them.
using UnityEngine;

namespace RunawayBaby
{
	/// <summary>
	/// Builds each late level's objects when PlayScene runs the "late" hook. Roads come from
	/// PlayScene.Road. A child looked up by name marks a road already filled, so building again
	/// does not stack set-pieces.
	/// </summary>
	public static class LateLevels
	{
		public static void Register()
		{
			PlayScene.levelHooks["late"] = Hook;
			PlayScene.levelHookLevels["late"] = new[] { 13, 14, 15, 16, 17, 18 };
			// the project's layer collision matrix: the triggers only the cart sets off (layer 2) meet only its layer (14)
			for (int layer = 0; layer < 32; layer++) Physics.IgnoreLayerCollision(2, layer, layer != 14);
		}

		static void Hook(levelSettings level, commandCenter cc)
		{
			// Levels other than 13 to 18 get nothing here.
			switch (level.levelNum)
			{
				case 13: Wonderland(level, cc); break;
				case 14: LastResort(level, cc); break;
				case 15: Abm(level, cc); break;
				case 16: Chn(level); break;
				case 17: Div(level, cc); break;
				case 18: End(level, cc); break;
			}
		}

		/// <summary>The level's start road (a road of its own, built once per world), holding what <paramref name="fill"/> puts on it.</summary>
		internal static road StartRoad(levelSettings level, string name, System.Action<road> fill)
		{
			GameObject go = PlayScene.Road(name);
			road r = go.GetComponent<road>();
			// The setPieces child marks a filled road. It is made before fill runs, so fill runs
			// at most once per road even if it throws. roadFixed[1] is set on every call.
			if (go.transform.Find("setPieces") == null)
			{
				Host.Obj("setPieces", go.transform);
				fill(r);
			}
			level.roadFixed[1] = go;
			return r;
		}

		static void Event(Animation anim, string clip, string function, float time)
		{
			// The clip must already be on anim: GetClip gives null for an unknown name, and this
			// line then throws.
			anim.GetClip(clip).AddEvent(new AnimationEvent { functionName = function, time = time });
		}

		/// <summary>Ragdoll bones: kinematic rigidbodies with disabled colliders, under the parent.</summary>
		static Rigidbody[] Bones(string name, Transform parent, int count)
		{
			Rigidbody[] bones = new Rigidbody[count];
			for (int i = 0; i < count; i++)
			{
				// Bone i sits 0.2·i up, so 4 bones sit at 0, 0.2, 0.4 and 0.6. Being kinematic
				// with colliders off, they neither fall nor collide as built.
				GameObject bone = Host.Obj(name + i, parent, new Vector3(0f, 0.2f * i, 0f));
				bones[i] = bone.AddComponent<Rigidbody>();
				bones[i].isKinematic = true;
				bone.AddComponent<SphereCollider>().enabled = false;
			}
			return bones;
		}

		/// <summary>A level's tutorial panels (instuctions on the level prefab): one panel each and the shared "continue" button.</summary>
		static instuctions Instructions(levelSettings level, int panels)
		{
			instuctions ins = level.gameObject.AddComponent<instuctions>();
			ins.instructionPanelContainer = Host.Obj("instructionPanels", level.transform, new Vector3(0f, 0f, Prefabs.UIDepth));
			ins.instructionPanel = new Transform[panels];
			for (int i = 0; i < panels; i++)
			{
				// All panels share one spot, (0, 1, 0) in the container, which sits at
				// Prefabs.UIDepth on z.
				ins.instructionPanel[i] = Host.Obj("instruction" + i, ins.instructionPanelContainer.transform, new Vector3(0f, 1f, 0f)).transform;
				ins.instructionPanel[i].gameObject.AddComponent<MeshRenderer>();
			}
			ins.continueBtn = Host.Button("continue", ins.instructionPanelContainer.transform, 10, new Vector3(0f, -2f, 0f)).transform;
			return ins;
		}

		/// <summary>Adds a prefab to one of commandCenter's pool prefab arrays; returns its type number.</summary>
		static int AddToPool(ref GameObject[] pool, GameObject prefab)
		{
			// The ref is needed because Array.Resize replaces the array. Each call adds an entry,
			// so building twice adds the prefab twice under a new number. With 5 prefabs already,
			// the new one is number 5.
			System.Array.Resize(ref pool, pool.Length + 1);
			pool[pool.Length - 1] = Engine.MakeAsset(prefab);
			return pool.Length - 1;
		}

		/// <summary>A trigger box across the road at z, this long (z) and wide (x), low on the road: the cart's body rolls
		/// through it, its wall detector above passes over. On layer 2: the cart's alone.</summary>
		static GameObject Trigger(string name, road r, float z, float length = 1f, float width = 12f)
		{
			// The box spans y -0.9 to 0.5 in road space: centre -0.2, height 1.4.
			GameObject go = Host.Obj(name, r.transform, new Vector3(0f, -0.2f, z), 2);
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(width, 1.4f, length);
			return go;
		}

		// 13 WONDERLAND: snow dust and trail on the cart; snowballs fall from the sky onto the road (static pool).
		static void Wonderland(levelSettings level, commandCenter cc)
		{
			level.gameObject.AddComponent<level_vac>().snowPuff = Host.Obj("snowPuff", level.transform).AddComponent<ParticleEmitter>();
			GameObject ball = Host.Obj("snowballFalling", null, Vector3.zero, 25);
			ball.AddComponent<SphereCollider>().radius = 0.8f;
			ball.AddComponent<Rigidbody>();
			snowballFalling sf = ball.AddComponent<snowballFalling>();
			sf.snowballMesh = Host.Obj("snowballMesh", ball.transform);
			sf.myRenderer = sf.snowballMesh.AddComponent<MeshRenderer>();
			sf.myShadow = Host.Obj("shadow", ball.transform).transform;
			sf.snowPuff = Host.Obj("snowPuff", ball.transform).AddComponent<ParticleEmitter>();
			sf.snowPuff.emit = false;
			ball.SetActive(false);
			// The level's static pool holds only the snowball, spread over three offsets.
			level.staticTypeToUse = new[] { AddToPool(ref cc.staticObjPrefab, ball) };
			level.staticOffset = new[] { -0.5f, 0f, 0.5f };
			GameObject snowRoad = PlayScene.Road("road_00_vac_snowballs");
			road r = snowRoad.GetComponent<road>();
			r.hasStaticObjs = true;
			r.maxStaticObjs = 2;
			r.hasPowerUps = true;
			// Keeps the level's first road and makes the snowball road the only other one.
			level.roads = new[] { level.roads[0], snowRoad };
		}

		// 14 LAST RESORT: skiers race down the roads (moving pool), ski lifts carry their riders above (static pool),
		// and the abominable snowman waits at the end of the level.
		static void LastResort(levelSettings level, commandCenter cc)
		{
			level.gameObject.AddComponent<level_vac>().snowPuff = Host.Obj("snowPuff", level.transform).AddComponent<ParticleEmitter>();

			GameObject sk = Host.Obj("skier", null, Vector3.zero, 21);
			sk.AddComponent<CapsuleCollider>().center = new Vector3(0f, 1f, 0f);
			sk.AddComponent<Rigidbody>();
			Host.Anim(sk, 1f, "ski");
			skier s = sk.AddComponent<skier>();
			s.skierNoBones = Host.Obj("skierNoBones", sk.transform).AddComponent<MeshRenderer>();
			s.skierBones = Host.Obj("skierBones", sk.transform);
			s.skierRenderer = Host.Obj("skierMesh", sk.transform).AddComponent<SkinnedMeshRenderer>();
			// 11 bones are stacked 0.2 apart, from 0 up to 2.0 above skierBones.
			s.myRigidbodies = Bones("skierBone", s.skierBones.transform, 11);
			s.skies = new Transform[2];
			s.skiesRenderer = new MeshRenderer[2];
			for (int i = 0; i < 2; i++)
			{
				// The skis sit 0.24 either side of the centre, each a kinematic box 1.5 long.
				GameObject ski = Host.Obj("ski" + i, sk.transform, new Vector3(i == 0 ? -0.24f : 0.24f, 0.05f, 0f));
				ski.AddComponent<BoxCollider>().size = new Vector3(0.1f, 0.05f, 1.5f);
				ski.AddComponent<Rigidbody>().isKinematic = true;
				s.skiesRenderer[i] = ski.AddComponent<MeshRenderer>();
				s.skies[i] = ski.transform;
			}
			s.hingeJointCom = new HingeJoint[2];
			s.moveHelper = Host.Obj("moveHelper", sk.transform, new Vector3(0f, 0f, 5f)).transform;
			s.hitDetector = Host.Obj("hitDetector", sk.transform, new Vector3(0f, 1f, 0f), 21);
			BoxCollider hit = s.hitDetector.AddComponent<BoxCollider>();
			hit.isTrigger = true;
			hit.size = new Vector3(1f, 2f, 1f);
			s.hitDetector.AddComponent<skierHitDetector>().skierScript = s;
			GameObject pre = Host.Obj("preActiveDetector", sk.transform, new Vector3(0f, 1.2f, 0f));
			pre.AddComponent<BoxCollider>().isTrigger = true;
			s.preActiveDetectorSkierScript = pre.AddComponent<preActiveDetectorSkier>();
			s.preActiveDetectorSkierScript.skierScript = s;
			pre.SetActive(false);
			sk.SetActive(false);
			level.carTypeToUse = new[] { AddToPool(ref cc.movingObjPrefab, sk) };
			level.carOffset = new[] { -0.5f, 0f, 0.5f };

			GameObject lift = Host.Obj("skiLift", null, Vector3.zero, 25);
			lift.AddComponent<BoxCollider>().isTrigger = true;
			lift.AddComponent<Rigidbody>().isKinematic = true;
			lift.AddComponent<MeshRenderer>();
			skiLift sl = lift.AddComponent<skiLift>();
			sl.personOnLift = new Transform[3];
			sl.personOnLiftHip = new Rigidbody[3];
			sl.personPos = new[] { new Vector3(-0.4f, -1f, 0f), new Vector3(0f, -1f, 0f), new Vector3(0.4f, -1f, 0f) };
			for (int i = 0; i < 3; i++)
			{
				// Rider i hangs at personPos[i]. The feet and skis belong to rider 0, and the
				// skeleton bones to rider 2.
				Transform rider = Host.Obj("rider" + i, lift.transform, sl.personPos[i]).transform;
				GameObject ragdoll = Host.Obj("ragdoll", rider);
				sl.personOnLiftHip[i] = Host.Obj("hip", ragdoll.transform).AddComponent<Rigidbody>();
				ragdoll.SetActive(false);
				rider.gameObject.SetActive(false);
				sl.personOnLift[i] = rider;
			}
			sl.skierFoot = new[] { Host.Obj("footL", sl.personOnLift[0]).transform, Host.Obj("footR", sl.personOnLift[0]).transform };
			sl.skierSkies = new[] { Host.Obj("skiL", sl.personOnLift[0]).transform, Host.Obj("skiR", sl.personOnLift[0]).transform };
			sl.skeletonRigidbodies = Bones("skeletonBone", sl.personOnLift[2], 3);
			lift.SetActive(false);
			level.staticTypeToUse = new[] { AddToPool(ref cc.staticObjPrefab, lift) };
			level.staticOffset = new[] { 0f, 0f };

			GameObject skiRoad = PlayScene.Road("road_00_vac_ski");
			road r = skiRoad.GetComponent<road>();
			r.hasMovingObj = true;
			r.hasStaticObjs = true;
			r.maxStaticObjs = 1;
			r.hasPowerUps = true;
			level.roads = new[] { level.roads[0], skiRoad };

			// the level's last road: the snowman jumps out of the snow in front of the cart
			GameObject endRoad = PlayScene.Road("road_00_levelEnd_vac", 0, PlayScene.RoadLength, true);
			// The abominableStart child marks the end road as built; roadFixed[2] is set either
			// way.
			if (endRoad.transform.Find("abominableStart") == null)
			{
				road er = endRoad.GetComponent<road>();
				GameObject snowman = Host.Obj("abominableStart", endRoad.transform, new Vector3(0f, 2.5f, 40f), 2); // he jumps at the cart alone
				BoxCollider grab = snowman.AddComponent<BoxCollider>();
				grab.isTrigger = true;
				grab.size = new Vector3(3f, 3f, 3f); // clear of the road's floor however he turns to face the cart; a cart can pass beside him
				snowman.AddComponent<Rigidbody>().isKinematic = true;
				Host.Audio(snowman, "roar", 1.5f);
				Animation jump = Host.Anim(snowman, 1.5f, "jumpOut", "hitEdit");
				jump.clip = jump.GetClip("jumpOut");
				Event(jump, "jumpOut", "EventHitGround", 1f);
				abominableStart a = snowman.AddComponent<abominableStart>();
				a.roadScript = er;
				a.snowDust = Host.Obj("snowDust", snowman.transform).transform;
				a.snowHit = Host.Audio(snowman, "snowHit");
			}
			level.roadFixed[2] = endRoad;
		}

		/// <summary>A shaft of DEATH DROP (an asset, made once per world): a road going straight down, its path targets
		/// facing down every 10 m, a round wall of 16 boxes (layer 8; the road's own, not in myColliders: the shafts turn at random), the next road 60 m below.</summary>
		static road Shaft(string name, bool isLevelChangeRoad = false)
		{
			// Destroyed assets compare equal to null in Unity. They are dropped before the name
			// lookup, so a later call builds that shaft anew.
			shafts.RemoveAll(asset => asset == null);
			// A cached shaft is returned as it is, so the isLevelChangeRoad of a later call is
			// ignored.
			foreach (GameObject asset in shafts) if (asset.name == name) return asset.GetComponent<road>();
			GameObject go = Host.Obj(name, null, new Vector3(0f, PlayScene.WorldY, 0f));
			go.AddComponent<MeshRenderer>();
			road r = go.AddComponent<road>();
			r.isLevelChangeRoad = isLevelChangeRoad;
			r.nextRoadConnectionPoint = new Vector3(0f, -PlayScene.RoadLength, 0f);
			r.myColliders = new GameObject[0];
			for (int side = 0; side < 16; side++)
			{
				Quaternion turn = Quaternion.Euler(0f, side * 22.5f, 0f);
				// 16 walls stand 22.5° apart, 6.5 from the axis. The ring's circumference is about
				// 40.8, or 2.55 per wall, so the 2.8-wide boxes overlap and leave no gap. Each is
				// RoadLength tall, centred half way down.
				GameObject wall = Host.Obj("wall" + side, go.transform, turn * Vector3.forward * 6.5f + Vector3.down * PlayScene.RoadLength * 0.5f, 8);
				wall.transform.localRotation = turn;
				wall.AddComponent<BoxCollider>().size = new Vector3(2.8f, PlayScene.RoadLength, 1f);
			}
			r.myRenderers = new Renderer[] { Host.Obj("look", go.transform).AddComponent<MeshRenderer>() };
			// This is integer division: with RoadLength 60 there are 7 markers, 0 to 60 down. A
			// length that is not a multiple of 10 leaves the last marker above the connection
			// point.
			int targets = PlayScene.RoadLength / 10 + 1;
			r.pathTargets = new Transform[targets];
			for (int i = 0; i < targets; i++)
			{
				r.pathTargets[i] = Host.Obj("target_00_" + i, go.transform, Vector3.down * 10f * i).transform;
				// Pitching 90° about x turns the marker's forward (z) to point straight down.
				r.pathTargets[i].localRotation = Quaternion.Euler(90f, 0f, 0f);
			}
			go.SetActive(false);
			shafts.Add(Engine.MakeAsset(go));
			return r;
		}
		static readonly System.Collections.Generic.List<GameObject> shafts = new System.Collections.Generic.List<GameObject>();

		// 17 DEATH DROP: the roads are shafts the cart falls down, tilting away from the walls.
		static void Div(levelSettings level, commandCenter cc)
		{
			level.gameObject.AddComponent<level_div>().levelSettingsScript = level;
			road shaft = Shaft("road_00_div");
			shaft.hasStaticObjs = true;
			shaft.maxStaticObjs = 2;
			shaft.hasPowerUps = true;
			// Both entries are the same shaft, so every random road of the level is one.
			level.roads = new[] { shaft.gameObject, shaft.gameObject };

			// debris falling down the shafts (static pool, layer 19), exploding where it hits other debris
			GameObject debris = Host.Obj("div_fallingObj", null, Vector3.zero, 19);
			debris.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
			debris.AddComponent<Rigidbody>().mass = 10f;
			debris.AddComponent<MeshRenderer>();
			debris.AddComponent<div_fallingObj>();
			debris.SetActive(false);
			level.staticTypeToUse = new[] { AddToPool(ref cc.staticObjPrefab, debris) };
			level.staticOffset = new[] { -4.5f, 0f, 4.5f };
			// Set only if empty, so an explosion already there, such as the one level 15 sets, is
			// kept.
			if (cc.miscPrefab[0] == null) cc.miscPrefab[0] = Explosion("explosionSmall");

			road end = Shaft("road_00_div_end", true);
			if (end.specialLevelGO == null)
			{
				// the shaft narrows at its top: the cart tilts less
				GameObject narrow = Host.Obj("div_endTrigger", end.transform, Vector3.down * 5f, 2);
				BoxCollider narrowBox = narrow.AddComponent<BoxCollider>();
				narrowBox.isTrigger = true;
				narrowBox.size = new Vector3(12f, 2f, 12f);
				narrow.AddComponent<div_endTrigger>().roadScript = end;
				// the firemen holding the cloth at the bottom of the last shaft, 40 m down
				GameObject clothGo = Host.Obj("end_cloth", end.transform, Vector3.down * 40f);
				end_cloth cloth = clothGo.AddComponent<end_cloth>();
				cloth.catchPos = new AnimationClip("catchPos", 1f);
				cloth.catcher = new GameObject[5];
				cloth.catcherHead = new Transform[5];
				cloth.catcherCollider = new GameObject[5];
				Rigidbody[][] parts = new Rigidbody[5][];
				for (int i = 0; i < 5; i++)
				{
					float angle = i * 72f;
					// Five catchers stand 72° apart on a circle of radius 4 round the cloth. Each
					// head is the catcher's top bone, 0.4 up.
					cloth.catcher[i] = Host.Obj("catcher" + i, clothGo.transform, Quaternion.Euler(0f, angle, 0f) * Vector3.forward * 4f);
					cloth.catcher[i].AddComponent<Animation>().playAutomatically = false;
					parts[i] = Bones("catcherBone", cloth.catcher[i].transform, 3);
					cloth.catcherHead[i] = parts[i][2].transform;
					cloth.catcherCollider[i] = Host.Obj("catcherCollider", cloth.catcher[i].transform);
					cloth.catcherCollider[i].AddComponent<BoxCollider>();
				}
				cloth.catcher0 = parts[0]; cloth.catcher1 = parts[1]; cloth.catcher2 = parts[2]; cloth.catcher3 = parts[3]; cloth.catcher4 = parts[4];
				end.specialLevelGO = clothGo;
				// The catch zone sits 40 m down, level with the cloth. At 6 by 6 it is narrower
				// than the 12 by 12 trigger at the top.
				GameObject catchZone = Host.Obj("div_endTrigger", end.transform, Vector3.down * 40f, 2);
				BoxCollider net = catchZone.AddComponent<BoxCollider>();
				net.isTrigger = true;
				net.size = new Vector3(6f, 2f, 6f);
				div_endTrigger catching = catchZone.AddComponent<div_endTrigger>();
				catching.roadScript = end;
				catching.isCloth = true;
			}
			road start = Shaft("road_00_div_start");
			if (start.transform.Find("div_startTrigger") == null)
			{
				// the cart coming from level 16 drives off the road's end (the shaft's middle) over the shaft
				GameObject edge = Host.Obj("div_startTrigger", start.transform, new Vector3(0f, 0.5f, 3.75f), 2);
				BoxCollider edgeBox = edge.AddComponent<BoxCollider>();
				edgeBox.isTrigger = true;
				edgeBox.size = new Vector3(10f, 2f, 3.5f);
				edge.AddComponent<div_startTrigger>().roadScript = start;
			}
			// Replaces roadFixed whole: restart shaft, start, end.
			level.roadFixed = new[] { Shaft("road_00_div_restart").gameObject, start.gameObject, end.gameObject };
		}

		// 18 HOMECOMING: the mother waits with her balloon at the end of the level's roads; the baby grabs it and flies to her.
		static void End(levelSettings level, commandCenter cc)
		{
			level.gameObject.AddComponent<level_end>();
			Instructions(level, 1);

			// the cart's baby has bones: the mother looks at its head
			Transform baby = cc.shoppingCart.transform.Find("shoppingCartMesh/baby");
			Transform bone = baby;
			// Transform.Find gives a plain null for a name it does not find, so ?? makes each such
			// bone 0.1 up from the one before. The chain down to Head always exists.
			foreach (string b in new[] { "Armature_000", "Hips", "Spine", "Chest", "Neck", "Head" }) bone = bone.Find(b) ?? Host.Obj(b, bone, new Vector3(0f, 0.1f, 0f)).transform;

			// the baby on the balloon (misc pool type 19)
			GameObject babyEnd = Host.Obj("babyEnding");
			Host.Anim(babyEnd, 1f, "grabBalloon", "looseGrip", "fall", "flyUp", "caught");
			babyEnd.AddComponent<babyEnding>().myRigibodies = Bones("babyBone", babyEnd.transform, 4);
			babyEnd.SetActive(false);
			// Set on every build, unlike the guarded road set-pieces.
			cc.miscPrefab[19] = Engine.MakeAsset(babyEnd);

			// she waits on the road a retry after a death resumes at (roadFixedActivationNum[2], motherBalloon.BabyLoseGrip)
			GameObject finish = PlayScene.Road("road_00_finish_end");
			road r = finish.GetComponent<road>();
			// This is assigned before the guard, so an already filled road still becomes
			// roadFixed[2]. roadFixed must already hold at least three entries.
			level.roadFixed[2] = finish;
			if (finish.transform.Find("setPieces") == null)
			{
				Host.Obj("setPieces", finish.transform);
				GameObject mother = Host.Obj("mother", r.transform, new Vector3(3f, 0f, 52f));
				Rigidbody body = mother.AddComponent<Rigidbody>();
				body.isKinematic = true;
				Animation motherAnim = Host.Anim(mother, 2f, "wave", "catchAction", "runTowardBaby", "readyToCatch");
				motherAnim.clip = motherAnim.GetClip("wave");
				motherAnim.wrapMode = WrapMode.Once;
				motherEnding me = mother.AddComponent<motherEnding>();
				me.roadScript = r;
				me.motherHead = Host.Obj("motherHead", mother.transform, new Vector3(0f, 1.7f, 0f)).transform;
				me.myRigidbodies = Bones("motherBone", mother.transform, 4);
				me.hitCollider = Host.Obj("hitCollider", mother.transform);
				me.hitCollider.AddComponent<BoxCollider>().isTrigger = true;
				me.balloonStringPivot = Host.Obj("balloonStringPivot", mother.transform, new Vector3(0f, 1.5f, 0f)).transform;
				me.balloonString = Host.Obj("balloonString", r.transform).transform;

				// The balloon stands 12 m before the mother: z 40 against 52.
				GameObject balloonGo = Host.Obj("motherBalloon", r.transform, new Vector3(0f, 1f, 40f));
				BoxCollider grab = balloonGo.AddComponent<BoxCollider>();
				grab.isTrigger = true;
				grab.size = new Vector3(3f, 3f, 1f);
				Host.Audio(balloonGo, "holdOn", 0.2f);
				Animation fly = Host.Anim(balloonGo, 3f, "balloonFly", "balloonAtDistination", "balloonBabyDrop");
				fly.clip = fly.GetClip("balloonFly");
				Event(fly, "balloonFly", "EventBalloonAtDistination", 3f);
				Event(fly, "balloonBabyDrop", "EventMotherCatchAction", 1f);
				Event(fly, "balloonBabyDrop", "EventBabyToCaught", 2f);
				// On balloonBabyDrop the events run in time order: the mother's catch at 1, the
				// baby caught at 2, the baby flying up at 2.5.
				Event(fly, "balloonBabyDrop", "EventBabyFlyUp", 2.5f);
				motherBalloon mb = balloonGo.AddComponent<motherBalloon>();
				mb.roadScript = r;
				mb.motherEndingScript = me;
				me.motherBalloonScript = mb;
				mb.myBalloon = Host.Obj("balloon", balloonGo.transform, new Vector3(0f, 3f, 0f));
				mb.myBalloon.AddComponent<SphereCollider>();
				me.balloon = mb.myBalloon.transform;
				me.balloonPivot = balloonGo.transform;
				me.balloonLookAtTarget = mb.myBalloon.transform;
				mb.targetForBaby = Host.Obj("targetForBaby", mb.myBalloon.transform, new Vector3(0f, -1f, 0f)).transform;
				mb.targetForCamera = Host.Obj("targetForCamera", r.transform, new Vector3(0f, 4f, 30f)).transform;
				mb.targetForBabyDrop = Host.Obj("targetForBabyDrop", mother.transform, new Vector3(0f, 1.2f, 0.5f)).transform;
			}
		}

		/// <summary>The snow roads' ground is deep and wide: the snowman and his snowballs press down into it as they run,
		/// trees stand in the snow fields beside the road.</summary>
		static void ThickFloor(GameObject road)
		{
			BoxCollider floor = road.transform.Find("floor").GetComponent<BoxCollider>();
			// The floor becomes 32 wide and 4 deep, spanning y -3.5 to 0.5, and keeps its length
			// on z. The road must have a child named floor with a BoxCollider.
			floor.size = new Vector3(32f, 4f, floor.size.z);
			floor.center = new Vector3(0f, -1.5f, 0f);
		}

		static GameObject Explosion(string name)
		{
			GameObject go = Host.Obj(name);
			go.AddComponent<Detonator>();
			go.SetActive(false);
			return Engine.MakeAsset(go);
		}

		/// <summary>A box falling from the sky that the player taps (layer 20, light): dynamite (big) or health (small).</summary>
		static GameObject PowerUpBox(string name, float scale)
		{
			GameObject go = Host.Obj(name, null, Vector3.zero, 20);
			// The scale covers the touch sphere too: its 1.5 radius works out to 1.5 on the
			// dynamite box and 0.75 on the health box.
			go.transform.localScale = Vector3.one * scale;
			go.AddComponent<BoxCollider>();
			go.AddComponent<Rigidbody>().mass = 0.3f;
			powerUpBox box = go.AddComponent<powerUpBox>();
			box.myRenderer = go.AddComponent<MeshRenderer>();
			box.myTouchCollider = Host.Obj("touch", go.transform, Vector3.zero, 20).AddComponent<SphereCollider>();
			box.myTouchCollider.radius = 1.5f;
			box.myTouchCollider.isTrigger = true;
			box.blogShadow = Host.Obj("blobShadow", go.transform).transform;
			box.snowPuff = Host.Obj("snowPuff", go.transform).AddComponent<ParticleEmitter>();
			box.snowPuff.emit = false;
			go.SetActive(false);
			return Engine.MakeAsset(go);
		}

		// 15 ABOMINABLE: the camera turns round, the snowman chases the cart throwing snowballs; dynamite in the cart is
		// thrown by tapping him, boxes from the sky give dynamite or health.
		static void Abm(levelSettings level, commandCenter cc)
		{
			level_abm la = level.gameObject.AddComponent<level_abm>();
			la.levelSettingsScript = level;
			la.snowPuff = Host.Obj("snowPuff", level.transform).AddComponent<ParticleEmitter>();
			Host.Audio(level.gameObject, "dynamiteBeep", 0.2f);
			Instructions(level, 1);
			la.dynamiteInCartContainer = Host.Obj("dynamiteInCart", level.transform);
			la.dynamiteSpawnPoint = new Transform[11];
			// 11 points, i from 0 to 10, with x running from -0.3 to 0.3 in steps of 0.06.
			for (int i = 0; i <= 10; i++) la.dynamiteSpawnPoint[i] = Host.Obj(i.ToString(), la.dynamiteInCartContainer.transform, new Vector3(-0.3f + 0.06f * i, 0.8f, -0.5f)).transform;
			la.dynamiteInCartContainer.SetActive(false);

			GameObject life = Host.Obj("lifeDisplay");
			// The bar starts at zero width on x.
			Host.Obj("lifeBar", life.transform).transform.localScale = new Vector3(0f, 1f, 1f);
			la.lifeDisplay = Engine.MakeAsset(life);

			// the snowball he throws (moving pool)
			GameObject ball = Host.Obj("snowball", null, Vector3.zero, 25);
			ball.AddComponent<SphereCollider>().radius = 0.7f;
			Rigidbody ballBody = ball.AddComponent<Rigidbody>();
			ballBody.useGravity = false;
			snowball sb = ball.AddComponent<snowball>();
			sb.snowballMesh = Host.Obj("snowballMesh", ball.transform).transform;
			sb.snowballMesh.gameObject.AddComponent<MeshRenderer>();
			sb.snowPuff = Host.Obj("snowPuff", ball.transform).AddComponent<ParticleEmitter>();
			sb.snowPuff.emit = false;
			sb.myBlobShadow = Host.Obj("blobShadow", ball.transform);
			sb.moveHelper = Host.Obj("moveHelper", ball.transform, Vector3.forward).transform;
			ball.SetActive(false);
			level.carTypeToUse = new[] { AddToPool(ref cc.movingObjPrefab, ball) };

			// the snowman: heavy, on layer 25, his running clip grabs and throws a snowball
			GameObject man = Host.Obj("abominableSnowman", null, Vector3.zero, 25);
			CapsuleCollider body = man.AddComponent<CapsuleCollider>();
			// Direction 0 lays the capsule along x: 10 across and 4 thick, with its centre 2 up.
			body.direction = 0;
			body.radius = 2f;
			body.height = 10f;
			body.center = new Vector3(0f, 2f, 0f);
			Rigidbody manBody = man.AddComponent<Rigidbody>();
			manBody.mass = 100f;
			manBody.constraints = RigidbodyConstraints.FreezeRotation;
			Animation run = Host.Anim(man, 1f, "run", "chestPunchEdit");
			run.clip = run.GetClip("run");
			run.wrapMode = WrapMode.Loop;
			// In each loop of the run clip, the grab at 0.3 comes before the throw at 0.8.
			Event(run, "run", "EventGrabSnowball", 0.3f);
			Event(run, "run", "EventThrowSnowball", 0.8f);
			abominableSnowman asm = man.AddComponent<abominableSnowman>();
			asm.snowball = ball;
			asm.myRenderer = Host.Obj("snowmanMesh", man.transform).AddComponent<SkinnedMeshRenderer>();
			asm.handLeft = Host.Obj("handLeft", man.transform, new Vector3(-1.5f, 3.5f, 1.5f)).transform;
			asm.handRight = Host.Obj("handRight", man.transform, new Vector3(1.5f, 3.5f, 1.5f)).transform;
			asm.moveHelper = Host.Obj("moveHelper", man.transform, Vector3.forward).transform;
			asm.mySnowball = Host.Obj("snowballInHand", man.transform).transform;
			// It is on layer 20, the same layer as the power-up boxes' touch spheres.
			GameObject touch = Host.Obj("touchArea", man.transform, new Vector3(0f, 2f, 0f), 20);
			BoxCollider touchBox = touch.AddComponent<BoxCollider>();
			touchBox.isTrigger = true;
			touchBox.size = new Vector3(10f, 6f, 4f);
			la.abominableSnowman = Engine.MakeAsset(man);

			// the misc pools it uses: explosions 0 and 15, dynamite box 10, thrown dynamite 11, dynamite in the cart 12, health box 20
			cc.miscPrefab[0] = Explosion("explosionSmall");
			cc.miscPrefab[15] = Explosion("explosionBig");
			cc.miscPrefab[10] = PowerUpBox("dynamiteBox", 1f);
			cc.miscPrefab[20] = PowerUpBox("healthBox", 0.5f);
			GameObject thrown = Host.Obj("dynamite");
			thrown.AddComponent<CapsuleCollider>().radius = 0.3f;
			thrown.AddComponent<Rigidbody>();
			thrown.AddComponent<MeshRenderer>();
			thrown.AddComponent<dynamite>().myBlobShadow = Host.Obj("blobShadow", thrown.transform).transform;
			thrown.SetActive(false);
			cc.miscPrefab[11] = Engine.MakeAsset(thrown);
			GameObject inCart = Host.Obj("dynamiteInCart");
			inCart.AddComponent<MeshRenderer>();
			inCart.AddComponent<dynamiteInCart>().enabled = false;
			inCart.SetActive(false);
			cc.miscPrefab[12] = Engine.MakeAsset(inCart);

			// the ammo display over the HUD
			babyIK ik = cc.shoppingCartScript.babyIKScript;
			GameObject display = Host.Obj("dynamiteDisplay");
			Host.Anim(display, 1f, "dynamiteDisplayIn", "rayGunDisplayDestroy").clip = display.animation.GetClip("dynamiteDisplayIn");
			rayGunDisplay rd = display.AddComponent<rayGunDisplay>();
			rd.rayGunDisplayBar = Host.Obj("bar", display.transform).transform;
			rd.rayGunDisplayTxt = Host.Text("txt", display.transform);
			ik.dynamiteDisplay = Engine.MakeAsset(display);

			GameObject tree = Host.Obj("abm_tree");
			tree.AddComponent<MeshRenderer>();
			tree.AddComponent<abm_tree>();
			tree.SetActive(false);
			level.staticTypeToUse = new[] { AddToPool(ref cc.staticObjPrefab, tree) };

			GameObject abmRoad = PlayScene.Road("road_00_abm");
			ThickFloor(abmRoad);
			// he holds his snowballs while the cart is on a road that brings power-ups (abominableSnowman): one road of each
			GameObject balloonRoad = PlayScene.Road("road_00_abm_balloons");
			ThickFloor(balloonRoad);
			balloonRoad.GetComponent<road>().hasPowerUps = true;
			level.roads = new[] { level.roads[0], abmRoad, balloonRoad };
			// StartRoad must run before roadFixed is rebuilt below, because that rebuild reads
			// roadFixed[1] from it.
			StartRoad(level, "road_00_start_abm", r =>
			{
				ThickFloor(r.gameObject);
				abm_rotationTrigger turn = Trigger("abm_rotationTrigger", r, 8f).AddComponent<abm_rotationTrigger>();
				turn.roadScript = r;
				turn.rotationType = 0;
				GameObject tutorial = Trigger("instructionsTrigger", r, 20f);
				tutorial.AddComponent<instructionsTrigger>().instructionIndex = 0;
			});
			// the level's last road leaves the snow behind
			GameObject endRoad = PlayScene.Road("road_00_levelEnd_abm", 0, PlayScene.RoadLength, true);
			if (endRoad.transform.Find("abm_disableSnowTrailTrigger") == null)
			{
				road er = endRoad.GetComponent<road>();
				Trigger("abm_disableSnowTrailTrigger", er, 30f).AddComponent<abm_disableSnowTrailTrigger>().roadScript = er;
				// and turns the camera back round ahead of the cart
				abm_rotationTrigger back = Trigger("abm_rotationTrigger", er, 8f).AddComponent<abm_rotationTrigger>();
				back.roadScript = er;
				back.rotationType = 1;
			}
			// the closing roads, held back (99) until he dies, when abominableSnowman.cs lays them from the next road on
			// (the first comes once early on too)
			GameObject[] closing = new GameObject[4];
			for (int i = 0; i < 4; i++) ThickFloor(closing[i] = PlayScene.Road("road_00_abm_close" + i));
			// The two arrays pair by index and must keep the same length. roadFixed[0] and [1]
			// take 0 and 1, closing[0] takes 2, and the other closing roads and the end road take
			// 99.
			level.roadFixed = new[] { level.roadFixed[0], level.roadFixed[1], closing[0], closing[1], closing[2], closing[3], endRoad };
			level.roadFixedActivationNum = new[] { 0, 1, 2, 99, 99, 99, 99 };
		}

		// 16 WALLED-IN: snow dust and trail from the start, the camera going very high, narrow parts with other turn limits.
		static void Chn(levelSettings level)
		{
			level.gameObject.AddComponent<level_chn>().snowPuff = Host.Obj("snowPuff", level.transform).AddComponent<ParticleEmitter>();
			StartRoad(level, "road_00_start_chn", r =>
			{
				// The triggers sit at z 10, 25 and 45. The two turn-limit ones are 6 long instead
				// of 1.
				Trigger("chn_changeCameraTrigger", r, 10f).AddComponent<chn_changeCameraTrigger>().roadScript = r;
				Trigger("chi_turnLimit", r, 25f, 6f).AddComponent<chi_turnLimit>().roadScript = r;
				turnLimitChangeTrigger t = Trigger("turnLimitChangeTrigger", r, 45f, 6f).AddComponent<turnLimitChangeTrigger>();
				t.roadScript = r;
				t.newTurnLimit = 50;
				GameObject target = Host.Obj("chn_lookPathTarget", r.transform, new Vector3(4f, 0f, 50f));
				target.AddComponent<MeshRenderer>();
				target.AddComponent<chn_lookPathTarget>().roadScript = r;
			});
		}
	}
}
