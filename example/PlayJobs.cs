// What the play scene's jobs meet on the road, built as the level and pool prefabs hold them: the balloon power-ups,
// level 1's tutorial, level 7's trial end (free build) and obstacles on a road, cars and people in the pools. Put in
// through PlayScene's level hooks.
using System;
using UnityEngine;

namespace RunawayBaby
{
	public static class PlayJobs
	{
		static GameObject Item(string name, Transform road, float x, float z, int layer)
		{
			GameObject go = Host.Obj(name, road, new Vector3(x, 1, z), layer);
			go.AddComponent<MeshRenderer>();
			return go;
		}

		/// <summary>A balloon power-up of the pool (layer 20), spinning while seen: its name carries the colour (0 black,
		/// read at [8]); its trigger hangs down to the cart rolling under it. A swinging one (levels 1, 7, 8, 17) floats on
		/// a body out of gravity.</summary>
		public static GameObject Balloon(int color, bool swinging)
		{
			GameObject go = Host.Obj("balloon_" + color, null, Vector3.zero, 20);
			go.AddComponent<MeshRenderer>();
			SphereCollider c = go.AddComponent<SphereCollider>();
			c.isTrigger = true;
			c.center = new Vector3(0, -1, 0);
			c.radius = 1f;
			go.AddComponent<powerUp>();
			// a body the tap's ray reads (level 15's mask takes layer 20)
			if (swinging) go.AddComponent<Rigidbody>().useGravity = false;
			else Host.KinematicBody(go);
			go.SetActive(false);
			return go;
		}

		/// <summary>A hard wall across the road (layer 25): hitting it kills.</summary>
		public static GameObject Wall(Transform road, float z)
		{
			GameObject go = Item("wall", road, 0, z, 25);
			BoxCollider c = go.AddComponent<BoxCollider>();
			c.isTrigger = true;
			c.size = new Vector3(12, 3, 0.5f);
			return go;
		}

		/// <summary>The trigger across the road that pops up tutorial panel <paramref name="index"/>.</summary>
		public static GameObject TutorialTrigger(Transform road, float z, int index)
		{
			GameObject go = Host.Obj("instructionsTrigger", road, new Vector3(0, 1, z), 2);
			BoxCollider c = go.AddComponent<BoxCollider>();
			c.isTrigger = true;
			c.size = new Vector3(12, 3, 1);
			go.AddComponent<instructionsTrigger>().instructionIndex = index;
			return go;
		}

		/// <summary>The level's tutorial panels in front of the UI camera, with their continue button; on level 1 the
		/// first panel holds the tilt (20) and buttons (30) choice.</summary>
		public static instuctions Tutorials(levelSettings ls, int panels)
		{
			GameObject container = Host.Obj("instructionPanelContainer", ls.transform, new Vector3(0, 0, 9), Host.UILayer);
			instuctions ins = ls.gameObject.AddComponent<instuctions>();
			ins.instructionPanelContainer = container;
			ins.instructionPanel = new Transform[panels];
			for (int i = 0; i < panels; i++)
			{
				GameObject panel = Host.Obj("instructionPanel" + i, container.transform, Vector3.zero, Host.UILayer);
				panel.AddComponent<MeshRenderer>();
				Host.Obj("choiceMark", panel.transform).AddComponent<MeshRenderer>();
				if (i == 0 && ls.levelNum == 1)
				{
					Host.Button("tiltChoice", panel.transform, 20, new Vector3(-2, 1, 0));
					Host.Button("buttonsChoice", panel.transform, 30, new Vector3(2, 1, 0));
				}
				ins.instructionPanel[i] = panel.transform;
			}
			ins.continueBtn = Host.Button("continue", container.transform, 0, new Vector3(0, -3, 0)).transform;
			return ins;
		}

		/// <summary>The white car parked at the end of level 7's first road (layer 25): the free trial ends on it.</summary>
		public static GameObject ParkedCar(Transform road, float z)
		{
			GameObject go = Item("parkedCar", road, 0, z, 25);
			BoxCollider c = go.AddComponent<BoxCollider>();
			c.isTrigger = true;
			c.size = new Vector3(12, 3, 1);
			Host.KinematicBody(go);
			Host.Anim(go, 1f, "parkedCar");
			return go;
		}

		/// <summary>Level 7's set piece on its first road (the road's specialLevelGO): four animated pieces, then the
		/// trial-end panel with its continue button (99), its camera target and dummy cart, and the records panel; the
		/// trigger that plays the pieces and brings the upsell.</summary>
		public static GameObject TrialSetPiece(Transform road)
		{
			GameObject set = Host.Obj("dia_setPiece", road);
			for (int i = 0; i < 4; i++) Host.Anim(Host.Obj("diaPiece" + i, set.transform), 1f, "diaPiece" + i).clip = set.transform.GetChild(i).animation.GetClip("diaPiece" + i);

			GameObject panel = Host.Obj("endTrialPanel", set.transform, new Vector3(0, 0, 9), Host.UILayer);
			Host.Anim(panel, 0.5f, "trialPanelDown", "trialContinueBtnOpen", "trialContinueBtnClose", "trialPanelUP");
			info_endTrialPanel trial = panel.AddComponent<info_endTrialPanel>();
			trial.continueBtn = Host.Button("trialContinueBtn", panel.transform, 99, new Vector3(0, -2, 0)).transform;
			trial.cameraTargetObj = Host.Obj("trialCameraTarget", set.transform, new Vector3(0, 5, 30)).transform;
			trial.dummyShoppingCart = Host.Obj("dummyShoppingCart", set.transform, new Vector3(0, 0, 20)).transform;
			trial.dummyShoppingCart.gameObject.SetActive(false);

			GameObject records = Host.Obj("trialTimePanel", panel.transform, new Vector3(0, 0, 9.5f), Host.UILayer);
			Host.Anim(records, 0.5f, "timePanelIn", "timePanelOut");
			records.animation.GetClip("timePanelIn").AddEvent(new AnimationEvent { functionName = "EventBackBtnIn", time = 0.5f });
			timePanel tp = records.AddComponent<timePanel>();
			tp.levelTime = new TextMesh[19];
			for (int i = 1; i < 19; i++) tp.levelTime[i] = Host.Text("levelTime" + i, records.transform);
			tp.commulativeTime = Host.Text("commulativeTime", records.transform);
			trial.timePanelContinueBtnPos = Host.Obj("timePanelContinueBtnPos", records.transform, new Vector3(0, -3, 0)).transform;
			trial.timePanelScript = tp;
			records.SetActive(false);
			panel.SetActive(false);

			road.GetComponent<road>().specialLevelGO = set;
			GameObject t = Host.Obj("dia_trigger", road, new Vector3(0, 1, 30));
			BoxCollider c = t.AddComponent<BoxCollider>();
			c.isTrigger = true;
			c.size = new Vector3(12, 3, 1);
			t.AddComponent<dia_trigger>();
			return set;
		}

		/// <summary>Registers the level hooks of what these build: level 1's tutorial, level 7's trial end (free build). Their
		/// triggers lie past where the traffic light has gone (z 22), so that its buttons do not take the panels' taps.</summary>
		public static void Register()
		{
			PlayScene.levelHooks["playjobs_tutorial"] = (ls, cc) =>
			{
				LateLevels.StartRoad(ls, "road_00_start_tutorial", r => { TutorialTrigger(r.transform, 30, 0); TutorialTrigger(r.transform, 50, 1); });
				Tutorials(ls, 2);
			};
			PlayScene.levelHookLevels["playjobs_tutorial"] = new[] { 1 };
			PlayScene.levelHooks["playjobs_trial"] = (ls, cc) =>
			{
				if (!cc.gameManagerPrefab.GetComponent<gameManager>().isProVersion)
					LateLevels.StartRoad(ls, "road_00_dia_trialStart", r => { TrialSetPiece(r.transform); ParkedCar(r.transform, 50); });
			};
			PlayScene.levelHookLevels["playjobs_trial"] = new[] { 7 };
		}

		/// <summary>A roundabout on the road (its specialCarPath): forward and backward targets every 7.5 m, and two-point
		/// loops by which an oncoming car turns back at backward target 3. The forward loop ends straight on, heading as
		/// forward target 3; forward target 1 is turned by 45 degrees.</summary>
		public static void Roundabout(Transform r)
		{
			specialCarPath path = r.gameObject.AddComponent<specialCarPath>();
			path.isRoundAbout = true;
			path.roundAboutFwdDecidePoint = 99;
			path.roundAboutBwdDecidePoint = 3;
			path.forwardTarget = new Transform[9];
			path.backwardTarget = new Transform[9];
			for (int i = 0; i < 9; i++)
			{
				path.forwardTarget[i] = Host.Obj("forwardTarget" + i, r, new Vector3(0, 0, 7.5f * i)).transform;
				path.forwardTarget[i].localRotation = Quaternion.Euler(0, i == 1 ? 45 : 0, 0);
				path.backwardTarget[i] = Host.Obj("backwardTarget" + i, r, new Vector3(0, 0, 7.5f * i)).transform;
				path.backwardTarget[i].localRotation = Quaternion.Euler(0, 180, 0);
			}
			path.forwardEnterLoop = new Transform[2];
			path.backwardEnterLoop = new Transform[2];
			for (int i = 0; i < 2; i++)
			{
				path.forwardEnterLoop[i] = Host.Obj("forwardEnterLoop" + i, r, new Vector3(i - 5, 0, 29 - i)).transform;
				path.backwardEnterLoop[i] = Host.Obj("backwardEnterLoop" + i, r, new Vector3(0, 0, 45 - 3 * i)).transform;
				path.backwardEnterLoop[i].localRotation = Quaternion.Euler(0, 180, 0);
			}
			r.GetComponent<road>().specialCarPathScript = path;
		}

		/// <summary>Where the dead-car shadow goes on a vehicle the cart wrecks, with its aspect and clip marks.</summary>
		internal static Transform ShadowPoint(GameObject go)
		{
			GameObject point = Host.Obj("deadCarShadowPoint", go.transform);
			Host.Obj("aspect", point.transform, new Vector3(2, 0.5f, 0));
			Host.Obj("clip", point.transform, new Vector3(0.1f, 5, 0));
			return point.transform;
		}

		/// <summary>The dead-car shadow's decal projector (its child 0), sized to the wreck by the cart.</summary>
		public static void DeadCarShadowProjector(commandCenter cc)
		{
			Transform shadow = cc.shoppingCartScript.deadCarShadow;
			if (shadow.childCount == 0) Host.Obj("decalProjector", shadow).AddComponent<Projector>();
		}

		/// <summary>The car prefab (layer 13): a kinematic body whose box the cart hits, its renderer, the dead-car shadow
		/// point (child 0) and shadow (child 1), brake lights, wheel collider, look helper, the pre-active detector that
		/// keeps it off other cars, and the car detector ahead that slows it behind a car, stops it at fences and honks.</summary>
		public static GameObject Car(string name, float speed = 8f)
		{
			GameObject go = Host.Obj(name, null, Vector3.zero, 13);
			Host.KinematicBody(go);
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.center = new Vector3(0, 0.75f, 0);
			box.size = new Vector3(2, 1.5f, 4);
			car c = go.AddComponent<car>();
			c.carSpeedOriginal = speed;
			c.myBoxCollider = box;
			c.myRenderers = new Renderer[] { go.AddComponent<MeshRenderer>() };
			c.hornClip = new AudioClip("horn", 0.5f);

			c.deadCarShadowPoint = ShadowPoint(go);
			GameObject shadow = Host.Obj("carShadow", go.transform, Vector3.zero, 18);
			shadow.AddComponent<Projector>();
			shadow.AddComponent<carShadow>();
			c.myShadowNormal = shadow;
			c.brakelights = new GameObject[2];
			for (int i = 0; i < 2; i++) (c.brakelights[i] = Host.Obj("brakelight" + i, go.transform, new Vector3(i - 0.5f, 1, -2))).AddComponent<MeshRenderer>();
			c.wheelCollider = Host.Obj("wheelCollider", go.transform);
			c.wheelCollider.AddComponent<BoxCollider>().size = new Vector3(2, 0.5f, 4);
			c.lookHelper = Host.Obj("lookHelper", go.transform, new Vector3(0, 0, -2)).transform;
			c.radar = Host.Obj("radar", go.transform);

			GameObject pre = Host.Obj("preActiveDetector", go.transform, new Vector3(0, 0.75f, 0));
			BoxCollider preBox = pre.AddComponent<BoxCollider>();
			preBox.isTrigger = true;
			preBox.size = new Vector3(2, 1.5f, 5);
			c.preActiveDetectorScript = pre.AddComponent<preActiveDetector>();
			c.preActiveDetectorScript.carScript = c;

			GameObject ahead = Host.Obj("carDetector", go.transform, new Vector3(0, 1, 5));
			BoxCollider aheadBox = ahead.AddComponent<BoxCollider>();
			aheadBox.isTrigger = true;
			aheadBox.size = new Vector3(7, 2, 6);
			ahead.AddComponent<carDetector>().carScript = c;
			go.SetActive(false);
			return go;
		}

		/// <summary>A biker (a car with isBike): a narrow box, the rider's collider (layer 26) that other cars keep behind,
		/// and the shadow it casts coming the other way. The cart hitting him throws him off for a balloon.</summary>
		public static GameObject Biker(string name)
		{
			GameObject go = Car(name, 7f);
			car c = go.GetComponent<car>();
			c.isBike = true;
			c.myBoxCollider.size = new Vector3(0.8f, 1.5f, 2f);
			c.bikeCollider = Host.Obj("bikeCollider", go.transform, new Vector3(0, 0.75f, 0), 26);
			BoxCollider rider = c.bikeCollider.AddComponent<BoxCollider>();
			rider.isTrigger = true;
			rider.size = new Vector3(0.8f, 1.5f, 2f);
			c.myShadow2 = Host.Obj("bikeShadow", go.transform, Vector3.zero, 18);
			c.myShadow2.AddComponent<Projector>();
			return go;
		}

		/// <summary>A walking person (layer 29): a kinematic body with the capsule the cart hits, the walk animation, the
		/// skinned renderer, and the ragdoll's bodies (off until a hit).</summary>
		public static GameObject Person(string name)
		{
			GameObject go = Host.Obj(name, null, Vector3.zero, 29);
			Rigidbody rb = Host.KinematicBody(go);
			CapsuleCollider capsule = go.AddComponent<CapsuleCollider>();
			capsule.isTrigger = true;
			capsule.center = new Vector3(0, 1, 0);
			capsule.radius = 0.4f;
			capsule.height = 1.8f;
			people p = go.AddComponent<people>();
			p.myRigidbody = rb;
			p.myAnimator = Host.Anim(go, 1f, "walk");
			p.myAnimator.clip = p.myAnimator.GetClip("walk");
			p.originalWalk = p.myAnimator.clip;
			p.myRenderer = Host.Obj("body", go.transform).AddComponent<SkinnedMeshRenderer>();
			p.myRigidbodies = new Rigidbody[3];
			for (int i = 0; i < 3; i++)
			{
				GameObject bone = Host.Obj(i == 0 ? "hips" : "limb" + i, go.transform, new Vector3(0, 1 - 0.3f * i, 0));
				bone.AddComponent<SphereCollider>().enabled = false;
				p.myRigidbodies[i] = bone.AddComponent<Rigidbody>();
				p.myRigidbodies[i].isKinematic = true;
			}
			go.SetActive(false);
			return go;
		}

		/// <summary>The road's crossing points: two from the left at z and z + 5 (45 and 50), two from the right, x off the
		/// middle (19), facing across the road.</summary>
		public static void CrossingPoints(Transform r, float x = 19, float z = 45)
		{
			road rs = r.GetComponent<road>();
			rs.hasCrossingObjs = true;
			rs.obsticleCrossingPoints = new Transform[4];
			for (int i = 0; i < 4; i++)
			{
				bool fromLeft = i < 2;
				rs.obsticleCrossingPoints[i] = Host.Obj("crossingPoint" + i, r, new Vector3(fromLeft ? -x : x, 0, z + 5 * (i % 2))).transform;
				rs.obsticleCrossingPoints[i].localRotation = Quaternion.Euler(0, fromLeft ? 90 : -90, 0);
			}
		}

		/// <summary>A car that crosses the road (layer 13, drag 4): its box, renderer, dead-car shadow point and shadow,
		/// wheel collider, and the radar ahead that stops it behind a car and honks at the cart.</summary>
		public static GameObject CrossingCar(string name)
		{
			GameObject go = Host.Obj(name, null, Vector3.zero, 13);
			Host.KinematicBody(go);
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.center = new Vector3(0, 0.75f, 0);
			box.size = new Vector3(2, 1.5f, 4);
			go.AddComponent<MeshRenderer>();
			obsticleCrossing oc = go.AddComponent<obsticleCrossing>();
			oc.hornClip = new AudioClip("crossingHorn", 0.5f);
			oc.frontBumperDistance = 2;
			ShadowPoint(go);
			Host.Obj("carShadow", go.transform, Vector3.zero, 18).AddComponent<Projector>();
			Props.CarShadow(go);
			oc.wheelCollider = Host.Obj("wheelCollider", go.transform);
			oc.wheelCollider.AddComponent<BoxCollider>().size = new Vector3(2, 0.5f, 4);
			GameObject radar = Host.Obj("radar", go.transform, new Vector3(0, 1, 6));
			oc.myRadarCollider = radar.AddComponent<BoxCollider>();
			oc.myRadarCollider.isTrigger = true;
			oc.myRadarCollider.size = new Vector3(2, 2, 8);
			radar.AddComponent<obsticleCrossingRadar>().obsticleCrossingScript = oc;
			go.SetActive(false);
			return go;
		}

		/// <summary>A photographer standing on the road (press): once the cart reaches path target 2 of his road he turns
		/// to it and flashes; his hit collider (layer 29) is a child, his camera a loose body when he falls.</summary>
		public static press Photographer(Transform road, float x, float z)
		{
			GameObject go = Host.Obj("photographer", road, new Vector3(x, 0, z));
			Host.KinematicBody(go);
			press p = go.AddComponent<press>();
			p.currentRoadBlockScript = road.GetComponent<road>();
			p.isLevelChange = true;
			p.levelChangeActivatePoint = 2;
			p.myPose = new AnimationClip("pressPose", 1f);
			p.myRenderer = Host.Obj("body", go.transform).AddComponent<SkinnedMeshRenderer>();
			p.myCollider = Host.Obj("hitCollider", go.transform, new Vector3(0, 1, 0), 29);
			CapsuleCollider capsule = p.myCollider.AddComponent<CapsuleCollider>();
			capsule.isTrigger = true;
			capsule.radius = 0.4f;
			capsule.height = 1.8f;
			p.myRigidbodies = new Rigidbody[2];
			for (int i = 0; i < 2; i++)
			{
				GameObject bone = Host.Obj(i == 0 ? "hips" : "chest", go.transform, new Vector3(0, 1 + 0.4f * i, 0));
				bone.AddComponent<SphereCollider>();
				p.myRigidbodies[i] = bone.AddComponent<Rigidbody>();
			}
			p.myEquipmentHand = Host.Obj("hand", go.transform, new Vector3(0.3f, 1.4f, 0.2f)).transform;
			p.myEquipment = Host.Obj("camera", p.myEquipmentHand).transform;
			p.myEquipment.gameObject.AddComponent<BoxCollider>().size = Vector3.one * 0.2f;
			p.myEquipment.gameObject.AddComponent<Rigidbody>();
			p.cameraFlash = Host.Obj("flash", p.myEquipment).AddComponent<ParticleEmitter>();
			Props.NewsVan(p);
			return p;
		}

		/// <summary>A trigger across the road that moves the cars passing it over by these amounts (oncoming, forward).</summary>
		public static GameObject LaneShift(Transform road, float z, float oncoming, float forward)
		{
			GameObject go = Host.Obj("pathTriggerCars", road, new Vector3(0, 1, z));
			BoxCollider c = go.AddComponent<BoxCollider>();
			c.isTrigger = true;
			c.size = new Vector3(12, 3, 1);
			go.AddComponent<pathTriggerCars>().newOffset = new[] { oncoming, forward };
			return go;
		}

		/// <summary>A beach beside the road (the road's specialLevelGO): a spot per point, each with one spawn point at
		/// (x, z) facing the road, where a beach person stands or lies.</summary>
		public static void Beach(Transform r, params Vector2[] spots)
		{
			road rs = r.GetComponent<road>();
			rs.hasPeopleObjs = true;
			GameObject beach = Host.Obj("beach", r);
			for (int i = 0; i < spots.Length; i++)
			{
				GameObject spot = Host.Obj("spot" + i, beach.transform);
				Transform point = Host.Obj("spawnPoint", spot.transform, new Vector3(spots[i].x, 0, spots[i].y)).transform;
				point.localRotation = Quaternion.Euler(0, spots[i].x > 0 ? -90 : 90, 0);
			}
			rs.specialLevelGO = beach;
		}

		/// <summary>A beach person (layer 29): the standing mesh and its collider, the head that turns to the cart, and the
		/// ragdoll that replaces them on a hit.</summary>
		public static GameObject BeachPerson(string name)
		{
			GameObject go = Host.Obj(name, null, Vector3.zero, 29);
			Host.KinematicBody(go);
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.center = new Vector3(0, 1, 0);
			box.size = new Vector3(0.8f, 1.8f, 0.8f);
			beachPeople b = go.AddComponent<beachPeople>();
			b.myRendererMesh = go.AddComponent<MeshRenderer>();
			b.myRendererSkin = Host.Obj("skin", go.transform).AddComponent<SkinnedMeshRenderer>();
			b.headPivot = Host.Obj("headPivot", go.transform, new Vector3(0, 1.7f, 0)).transform;
			b.myHead = Host.Obj("head", go.transform, new Vector3(0, 1.7f, 0)).transform;
			b.myRagdoll = Host.Obj("ragdoll", go.transform);
			b.myPos = new AnimationClip("beachPose", 1f);
			b.myRigidbodies = new Rigidbody[2];
			for (int i = 0; i < 2; i++)
			{
				GameObject bone = Host.Obj("bone" + i, b.myRagdoll.transform, new Vector3(0, 0.5f + i, 0));
				bone.AddComponent<SphereCollider>().enabled = false;
				b.myRigidbodies[i] = bone.AddComponent<Rigidbody>();
				b.myRigidbodies[i].isKinematic = true;
			}
			go.SetActive(false);
			return go;
		}

		/// <summary>A tow truck by the road whose trigger across the road starts its animation once.</summary>
		public static GameObject TowTruck(Transform road, float z)
		{
			GameObject go = Host.Obj("towTruck", road, new Vector3(8, 1, z), 2);
			BoxCollider c = go.AddComponent<BoxCollider>();
			c.isTrigger = true;
			c.center = new Vector3(-8, 0, 0);
			c.size = new Vector3(12, 3, 1);
			Host.Anim(go, 2f, "towTruckGo").clip = go.animation.GetClip("towTruckGo");
			go.AddComponent<towTruck>();
			return go;
		}

		/// <summary>A bystander with a trigger across the road that plays his reaction when the baby comes through.</summary>
		public static GameObject Bystander(Transform road, float z, string reaction)
		{
			GameObject go = Host.Obj("bystander", road, new Vector3(-8, 0, z));
			Host.Obj("bystanderBody", go.transform).AddComponent<SkinnedMeshRenderer>();
			Host.Anim(go, 1f, "idle", reaction);
			BoxCollider c = go.AddComponent<BoxCollider>();
			c.isTrigger = true;
			c.center = new Vector3(8, 1, 0);
			c.size = new Vector3(12, 3, 1);
			go.AddComponent<peopleTrigger>().animationToTrigger = reaction;
			return go;
		}

		/// <summary>An iron fence across a lane (layer 19): cars stop before it.</summary>
		public static GameObject Fence(Transform road, float x, float z)
		{
			GameObject go = Item("ironFence", road, x, z, 19);
			go.AddComponent<BoxCollider>().size = new Vector3(2, 2, 0.5f);
			return go;
		}

		/// <summary>Water across the road (layer 17): the cart falls in.</summary>
		public static GameObject Water(Transform road, float z)
		{
			GameObject go = Host.Obj("water", road, new Vector3(0, 0, z), 17);
			BoxCollider c = go.AddComponent<BoxCollider>();
			c.isTrigger = true;
			c.size = new Vector3(12, 2, 4);
			return go;
		}

		/// <summary>A small obstacle the cart bounces off (layer 21).</summary>
		public static GameObject Obstacle(Transform road, float z, float x = 0)
		{
			GameObject go = Item("obstacle", road, x, z, 21);
			BoxCollider c = go.AddComponent<BoxCollider>();
			c.isTrigger = true;
			c.size = new Vector3(4, 1, 0.5f);
			return go;
		}
	}
}
