/*
 * Drives the player's cart each frame. Update blends the baby rider's look-at, lean and
 * special-action animation layers. FixedUpdate raycasts for the road, switches trails on landing
 * and takeoff, and tracks progress along the current road block. LateUpdate swings the balloon.
 * Collisions are sorted by layer and by the struck rigidbody's drag value, then passed to Hit*
 * handlers that deduct health or call Death. Death swaps in a broken cart and a ragdoll baby,
 * applies forces chosen by death type and logs times and levels. The road-progress fields are
 * shared by CheckTargetProximity and NewRoadDetected. InitializeShoppingCart has to run before the
 * update methods, because it caches myTransform and they all use it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class shoppingCart : MonoBehaviour {
	public commandCenter commandCenterScript;
	public inputManager inputManagerScript;
	public roadManager roadManagerScript;
	public randomNumPool randomNumPoolScript;
	public UI_ingame UI_ingameScript;
	public wallDetector wallDetectorScript;
	public GameObject throughWallCheck;
	/// <summary>
	/// Index 0 is aimed in FixedUpdate and indexes 1 to 3 copy its rotation. Death also reads the
	/// colliders of indexes 0 to 3, so at least four entries are required.
	/// </summary>
	public Transform[] wheels;
	/// <summary>
	/// Gives the flattened point the wheels face away from, and, in control mode 0, the point four
	/// units above it that the balloon looks at.
	/// </summary>
	public Transform follower;
	public Transform deadBaby;
	/// <summary>
	/// BreakDeadBabyJoint sets breakForce to 1 on these joints. Entries that are already null are
	/// skipped.
	/// </summary>
	public CharacterJoint[] deadBabyJoint;
	/// <summary>
	/// Index 0 is the ragdoll root and receives every death force. DeadBabyInWater writes drag up
	/// to index 10, so water deaths need at least eleven entries.
	/// </summary>
	public Rigidbody[] deadBabyRigidbody;
	public Transform brokenCart;
	public Transform deadSmoke;
	public ParticleEmitter deadSmokeWhite;
	public Transform deadCarShadow;
	public TrailRenderer[] tireMarksTrail;
	public ParticleEmitter sparksEmitter;
	/// <summary>
	/// 0 means tire-mark trails with sparks, 1 means snow emitters, and 2 means no trail effect.
	/// TrailToggle and ChangeTrailType both switch on this value.
	/// </summary>
	public int currentTrailType;
	public ParticleEmitter trailSnow;
	public ParticleEmitter snowDust;
	public Transform shoppingCartMesh;
	public GameObject babyRagdoll;
	public Transform babyLookAtTarget;
	public Animator babyAnimator;
	/// <summary>
	/// Head-look state machine run by Update: 0 normal look-at, 1 fade out, 2 hold until
	/// boogleHeadEndTime, 3 fade back in, then back to 0.
	/// </summary>
	public int boggleHeadState;
	public float boogleHeadEndTime;
	public float boogleHeadStartTime;
	public AudioSource shoppingCartRoll;
	public musicPlay musicPlayScript;
	public babyIK babyIKScript;
	public GameObject jumpLandingSensor;
	public BoxCollider normalCollider;
	public GameObject frontTrigger;
	public SphereCollider sphereCollider;
	public divDetector divDetectorScript;
	public HingeJoint myHingeJoint;
	public GameObject rayGun;
	public GameObject dynamite;
	public Transform balloon_onBabyString;
	public Transform balloonRotPivot;
	public Transform balloonTarget;
	/// <summary>
	/// Smoothed balloon tilt written in LateUpdate. The x value is also reused in FixedUpdate to
	/// yaw the wheels.
	/// </summary>
	Vector2 lastBalloonTilt;
	public balloonBlack balloonBlackScript;
	public PhysicMaterial deathPhysicsMaterial;
	public Transform blobShadow;
	public blogShadowOrientation blogShadowOrientationScript;
	public timeReportContainer timeReportContainerScript;

	Transform myTransform;
	/// <summary>
	/// Mirrors the last TrailToggle call, so FixedUpdate toggles only when the airborne or jumping
	/// state actually changes.
	/// </summary>
	bool trailEnabled = true;

	/// <summary>
	/// Layer bitmask for the CheckRoad raycast.
	/// </summary>
	int layerMask = 768;
	/// <summary>
	/// Used by the layer 13 branch of OnCollisionEnter to confirm what was struck and read its
	/// surface normal.
	/// </summary>
	int layerMaskTouchables = 8192; // touchables (8192=touchables) -walls (256=walls)
	/// <summary>
	/// Used by the layer 19 branch of OnCollisionEnter when the cart strikes an already dead
	/// vehicle.
	/// </summary>
	int layerMaskDeadVehicles = 524288;

	/// <summary>
	/// A single hit record shared by CheckRoad and OnCollisionEnter. Each raycast overwrites it, so
	/// its values are only valid right after the cast that filled it.
	/// </summary>
	RaycastHit hit;
	public GameObject currentRoadBlock;
	public road currentRoadBlockScript;
	public bool isAirborne = false;
	/// <summary>
	/// Set once by Death and never cleared here. Nearly every handler checks it, so a dead cart
	/// cannot die twice or deduct more health.
	/// </summary>
	public bool isDead = false;

	Vector3 shoppingCartMeshOrientationChange;
	float lastRotLeftRight;	
	string deathType;
	/// <summary>
	/// Read by FixedUpdate while isTouchingWall is set: a positive side gives
	/// collisionXBounceAmount -0.05, and zero or a negative side gives +0.05.
	/// </summary>
	public int sideOfWallHit;
	public bool isTouchingWall = false;
	public int damageAmount_deco = 20;
	public int damageAmount_people = 20;


	/// <summary>
	/// Distance of the CheckRoad hit from a point one unit above the cart. Above 1.2 counts as
	/// airborne, and above 1.7 also starts the landing sensor.
	/// </summary>
	public float distanceToGround;
	/// <summary>
	/// Throttles CheckRoad to at most one raycast every 0.3 seconds of game time.
	/// </summary>
	float nextRayCastTime = -1f;
	public int turnLimit = 80;
	public int hitWallLimit = 70;
	float hitWallBounceAmount = 0.05f;

	/// <summary>
	/// Cart position in the local space of the current target marker. Negative z means the marker
	/// is still ahead, and y measures the drop below it for the off-road check.
	/// </summary>
	public Vector3 relativePosFromTarget;
	/// <summary>
	/// Index into pathTargetsCart, or into pathTargets when a road has no cart targets.
	/// NewRoadDetected resets it to 0, and CheckTargetProximity advances it but never past the last
	/// index.
	/// </summary>
	public int targetMarkerNum = 1;
	/// <summary>
	/// Progress through the current road block as distance divided by total length. A value above 1
	/// forces a switch to the next block.
	/// </summary>
	public float percentOnRoadBlock;
	public float distanceOnRoadBlock;
	/// <summary>
	/// Set by NewRoadDetected to the block length minus 20. For example, a 140-unit block enables
	/// the next road's colliders at 120.
	/// </summary>
	float nextRoadColliderActivateDistance;

	public bool makeCarsVisible;

	float rayCastDistance;
	Vector3 rayCheckDirection;

	/// <summary>
	/// Weight of the special-action animation layer. Update moves it according to specialAction.
	/// </summary>
	public float specialActionWeight;
	/// <summary>
	/// 0 means none, 1 holds while jumping, 2 rises to 1.5 and then fades, 3 plays on layer 4 until
	/// the animator reaches its "null" state, and 10 fades out.
	/// </summary>
	public int specialAction;
	/// <summary>
	/// Round-robin index from 0 to 5 that selects which spawn category CheckTargetProximity tests
	/// on a given call.
	/// </summary>
	int activationQueque = 0;

	/// <summary>
	/// Makes sure the next road's colliders are enabled only once per road block. NewRoadDetected
	/// clears it.
	/// </summary>
	bool nextRoadCollidersActivated = false;

	public float waterDeathYPos;


	/// <summary>
	/// Caches the transform and snaps balloonTarget to the balloon's current spot, so LateUpdate's
	/// copy back to the balloon starts in place. Then it hides the ray gun, the dynamite and the
	/// time report, and enables the component so the update methods start running.
	/// </summary>
	public void InitializeShoppingCart () {
		myTransform = transform;
		balloonTarget.position = balloon_onBabyString.position;
		// Putting the center of mass at the body's local origin gives the physics a fixed pivot,
		// whatever the collider layout is.
		rigidbody.centerOfMass = Vector3.zero;
		
		rayGun.SetActive (false);
		dynamite.SetActive(false);
		timeReportContainerScript.gameObject.SetActive (false);
		
		enabled = true;
	}
	
	void Update () {
		switch (boggleHeadState){
		case 0:
			babyAnimator.SetLookAtWeight(0.8f);
			babyAnimator.SetLookAtPosition(babyLookAtTarget.position);
			break;
		case 1:
			// The fade lasts half a second. For example, 0.25 s after the start the weight is 0.5,
			// and SmoothStep(0.8, 0, 0.5) gives a look-at weight of 0.4.
			float weight = (Time.time-boogleHeadStartTime)*2;
			
			// Clamping to 1 makes the fade end exactly at weight 0 before the state moves to
			// holding.
			if (weight>1){
				boggleHeadState = 2;
				weight = 1;
			}
			
			babyAnimator.SetLookAtWeight(Mathf.SmoothStep(0.8f, 0, weight));
			babyAnimator.SetLookAtPosition(babyLookAtTarget.position);
			break;
		case 2:
			// Look-at stays off until the end time. The clock then restarts so state 3 can reuse
			// the same half-second timing.
			if (Time.time>boogleHeadEndTime){
				boggleHeadState =3;
				boogleHeadStartTime = Time.time;
				babyAnimator.SetBool("BoggleHead", false); // force reset boggle head
			}
			break;
		case 3:
			weight = (Time.time-boogleHeadStartTime)*2;

			if (weight>1){
				// When the fade-in completes, animator layer 2 is zeroed and normal look-at
				// resumes in state 0.
				babyAnimator.SetLayerWeight(2, 0);
				boggleHeadState = 0;
				weight = 1;
			}

			babyAnimator.SetLookAtWeight(Mathf.SmoothStep(0, 0.8f, weight));
			babyAnimator.SetLookAtPosition(babyLookAtTarget.position);
			break;
			
		}
		// Layer 1 blends toward full when positionChange.y fell by more than 0.005 since the last
		// frame, and otherwise back to zero. At 4 per second a full swing takes 0.25 s.
		if (inputManagerScript.positionChange.y<inputManagerScript.lastPositionChange.y-0.005f){
			babyAnimator.SetLayerWeight(1, Mathf.MoveTowards(babyAnimator.GetLayerWeight(1), 1, 4*Time.deltaTime));
		}else{
			babyAnimator.SetLayerWeight(1, Mathf.MoveTowards(babyAnimator.GetLayerWeight(1), 0, 4*Time.deltaTime));
		}

		if (specialAction != 0) {
			switch (specialAction){
			case 1:
				if (inputManagerScript.isJumping){
					// While the jump lasts, the weight rises at 1.5 per second and is capped at 1.
					// When the jump ends, the action switches to the smooth fade-out of state 10.
					specialActionWeight = Mathf.MoveTowards(specialActionWeight, 1, Time.deltaTime*1.5f);
				}else{	
					specialAction = 10; // turn off the special action smoothly
				}
				break;
			case 2:
				// The weight grows at 4 per second with no cap until it passes 1.5, which takes
				// about 0.375 s from zero. State 10 then fades it from that value at 2.5 per
				// second, about 0.6 s.
				if (specialActionWeight<1.5f){
					specialActionWeight = specialActionWeight+Time.deltaTime*4;
				}else{	
					specialAction = 10;
				}
				break;
			case 3:
					specialActionWeight = Mathf.MoveTowards(specialActionWeight, 1, Time.deltaTime*1.5f);
					// when completed animation go to null animation
					if (babyAnimator.GetCurrentAnimatorStateInfo(4).IsName("null") && specialActionWeight>0.5f){
						specialAction = 0;
						specialActionWeight = 0;
						babyAnimator.SetInteger("SpecialAction",0);
						babyAnimator.SetLayerWeight(4, 0);
						
					}
				break;
			case 10:
				// Once the weight is exactly 0, the action clears and the animator integer resets,
				// so this block stops running on later frames.
				specialActionWeight = Mathf.MoveTowards(specialActionWeight, 0, Time.deltaTime*2.5f);
				if (specialActionWeight==0){
					specialAction = 0;
					babyAnimator.SetInteger("SpecialAction",0);
				}
				break;
			}
			// Action 3 drives animator layer 4 and every other action drives layer 3, matching the
			// layer that ChangeSpecialAction prepares.
			if (specialAction == 3){
				babyAnimator.SetLayerWeight(4, specialActionWeight);
			}else{
				babyAnimator.SetLayerWeight(3, specialActionWeight);
			}
		}
	}

	void FixedUpdate () {
		// While touching a wall, the input manager is pushed away from the side that was hit on
		// every physics step.
		if (isTouchingWall){
			if (sideOfWallHit>0){
				inputManagerScript.collisionXBounceAmount = -hitWallBounceAmount;
			}else{
				inputManagerScript.collisionXBounceAmount = hitWallBounceAmount;
			}
		}

		if (inputManagerScript.canStartMoving) {
			// Road raycasts and trail switching wait until the input manager allows movement.
			if (Time.time>nextRayCastTime){
				CheckRoad();
				nextRayCastTime = Time.time+0.3f;
			}
			// Trails and rolling sound go off in the air or while jumping and come back on
			// contact. The trailEnabled check limits this to one call per change.
			if (isAirborne || inputManagerScript.isJumping) { 
				if (trailEnabled) {
					TrailToggle(false);
				}
			} else {		
				if (!trailEnabled){	
					TrailToggle(true);
				}
			}
		}
		// Runs on every physics step, even before movement starts, so road progress and spawning
		// keep up with the cart.
		CheckTargetProximity();

		// The wheels face along the line from the follower to the cart at cart height, then yaw
		// five times the balloon tilt. A tilt of 2 adds 10 degrees. Control mode 2 leaves the
		// wheels alone.
		if (inputManagerScript.controlMode != 2){	
			Vector3 followerOriginalPos = follower.position;
			followerOriginalPos.y = myTransform.position.y;	
			wheels[0].rotation = Quaternion.LookRotation(myTransform.position-followerOriginalPos, Vector3.up);
			wheels[0].Rotate (0, lastBalloonTilt.x*5, 0);
			wheels[1].rotation = wheels[0].rotation;
			wheels[2].rotation = wheels[0].rotation;
			wheels[3].rotation = wheels[0].rotation;
		}
		// This is an exponential smoothing step. With a 0.02 s physics step, each step moves 16%
		// of the way toward rotationChange.y.
		float lerpedValue = Mathf.Lerp(lastRotLeftRight, inputManagerScript.rotationChange.y, 8*Time.deltaTime);
		babyAnimator.SetFloat("RotLeftRight", lerpedValue); 
		lastRotLeftRight = lerpedValue;

	}



	void LateUpdate () {
		// The balloon is snapped to balloonTarget before it is oriented, so rotation is always
		// applied at the current anchor.
		balloon_onBabyString.position = balloonTarget.position;

		switch (inputManagerScript.controlMode){
		case 0:
			// The target tilt is ten times the input rotation change. For example, 0.5 tilts
			// toward 5 degrees at a rate of 3.5 per second.
			lastBalloonTilt.x = Mathf.Lerp (lastBalloonTilt.x, inputManagerScript.rotationChange.y*10, Time.deltaTime*3.5f);
			balloon_onBabyString.LookAt(follower.TransformPoint(0, 4, 0));
			balloon_onBabyString.Rotate(0, lastBalloonTilt.x, 0);
			break;
		case 1:
			// Sideways movement since the last frame times 2000 sets the target. A 0.002 shift
			// aims for a tilt of 4, approached slowly at a rate of 1 per second.
			lastBalloonTilt.x = Mathf.Lerp (lastBalloonTilt.x, (inputManagerScript.positionChange.x-inputManagerScript.lastPositionChange.x)*2000, Time.deltaTime*1f);
			balloon_onBabyString.rotation = myTransform.rotation*Quaternion.Euler(-90,0,0);
			balloon_onBabyString.Rotate(0, -lastBalloonTilt.x, 0);
			break;
		case 2:
			// Both sideways and forward movement deltas tilt the balloon, each scaled by 1000 and
			// smoothed at a rate of 3 per second.
			lastBalloonTilt.x = Mathf.Lerp (lastBalloonTilt.x, (inputManagerScript.positionChange.x-inputManagerScript.lastPositionChange.x)*1000, Time.deltaTime*3);
			lastBalloonTilt.y = Mathf.Lerp (lastBalloonTilt.y, (inputManagerScript.positionChange.z-inputManagerScript.lastPositionChange.z)*1000, Time.deltaTime*3);
			
			balloon_onBabyString.rotation = myTransform.rotation*Quaternion.Euler(-90,0,0);
			balloon_onBabyString.Rotate(lastBalloonTilt.y, lastBalloonTilt.x, 0);
			break;
		}
		
		// Inside ±4 the pivot spins steadily at 140 degrees per second, with direction set by the
		// tilt's sign. Beyond that, spin speed scales with tilt, so a tilt of 8 gives -280 degrees
		// per second.
		if (lastBalloonTilt.x<4 && lastBalloonTilt.x>-4){
			if (lastBalloonTilt.x >= 0) {	
				balloonRotPivot.Rotate(0, 0, -140*Time.deltaTime);
			} else {
				balloonRotPivot.Rotate(0, 0, 140*Time.deltaTime);
			}
		} else {
			balloonRotPivot.Rotate(0, 0, -lastBalloonTilt.x*35*Time.deltaTime);
		}
	}



	/// <summary>
	/// Handles collisions only while alive and only on layers 13 and 19. Other layers pass through
	/// untouched.
	/// </summary>
	void OnCollisionEnter (Collision collision) {
		if (!isDead) {
			switch (collision.gameObject.layer) {
			/* layer 9 = road, 10 = road ignore collision*/
			case 13: // layer for deco, people, moving objects and biker
				if (collision.gameObject.rigidbody != null){
					// Casts five units forward from one unit behind the cart, at half height and
					// at the local x of the first contact. This confirms the struck object lies
					// ahead and supplies the surface normal used below.
					if (Physics.Raycast (myTransform.TransformPoint (myTransform.InverseTransformPoint (collision.contacts[0].point).x, 0.5f, -1), myTransform.TransformDirection (Vector3.forward), out hit, 5, layerMaskTouchables)) {
						Vector3 hitNormal = hit.normal;
						hitNormal.y = 0;
						float normalCartAngle = 0;
						// The struck rigidbody's drag is used as a type code: 2 biker, 3 special
						// car, 4 train, 0 or 5 car, 6 fixed structure. Any other value is ignored.
						switch ((int) collision.gameObject.rigidbody.drag) {
						case 2: // biker
							HitBiker (collision.gameObject);
							break;
						case 3: // specialcar
							
							// if players cart is head on with the car, it's bad. Play metal sound and return without doing anything
							normalCartAngle = Vector3.Angle (myTransform.TransformDirection (Vector3.back), hitNormal);
							// An angle under 60 means the struck face points back at the cart
							// within 60 degrees, a near-square hit. Wider glancing hits only play
							// a metal sound.
							if (normalCartAngle < 60) {
								HitDeadCar (collision.gameObject, hit.point + Vector3.up);
							} else {
								commandCenterScript.PlaySoundEffects (commandCenterScript.metalHitClip [1]);
							}
							break;
						case 4: // train
							normalCartAngle = Vector3.Angle (myTransform.TransformDirection (Vector3.back), hitNormal);
							if (normalCartAngle < 60){
								HitCrossingObsticle (collision.gameObject, hit.point + Vector3.up);
							}else{
								commandCenterScript.PlaySoundEffects (commandCenterScript.metalHitClip[1]);
							}
							break;
						case 0: // car 
						case 5: // legacy car case

							normalCartAngle = Vector3.Angle (myTransform.TransformDirection (Vector3.back), hitNormal);
							
							if (normalCartAngle < 60){
								HitCar (collision.gameObject, hit.point + Vector3.up, normalCartAngle);
							}else{
								commandCenterScript.PlaySoundEffects (commandCenterScript.metalHitClip[1]);
							}
							break;
						case 6: // fixed structure obsticles
							normalCartAngle = Vector3.Angle (myTransform.TransformDirection (Vector3.back), hitNormal);
							// Fixed structures use a wider 80-degree window, so more angled hits
							// still kill.
							if (normalCartAngle < 80){
								// Health is zeroed before Death runs. The ragdoll joints break
								// after Death, once the dead baby is active.
								commandCenterScript.gameManagerScript.SetHealth(-1);
								commandCenterScript.PlaySoundEffects (commandCenterScript.deathSoundClip[0]);
								shoppingCartRoll.Stop ();
								if(!isDead) {
									SpawnDeathIcon (Camera.main.transform.InverseTransformPoint (hit.point + Vector3.up));
									Death ("hitObsticle");
								}
								if (currentRoadBlockScript.isFixedRoad ||  currentRoadBlockScript.isFixedIntervalRoad) {
									BreakDeadBabyJoint (true);
								}
							}else{
								commandCenterScript.PlaySoundEffects (commandCenterScript.metalHitClip[1]);
							}
							break;
						}
					}
				}
				break;
			/* dead car (for people stuck on car) */
			case 19:
				// Dead vehicles are tested the same way, but with the dead-vehicle mask and the
				// same 60-degree rule.
				if (collision.gameObject.rigidbody != null){
					
					if (Physics.Raycast (myTransform.TransformPoint (myTransform.InverseTransformPoint (collision.contacts[0].point).x, 0.5f, -1), myTransform.TransformDirection (Vector3.forward), out hit, 5, layerMaskDeadVehicles)) {
						Vector3 hitNormal = hit.normal;
						hitNormal.y = 0;
							
						float normalCartAngle = Vector3.Angle (myTransform.TransformDirection (Vector3.back), hitNormal);
						
						if (normalCartAngle < 60){
							HitDeadCar (collision.gameObject, hit.point + Vector3.up);
						}else{
							commandCenterScript.PlaySoundEffects (commandCenterScript.metalHitClip[1]);
						}
					} 
				}
				break;
			}
		}
	}



	/// <summary>
	/// In control mode 2 it casts 80 units backward along the cart, and otherwise 30 units straight
	/// down, always from one unit above the cart.
	/// </summary>
	void CheckRoad () {
		if (inputManagerScript.controlMode == 2){
			rayCheckDirection = myTransform.TransformDirection(Vector3.back);
			rayCastDistance = 80;
		}else{
			rayCheckDirection = Vector3.down;
			rayCastDistance = 30;
		}
		
		if (Physics.Raycast(myTransform.position+Vector3.up, rayCheckDirection, out hit, rayCastDistance, layerMask)){
			distanceToGround = hit.distance;
			// A new road is recognised only when the hit collider's parent differs from the
			// current block and the collider is not on layer 9.
			if (currentRoadBlock != hit.collider.transform.parent.gameObject && hit.collider.gameObject.layer != 9) {
				NewRoadDetected(hit.collider.transform.parent.gameObject);
			}
			
			if (inputManagerScript.controlMode != 2){	
				// Airborne state is not updated while the landing sensor is active. For example, a
				// distance of 1.5 marks the cart airborne without starting the sensor.
				if (!jumpLandingSensor.activeSelf){
					if (distanceToGround > 1.2f){
						isAirborne = true;
						if (distanceToGround > 1.7f){
							StartCoroutine(inputManagerScript.ActivateJumpLandingSensor());
						}
					}else{
						isAirborne = false;
					}
				}
			}
			
		}else{
			// Finding no ground makes the cart airborne, except in control mode 2, where the flag
			// is left as it was.
			if (inputManagerScript.controlMode != 2){
				isAirborne = true;
			}
		}
	}
	
	
	/// <summary>
	/// Measures progress by adding the current marker's stored distance to the cart's local z. A
	/// stored 40 with the cart five units short (z of -5) gives 35. It then checks for falling off
	/// the road, converts distance to a percentage, runs one spawn check and advances the marker.
	/// </summary>
	void CheckTargetProximity (){
		/* 
		 * - the carts position must be between path target idx and path target idx-1  
		 * - the target idx only changes when the cart passes target idx - 1 
		 * */
		
		if (currentRoadBlockScript.pathTargetsCart.Length == 0){
			// Road blocks without cart-specific targets fall back to the shared pathTargets and
			// markerToMarkerDist tables.
			relativePosFromTarget = currentRoadBlockScript.pathTargets[targetMarkerNum].InverseTransformPoint(myTransform.position); // Z = distance from cart to the Z axis of the target
			distanceOnRoadBlock = currentRoadBlockScript.roadSpecsScript.markerToMarkerDist[targetMarkerNum]+relativePosFromTarget.z;
		}else{
			relativePosFromTarget = currentRoadBlockScript.pathTargetsCart[targetMarkerNum].InverseTransformPoint(myTransform.position); // Z = distance from cart to the Z axis of the target
			distanceOnRoadBlock = currentRoadBlockScript.roadSpecsScript.markerToMarkerCartDist[targetMarkerNum]+relativePosFromTarget.z;
		}
		
		// Roads flagged checkOffRoad kill once the cart is 4 units below the marker, and other
		// roads only at 120 below. Death's isDead guard makes repeat calls harmless.
		if (currentRoadBlockScript.checkOffRoad){
			if (relativePosFromTarget.y <-4){
				SpawnDeathIcon (commandCenterScript.cameraScript.cameraMain.InverseTransformPoint(myTransform.position));
				Death ("fallingOffRoad");
			}
		}else{
			if (relativePosFromTarget.y <-120){
				SpawnDeathIcon (commandCenterScript.cameraScript.cameraMain.InverseTransformPoint(myTransform.position));
				Death ("fallingOffRoad");
			}
		}
		
		// For example, 35 units into a 140-unit block gives 0.25.
		percentOnRoadBlock = distanceOnRoadBlock/currentRoadBlockScript.roadSpecsScript.roadBlockTotalLength;

		if (percentOnRoadBlock>1){
			// This switch happens even if the raycast has not seen the next road, and it resets
			// distance and percentage to zero.
			NewRoadDetected (currentRoadBlockScript.nextRoadScript.gameObject);
		}

		// On every frame, sequentially check things that need to be updated based on where the cart is in a road block.
        if (distanceOnRoadBlock>nextRoadColliderActivateDistance && !nextRoadCollidersActivated){	
			// On the step that enables the next road's colliders, the spawn queue is skipped and
			// its index does not advance.
			currentRoadBlockScript.nextRoadScript.EnableRoadColliders ();
			nextRoadCollidersActivated = true;	
		}else{
			// Only one of six spawn categories is tested per call, so each category is checked
			// every sixth call. At 50 steps a second that is about eight checks per second.
			switch (activationQueque){
			case 0:
				if (roadManagerScript.roadBlockToActiveScript.myRenderers.Length>0 && percentOnRoadBlock>=roadManagerScript.nextRoadRendererSpawnPercent){
					roadManagerScript.ActivateRoadRenderer (percentOnRoadBlock);
				}
				break;
			case 1:

				if (roadManagerScript.numOfMovingObjSpawned<roadManagerScript.movingObjToSpawn && percentOnRoadBlock>=roadManagerScript.nextMovingObjSpawnPercent){	
					roadManagerScript.RelocateMovingObj (percentOnRoadBlock);
				}
				break;
			case 2:

				if (roadManagerScript.roadBlockToActiveScript.hasStaticObjs && percentOnRoadBlock>=roadManagerScript.nextStaticObjSpawnPercent){
					roadManagerScript.RelocateStaticObjs (percentOnRoadBlock);
				}
				break;
			case 3:

				if (roadManagerScript.numOfPeopleSpawned<roadManagerScript.peopleToSpawn && percentOnRoadBlock>=roadManagerScript.nextPeopleObjSpawnPercent){
					roadManagerScript.RelocatePeopleObjs (percentOnRoadBlock);
				}
				break;
			case 4:

				if (roadManagerScript.roadBlockToActiveScript.hasCrossingObjs && percentOnRoadBlock>=roadManagerScript.nextCrossingObjSpawnPercent){
					roadManagerScript.RelocateCrossingObjs (percentOnRoadBlock);
				}
				break;
			case 5:

				if (roadManagerScript.roadBlockToActiveScript.hasPowerUps && percentOnRoadBlock>=roadManagerScript.nextPowerUpObjSpawnPercent){
					roadManagerScript.RelocatePowerUp (percentOnRoadBlock);
				}
				break;
			}
			if (activationQueque == 5){
				activationQueque = 0;
			}else{	
				activationQueque++;
			}
		}

        // The marker advances once the cart is within one unit of its plane or past it. It stops
        // at the last index, so progress can exceed 1 and trigger the road switch.
        if (relativePosFromTarget.z >= -1)
        {
			if (currentRoadBlockScript.pathTargetsCart.Length == 0){
				if (targetMarkerNum < (currentRoadBlockScript.pathTargets.Length - 1)){
					targetMarkerNum++;
				}
			}else{
				if (targetMarkerNum < (currentRoadBlockScript.pathTargetsCart.Length - 1)) {
					targetMarkerNum++;
				}	
			}
        }	
}



	/// <summary>
	/// Runs once. It stops input, gives the colliders the death material, replaces the cart mesh
	/// with the broken cart and the animated baby with the ragdoll, hands the detached mesh a
	/// deathCountdown, applies forces for the given type, then updates the camera, UI and lives,
	/// logs progress and disables this component.
	/// </summary>
	public void Death(string type) {
		if (!isDead) {
			isDead = true;
			deathType = type;
			commandCenterScript.brickWallElements[commandCenterScript.currentBrickWallNum].layer = 9;	// turn off collision for brick wall until its displayed (9=channelcollision)		
			musicPlayScript.TurnOffMusicAndIcon();
			// The next road's colliders are enabled so the falling debris has ground to land on.
			currentRoadBlockScript.nextRoadScript.EnableRoadColliders ();
			// In this level, unless the checkpoint is 4, road tracking moves to the next block
			// straight away.
			if (currentRoadBlockScript.levelSettingsScript.levelNum == 12 && commandCenterScript.gameManagerScript.GetCheckpoint () != 4){ //12 is the mini game
				NewRoadDetected (currentRoadBlockScript.nextRoadScript.gameObject);
			}

			inputManagerScript.canStartMoving = false;
			
			// The cart body and all four wheel colliders take the death physics material.
			shoppingCartMesh.collider.material = deathPhysicsMaterial;
			wheels[0].collider.material = deathPhysicsMaterial;
			wheels[1].collider.material = deathPhysicsMaterial;
			wheels[2].collider.material = deathPhysicsMaterial;
			wheels[3].collider.material = deathPhysicsMaterial;		

			TrailToggle (false);
			blobShadow.gameObject.SetActive(false);

			shoppingCartMesh.renderer.enabled = false;
			// The broken cart takes the mesh's pose and is parented to it, so it follows the mesh,
			// which is detached below and keeps simulating after this object is deactivated.
			brokenCart.position = shoppingCartMesh.position;
			brokenCart.rotation = shoppingCartMesh.rotation;
			brokenCart.parent = shoppingCartMesh;
			brokenCart.parent = shoppingCartMesh;
			brokenCart.gameObject.SetActive(true);
			inputManagerScript.StopAllForces ();

			transform.collider.enabled = false;
			
			// Removing the hinge frees the mesh from this body before the mesh is unparented.
			Destroy (myHingeJoint);

			shoppingCartMesh.parent = null;

			// The rest of this method still runs after the GameObject is deactivated. Only future
			// update callbacks stop.
			gameObject.SetActive (false);
							
			babyAnimator.gameObject.SetActive (false);
			// The ragdoll starts from the animated baby's exact pose, so the swap is not visible.
			deadBaby.position = babyAnimator.gameObject.transform.position;
			deadBaby.rotation = babyAnimator.gameObject.transform.rotation;
			deadBaby.gameObject.SetActive (true);

			deathCountdown deathCountdownScript = shoppingCartMesh.gameObject.AddComponent <deathCountdown>();
			deathCountdownScript.commandCenterScript = commandCenterScript;
			deathCountdownScript.shoppingCartScript = this;
			deathCountdownScript.deathType = deathType;
			
			// once the death physics are computed, add forces to dead baby animated smart object
			deadBabyRigidbody[0].AddTorque (Vector3.left*4000);
			// For example, hitObsticle pushes the ragdoll by a small random sideways amount, 3 up
			// and 2 forward, times 2000, and tosses the cart mesh up with a strong spin. Unlisted
			// types get only the torque.
			switch (type){
			case "hitObsticle":
				deadBabyRigidbody[0].AddForce (myTransform.TransformDirection (randomNumPoolScript.GetRandomRange (-3, 3)*0.1f, 3, 2)*2000);
				shoppingCartMesh.rigidbody.AddForce (myTransform.TransformDirection (0, 2, 0)*900);
				shoppingCartMesh.rigidbody.AddRelativeTorque (Vector3.up*80000);
				break;
			case "fallingOffRoad":
				deadBabyRigidbody[0].AddForce (myTransform.TransformDirection (randomNumPoolScript.GetRandomRange (-3, 3)*0.1f, 2, 3)*3000);
				commandCenterScript.cameraScript.relativeCameraPosOnDeath = commandCenterScript.cameraScript.cameraTarget.position-deadBabyRigidbody[0].position;
				shoppingCartMesh.rigidbody.AddForce ((myTransform.position-commandCenterScript.cameraScript.transform.position).normalized*100);
				break;
			case "hitWall":
				deadBabyRigidbody[0].AddForce (myTransform.TransformDirection (randomNumPoolScript.GetRandomRange (-3, 3)*0.1f, 3, 2)*2500);
				shoppingCartMesh.rigidbody.AddForce (0, 2320, 0);
				break;
			case "trialDone":
				deadBabyRigidbody[0].AddForce (myTransform.TransformDirection (randomNumPoolScript.GetRandomRange (-3, 3)*0.1f, 3, 2)*2500);
				shoppingCartMesh.rigidbody.AddForce (0, 2320, 0);
				break;
			case "hitPeople":
				deadBabyRigidbody[0].AddForce (myTransform.TransformDirection (randomNumPoolScript.GetRandomRange (-3, 3)*0.1f, 2, 3)*1500);
				shoppingCartMesh.rigidbody.AddForce (myTransform.TransformDirection (0, 1, 2)*500);
				shoppingCartMesh.rigidbody.AddTorque (Vector3.left*2000);
				break;
			case "noEnergy":
				deadBabyRigidbody[0].AddForce (myTransform.TransformDirection (randomNumPoolScript.GetRandomRange (-3, 3)*0.1f, 2, 3)*2000);
				shoppingCartMesh.rigidbody.AddForce (myTransform.TransformDirection (0, 1, 2)*900);
				shoppingCartMesh.rigidbody.AddTorque (Vector3.left*2000);
				break; 
			case "deadlyObsticle":
				deadBabyRigidbody[0].AddForce (myTransform.TransformDirection (randomNumPoolScript.GetRandomRange (-3, 3)*0.1f, 3, 2)*2500);
				shoppingCartMesh.rigidbody.AddForce (0, 2320, 0);
				break;
			case "worm":
				shoppingCartMesh.rigidbody.AddForce (myTransform.TransformDirection (1, 2, 1)*3000);
				break;
			// Water deaths raise drag on the cart and ragdoll instead of launching them, and they
			// record the camera offset from the cart.
			case "fallingInWater":
				DeadShoppingCartInWater ();
				DeadBabyInWater ();
				commandCenterScript.cameraScript.relativeCameraPosOnDeath = commandCenterScript.cameraScript.cameraTarget.position-myTransform.position;
				break;
			case "div":
				// Direction toward the current target, with its height forced to 1 after
				// normalising, so the push always has a strong upward part.
				Vector3 dirToTarget = (currentRoadBlockScript.pathTargets[targetMarkerNum].position - myTransform.position).normalized;
				dirToTarget.y = 1;
				deadBabyRigidbody[0].AddForce (dirToTarget*5000);
				commandCenterScript.cameraScript.relativeCameraPosOnDeath = commandCenterScript.cameraScript.cameraTarget.position-deadBabyRigidbody[0].position;
				shoppingCartMesh.rigidbody.AddForce ((myTransform.position-commandCenterScript.cameraScript.transform.position).normalized*100);
				break;
			}

			// The camera reaction, the emergency-stop UI and the loss of one life follow the
			// forces.
			commandCenterScript.cameraScript.SetDeathReaction (type);
			
			commandCenterScript.shoppingCartScript.UI_ingameScript.EmergencyStopOut (true);
			commandCenterScript.gameManagerScript.SetRemainingLifes(commandCenterScript.gameManagerScript.remainingLives - 1, true);

			// Level time, player level and road number are logged after lives are decremented.
			if (commandCenterScript.gameManagerScript.GetRemainingLifes() == 0) {	
				LogCurrentLevelTime ();
				LogPlayerLevel ();
				LogLevelRoadNum ();
			}else{
				LogCurrentLevelTime ();
				LogPlayerLevel ();
				LogLevelRoadNum (); 
			}
			// Disabling the component stops its Update, FixedUpdate and LateUpdate from running on
			// the dead cart.
			enabled = false;
		}
	}
	/// <summary>
	/// Pushes the ragdoll down into the water, raises drag per body so the limbs move sluggishly
	/// (25 and 30 on some), then adds a final upward and forward push of 3000.
	/// </summary>
	public void DeadBabyInWater () {
		deadBabyRigidbody[0].AddForce (Vector3.down*8000);
		deadBabyRigidbody[0].drag =1;
		deadBabyRigidbody[1].drag =10;
		deadBabyRigidbody[2].drag =10;
		
		deadBabyRigidbody[4].drag =25;
		deadBabyRigidbody[6].drag =25;
		deadBabyRigidbody[8].drag =25;
		deadBabyRigidbody[10].drag =25;
		
		deadBabyRigidbody[3].drag =10;
		deadBabyRigidbody[5].drag =30;
		deadBabyRigidbody[7].drag =10;
		deadBabyRigidbody[9].drag =30;
		deadBabyRigidbody[0].AddForce (myTransform.TransformDirection (randomNumPoolScript.GetRandomRange (-3, 3)*0.1f, 2, 3)*3000);
	}
	/// <summary>
	/// High drag and angular drag on both the cart body and the mesh make the wreck settle in
	/// water.
	/// </summary>
	public void DeadShoppingCartInWater () {
		rigidbody.drag = 10;
		shoppingCartMesh.rigidbody.drag = 10;
		rigidbody.angularDrag = 40;
		shoppingCartMesh.rigidbody.angularDrag = 40;
	}

	/// <summary>
	/// The level index comes from the game manager. Levels 7 and above are skipped unless
	/// isProVersion is set. A time longer than the stored longest replaces it and sets
	/// newLongestTime.
	/// </summary>
	void LogCurrentLevelTime () {
		int levelNum = commandCenterScript.gameManagerScript.GetLevelNum(currentRoadBlockScript.levelSettingsScript); // 0 based
		
		if (levelNum >= 7 && !commandCenterScript.gameManagerScript.isProVersion) {	
		} else {
			if (commandCenterScript.gameManagerScript.GetCurrentLevelTime () > commandCenterScript.gameManagerScript.GetLevelLongestTime (levelNum)) { 
				commandCenterScript.gameManagerScript.SetLevelLongestTime (levelNum, commandCenterScript.gameManagerScript.currentLevelTime);
				commandCenterScript.newLongestTime = true;
			}
		}
	}

	void LogPlayerLevel () { 
		commandCenterScript.gameManagerScript.SetPlayerLevel (commandCenterScript.gameManagerScript.GetLevelNum(currentRoadBlockScript.levelSettingsScript));
	}

	/// <summary>
	/// The value 999 means not found. If the current road's name matches a fixed-road pool entry
	/// (index 1 onward), the saved road number is one less than the block's number unless the road
	/// is that entry's activation road. Some levels then clamp the value.
	/// </summary>
	void LogLevelRoadNum () {
		if (currentRoadBlockScript.isFixedRoad) {
			int suckyRoadNum = 999;
			for (int i = 1; i<currentRoadBlockScript.levelSettingsScript.roadFixed.Length; i++) {
				if (currentRoadBlockScript.levelSettingsScript.fixedRoadPool[i].name == currentRoadBlockScript.gameObject.name) { // true if sucky/special road
					suckyRoadNum = currentRoadBlockScript.levelSettingsScript.roadFixedActivationNum [i];
					break;
				}
			}
			
			if (suckyRoadNum != 999) { //special or sucky road
				if (currentRoadBlockScript.levelRoadNum != suckyRoadNum) { // not at special road
					commandCenterScript.gameManagerScript.SetLevelRoadNum(commandCenterScript.gameManagerScript.GetLevelRoadNumFromRoadBlock(currentRoadBlockScript)-1);
				} else { // at special road
					commandCenterScript.gameManagerScript.SetLevelRoadNum(commandCenterScript.gameManagerScript.GetLevelRoadNumFromRoadBlock(currentRoadBlockScript));
				}
			} else { //normal fixed road
				commandCenterScript.gameManagerScript.SetLevelRoadNum(commandCenterScript.gameManagerScript.GetLevelRoadNumFromRoadBlock(currentRoadBlockScript));
			}
		} else {
			commandCenterScript.gameManagerScript.SetLevelRoadNum(commandCenterScript.gameManagerScript.GetLevelRoadNumFromRoadBlock(currentRoadBlockScript));
		}

		switch (commandCenterScript.gameManagerScript.GetPlayerLevel ()) {			
		case 14: // police 
			// In level 14, game mode 0, reaching the last activation road stores one less.
			if (commandCenterScript.gameManagerScript.gameMode == 0 && commandCenterScript.gameManagerScript.GetLevelRoadNum () == commandCenterScript.shoppingCartScript.currentRoadBlockScript.levelSettingsScript.roadFixedActivationNum [commandCenterScript.shoppingCartScript.currentRoadBlockScript.levelSettingsScript.roadFixedActivationNum.Length - 1]) { // clamp road display at ultra special i.e don't go to level 5 in police
				commandCenterScript.gameManagerScript.SetLevelRoadNum(commandCenterScript.gameManagerScript.levelRoadNum-1);
			}
			break;
		case 16: // arctic
			// In level 16 any road up to 3 is stored as road 1.
			if (commandCenterScript.gameManagerScript.GetLevelRoadNum()<=3) // show 1st road at 3 road
				commandCenterScript.gameManagerScript.SetLevelRoadNum (1);
			break;
		case 18: // race
			// In level 18 the stored road is capped at the third activation number.
			if (commandCenterScript.gameManagerScript.GetLevelRoadNum () >= currentRoadBlockScript.levelSettingsScript.roadFixedActivationNum [2]) { // clamp road display at ultra special i.e don't go to level 7 in race
				commandCenterScript.gameManagerScript.SetLevelRoadNum (currentRoadBlockScript.levelSettingsScript.roadFixedActivationNum [2]);
			}
			break;
		}
	}

	/// <summary>
	/// Stores the action and sets the animator integer for actions 1 to 3. Action 3 also zeroes the
	/// weight and layer 3, so its fade on layer 4 starts from nothing. Other values, such as 10,
	/// are only stored.
	/// </summary>
	public void ChangeSpecialAction (int theSpecialAction) {
		specialAction = theSpecialAction;
		switch (theSpecialAction)
		{
		case 1:
			babyAnimator.SetInteger("SpecialAction",1);
			break;
		case 2:
			babyAnimator.SetInteger("SpecialAction",2);
			break;
		case 3:
			specialActionWeight = 0;
			babyAnimator.SetInteger("SpecialAction",3);
			babyAnimator.SetLayerWeight(3, 0);
			break;
		}
	}
		
	public void TrailToggle (bool turnOn) {
		if (turnOn) {
			// Rolling sound starts only on the ground and only when playerSound is 1.
			if (!isAirborne && commandCenterScript.gameManagerScript.playerSound == 1) {
				shoppingCartRoll.Play ();
			}
			// Type 0 enables every tire trail and bursts sparks. Type 1 turns on snow emission and
			// emits four dust particles. Type 2 changes nothing visual, but the flag still
			// updates.
			switch (currentTrailType) {
			case 0:
				for (int i=0; i<tireMarksTrail.Length; i++) {
					tireMarksTrail[i].enabled = true;
				}
				Sparks ();
				break;
			case 1:
					trailSnow.emit = true;
					snowDust.emit = true;
					snowDust.Emit (4);
				break;
			}
			trailEnabled = true;
		} else {
			// Turning off always stops the rolling sound, for any trail type.
			shoppingCartRoll.Stop ();
			switch (currentTrailType) {
			case 0:
				for (int i=0; i<tireMarksTrail.Length; i++) {
					tireMarksTrail[i].enabled = false;
				}
				break;
			case 1:
				trailSnow.emit = false;
				snowDust.emit = false;
				break;
			}
			trailEnabled = false;
		}
	}

	/// <summary>
	/// Deactivates the objects of the current trail type, then activates the new one with trails
	/// matching the airborne state. It also swaps this object's audio clip and restarts rolling if
	/// grounded. An unknown type hides the old effect but leaves currentTrailType unchanged.
	/// </summary>
	public void ChangeTrailType (int trailType){
		switch (currentTrailType){
		case 0:
			for (int i=0; i<tireMarksTrail.Length; i++) {
				tireMarksTrail[i].gameObject.SetActive(false);
			}
			break;
		case 1:
			trailSnow.gameObject.SetActive(false);
			break;
		case 2:
			break;
		}
		
		switch (trailType){
		case 0:
			for (int i=0; i<tireMarksTrail.Length; i++) {
				tireMarksTrail[i].gameObject.SetActive(true);
				if (isAirborne){
					tireMarksTrail[i].enabled = false;
				}else{
					tireMarksTrail[i].enabled = true;
				}
			}
			audio.clip = commandCenterScript.rollingClips[0];
			if (!isAirborne && commandCenterScript.gameManagerScript.playerSound == 1) {
				shoppingCartRoll.Play ();
			}
			currentTrailType = 0;
			break;
		case 1:
			trailSnow.gameObject.SetActive (true);
			trailSnow.enabled = true;
			audio.clip = commandCenterScript.rollingClips[1];
			if (!isAirborne && commandCenterScript.gameManagerScript.playerSound == 1) {
				shoppingCartRoll.Play ();
			}
			currentTrailType = 1;
			break;
		case 2:
			currentTrailType = 2;
			break;
		}	
	}

	/// <summary>
	/// Takes the last vacant crash-icon index from pool 0 and removes it, then shows and animates
	/// that child. Callers pass camera-space points, which become the icon's local position. If the
	/// pool is empty or the cart is dead, nothing happens.
	/// </summary>
	public void SpawnDeathIcon (Vector3 spawnPos){	
		if (!isDead) {
			int iconsAvailble = commandCenterScript.animatedIconsTypeVancant [0].Count; // 0 = crash icon
			GameObject crashIcon = null;
			if (iconsAvailble > 0) {
				crashIcon = commandCenterScript.animatedIconsTypeParent [0].GetChild (commandCenterScript.animatedIconsTypeVancant [0] [iconsAvailble - 1]).gameObject;
				commandCenterScript.animatedIconsTypeVancant [0].RemoveAt (iconsAvailble - 1);
			}
			if (crashIcon != null) {
				crashIcon.transform.localPosition = spawnPos;
				crashIcon.SetActive (true);
				Animation theAnimation = crashIcon.transform.GetChild (0).animation;
				theAnimation.enabled = true;
				theAnimation.renderer.enabled = true;
				theAnimation.Play ();
			}
		}
	}
	
	/// <summary>
	/// Branches on level number. Each level looks up its own character script on the hit object or
	/// its parents and ragdolls it, usually with a smaller force and useSmallForceDeath when health
	/// is already zero or below. Missing scripts usually fall back to HitPressPerson.
	/// </summary>
	public void HitPeople (GameObject thePersonHit) {
		switch (currentRoadBlockScript.levelSettingsScript.levelNum){
		case 1: //mall level
			crashDummy crashDummyScript = thePersonHit.transform.parent.GetComponent <crashDummy>();
			if (crashDummyScript == null){
				HitPressPerson (thePersonHit);
			}else if (!crashDummyScript.isDead){
				// The random index runs from 0 to the clip count minus one.
				commandCenterScript.PlaySoundEffects (commandCenterScript.manScream[randomNumPoolScript.GetRandomRange (0, commandCenterScript.manScream.Length-1)]);
				if (!isDead){
					if (commandCenterScript.gameManagerScript.GetHealth() <= 0){
						commandCenterScript.useSmallForceDeath = true;
						crashDummyScript.ToRagdoll (myTransform, true);
					}else{
						crashDummyScript.ToRagdoll (myTransform, false);
					}
					commandCenterScript.DeductHealth(crashDummyScript.myRigidBodies[0].position, true);
				}
			}
			break;
		case 3:
			beachPeople beachPeopleScript = thePersonHit.GetComponent<beachPeople> ();
			if (beachPeopleScript == null){
				HitPressPerson(thePersonHit);
			}else if (!beachPeopleScript.isDead){
				beachPeopleScript.ToRagdoll();
				if (!isDead){
					// The drag of the hit rigidbody picks the scream: drag 0 plays normally and
					// drag 1 plays at 1.5.
					if (thePersonHit.rigidbody.drag == 0){
						commandCenterScript.PlaySoundEffects (commandCenterScript.manScream[randomNumPoolScript.GetRandomRange (0, commandCenterScript.manScream.Length-1)]);
					}else if (thePersonHit.rigidbody.drag == 1) {
						commandCenterScript.PlaySoundEffects (commandCenterScript.manScream[randomNumPoolScript.GetRandomRange (0, commandCenterScript.manScream.Length-1)],1.5f);
					}
					if (commandCenterScript.gameManagerScript.GetHealth() <= 0) {
						commandCenterScript.useSmallForceDeath = true;
						beachPeopleScript.myRigidbodies [0].AddExplosionForce (6000, myTransform.TransformPoint (0, 0.5f, -2), 15);
					} else {
						beachPeopleScript.myRigidbodies [0].AddExplosionForce (13000, myTransform.TransformPoint (0, 0.5f, -2), 15);
					}
					commandCenterScript.DeductHealth (beachPeopleScript.myRigidbodies [0].position, true);
				}
			}
			break;
		case 5: //montreal level
			// A hit on a level-change road past marker 1 is handled as an ordinary press person.
			if(currentRoadBlockScript.isLevelChangeRoad && targetMarkerNum > 1){ //targetMarkerNum == 0 at start needed condition
				HitPressPerson(thePersonHit);
			}else{ 
				// A body with no rigidbody is treated as a worm bite: its collider is disabled and
				// a bite clip plays, and the cart is stopped, bounced up and spun in a random
				// direction while health is deducted.
				if (thePersonHit.rigidbody == null){
					if (!isDead){	
						GameObject wormAnimator = thePersonHit.transform.parent.gameObject;
						thePersonHit.collider.enabled = false;
						wormAnimator.animation.CrossFade("biteEdit", 0.1f);
						inputManagerScript.StopAllForces ();
						rigidbody.AddForce (Vector3.up*1200);
						if (randomNumPoolScript.GetRandomBool ()){
							shoppingCartMesh.rigidbody.AddTorque (Vector3.up*2000);
						}else{
							shoppingCartMesh.rigidbody.AddTorque (Vector3.up*-2000);
						}
						if (!isDead){
							commandCenterScript.PlaySoundEffects (commandCenterScript.metalHitClip[4], randomNumPoolScript.GetRandomNormalized (0.8f));
							commandCenterScript.PlaySoundEffects (commandCenterScript.metalHitClip[0], randomNumPoolScript.GetRandomNormalized (0.8f));
							commandCenterScript.DeductHealth (myTransform.position, true);
						}
						// isDead is checked again after DeductHealth, so one joint breaks only if
						// the cart is dead by then.
						if (isDead){
							BreakDeadBabyJoint(false);
						}
					}
				}else{
					// A hit body with a rigidbody kills at once: health is zeroed, Death runs with
					// type worm, all joints break, and the camera watches the worm spawned by
					// wormHole.
					inputManagerScript.StopAllForces ();
				
					commandCenterScript.gameManagerScript.SetHealth(-1);
					commandCenterScript.PlaySoundEffects (commandCenterScript.deathSoundClip[0]);
					shoppingCartRoll.Stop ();
					SpawnDeathIcon (Camera.main.transform.InverseTransformPoint (myTransform.position));
					Death ("worm");
					BreakDeadBabyJoint(true);

					wormHole wormHoleScript = thePersonHit.gameObject.GetComponent<wormHole>();
					commandCenterScript.cameraScript.deathLookAtTarget = wormHoleScript.SpawnWorm();
					babyAnimator.gameObject.SetActive (false);
				}
			}
			break;
		case 7: // mtb
			peopleScare peopleScareScript = thePersonHit.GetComponent <peopleScare> ();
			if (peopleScareScript == null){
				HitPressPerson (thePersonHit);
			}else if (!peopleScareScript.isDead) {
				peopleScareScript.ToRagdoll();
				peopleScareScript.myRigidbodies[0].AddExplosionForce (20000, myTransform.TransformPoint (0, 1, -2), 15);
				if (!isDead){
					commandCenterScript.PlaySoundEffects (commandCenterScript.manScream[randomNumPoolScript.GetRandomRange (0, commandCenterScript.manScream.Length-1)]);
					if (commandCenterScript.gameManagerScript.GetHealth() <= 0) {
						commandCenterScript.useSmallForceDeath = true;
					}
					commandCenterScript.DeductHealth (peopleScareScript.myRigidbodies[0].position, true);
				}
			}
			break;
		case 10:
			// Level 10 deducts no health. Characters without a skeleton use press on the parent,
			// all their rigidbodies become dynamic with colliders on, and the scream pitch varies
			// between 0.8 and 1.2.
			skeleton skeletonScript = thePersonHit.transform.parent.GetComponent <skeleton>();
			if (skeletonScript == null){
				press pressScript = thePersonHit.transform.parent.GetComponent <press>();
				if (!pressScript.isDead){
					pressScript.ToRagdoll();
					
					Vector3 explosionRelativePos = myTransform.TransformPoint (0, 1, -2);
					for (int i=0; i<pressScript.myRigidbodies.Length; i++) {
						pressScript.myRigidbodies[i].collider.enabled = true;
						pressScript.myRigidbodies[i].isKinematic = false;
						pressScript.myRigidbodies[i].AddExplosionForce (3000, explosionRelativePos, 15);
					}
					pressScript.myEquipment.rigidbody.AddExplosionForce (2000, explosionRelativePos+Vector3.up*2, 15);
					commandCenterScript.PlaySoundEffects (commandCenterScript.manScream[0], randomNumPoolScript.GetRandomRange(8, 12)*0.1f);
				}
			}else if (!skeletonScript.isDead){
				skeletonScript.ToRagdoll(myTransform);
				commandCenterScript.PlaySoundEffects (commandCenterScript.manScream[0], randomNumPoolScript.GetRandomRange(8, 12)*0.1f);
			}
			break;
		case 12: //minigoal
			// Before checkpoint 3, hits find the monkey script three parents up. From then on,
			// skeletons are used.
			if (commandCenterScript.gameManagerScript.GetCheckpoint() < 3){
				monkey monkeyScript = thePersonHit.transform.parent.parent.parent.GetComponent <monkey>();
				if (!monkeyScript.isDead){
					commandCenterScript.PlaySoundEffects (commandCenterScript.monkeySound[3]);
					
					if (commandCenterScript.gameManagerScript.GetHealth() <= 0){
						monkeyScript.ToRagdoll (myTransform, true);
						commandCenterScript.useSmallForceDeath = true;
					} else {
						monkeyScript.ToRagdoll (myTransform, false);
					}
					if (!isDead){
						commandCenterScript.DeductHealth (monkeyScript.myRigidBodies[0].position, true);
					}
				}
			}else{ // mini goalie has regular skeletons
				skeleton theSkeletonScript = thePersonHit.transform.parent.GetComponent<skeleton>();
				if (theSkeletonScript == null){
					HitPressPerson(thePersonHit);
				}else if (!theSkeletonScript.isDead){
					theSkeletonScript.ToRagdoll(myTransform);
					commandCenterScript.PlaySoundEffects (commandCenterScript.manScream[0], randomNumPoolScript.GetRandomRange(8, 12)*0.1f);
				}
			}	
			break;
		case 17: // king mall
			end_cloth end_clothScript = thePersonHit.transform.parent.parent.GetComponent<end_cloth>();
			// The catcher number is the last character of the parent's name, so a name ending in 2
			// gives catcher 2. In this level a hit always ends in Death with type hitPeople.
			int catcherID = int.Parse(thePersonHit.transform.parent.name.Substring(thePersonHit.transform.parent.name.Length-1, 1));
			end_clothScript.CatcherToRagdoll(catcherID);
			thePersonHit.collider.enabled = false;
			commandCenterScript.PlaySoundEffects (commandCenterScript.manScream[randomNumPoolScript.GetRandomRange (0, commandCenterScript.manScream.Length-1)]);
			
			if (!isDead){
				SpawnDeathIcon(Camera.main.transform.InverseTransformPoint(new Vector3(
					transform.position.x, 
					transform.position.y+1,
					transform.position.z)));
				commandCenterScript.PlaySoundEffects (commandCenterScript.metalHitClip[0]);
				BreakDeadBabyJoint(true);
				Death("hitPeople");
			}
			break;
		case 18:
			// Level 18 uses the parent rigidbody's drag as a type code: 0 people, 1 police, 2
			// mother.
			switch ((int)thePersonHit.transform.parent.rigidbody.drag){
			case 0: //people
				HitPressPerson (thePersonHit);
				break;
			case 1: //police
				policeman policemanScript = thePersonHit.transform.parent.GetComponent<policeman>();
				if (!policemanScript.isDead && !isDead){	
					if (commandCenterScript.gameManagerScript.GetHealth() <= 0){	
						policemanScript.ToRagdoll (myTransform, true);
						commandCenterScript.useSmallForceDeath = true;
					}else{
						policemanScript.ToRagdoll (myTransform, false);	
					}
					commandCenterScript.PlaySoundEffects (commandCenterScript.manScream[randomNumPoolScript.GetRandomRange (0, commandCenterScript.manScream.Length-1)]);
					commandCenterScript.DeductHealth(policemanScript.myRigidbodies[0].position, true);
				}
				break;
			case 2: // mother
				motherEnding raceMotherScript = thePersonHit.transform.parent.GetComponent<motherEnding>();
				if (!raceMotherScript.balloonHit){
					if (!isDead){
						raceMotherScript.ToRagdoll(true);
						commandCenterScript.PlaySoundEffects (commandCenterScript.manScream[commandCenterScript.randomNumPoolScript.GetRandomRange (0, commandCenterScript.manScream.Length-1)]);
						commandCenterScript.useSmallForceDeath = true;
						// A mother hit calls DeductHealth twice, first with an extra true
						// argument.
						commandCenterScript.DeductHealth(raceMotherScript.myRigidbodies[0].position, false, true);
						commandCenterScript.DeductHealth(raceMotherScript.myRigidbodies[0].position, false);
					}else{
						raceMotherScript.ToRagdoll(false);
					}
				}
				break;
			}
			break;
		default:
			// Other levels use the people component, with a 10000 or 20000 explosion depending on
			// health.
			people peopleScript = thePersonHit.GetComponent<people>();
			if (peopleScript == null){
				HitPressPerson (thePersonHit);
			}else if (!peopleScript.isDead){
				peopleScript.ToRagdoll();
				if (!isDead){
					if (commandCenterScript.gameManagerScript.GetHealth() <= 0){	
						peopleScript.myRigidbodies[0].AddExplosionForce (10000, myTransform.TransformPoint (0, 1, -2), 15);
						commandCenterScript.useSmallForceDeath = true;
					}else{	
						peopleScript.myRigidbodies[0].AddExplosionForce (20000, myTransform.TransformPoint (0, 1, -2), 15);
					}
					commandCenterScript.PlaySoundEffects (commandCenterScript.manScream[randomNumPoolScript.GetRandomRange (0, commandCenterScript.manScream.Length-1)]);
					commandCenterScript.DeductHealth (peopleScript.myRigidbodies[0].position, true);
				}
			}
			break;
		}	
	}
	
	/// <summary>
	/// Kills the car, places smoke and the wreck shadow, and breaks one random ragdoll joint in
	/// every branch. Cars with drag 5 or 0 also get a spin and a push. Health is then zeroed, and
	/// the crash icon and Death follow only if the cart is still alive.
	/// </summary>
	public void HitCar (GameObject theCarHit, Vector3 iconSpawnPos, float hitAngle) {
		car carScript = theCarHit.GetComponent<car>();
		carScript.CarDeath ();
		GenerateDeadVehicleShadowSmoke (theCarHit, iconSpawnPos);
		if (carScript.directionIsForward) {
			if (hitAngle < 40){
				if (carScript.bikeDieDirection.z >0){
					BreakDeadBabyJoint(false);
				}else{
					BreakDeadBabyJoint(false);
				}
			}else{
				BreakDeadBabyJoint(false);
			}
		}else{
			BreakDeadBabyJoint(false);
		}
		if (theCarHit.rigidbody.drag == 5 || theCarHit.rigidbody.drag == 0){
			theCarHit.rigidbody.AddTorque (0, 350, 0);
			theCarHit.rigidbody.AddExplosionForce (600, myTransform.position+Vector3.down, 20);
		}
		commandCenterScript.gameManagerScript.SetHealth(-1);
		commandCenterScript.PlaySoundEffects (commandCenterScript.deathSoundClip[0]);
		shoppingCartRoll.Stop ();	
		if (!isDead) {
			SpawnDeathIcon (Camera.main.transform.InverseTransformPoint (iconSpawnPos));
			Death ("hitObsticle");
		}
	}
	
	/// <summary>
	/// A break force of 1 lets the physics engine tear the joint apart on nearly any load. With
	/// breakAll false, one randomly picked joint is weakened, and nothing happens if it is already
	/// gone.
	/// </summary>
	public void BreakDeadBabyJoint (bool breakAll) {
		if (breakAll){
			for(int i=0; i<deadBabyJoint.Length; i++) {
				if (deadBabyJoint[i] != null){
					deadBabyJoint[i].breakForce = 1;
                }
			}
		}else{
			int breakJointNum = randomNumPoolScript.GetRandomRange (0, deadBabyJoint.Length-1);
			if (deadBabyJoint[breakJointNum] != null){
				deadBabyJoint[breakJointNum].breakForce = 1;
			}
		}	
	}

	/// <summary>
	/// Makes the wreck fully dynamic and spins it. Drag 10 marks a police car carrying people and
	/// drag 11 one carrying press. Rewriting the drag means a later hit no longer matches those
	/// cases.
	/// </summary>
	public void HitDeadCar (GameObject theDeadCar, Vector3 iconSpawnPos) {
		if (!isDead) {	
			commandCenterScript.gameManagerScript.SetHealth(-1);
			commandCenterScript.PlaySoundEffects (commandCenterScript.deathSoundClip[0]);
			shoppingCartRoll.Stop ();	
			theDeadCar.rigidbody.isKinematic = false;
			theDeadCar.rigidbody.constraints = RigidbodyConstraints.None;
			theDeadCar.rigidbody.AddTorque (0, 7000, 0);
			switch ((int) theDeadCar.rigidbody.drag){
			case 10: // police car w/people 
				theDeadCar.rigidbody.drag = 0;
				theDeadCar.rigidbody.AddExplosionForce (2000, myTransform.TransformPoint (0, 1, -2), 15);
				policecarWithPeople policeCarScript = theDeadCar.GetComponent <policecarWithPeople>();
				policeCarScript.PolicemanOnTopToRagdoll (myTransform);
				break;
			case 11: // police car w/press
				theDeadCar.rigidbody.drag = 3;
				theDeadCar.rigidbody.AddExplosionForce (2000, myTransform.TransformPoint (0, 1, -2), 15);
				press policePressScript = theDeadCar.transform.GetChild(2).GetComponent <press>();
				policePressScript.ToRagdoll ();
				// The press ragdoll is pushed from just below itself so it flies up off the car.
				policePressScript.myRigidbodies[0].AddExplosionForce (5000, policePressScript.transform.position+Vector3.down, 15);
				theDeadCar.transform.GetChild (1).gameObject.SetActive (false);
				break;
			}
			GenerateDeadVehicleShadowSmoke (theDeadCar, iconSpawnPos);
			SpawnDeathIcon (Camera.main.transform.InverseTransformPoint (iconSpawnPos));
			Death ("hitObsticle");
		}
	}

	/// <summary>
	/// Runs once per obstacle, guarded by its own isDead flag. Moving it to layer 19 means later
	/// hits go through the dead-vehicle branch of OnCollisionEnter.
	/// </summary>
	public void HitCrossingObsticle (GameObject theObsticleHit, Vector3 iconSpawnPos) {
		obsticleCrossing obsticleCrossingScript = theObsticleHit.GetComponent<obsticleCrossing>();
		if (!obsticleCrossingScript.isDead){
			obsticleCrossingScript.isDead = true;
			obsticleCrossingScript.wheelCollider.SetActive(true);
			theObsticleHit.layer = 19; // will collide with car 
			GenerateDeadVehicleShadowSmoke (theObsticleHit, iconSpawnPos);
			theObsticleHit.rigidbody.drag = 0;
			theObsticleHit.rigidbody.isKinematic = false;
			theObsticleHit.rigidbody.constraints = RigidbodyConstraints.None;
			theObsticleHit.rigidbody.AddTorque (0, 350, 0);
			theObsticleHit.rigidbody.AddExplosionForce (600, myTransform.position+Vector3.down, 20);
			commandCenterScript.gameManagerScript.SetHealth(-1);
			commandCenterScript.PlaySoundEffects (commandCenterScript.deathSoundClip[0]);
			shoppingCartRoll.Stop ();	
			if (!isDead) {
				SpawnDeathIcon (Camera.main.transform.InverseTransformPoint (iconSpawnPos));
				Death ("hitObsticle");
			}
		}
	}
		
	/// <summary>
	/// The biker dies only once. The spin depends on which side of the biker the cart is and
	/// whether it is ahead of z = -1. For example, x &gt; 0 with z &gt; -1 gives (0, -7000, 2000).
	/// </summary>
	public void HitBiker (GameObject theBikerHit) {
		car carScript = theBikerHit.GetComponent<car>();
		if (!carScript.isDead){	
			carScript.CarDeath ();	
				
				// The biker's death direction is the cart's forward direction.
				carScript.bikeDieDirection = myTransform.TransformDirection (0, 0, 1).normalized;
			
			if (!isDead){
				Vector3 relativeBikerPos = theBikerHit.transform.InverseTransformPoint (myTransform.position);
				if (relativeBikerPos.x > 0){
					
					if (relativeBikerPos.z > -1){
						theBikerHit.rigidbody.AddRelativeTorque (0, -7000, 2000);
					}else{
						theBikerHit.rigidbody.AddRelativeTorque (0, 7000, 2000);
					}
				}else{
					if (relativeBikerPos.z > -1){
						theBikerHit.rigidbody.AddRelativeTorque (0, 7000, -2000);
					}else{
						theBikerHit.rigidbody.AddRelativeTorque (0, -7000, -2000);
					}
				}
				if (commandCenterScript.gameManagerScript.GetHealth() <= 0) {
					commandCenterScript.useSmallForceDeath = true;
				}
				commandCenterScript.PlaySoundEffects (commandCenterScript.manScream[randomNumPoolScript.GetRandomRange (0, commandCenterScript.manScream.Length-1)]);
				commandCenterScript.DeductHealth (theBikerHit.transform.position, true);
			}
		}
	}
	
	/// <summary>
	/// Looks up press on the parent. At zero health or below it uses a 3000 push and
	/// useSmallForceDeath. Otherwise a 12000 push also throws the equipment.
	/// </summary>
	void HitPressPerson (GameObject thePersonHit) {
		press pressedCharacter = thePersonHit.transform.parent.GetComponent<press>();
		if (!pressedCharacter.isDead){
			pressedCharacter.ToRagdoll();
			if (!isDead){
				Vector3 explosionRelativePos = myTransform.TransformPoint (0, 1, -2);

				if (commandCenterScript.gameManagerScript.GetHealth() <= 0) {
					commandCenterScript.useSmallForceDeath = true;
					pressedCharacter.myRigidbodies[0].AddExplosionForce (3000, explosionRelativePos, 15);
				} else {
					pressedCharacter.myRigidbodies[0].AddExplosionForce (12000, explosionRelativePos, 15);
					pressedCharacter.myEquipment.rigidbody.AddExplosionForce (2000, explosionRelativePos+Vector3.up*2, 15);
				}
				commandCenterScript.PlaySoundEffects (commandCenterScript.manScream[randomNumPoolScript.GetRandomRange (0, commandCenterScript.manScream.Length-1)]);
				commandCenterScript.DeductHealth(pressedCharacter.myRigidbodies[0].position, true);
			}
		}
	}


    /// <summary>
    /// Moves the single shared smoke and shadow objects to this vehicle. Child 1 is hidden when it
    /// is on layer 18. Child 0 places the shadow, and its children's local positions carry the
    /// projector's aspect ratio, height, near and far planes.
    /// </summary>
    void GenerateDeadVehicleShadowSmoke(GameObject theObsticleHit, Vector3 flamePos) {
		deadSmoke.position = flamePos;
		deadSmoke.gameObject.SetActive(true);
		if (theObsticleHit.transform.GetChild (1).gameObject.layer == 18) {
			theObsticleHit.transform.GetChild (1).gameObject.SetActive (false);
		}
		Transform destinationSmartObject = theObsticleHit.transform.GetChild (0);
		deadCarShadow.position = destinationSmartObject.position;
		deadCarShadow.rotation = destinationSmartObject.rotation;
		Projector decalProjector = deadCarShadow.GetChild(0).GetComponent<Projector>();
		Transform transformObj = destinationSmartObject.GetChild(0);
		decalProjector.aspectRatio = transformObj.localPosition.x;
		decalProjector.transform.localPosition = Vector3.up * transformObj.localPosition.y;
		transformObj = destinationSmartObject.GetChild (1);
		decalProjector.nearClipPlane = transformObj.localPosition.x;
		decalProjector.farClipPlane = transformObj.localPosition.y;
		// Parenting the shadow to the vehicle makes it follow the wreck as it moves.
		deadCarShadow.parent = theObsticleHit.transform;
		deadCarShadow.gameObject.SetActive (true);
	}

    /// <summary>
    /// Resets progress, switches the current block and marker, and sets when the next colliders
    /// will enable. On the first road of a new level (levelRoadNum 1, block not 1), it tears down
    /// per-level items, resets the checkpoint and timeline, decides the time report and saves
    /// prefs. For every block except block 1, it then re-initialises the level and forces garbage
    /// collection.
    /// </summary>
    void NewRoadDetected(GameObject roadDetected) {
        percentOnRoadBlock = 0;
        distanceOnRoadBlock = 0;
        road roadScript = roadDetected.GetComponent<road>();
        currentRoadBlock = roadDetected;
        currentRoadBlockScript = roadScript;
        // I don't use commandCenterScript.currentRoadBlockNum = currentRoadBlockScript.roadBlock+1; here because currentRoadBlockScript.roadBlock it is offset by one since
        // the script holding this value is applied to Road2. It is "one" when we enter Road1 and since the 0th road block is tester road.
        commandCenterScript.currentRoadBlockNum = currentRoadBlockScript.roadBlock;
        targetMarkerNum = 0;
        nextRoadColliderActivateDistance = currentRoadBlockScript.roadSpecsScript.roadBlockTotalLength - 20;
        nextRoadCollidersActivated = false;

        if (commandCenterScript.currentRoadBlockNum != 1) {	// skip rendering roadblock 1, since its not randomly generated
            // The first road of a level means the previous block's level was just finished, so the
            // times below belong to previousRoadScript's level.
            if (currentRoadBlockScript.levelRoadNum == 1)
            {
                switch (commandCenterScript.gameManagerScript.GetLevelNum(currentRoadBlockScript.levelSettingsScript))
                {
                    case 10:
                        rayGun.SetActive(false);
                        babyIKScript.babyAmmoDisplay.animation.Play("rayGunDisplayDestroy");
                        break;
                    case 12:
                        // The flare layer is looked up by its type name and cast to Behaviour so
                        // it can be enabled.
                        var theCameraLFS = Camera.main.GetComponent("FlareLayer");
                        (theCameraLFS as Behaviour).enabled = true;
                        break;
                    case 16:
                        snowDust.gameObject.SetActive(false);
                        ChangeTrailType(0);
                        break;
                    default:
                        break;
                }
				commandCenterScript.gameManagerScript.SetCheckpoint (0, true);

				UI_ingameScript.SetupTimeline (false);

                int currentTimer = commandCenterScript.gameManagerScript.GetCurrentLevelTime();

				int currentLevel = commandCenterScript.gameManagerScript.GetLevelNum(currentRoadBlockScript.previousRoadScript.levelSettingsScript);

				// display window if first time completing level
				if (currentTimer < commandCenterScript.gameManagerScript.GetLevelCompleteTime(currentLevel) || commandCenterScript.gameManagerScript.levelCompleteTime[currentLevel] == 0) {	
					timeReportContainerScript.EnableTimeReportContainer (currentTimer, true, false, currentLevel);

					// if beating past time
					if (currentTimer > commandCenterScript.gameManagerScript.GetLevelLongestTime(currentLevel)) {
						commandCenterScript.gameManagerScript.SetLevelLongestTime(currentLevel, currentTimer);
					}
					commandCenterScript.gameManagerScript.SetLevelCompleteTime(currentLevel, currentTimer, true, true);


				// display window if not first time completing level, but exceeding previous best time 
				} else if (currentTimer > commandCenterScript.gameManagerScript.GetLevelLongestTime(currentLevel)) {

					timeReportContainerScript.EnableTimeReportContainer (currentTimer, false, true, currentLevel);
					commandCenterScript.gameManagerScript.SetLevelLongestTime(currentLevel, currentTimer);


				// do not display the time report container
				} else{
					timeReportContainerScript.EnableTimeReportContainer (currentTimer, false, false, currentLevel);
				}

					/* 
				 * Modify player level to go to next road block 
                 */
				commandCenterScript.gameManagerScript.SetPlayerLevel (currentRoadBlockScript.levelSettingsScript.levelNum);

				// increase level attempts just before going to next level
				if (commandCenterScript.gameManagerScript.GetLevelCompleteTime(currentRoadBlockScript.levelSettingsScript.levelNum) == 0) {
					// Attempts are incremented only while the new level has no stored completion
					// time.
					commandCenterScript.gameManagerScript.SetLevelAttempts(currentRoadBlockScript.levelSettingsScript.levelNum, commandCenterScript.gameManagerScript.levelAttempts[currentRoadBlockScript.levelSettingsScript.levelNum]+1, true);
				}

				// Writes the updated preferences to disk right away.
				PlayerPrefs.Save ();

            }
				// Re-initialises the level for every block except block 1, whether or not a level
				// boundary was crossed.
				commandCenterScript.currentLevelScript.EnterNewRoadBlock(); // initialize road again since the new road block has been detected

				// Forces a full garbage collection at each of these road changes.
				System.GC.Collect();
        }
    }

	/// <summary>
	/// Emits a burst of ten spark particles. TrailToggle calls it when tire trails come back on.
	/// </summary>
	public void Sparks () {
		sparksEmitter.Emit (10); 
	}
}
