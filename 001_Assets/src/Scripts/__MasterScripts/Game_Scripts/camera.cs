/*
 * Drives the camera rig that follows the shopping cart. Each physics step, FixedUpdate does one of
 * three things: it trails cameraTarget, runs one timed transition between the normal, high,
 * reverse, very high and falling framings, or plays the death reaction that SetDeathReaction chose
 * once the cart script reports death. The transitions share camChangePercent and
 * camChangeStartTime. Each one needs changingCamPos and one isChangingTo flag set beforehand, and
 * clears both when the percent reaches 1. The rig moves and turns as a whole, while cameraMain,
 * the main camera, gets its pitch through its local rotation.
 */
using UnityEngine;

public class camera : MonoBehaviour {
	
	// camera adjusting positions
	public Vector3 cameraNormalPos;
	/// <summary>
	/// Local offsets for cameraTarget under the cart. The blends build only y and z from them and
	/// leave x at 0; the full vector is applied when a change completes.
	/// </summary>
	public Vector3 cameraHighPos;
	public Vector3 cameraReversePos;
	public Vector3 cameraVeryHighPos;
	public Vector3 cameraFallingPos;
	public Light cameraLight;
	
	// get underwater objects
	public Transform underWater;
	public Transform underWaterBubblesForBaby;
	public ParticleEmitter waterSplash;
	public GameObject undeWaterRays;
	public Material underWaterSpawmMat;
	public Transform venusFlyTrapContainer;
	
	// get main parts
	public Transform shoppingCart;
	public shoppingCart shoppingCartScript;
	public Transform shoppingCartMesh;
	public inputManager inputManagerScript;
	public Transform cameraTarget;
	
	public float normalCameraFollowSpeed;
	public float normalCameraFollowSpeedSliding;

	//camera
	private Transform myTransform; //	Cache the transform of the camera.
	public Transform cameraMain; //	The camera rotates on another object.
	
	/// <summary>
	/// Awake uses this as a cart-local offset to place cameraTarget. Several death reactions
	/// overwrite it with the rig's world-space offset from the cart, and the worm case adds that
	/// offset to deathLookAtTarget.
	/// </summary>
	public Vector3 cameraCurrentPos;
	
	/// <summary>
	/// Pitch angles in degrees for cameraMain in each framing. The very high angle is private, so
	/// nothing outside this class sets it and it stays at 34.
	/// </summary>
	public float cameraMainRot_highPos = 9;
	public float cameraMainRot_reversePos = 1;
	private float cameraMainRot_veryHighPos = 34;
	public float cameraMainRot_fallingPos = 90;
	
	/// <summary>
	/// FixedUpdate checks these flags in this order, and only while changingCamPos is true. When
	/// none of the first four is set it runs ChangeToNormalPos without reading
	/// isChangingToNormalPos.
	/// </summary>
	public bool isChangingToReversePos;
	public bool isChangingToHighPos;
	public bool isChangingToVeryHighPos;
	public bool isChangingToFallingPos;
	public bool isChangingToNormalPos;
	
	/// <summary>
	/// The rig turns toward this helper's rotation during the reverse and high changes, and the
	/// cart faces its position while falling. Those three changes destroy it on completion, so each
	/// run needs a new one.
	/// </summary>
	public Transform lookAtHelper;
	public bool changingCamPos = false;
	private float cameraRotSpeed = 6f;
	public float cameraFollowSpeed = 10;
	public float cameraFollowSpeedSliding = 50;
	/// <summary>
	/// Slerp fraction for the rig's height while justJumped is set. Once it passes 1, the normal
	/// follow resumes and justJumped clears.
	/// </summary>
	public float jumpCounter;
	public bool justJumped;
	
	/// <summary>
	/// Selects the death branch in FixedUpdate and is set from the string given to
	/// SetDeathReaction. A value of 0 matches no branch.
	/// </summary>
	private int deathAction = 0;
	private float deathStartTime = 0f;
	public Transform deathLookAtTarget;
	public float camChangePercent;
	public float camChangeStartTime;
	/// <summary>
	/// Offset added to the first dead-baby body (falling off) or to the cart mesh (water) to get
	/// the rig's goal after death.
	/// </summary>
	public Vector3 relativeCameraPosOnDeath;
	public bool checkForWater;
	/// <summary>
	/// The road and path-target index that the div death walks along as the rig passes each target.
	/// </summary>
	public road divDeathRoadScript;
	public int divDeathRoadNum;
	/// <summary>
	/// The falling-off, water and div reactions keep moving the camera only until this time.
	/// </summary>
	private float deathAniEndTime = 0;
	
	/// <summary>
	/// Caches the rig and main-camera transforms, places cameraTarget at the cart-local offset, and
	/// stores the starting follow speeds. controlMode 1 compares the current sliding speed against
	/// the stored one.
	/// </summary>
	void Awake() {
		myTransform = transform;
		cameraMain = Camera.main.transform;
		cameraTarget.position = shoppingCart.TransformPoint(cameraCurrentPos);
		normalCameraFollowSpeed = cameraFollowSpeed;
		normalCameraFollowSpeedSliding = cameraFollowSpeedSliding;
	}
	
	/// <summary>
	/// Swings the camera from the high framing to the reverse one over about 1.5 s, since the
	/// percent grows by 0.67 per second. Meanwhile it keeps steering the cart toward its current
	/// path target and moves the cart forward and down itself.
	/// </summary>
	void ChangeToReversePos() {
		
		// Because the blend factor is the transition percent, the cart's turn toward the path
		// target tightens as the change runs and is complete at 1.
		this.shoppingCart.rotation = Quaternion.Lerp(this.shoppingCart.rotation,shoppingCartScript.currentRoadBlockScript.pathTargets[shoppingCartScript.targetMarkerNum].rotation, camChangePercent);
		
		float cartForwardSpeed = inputManagerScript.cartForwardSpeed;
		
		// Local-space move: up by a fifth of cartPushDownSpeed and forward by cartForwardSpeed per
		// second, each scaled by the step time.
		this.shoppingCart.Translate(new Vector3(0,Time.deltaTime * inputManagerScript.cartPushDownSpeed * 0.2f, Time.deltaTime * cartForwardSpeed));
		
		Vector3 camPos = Vector3.zero;
		// Height passes through 4 at the halfway point because each half remaps its share of the
		// percent to 0..1. For example, percent 0.75 gives SmoothStep(4, reverse y, 0.5), which is
		// midway between the two.
		if(camChangePercent < 0.5f) {
			camPos.y =  Mathf.SmoothStep(cameraHighPos.y, 4f, camChangePercent*2);
		}else {
			camPos.y =  Mathf.SmoothStep(4f, cameraReversePos.y, (camChangePercent - 0.5f) *2);
		}
		
		camPos.z =  Mathf.SmoothStep(cameraHighPos.z, -cameraReversePos.z, camChangePercent);

		
		cameraTarget.localPosition = camPos;

		// The follow rate eases from cameraFollowSpeed to cameraFollowSpeedSliding as the change
		// runs.
		myTransform.position = Vector3.Lerp(myTransform.position, cameraTarget.position, Mathf.SmoothStep(Time.deltaTime * cameraFollowSpeed, Time.deltaTime * cameraFollowSpeedSliding, camChangePercent));
		
		// lookAtHelper turns from 0 to 180 degrees of yaw, and the rig chases its rotation at
		// cameraRotSpeed.
		lookAtHelper.localRotation = Quaternion.Euler(0, Mathf.SmoothStep(0,180,camChangePercent),0);
		
		myTransform.rotation = Quaternion.Lerp(myTransform.rotation, lookAtHelper.rotation, Time.deltaTime * cameraRotSpeed);
		
		cameraMain.localRotation = Quaternion.Euler(Mathf.SmoothStep(cameraMainRot_highPos,cameraMainRot_reversePos,camChangePercent),0,0);
		
		// The percent advances only after this check, so each call uses the value from the
		// previous step, and whatever starts the change must reset it together with
		// camChangeStartTime. At 1 or more, the end state is snapped exactly instead of being left
		// to the blends.
		if(camChangePercent >=1) {		
			inputManagerScript.canStartMoving = true;
			// Re-parents cameraTarget under the cart so it follows the cart again at the reverse
			// offset.
			cameraTarget.transform.parent = this.shoppingCart;
			isChangingToReversePos = false;
			changingCamPos = false;
			cameraMain.localRotation = Quaternion.Euler(cameraMainRot_reversePos,180,0);
			cameraTarget.localPosition = cameraReversePos;
			myTransform.rotation = myTransform.rotation*Quaternion.Euler(0,180,0);
			Destroy(lookAtHelper.gameObject);
		}else {
			camChangePercent =  (Time.time - camChangeStartTime) * 0.67f;
		}
		
	}
	
	/// <summary>
	/// Mirror of ChangeToReversePos: it blends from the reverse framing back to high over about 1.5
	/// s. The follow rate eases from the sliding speed back to cameraFollowSpeed, and cameraMain
	/// keeps a 180 degree yaw until the end.
	/// </summary>
	void ChangeToHighPos() {
		this.shoppingCart.rotation = Quaternion.Lerp(this.shoppingCart.rotation,shoppingCartScript.currentRoadBlockScript.pathTargets[shoppingCartScript.targetMarkerNum].rotation, camChangePercent);
		
		float cartForwardSpeed = inputManagerScript.cartForwardSpeed;
		
		this.shoppingCart.Translate(new Vector3(0,Time.deltaTime * inputManagerScript.cartPushDownSpeed * 0.2f, Time.deltaTime * cartForwardSpeed));
		
		Vector3 camPos = Vector3.zero;
		if(camChangePercent < 0.5f) {
			camPos.y =  Mathf.SmoothStep(cameraReversePos.y, 4, camChangePercent*2);
		}else {
			camPos.y =  Mathf.SmoothStep(4, cameraHighPos.y, (camChangePercent - 0.5f) *2);
		}
		camPos.z =  Mathf.SmoothStep(cameraReversePos.z, -cameraHighPos.z, camChangePercent);
		
		cameraTarget.localPosition = camPos;

		myTransform.position = Vector3.Lerp(myTransform.position, cameraTarget.position, Mathf.SmoothStep(Time.deltaTime * cameraFollowSpeedSliding, Time.deltaTime * cameraFollowSpeed, camChangePercent));
		
		lookAtHelper.localRotation = Quaternion.Euler(0, Mathf.SmoothStep(0,180,camChangePercent),0);
		
		myTransform.rotation = Quaternion.Lerp(myTransform.rotation, lookAtHelper.rotation, Time.deltaTime * cameraRotSpeed);
		
		cameraMain.localRotation = Quaternion.Euler(Mathf.SmoothStep(cameraMainRot_reversePos,cameraMainRot_highPos,camChangePercent),180,0);
		
		if(camChangePercent >=1) {			
			inputManagerScript.canStartMoving = true;
			cameraTarget.transform.parent = this.shoppingCart;
			isChangingToHighPos = false;
			changingCamPos = false;
			cameraMain.localRotation = Quaternion.Euler(cameraMainRot_highPos,0,0);
			cameraTarget.localPosition = cameraHighPos;
			myTransform.rotation = myTransform.rotation*Quaternion.Euler(0,180,0);
			Destroy(lookAtHelper.gameObject);
		}else {
			camChangePercent =  (Time.time - camChangeStartTime) * 0.67f;
		}
		
	}
	
	/// <summary>
	/// Raises the camera from high to very high over 2 s, at a rate of 0.5 per second. Unlike the
	/// reverse and high changes, it leaves the cart, canStartMoving and lookAtHelper untouched.
	/// </summary>
	void ChangeToVeryHighPos(){
		
		Vector3 camPos = Vector3.zero;
		
		camPos.y =  Mathf.SmoothStep(cameraHighPos.y, cameraVeryHighPos.y, camChangePercent);
		
		camPos.z =  Mathf.SmoothStep(cameraHighPos.z, cameraVeryHighPos.z, camChangePercent);
		
		cameraTarget.localPosition = camPos;
		
		myTransform.position = Vector3.Lerp(myTransform.position, cameraTarget.position, Time.deltaTime * cameraFollowSpeed);
		
		myTransform.rotation = Quaternion.Lerp(myTransform.rotation,shoppingCart.GetComponent<Rigidbody>().rotation, Time.deltaTime * cameraRotSpeed);
		
		cameraMain.localRotation = Quaternion.Euler(Mathf.SmoothStep(cameraMainRot_highPos, cameraMainRot_veryHighPos, camChangePercent),0,0);
			
		if(camChangePercent >=1) {
			isChangingToVeryHighPos = false;
			changingCamPos = false;
			cameraMain.localRotation = Quaternion.Euler(cameraMainRot_veryHighPos,0,0);
			cameraTarget.localPosition = cameraVeryHighPos;
		}else {
			camChangePercent =  (Time.time - camChangeStartTime) * 0.5f;
		}
	}
	
	/// <summary>
	/// Drops the camera from very high to the falling framing over about 3 s, at a rate of 0.33 per
	/// second. Over that time the cart turns toward lookAtHelper, slows its forward motion and
	/// sinks, the balloon shrinks to half size, and cameraLight fades up to 0.8.
	/// </summary>
	void ChangeToFallingPos() {
		// shopping cart rotation animation
		Vector3 s_tempTargetPos = lookAtHelper.position;
		// Levels lookAtHelper with the cart so that the look rotation only yaws the cart instead
		// of pitching it.
		s_tempTargetPos.y = shoppingCart.position.y;
		lookAtHelper.position = s_tempTargetPos;
		Quaternion s_lookAtTarget = Quaternion.LookRotation(lookAtHelper.position - shoppingCart.position, Vector3.up);
		// Uses a fixed 3 percent per step, so this turn is tied to the physics rate and not to the
		// transition percent.
		shoppingCart.rotation = Quaternion.Lerp(shoppingCart.rotation,s_lookAtTarget,0.03f);
		
		// As the percent goes from 0 to 1, downward speed ramps from 0 to cartDivSpeed and forward
		// speed ramps from cartForwardSpeed to 0. At 0.5 the cart moves at half of each.
		shoppingCart.Translate(new Vector3(0,Mathf.Lerp(0,-Time.deltaTime*inputManagerScript.cartDivSpeed,camChangePercent), Mathf.Lerp(Time.deltaTime*inputManagerScript.cartForwardSpeed,0,camChangePercent)));
		
		Vector3 camPos = Vector3.zero;
		
		camPos.y =  Mathf.SmoothStep(cameraVeryHighPos.y, cameraFallingPos.y, camChangePercent);
		
		camPos.z =  Mathf.SmoothStep(cameraVeryHighPos.z, cameraFallingPos.z, camChangePercent);
		
		cameraTarget.localPosition = camPos;
		
		myTransform.position = Vector3.Lerp(myTransform.position, cameraTarget.position, Time.deltaTime * cameraFollowSpeed);
		
		myTransform.rotation = Quaternion.Lerp(myTransform.rotation,shoppingCart.GetComponent<Rigidbody>().rotation, Time.deltaTime * cameraRotSpeed);
		
		cameraMain.localRotation = Quaternion.Euler(Mathf.SmoothStep(cameraMainRot_veryHighPos, cameraMainRot_fallingPos, camChangePercent),0,0);
		
		shoppingCartScript.balloon_onBabyString.localScale = Vector3.Lerp(Vector3.one,Vector3.one*0.5f,camChangePercent);
		
		cameraLight.intensity = Mathf.Lerp(0f,0.8f,camChangePercent);
		
		if(camChangePercent >=1) {
			
			shoppingCartScript.balloon_onBabyString.localScale = Vector3.one*0.5f;
			isChangingToFallingPos = false;
			changingCamPos = false;
			cameraMain.localRotation = Quaternion.Euler(cameraMainRot_fallingPos,0,0);
			cameraTarget.localPosition = cameraFallingPos;
			cameraLight.intensity = 0.8f;
			
			inputManagerScript.canStartMoving = true;
			Destroy(lookAtHelper.gameObject);
		}else {
			camChangePercent =  (Time.time - camChangeStartTime) * 0.33f;
		}
	}
	
	/// <summary>
	/// Returns from the falling framing to the high one in about 1 s, at a rate of 1 per second.
	/// FixedUpdate reaches it as the fallback whenever a change is flagged and none of the earlier
	/// flags is set.
	/// </summary>
	public void ChangeToNormalPos() {
		Vector3 camPos = Vector3.zero;
		
		camPos.y =  Mathf.SmoothStep(cameraFallingPos.y, cameraHighPos.y, camChangePercent);
		
		camPos.z =  Mathf.SmoothStep(cameraFallingPos.z, cameraHighPos.z, camChangePercent);
		
		cameraTarget.localPosition = camPos;
		
		myTransform.position = Vector3.Lerp(myTransform.position, cameraTarget.position, Time.deltaTime * cameraFollowSpeed);
		
		myTransform.rotation = Quaternion.Lerp(myTransform.rotation,shoppingCart.GetComponent<Rigidbody>().rotation, Time.deltaTime * cameraRotSpeed);
		
		// Forward speed ramps from 0 up to normalCartForwardSpeed with the percent.
		inputManagerScript.cartForwardSpeed = Mathf.Lerp(0,inputManagerScript.normalCartForwardSpeed,camChangePercent);
		
		cameraMain.localRotation = Quaternion.Euler(Mathf.SmoothStep(cameraMainRot_fallingPos, cameraMainRot_highPos, camChangePercent),0,0);
		
		// Lerps from the current intensity on every step, so the fade compounds: at percent 0.5
		// the light keeps half of the previous step's value, and it reaches 0 at 1.
		cameraLight.intensity = Mathf.Lerp(cameraLight.intensity,0f,camChangePercent);
		
		if(camChangePercent >=1) {
			isChangingToNormalPos = false;
			changingCamPos = false;
			cameraMain.localRotation = Quaternion.Euler(cameraMainRot_highPos,0,0);
			cameraTarget.localPosition = cameraHighPos;
			inputManagerScript.cartForwardSpeed = inputManagerScript.normalCartForwardSpeed;
			inputManagerScript.cartPushDownSpeed = inputManagerScript.normalCartPushDownSpeed;
			// The light ends disabled here, and nothing in this class reactivates it; the falling
			// change only sets its intensity.
			cameraLight.gameObject.SetActive(false);
		}else {
			camChangePercent =  (Time.time - camChangeStartTime) *1;
		}
	}
	
	/// <summary>
	/// Runs at the physics rate, so Time.deltaTime here is the fixed step, and every follow uses it
	/// as a Lerp fraction. For example, with a 0.02 s step and speed 10, the rig closes 20 percent
	/// of its gap to cameraTarget on each step.
	/// </summary>
	void FixedUpdate() {
		
		if(!shoppingCartScript.isDead) {
			//sliding half css
			if(changingCamPos==false) {
				// Mode 0 is the plain follow, with a softened height while justJumped is set.
				if(inputManagerScript.controlMode == 0) {
					
					if(inputManagerScript.isJumping == false) {
						if(!justJumped) {
							myTransform.position = Vector3.Lerp(myTransform.position, cameraTarget.position, Time.deltaTime * cameraFollowSpeed);
						}else {
							if(jumpCounter>1) {
								myTransform.position = Vector3.Lerp(myTransform.position, cameraTarget.position, Time.deltaTime * cameraFollowSpeed);
								justJumped = false;
							}else if(shoppingCartScript.jumpLandingSensor.activeSelf) {
								jumpCounter = 999;
								myTransform.position = Vector3.Lerp(myTransform.position, cameraTarget.position, Time.deltaTime * cameraFollowSpeed);
							}else {
								// Tracks cameraTarget in x and z but takes the height from a Slerp
								// between the rig and target positions at jumpCounter. The counter
								// grows by 5 per second, so the height catches up within about 0.2
								// s.
								Vector3 followPos = cameraTarget.position;
								Vector3 slerpedPos = Vector3.Slerp(myTransform.position,followPos,jumpCounter);
								followPos.y = slerpedPos.y;
								myTransform.position = Vector3.Lerp(myTransform.position, followPos, Time.deltaTime * cameraFollowSpeed);
								jumpCounter += 5 * Time.deltaTime;
							}
						}
					}else {
						myTransform.position = Vector3.Lerp(myTransform.position, cameraTarget.position, Time.deltaTime * cameraFollowSpeed);
					}
					
				}else if(inputManagerScript.controlMode == 1) {
					
					// highspeed slide css
					if(cameraFollowSpeedSliding < normalCameraFollowSpeedSliding) {
						// While the sliding speed is below the value stored in Awake, the rig
						// eases toward the target. At or above that value, the rig is pinned to
						// cameraTarget with no lag.
						myTransform.position = Vector3.Lerp(myTransform.position, cameraTarget.position, Time.deltaTime * cameraFollowSpeedSliding );
					}else {
						myTransform.position = cameraTarget.position;
					}
					
				}else if(inputManagerScript.controlMode == 2) {
					myTransform.position = Vector3.Lerp(myTransform.position, cameraTarget.position, Time.deltaTime * cameraFollowSpeed);
					
				}
				
				// Runs for every control mode, including values that match none of the branches
				// above.
				myTransform.rotation = Quaternion.Lerp(myTransform.rotation,shoppingCart.GetComponent<Rigidbody>().rotation, Time.deltaTime * cameraRotSpeed);
				
			}else if(isChangingToReversePos) {
				
				ChangeToReversePos();
				
			}else if(isChangingToHighPos) {
				
				ChangeToHighPos();
				
			}else if(isChangingToVeryHighPos) {
				
				ChangeToVeryHighPos();
				
			}else if(isChangingToFallingPos) {
				ChangeToFallingPos();
			}else {
				ChangeToNormalPos();
			}
		}else {
			// deathAction comes from SetDeathReaction. With 0 or any unlisted value, no case moves
			// the camera, but the balloon and water checks below still run.
			switch(deathAction) {
			case 1://hitObsticle
				// Cases 1, 3, 4 and 5 only turn cameraMain toward the first dead-baby body at a
				// rate of 4 per second. Any rig motion comes from the force that SetDeathReaction
				// added.
				cameraMain.rotation = Quaternion.Lerp(cameraMain.rotation, Quaternion.LookRotation(shoppingCartScript.deadBabyRigidbody[0].position - myTransform.position, Vector3.up),Time.deltaTime*4);
			break;
			
			case 2://falling off
				
				// Each body part's drag moves toward its own target by at most 1 per second of
				// physics time. For example, going from 0 to 6 takes 6 s.
				shoppingCartScript.deadBabyRigidbody[0].drag = Mathf.MoveTowards(shoppingCartScript.deadBabyRigidbody[0].drag,0.25f, Time.deltaTime);
				shoppingCartScript.deadBabyRigidbody[1].drag = Mathf.MoveTowards(shoppingCartScript.deadBabyRigidbody[1].drag,2.5f, Time.deltaTime);
				shoppingCartScript.deadBabyRigidbody[2].drag = Mathf.MoveTowards(shoppingCartScript.deadBabyRigidbody[2].drag,2.5f, Time.deltaTime);
				
				shoppingCartScript.deadBabyRigidbody[4].drag = Mathf.MoveTowards(shoppingCartScript.deadBabyRigidbody[4].drag,6f, Time.deltaTime);
				shoppingCartScript.deadBabyRigidbody[6].drag = Mathf.MoveTowards(shoppingCartScript.deadBabyRigidbody[6].drag,6f, Time.deltaTime);
				shoppingCartScript.deadBabyRigidbody[8].drag = Mathf.MoveTowards(shoppingCartScript.deadBabyRigidbody[8].drag,6f, Time.deltaTime);
				shoppingCartScript.deadBabyRigidbody[10].drag = Mathf.MoveTowards(shoppingCartScript.deadBabyRigidbody[10].drag,6f, Time.deltaTime);
				
				shoppingCartScript.deadBabyRigidbody[3].drag = Mathf.MoveTowards(shoppingCartScript.deadBabyRigidbody[3].drag,2.5f, Time.deltaTime);
				shoppingCartScript.deadBabyRigidbody[5].drag = Mathf.MoveTowards(shoppingCartScript.deadBabyRigidbody[5].drag,7f, Time.deltaTime);
				
				shoppingCartScript.deadBabyRigidbody[7].drag = Mathf.MoveTowards(shoppingCartScript.deadBabyRigidbody[7].drag,2.5f, Time.deltaTime);
				shoppingCartScript.deadBabyRigidbody[9].drag = Mathf.MoveTowards(shoppingCartScript.deadBabyRigidbody[9].drag,7f, Time.deltaTime);				
				// rotate the baby when we fall off so we can see something nice
				shoppingCartScript.deadBabyRigidbody[0].AddTorque(Vector3.left * 1000f);
				
				if(Time.time < deathAniEndTime) {
					// Moves the rig through the rigidbody that SetDeathReaction added, toward the
					// first body plus relativeCameraPosOnDeath, at twice the follow speed.
					gameObject.GetComponent<Rigidbody>().MovePosition(Vector3.Lerp(gameObject.GetComponent<Rigidbody>().position, shoppingCartScript.deadBabyRigidbody[0].position + relativeCameraPosOnDeath, Time.deltaTime * cameraFollowSpeed*2));
				}
				break;
			
			case 3://hitWall
				cameraMain.rotation = Quaternion.Lerp(cameraMain.rotation, Quaternion.LookRotation(shoppingCartScript.deadBabyRigidbody[0].position - myTransform.position, Vector3.up),Time.deltaTime*4);
				break;
			
			case 4://noEnegry, 
				cameraMain.rotation = Quaternion.Lerp(cameraMain.rotation, Quaternion.LookRotation(shoppingCartScript.deadBabyRigidbody[0].position - myTransform.position, Vector3.up),Time.deltaTime*4);
				break;
				
			case 5://deadlyObsticles
				cameraMain.rotation = Quaternion.Lerp(cameraMain.rotation, Quaternion.LookRotation(shoppingCartScript.deadBabyRigidbody[0].position - myTransform.position, Vector3.up),Time.deltaTime*4);
				break;
				
			case 6://worm
				// Covers 5 percent of the remaining distance each step toward the worm target plus
				// the world offset stored at death.
				Vector3 pos = Vector3.Lerp(myTransform.position, deathLookAtTarget.position + cameraCurrentPos, 0.05f);
				// The clamp only sets a floor: the camera may rise but never drops below its
				// current height.
				pos.y = Mathf.Clamp(pos.y, myTransform.position.y, pos.y+999);
				myTransform.position = pos;
				Quaternion rotation = Quaternion.FromToRotation(Vector3.forward, deathLookAtTarget.position - Camera.main.transform.position);
				Camera.main.transform.rotation = Quaternion.Lerp(Camera.main.transform.rotation, rotation, 0.02f);
				// Removes any roll left over from FromToRotation, so the camera ends with zero z
				// angle.
				Camera.main.transform.Rotate(0, 0, -Camera.main.transform.eulerAngles.z);
				break;
				
			case 7://water
				if(Time.time < deathAniEndTime) {
					// Follows the cart mesh until deathAniEndTime. That time starts 6 s out and is
					// pushed to 10 s from the moment the camera goes under water.
					gameObject.GetComponent<Rigidbody>().MovePosition(Vector3.Lerp(gameObject.GetComponent<Rigidbody>().position, shoppingCartMesh.position + relativeCameraPosOnDeath, Time.deltaTime * cameraFollowSpeed));
				}
				break;
			case 8://divDeath
				if(Time.time < deathAniEndTime) {
					shoppingCartScript.deadBabyRigidbody[0].AddTorque(Vector3.left * 20000f);
					shoppingCartScript.follower.position = Vector3.Lerp(shoppingCartScript.follower.position, shoppingCartScript.deadBabyRigidbody[0].position, Time.deltaTime * 40f);
					
					// z is the negated local depth of the rig relative to the current path target.
					// At zero or below, the rig is level with or ahead of that target, so the
					// index advances, moving to the next road at index 1 once this road's targets
					// run out.
					float z = -divDeathRoadScript.pathTargets[divDeathRoadNum].InverseTransformPoint(myTransform.position).z;
					if(z <= 0) {
						if(divDeathRoadNum+1 < divDeathRoadScript.pathTargets.Length) {
							divDeathRoadNum+=1;
						}else {
							divDeathRoadScript = divDeathRoadScript.nextRoadScript;
							divDeathRoadNum = 1;
						}
						z= -divDeathRoadScript.pathTargets[divDeathRoadNum].InverseTransformPoint(shoppingCartScript.follower.position).z;
					}
					
					Vector3 newPos = myTransform.position;
				
					// For the first 4 s the height aims above the follower: 3 units during the
					// first second, then 1 less per second, giving 1.5 at 2.5 s and 0 at 4 s.
					// After that it aims at the follower's own height.
					if(Time.time < deathStartTime+4) {
						float disToAdd = 3f;
						if(Time.time - deathStartTime > 1) {
							disToAdd = 3f - ((Time.time - (deathStartTime+1)));
						}
						newPos.y = Mathf.Lerp(myTransform.position.y, shoppingCartScript.follower.position.y + disToAdd, Time.deltaTime*5);
					}else {
						newPos.y = Mathf.Lerp(myTransform.position.y, shoppingCartScript.follower.position.y, Time.deltaTime*5);
					}
					
					
					if(divDeathRoadScript.isLevelChangeRoad && divDeathRoadNum > 4) {
						
					}else {
						myTransform.position = newPos;
						// Pulls the rig toward the point on the path target's z axis at the rig's
						// current depth, which drops its local x and y offsets, at up to 4 units
						// per second. Vector3.back times the negated depth gives back that same
						// depth.
						z= -divDeathRoadScript.pathTargets[divDeathRoadNum].InverseTransformPoint(myTransform.position).z;
						newPos = divDeathRoadScript.pathTargets[divDeathRoadNum].TransformPoint(Vector3.back * z);
						myTransform.position = Vector3.MoveTowards(myTransform.position,newPos,Time.deltaTime*4);
					}
					
					#region camera aniamation for sideways slide
					Quaternion lookRot;
					// Uses world forward as the up hint, so while the camera turns toward the baby
					// at a rate of 1 per second, the view's up leans toward world forward.
					lookRot = Quaternion.LookRotation(shoppingCartScript.deadBabyRigidbody[0].position - myTransform.position, Vector3.forward);
					cameraMain.rotation = Quaternion.Lerp(cameraMain.rotation, lookRot, Time.deltaTime * 1);
					#endregion
				}
				break;
				
			}
			
			// After every death branch, the balloon is snapped to its target and eased until its
			// forward axis points up.
			shoppingCartScript.balloon_onBabyString.position = shoppingCartScript.balloonTarget.position;
			shoppingCartScript.balloon_onBabyString.rotation = Quaternion.Lerp(shoppingCartScript.balloon_onBabyString.rotation, Quaternion.LookRotation(Vector3.up),Time.deltaTime*5);
			// Each water call runs only while that body's drag differs from 10 for the cart or 1
			// for the baby.
			if(checkForWater) {
				// shopping cart into water death
				if(shoppingCartScript.shoppingCartMesh.GetComponent<Rigidbody>().drag != 10f) {
					if(shoppingCartScript.shoppingCartMesh.position.y < shoppingCartScript.waterDeathYPos) {
						shoppingCartScript.DeadShoppingCartInWater();
					}
				}
				
				if(shoppingCartScript.deadBabyRigidbody[0].drag != 1) {
					if(shoppingCartScript.deadBabyRigidbody[0].position.y < shoppingCartScript.waterDeathYPos) {
						shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.deathSoundClip[2],1f);
						shoppingCartScript.DeadBabyInWater();
					}
				}
				
				// Once the underwater object is active, it is held at the camera's x and z, at the
				// water height, and turned with the rig. On its first placement it sits 0.5 below
				// the water height.
				if(underWater.gameObject.activeSelf) {
					Vector3 s_tempWaterPos = cameraMain.position;
					s_tempWaterPos.y = shoppingCartScript.waterDeathYPos;
					underWater.position = s_tempWaterPos;
					underWater.rotation = myTransform.rotation;
				} else if(cameraMain.position.y <= shoppingCartScript.waterDeathYPos) {
					
					// set last renderers
					road justHitRoad = shoppingCartScript.currentRoadBlockScript;
					// Runs when the main camera reaches the water line while underWater is still
					// inactive. Because this branch activates it, later steps take the branch
					// above. It first hides the current road's renderers.
					for(int i=0; i<justHitRoad.myRenderers.Length;i++) {
						justHitRoad.myRenderers[i].enabled = false;
					}
					
					Vector3 s_tempWaterPos = cameraMain.position;
					s_tempWaterPos.y = shoppingCartScript.waterDeathYPos - 0.5f;
					underWater.position = s_tempWaterPos;
					underWater.rotation = myTransform.rotation;
						// Level 4 swaps in the other material and starts each trap's swing at a
						// random point in its clip, so the traps do not move in step.
						if(shoppingCartScript.currentRoadBlockScript.levelSettingsScript.levelNum == 4) {
							underWater.gameObject.renderer.material = underWaterSpawmMat;
							for(int i=0; i<venusFlyTrapContainer.childCount; i++) {
								Transform venusFlyTrap = venusFlyTrapContainer.GetChild(i);
								venusFlyTrap.animation["swing1Edit"].time =  shoppingCartScript.randomNumPoolScript.GetRandomNormalized(0,1f) * venusFlyTrap.animation["swing1Edit"].length;
							}
							venusFlyTrapContainer.gameObject.SetActive(true);
						}
						underWater.gameObject.SetActive(true);
						
						deathAniEndTime = Time.time + 10f;
						undeWaterRays.SetActive(true);
						underWaterBubblesForBaby.parent = shoppingCartScript.deadBabyRigidbody[0].transform;
						underWaterBubblesForBaby.localPosition = Vector3.zero;
					
						// Levels 3 and 4 hide the level and its containers. Level 8 enables
						// underwater objects on up to three consecutive roads, stopping at the
						// first road without one because the walk only advances past roads that
						// have one.
						switch(shoppingCartScript.currentRoadBlockScript.levelSettingsScript.levelNum) {
						case 3:
						case 4:
							shoppingCartScript.currentRoadBlockScript.levelSettingsScript.gameObject.SetActive(false);
							shoppingCartScript.commandCenterScript.movingObjContainer.gameObject.SetActive(false);
							shoppingCartScript.commandCenterScript.peopleObjContainer.gameObject.SetActive(false);
							shoppingCartScript.commandCenterScript.powerUpContainer.gameObject.SetActive(false);
							break;
						case 8:
							road workingRoadScript = shoppingCartScript.currentRoadBlockScript;
							for(int i=1;i<4;i++) {
								if(workingRoadScript.underWater != null) {
									workingRoadScript.underWater.SetActive(true);
									workingRoadScript = workingRoadScript.nextRoadScript;
								}
								
							}
							break;
						}

				}
				
			}
		}
	}
	
	
	
	/// <summary>
	/// Gives the rig a box collider and a rigidbody with no gravity, frozen rotation and drag 10,
	/// so the 200-unit upward pushes in some cases die out quickly. It then maps the death type to
	/// deathAction; an unknown string adds the components but leaves deathAction unchanged.
	/// </summary>
	public void SetDeathReaction(string type) {
		gameObject.AddComponent<BoxCollider>();
		Rigidbody rigidbody = gameObject.AddComponent<Rigidbody>();
		rigidbody.freezeRotation = true;
		rigidbody.useGravity = false;
		rigidbody.drag = 10;
		
		switch(type) {
		case "hitObsticle":
			deathAction = 1;
			rigidbody.AddForce(Vector3.up * 200f);
			cameraCurrentPos = myTransform.position - shoppingCart.position;
		break;
		
		case "fallingOffRoad":
			deathAction = 2;
			deathAniEndTime = Time.time + 10f;
		break;
		
		case "hitWall":
			deathAction = 3;
			rigidbody.AddForce(Vector3.up * 200f);
			cameraCurrentPos = myTransform.position - shoppingCart.position;
			break;
			
		case "noEnergy":
		// noEnergy and hitPeople share reaction 4.
		case "hitPeople":
			deathAction = 4;
			cameraCurrentPos = myTransform.position - shoppingCart.position;
			break;
			
		case "deadlyObsticle":
			deathAction = 5;
			rigidbody.AddForce(Vector3.up * 200f);
			break;
			
		case "worm":
			deathAction = 6;
			cameraCurrentPos = myTransform.position - shoppingCart.position;
			break;
			
		case "fallingInWater":
			deathAction = 7;
			deathAniEndTime = Time.time + 6f;
			collider.enabled = false;
			break;
			
		case "div":
			deathAction = 8;
			deathAniEndTime = Time.time + 10f;
			deathStartTime = Time.time;
			// Kinematic, so physics no longer moves the rig and the div branch sets its position
			// directly.
			rigidbody.isKinematic = true;
			divDeathRoadScript = shoppingCartScript.currentRoadBlockScript;
			// Marker 0 is mapped to 1, the same index the walk uses when it moves to a new road.
			if(shoppingCartScript.targetMarkerNum == 0) {
				divDeathRoadNum = 1;
			}else {
				divDeathRoadNum = shoppingCartScript.targetMarkerNum;
			}
			break;
		}
	}
}
