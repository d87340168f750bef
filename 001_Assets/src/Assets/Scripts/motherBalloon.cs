/*
 * Runs the final balloon-rescue sequence. When the shopping cart touches this balloon,
 * OnTriggerEnter freezes the cart, takes a pooled baby ragdoll, hangs it from the balloon through
 * a new grab-point transform and sets finalScenePhase to 1. Update then advances finalScenePhase
 * and moves the baby and camera, while motherEnding reads the same field and moves phase 3 on to
 * 4. From phase 2 on, input is armed and the player must keep tapping to hold holdingStrength
 * above zero. Letting go in phase 4 drops the baby to the catch; letting go earlier ends the run
 * through BabyLoseGrip. On success, EventBabyFlyUp records the level 18 times and fades to the
 * next scene.
 */
using UnityEngine;

public class motherBalloon : MonoBehaviour {
	/// <summary>
	/// Set on the first trigger entry even when the lateral check fails, so the balloon reacts only
	/// once.
	/// </summary>
	bool isHit;
	public GameObject myBalloon;
	
	bool successfulHit;
	public Transform targetForBaby;
	public Transform targetForCamera;
	public Transform targetForBabyDrop;
	public motherEnding motherEndingScript;
	
	public road roadScript;
	
	Transform cameraPivot;
	Transform cameraMain;
	Transform babyRagdollHead;
	Transform babyGrabPoint;
	float cameraLerpPercent = 0.01f;
	/// <summary>
	/// Grip meter for the input phases: it drains by 3 per second and each new touch resets it to
	/// 1, so the player has about a third of a second between taps.
	/// </summary>
	public float holdingStrength = 1;
	
	Animator babyRagdollAnimator;
	float finalSceneLayerWeight;
	shoppingCart shoppingCartScript;
	
	/// <summary>
	/// Shared with motherEnding, which turns phase 3 into 4 once its clip ends. Phase 1 pulls the
	/// baby onto the balloon target, and phases 2 to 4 keep it pinned there while input runs.
	/// </summary>
	public int finalScenePhase;
	// 5: giving up and baby dropping down.
	Transform babyEnding;
	babyEnding babyEndingScript;
	
	bool isDead;
	
	commandCenter commandCenterScript;
	
	Touch touch;
	int currentTask;
	// 0: nothing
	// 1: controlling the balloon
	// 2: fading out to quit to next level;
	
	void Start (){
		// All dependencies come through the road's level settings, so roadScript must be assigned
		// before Start runs.
		commandCenterScript = roadScript.levelSettingsScript.commandCenterScript;
		shoppingCartScript = commandCenterScript.shoppingCartScript;
		cameraPivot = commandCenterScript.cameraScript.transform;
		cameraMain = Camera.main.transform;
	}
	
	void Update (){
		switch (currentTask){
		case 1:
			if (!isDead) {
				// At 3 per second, a full grip of 1 reaches 0 in about 0.33 s without a new touch.
				holdingStrength -= Time.deltaTime*3;
				int touchNum = Input.touchCount;
				if (touchNum>0) {
					for (int i=0; i<touchNum; i++){
						touch = Input.GetTouch(i);
						// Only touches that have just begun count, so holding a finger down does
						// not refill the grip.
						if (touch.phase == TouchPhase.Began) {
							holdingStrength = 1;
							audio.Play();
						}
					}
				}
				if (holdingStrength <= 0) {
					shoppingCartScript.musicPlayScript.TurnOffMusicAndIcon();
					// Releasing in phase 4 is the success path: the baby is unparented to fall
					// toward targetForBabyDrop, and the camera lerp jumps to 0.1 so the view
					// follows quickly.
					if (finalScenePhase == 4) {
						currentTask = 0;
						finalScenePhase = 5;
						babyEnding.parent = null;
						babyEnding.animation.CrossFade("fall", 0.3f);
						animation.CrossFade("balloonBabyDrop", 0.2f);
						finalSceneLayerWeight = 0.01f;
						cameraLerpPercent = 0.1f;
					}
					else {
						// Releasing in any other phase is a failure. CancelInvoke first clears any
						// pending ActivateInput or fade calls so they cannot fire after the death
						// sequence starts.
						CancelInvoke();
						BabyLoseGrip();
					}
				}
			}
				break;
		case 2:
			// FadeOutToEndingAnimation sets task 2. The level loads once the fade plane reports
			// status 0, and currentTask is cleared first so the load is requested only once.
			if (commandCenterScript.infoMenuScript.bgPlaneScript.status == 0) {
				currentTask = 0;
				Application.LoadLevel("animation3");
			}
				break;
		}
			
		if (!isDead) {
			if (successfulHit) {
				switch (finalScenePhase) {
				case 1:
					// Phase 1 raises the weight by deltaTime, so the grab point blends onto
					// targetForBaby over about one second; because the weight grows, the blend
					// also speeds up.
					finalSceneLayerWeight += Time.deltaTime;
					if (finalSceneLayerWeight > 1) {
						finalSceneLayerWeight = 1;
					}
					babyGrabPoint.position = Vector3.Lerp(babyGrabPoint.position, targetForBaby.position, finalSceneLayerWeight);
					babyGrabPoint.rotation = Quaternion.Lerp(babyGrabPoint.rotation, targetForBaby.rotation, finalSceneLayerWeight);
					// Reaching full weight while the cart is alive starts the loosening-grip clip
					// and enables the level's instuctions component with setup 0.
					if (finalSceneLayerWeight >= 1 && !shoppingCartScript.isDead) {
						finalScenePhase = 2;
						babyEnding.animation.CrossFade("looseGrip", 1);
						levelSettings lastLevelSettings = roadScript.levelSettingsScript;
						if (!shoppingCartScript.isDead) {
							instuctions instructionScript = lastLevelSettings.transform.GetComponent<instuctions>();
							instructionScript.commandCenterScript = commandCenterScript;
							instructionScript.enabled = true;
							instructionScript.SetupInstruction(0);
						}
					}
					break;
				case 2:
				case 3:
				case 4:
					// Phases 2 to 4 pin the baby's grab point to its balloon target every frame.
					babyGrabPoint.position = targetForBaby.position;
					babyGrabPoint.rotation = targetForBaby.rotation;
					// While the game is unpaused and input is not yet active, ActivateInput is
					// scheduled one second later; it sets task 1 only if the cart is still alive.
					if (Time.timeScale == 1 && currentTask != 1) {
						Invoke("ActivateInput", 1);
					}
					break;
				case 5:
					// Phase 5 lerps the falling baby toward the drop target. The weight starts at
					// 0.01 and rises by 0.3 per second, so it reaches 1 after about 3.3 s.
					babyEnding.position = Vector3.Lerp(babyEnding.position, targetForBabyDrop.position, finalSceneLayerWeight);
					babyEnding.rotation = Quaternion.Lerp(babyEnding.rotation, targetForBabyDrop.rotation, finalSceneLayerWeight);
					finalSceneLayerWeight = Mathf.Clamp(finalSceneLayerWeight+Time.deltaTime*0.3f, 0, 1);
					break;
				}
				// The camera blend rate grows by 0.5 per second but is capped at 40*deltaTime, for
				// example about 0.67 at 60 fps.
				cameraLerpPercent = Mathf.Clamp(cameraLerpPercent+Time.deltaTime*0.5f, 0, 40*Time.deltaTime);
				cameraPivot.position = Vector3.Lerp(cameraPivot.position, targetForCamera.position, cameraLerpPercent);
				cameraMain.rotation = Quaternion.Lerp(cameraMain.rotation, targetForCamera.rotation, cameraLerpPercent);
			}
		}
		else {
			// After a failure, the camera turns toward the ragdoll head at 2.5*deltaTime per
			// frame, then rotates its z angle away so the view stays level.
			Quaternion tempRot = Quaternion.FromToRotation(Vector3.forward, babyRagdollHead.position - Camera.main.transform.position);
			cameraMain.transform.rotation = Quaternion.Lerp(cameraMain.rotation, tempRot, 2.5f*Time.deltaTime);
			cameraMain.transform.Rotate(0, 0, -cameraMain.eulerAngles.z);
		}
	}
	
	/// <summary>
	/// Failure path: the baby goes ragdoll now and the mother half a second later. A death icon
	/// appears at the baby's camera-space position, a life is spent, level 18 progress and the
	/// longest time are stored, and the crash panel opens after three seconds.
	/// </summary>
	void BabyLoseGrip () {
		isDead = true;
		Invoke("MotherToRagdoll", 0.5f);
		BabyToRagdoll();
		
		shoppingCartScript.SpawnDeathIcon(Camera.main.transform.InverseTransformPoint(babyEnding.position));
		
		commandCenterScript.gameManagerScript.SetRemainingLifes(commandCenterScript.gameManagerScript.remainingLives - 1, true);
		// The road number is stored only while lives remain.
		if (commandCenterScript.gameManagerScript.GetRemainingLifes() != 0) {
			commandCenterScript.gameManagerScript.SetLevelRoadNum(shoppingCartScript.currentRoadBlockScript.levelSettingsScript.roadFixedActivationNum[2], true);
		}
		commandCenterScript.gameManagerScript.SetPlayerLevel(18, true);
		int time = commandCenterScript.gameManagerScript.GetCurrentLevelTime();
		if (time > commandCenterScript.gameManagerScript.GetLevelLongestTime(18)) {
			commandCenterScript.gameManagerScript.SetLevelLongestTime(18, time, true, true);
			commandCenterScript.newLongestTime = true;
		}
		
		// Marking the cart dead blocks the phase 1 handoff, EventBalloonAtDistination and
		// ActivateInput.
		shoppingCartScript.isDead = true;
		Invoke("ActivateCrashInfoPanel", 3);
	}
	
	void ActivateCrashInfoPanel () {
		commandCenterScript.infoMenuScript.crashPanelScript.CrashPanelIn();
	}
	
	void OnTriggerEnter(Collider other){
		// A hit counts only while the cart is alive and the balloon lies within 2 units of the
		// cart's centre along the cart's local x axis.
		if (!isHit && !shoppingCartScript.isDead) {
			if (Mathf.Abs(shoppingCartScript.transform.InverseTransformPoint(transform.position).x) < 2) {
				// The live cart, its camera, its wall detector and its input are shut down so the
				// scripted ending controls everything.
				shoppingCartScript.babyAnimator.gameObject.SetActive(false);
				shoppingCartScript.enabled = false;
				shoppingCartScript.wallDetectorScript.gameObject.SetActive(false);
				shoppingCartScript.inputManagerScript.canStartMoving = false;
				commandCenterScript.cameraScript.enabled = false;
				shoppingCartScript.TrailToggle(false);
				motherEndingScript.hitCollider.SetActive(false);
				myBalloon.collider.enabled = false;
				// Pool type 19 supplies the baby ragdoll. The last vacant index is reused and
				// removed from the vacancy list; if none is vacant, a new one is spawned and taken
				// as the parent's last child.
				int miscType = 19;
				int vacantNum = commandCenterScript.miscObjTypeVancant[miscType].Count;
				if (vacantNum > 0) {
					babyEnding = commandCenterScript.miscTypeParent[miscType].GetChild(commandCenterScript.miscObjTypeVancant[miscType][vacantNum-1]);
					commandCenterScript.miscObjTypeVancant[miscType].RemoveAt(vacantNum-1);
				}
				else {
					roadScript.levelSettingsScript.SpawnMiscObjToPool(miscType);
					babyEnding = commandCenterScript.miscTypeParent[miscType].GetChild(commandCenterScript.miscTypeParent[miscType].childCount-1);
				}
				babyEndingScript = babyEnding.GetComponent<babyEnding>();
				babyEnding.position = shoppingCartScript.babyAnimator.transform.position;
				babyEnding.rotation = shoppingCartScript.babyAnimator.transform.rotation;
				babyEnding.gameObject.SetActive(true);
				babyEnding.animation.Play("grabBalloon");
				
				
				babyRagdollHead = babyEndingScript.myRigibodies[2].transform;
				motherEndingScript.babyHead = babyRagdollHead;
				// A fresh empty transform, 1.1513 up and 0.17 forward in the baby's space, becomes
				// the hand point. Parenting it to the balloon, and the baby to it, lets the
				// balloon animation carry the baby.
				babyGrabPoint = new GameObject().transform;
				babyGrabPoint.position = babyEnding.TransformPoint(0f, 1.1513f, 0.17f);
				babyGrabPoint.rotation = babyEnding.rotation;
				babyGrabPoint.parent = myBalloon.transform;
				
				babyEnding.parent = babyGrabPoint;
				motherEndingScript.balloonString.parent = myBalloon.transform;
				// The ragdoll bodies stay kinematic with colliders off while the baby is animated;
				// BabyToRagdoll reverses both settings.
				for (int i=0; i<babyEndingScript.myRigibodies.Length; i++) {
					babyEndingScript.myRigibodies[i].isKinematic = true;
					babyEndingScript.myRigibodies[i].collider.enabled = false;
				}
				// The cart is left as a loose physics body: its mesh and four wheels get the death
				// material, forces are stopped, its main collider is turned off, and its centre of
				// mass and hinge are reset.
				shoppingCartScript.shoppingCartMesh.collider.material = shoppingCartScript.deathPhysicsMaterial;
				shoppingCartScript.wheels[0].collider.material = shoppingCartScript.deathPhysicsMaterial;
				shoppingCartScript.wheels[1].collider.material = shoppingCartScript.deathPhysicsMaterial;
				shoppingCartScript.wheels[2].collider.material = shoppingCartScript.deathPhysicsMaterial;
				shoppingCartScript.wheels[3].collider.material = shoppingCartScript.deathPhysicsMaterial;
				shoppingCartScript.inputManagerScript.StopAllForces();
				shoppingCartScript.transform.collider.enabled = false;
				shoppingCartScript.rigidbody.centerOfMass = Vector3.up;
				shoppingCartScript.myHingeJoint.axis = Vector3.one;
				shoppingCartScript.myHingeJoint.anchor = Vector3.up;
				animation.Play();
				successfulHit = true;
				finalScenePhase = 1;
				finalSceneLayerWeight = 0;
				
				shoppingCartScript.UI_ingameScript.EmergencyStopOut(true);

				commandCenterScript.PlaySoundEffects(commandCenterScript.deathSoundClip[1], 1);
			}
			// This sits outside the lateral check, so a miss also uses up the balloon and stops
			// motherEnding from updating the string.
			isHit = true;
			motherEndingScript.balloonHit = true;
		}
	}
	
	public void EventMotherCatchAction (){
		if (!motherEndingScript.isDead) {
			motherEndingScript.animation.CrossFade("catchAction", 0.3f);
		}
	}
	
	public void EventBabyFlyUp (){
		babyEnding.animation.CrossFade("flyUp", 0.5f);
		Invoke("FadeOutToEndingAnimation", 5);
		bool madeTransaction = false;
		int currentTime = commandCenterScript.gameManagerScript.GetCurrentLevelTime();
		// A run is a new best when it is faster than the stored completion time or when no
		// completion time is stored (0). Otherwise only a longer longest time is written. For
		// example, with 90 stored, a run of 80 sets the completion time to 80.
		if (currentTime < commandCenterScript.gameManagerScript.GetLevelCompleteTime(18) || commandCenterScript.gameManagerScript.levelCompleteTime[18] == 0) {
			madeTransaction = true;
			if (currentTime > commandCenterScript.gameManagerScript.GetLevelLongestTime(18)) {
				commandCenterScript.gameManagerScript.SetLevelLongestTime(18, currentTime, true, true);
			}
			commandCenterScript.gameManagerScript.SetLevelCompleteTime(18, currentTime, true, true);
		}
		else if (currentTime > commandCenterScript.gameManagerScript.levelLongestTime[18]) {
			madeTransaction = true;
			commandCenterScript.gameManagerScript.SetLevelLongestTime(18, currentTime, true, true);
		}
		if (madeTransaction) {
			// PlayerPrefs is flushed only when one of the times changed.
			PlayerPrefs.Save();
		}
	}
	
	public void EventBabyToCaught(){
		commandCenterScript.PlaySoundEffects(commandCenterScript.levelChangeClip, 1);
		babyEnding.animation.CrossFade("caught", 0.5f);
	}
	
	/// <summary>
	/// Ignored once the cart is dead; otherwise it starts phase 3 and turns the mother to the
	/// road's heading.
	/// </summary>
	public void EventBalloonAtDistination (){
		if (!shoppingCartScript.isDead) {
			animation.Play("balloonAtDistination");
			finalScenePhase = 3;
			motherEndingScript.animation.Play("runTowardBaby");
			(motherEndingScript.transform as Transform).eulerAngles = roadScript.transform.eulerAngles;
		}
	}
	
	void ActivateInput (){
		if (!shoppingCartScript.isDead) {
			currentTask = 1;
		}
	}
	
	void MotherToRagdoll () {
		motherEndingScript.isDead = true;
		motherEndingScript.animation.Stop();
		motherEndingScript.animation.enabled = false;
		for (int i=0; i<motherEndingScript.myRigidbodies.Length; i++) {
			motherEndingScript.myRigidbodies[i].isKinematic = false;
			motherEndingScript.myRigidbodies[i].collider.enabled = true;
		}
	}
	
	void BabyToRagdoll () {
		babyEnding.parent = null;
		babyEnding.animation.Stop();
		for (int i=0; i<babyEndingScript.myRigibodies.Length; i++) {
			babyEndingScript.myRigibodies[i].collider.enabled = true;
			babyEndingScript.myRigibodies[i].isKinematic = false;
		}
	}
	
	/// <summary>
	/// Starts task 2, so Update loads the next scene when the fade finishes.
	/// </summary>
	void FadeOutToEndingAnimation (){
		currentTask = 2;
		commandCenterScript.infoMenuScript.bgPlaneScript.FadeIn();
		shoppingCartScript.UI_ingameScript.UIOut();
	}
}
