/*
 * Drives a chasing snowman along a road's path markers behind the shopping cart. It adjusts its
 * speed from how far back it is, throws pooled snowballs at the cart on animation events, and
 * takes hits until it dies. Reboot must run before FixedUpdate, because it caches the transform,
 * rigidbody, camera and random-pool references and sets the first path target. FixedUpdate steers
 * and moves the rigidbody each physics step, switches to a chest-pounding pose once the cart is
 * dead and far enough away, and keeps the life bar under the snowman on the UI camera.
 * EventThrowSnowball only acts after EventGrabSnowball has activated the held snowball.
 * DeductHealth counts hits through the game manager's checkpoint and, when the bar fills, releases
 * the body and either starts the level's closing sequence or spawns a new snowman.
 */
using UnityEngine;
public class abominableSnowman : MonoBehaviour {
	public road currentRoadBlockScript;
	public levelSettings levelSettingsScript;
	public GameObject snowball;
	public Transform handRight;
	public Transform handLeft;
	public SkinnedMeshRenderer myRenderer;
	public Transform moveHelper;
	public Transform mySnowball;
	public level_abm level_abmScript;
	private randomNumPool randomNumPoolScript;
	public Transform shoppingCart;
	public shoppingCart shoppingCartScript;
	/// <summary>
	/// Earliest Time.time at which EventGrabSnowball may show a new snowball; Reboot puts it 6
	/// seconds ahead.
	/// </summary>
	private float nextSnowballTime;
	private Vector3 relativePosFromTarget;
	/// <summary>
	/// Index into currentRoadBlockScript.pathTargets. FixedUpdate advances it up to Length-2 and
	/// then moves to the next road's marker 1, so markers 0 and Length-1 are never targeted.
	/// </summary>
	public int targetMarkerNum = 1;
	public float runSpeed = 10f;
	public Transform lifeDisplay;
	public Transform lifeDisplayBar;
	private Transform mainCamera;
	private Transform uiCamera;
	private Transform myTransform;
	private Rigidbody myRigidbody;
	public bool isDead;
	private float deathTime;
	private int snowBallArm;
	private float lastDistanceToBaby;
	private Vector3 pathTargetWorldPos;
	private Vector3 targetPos;
	/// <summary>
	/// Lateral lane step. FixedUpdate keeps it within -5..5 and places targets at twice this value
	/// along the marker's x axis.
	/// </summary>
	public int currentOffset;
	private float newSnowBallSize;
	private bool playingChestPounding;
	/// <summary>
	/// Gap in path markers between the snowman and the dead cart, used to decide when to start
	/// chest pounding.
	/// </summary>
	private int distanceAwayFromDeadBaby;
		



	public void Reboot () {
		playingChestPounding = false;
		distanceAwayFromDeadBaby = 0;
		nextSnowballTime = Time.time + 6f;
		mainCamera = Camera.main.transform;
		myTransform = transform;
		myRigidbody = rigidbody;
		uiCamera = levelSettingsScript.commandCenterScript.CameraUI.transform;
		mySnowball.gameObject.SetActive(false);
		randomNumPoolScript = levelSettingsScript.commandCenterScript.gameManagerScript.randomNumPoolScript;
		lastDistanceToBaby = Vector3.Distance(myTransform.position, shoppingCart.position);
		// The first target uses currentOffset unscaled, while later targets in FixedUpdate use
		// currentOffset * 2.
		pathTargetWorldPos = currentRoadBlockScript.pathTargets[targetMarkerNum].TransformPoint(currentOffset, 0, 0);
		myRigidbody.rotation = currentRoadBlockScript.pathTargets[targetMarkerNum].rotation;
		animation.Play();
	}



	void FixedUpdate () {
		if (!isDead) {
			// The negated local z in the cart's space, so the value is positive when the snowman
			// lies behind the cart along the cart's forward axis.
			float distanceToBaby = -shoppingCart.InverseTransformPoint(myTransform.position).z;
			// Change since the last step; a negative value means the snowman is closing in.
			float moveCloseness = distanceToBaby - lastDistanceToBaby;
			// Beyond 30 units both branches do the same thing: speed grows 1% per step unless the
			// gap shrank by more than 0.1, in which case it drops 1%. Within 30 units it always
			// drops 1%. The result is clamped to 5..40, so a speed of 10 while falling back
			// becomes 10.1 on the next step.
			if (distanceToBaby > 80f) {
				if (moveCloseness > -0.1f)
					runSpeed = Mathf.Clamp(runSpeed * 1.01f, 5f, 40f);
				else
					runSpeed = Mathf.Clamp(runSpeed * 0.99f, 5f, 40f);
			} else if (distanceToBaby > 30f) {
				if (moveCloseness > -0.1f)
					runSpeed = Mathf.Clamp(runSpeed * 1.01f, 5f, 40f);
				else
					runSpeed = Mathf.Clamp(runSpeed * 0.99f, 5f, 40f);
			} else
				runSpeed = Mathf.Clamp(runSpeed * 0.99f, 5f, 40f);

			lastDistanceToBaby = distanceToBaby;

			// This if has no braces, so the whole if/else below is its body and nothing in it runs
			// while the cart is alive. Once chest pounding starts, the else branch turns the
			// snowman toward the dead baby.
			if (shoppingCartScript.isDead) 
			if (!playingChestPounding) {
				//calculate distance away from baby
				if (currentRoadBlockScript.roadBlock == shoppingCartScript.currentRoadBlockScript.roadBlock)
					distanceAwayFromDeadBaby = targetMarkerNum - shoppingCartScript.targetMarkerNum;
				else if (currentRoadBlockScript.roadBlock > shoppingCartScript.currentRoadBlockScript.roadBlock)
					distanceAwayFromDeadBaby = shoppingCartScript.currentRoadBlockScript.pathTargets.Length - 1 - shoppingCartScript.targetMarkerNum + targetMarkerNum;

				// Needs at least 2 markers of separation and more than 23 units from the game
				// camera. Making the rigidbody kinematic stops physics from moving it during the
				// pose, and the flag makes the crossfade happen once.
				if (distanceAwayFromDeadBaby >= 2 && Vector3.Distance(myTransform.position, shoppingCartScript.commandCenterScript.cameraScript.transform.position) > 23 && !playingChestPounding) {
					animation.CrossFade("chestPunchEdit", 0.5f);
					myRigidbody.isKinematic = true;
					playingChestPounding = true;
				}
			} else {
				Quaternion newRot = Quaternion.LookRotation(shoppingCartScript.deadBabyRigidbody[0].position - myRigidbody.position);
				myRigidbody.rotation = Quaternion.Lerp(myRigidbody.rotation, newRot, Time.deltaTime * 5f);
			}

			if (!playingChestPounding) {
				// The current target counts as reached once the snowman's local z in the marker's
				// space exceeds -1, that is, within a unit before the marker or past it.
				if (currentRoadBlockScript.pathTargets[targetMarkerNum].InverseTransformPoint(myTransform.position).z > -1f) {
					//the abominable has gone past the current target, get a new target and check to see if transition to next road is needed
					if (targetMarkerNum < currentRoadBlockScript.pathTargets.Length - 2)
						targetMarkerNum ++;
					else {
						currentRoadBlockScript = currentRoadBlockScript.nextRoadScript;
						targetMarkerNum = 1;
					}

					// Draws a new offset from GetRandomRange between currentOffset-1 and
					// currentOffset+1. A result above 5 is folded back to 4 and one below -5 to
					// -4, so an offset of 5 that draws 6 becomes 4.
					int newOffset = shoppingCartScript.randomNumPoolScript.GetRandomRange(currentOffset - 1, currentOffset + 1);
					if (newOffset > 5)
						newOffset = 4;
					else if (newOffset < - 5)
						newOffset = -4;
					currentOffset = newOffset;

					pathTargetWorldPos = currentRoadBlockScript.pathTargets[targetMarkerNum].TransformPoint (currentOffset * 2, 0, 0);
				}
				//world position of target point
				pathTargetWorldPos.y = myRigidbody.position.y;
				//set the abominable rotation towards the target
				Quaternion targetRot = Quaternion.LookRotation(pathTargetWorldPos - myTransform.position, Vector3.up);
				// Rotation eases a Time.deltaTime fraction toward the target each step. The move
				// that follows goes runSpeed*deltaTime forward and half that downward in local
				// space.
				myRigidbody.MoveRotation(Quaternion.Lerp(myTransform.rotation, targetRot, Time.deltaTime));
				//move the abominable toward target;
				myRigidbody.MovePosition(myTransform.TransformPoint(0, -Time.deltaTime * runSpeed * .5f, Time.deltaTime * runSpeed));
			}

			//UI position
			Vector3 uiPos = mainCamera.InverseTransformPoint(myTransform.position);
			// The position in main-camera space is lowered by one unit and re-expressed through
			// the UI camera, so the life display tracks the snowman on screen.
			uiPos.y -= 1;
			lifeDisplay.position = uiCamera.TransformPoint(uiPos);

			//bigger snowball
			if (mySnowball.gameObject.activeSelf)
				mySnowball.localScale = Vector3.Lerp(mySnowball.localScale, Vector3.one * newSnowBallSize, 0.1f);
		} else if (!myRenderer.isVisible && Time.time > deathTime + 2f)
			Destroy(gameObject);
	}



	/// <summary>
	/// Left hand for arm 0, right hand otherwise. It is skipped while the cart is dead, before
	/// input allows moving, on roads with power-ups, or during the cooldown.
	/// </summary>
	public void EventGrabSnowball(int theArm) {
		if (!shoppingCartScript.isDead && Time.time > nextSnowballTime && shoppingCartScript.inputManagerScript.canStartMoving && !shoppingCartScript.currentRoadBlockScript.hasPowerUps) {
			//show snowball
			snowBallArm = theArm;
			if (snowBallArm == 0) {
				mySnowball.position = handLeft.position;
				mySnowball.parent = handLeft;
			} else {
				mySnowball.position = handRight.position;
				mySnowball.parent = handRight;
			}
			// The held snowball starts at 0.2 scale, and FixedUpdate grows it 10% of the way
			// toward newSnowBallSize each step.
			mySnowball.localScale = Vector3.one * .2f;
			newSnowBallSize = shoppingCartScript.randomNumPoolScript.GetRandomNormalized(.5f, 1.5f);
			mySnowball.gameObject.SetActive(true);
		}
	}



	/// <summary>
	/// Chooses a random entry of carTypeToUse as the pool type. It reuses the last vacant child
	/// index listed for that type; if none is free, it spawns one into the pool and takes the
	/// parent's last child.
	/// </summary>
	public void EventThrowSnowball() {
		if (mySnowball.gameObject.activeSelf && shoppingCartScript.inputManagerScript.canStartMoving && !shoppingCartScript.currentRoadBlockScript.hasPowerUps) {
			int index = levelSettingsScript.carTypeToUse[randomNumPoolScript.GetRandomRange(0, levelSettingsScript.carTypeToUse.Length - 1)];
			GameObject newSnowball = null;
			int snowballCount = shoppingCartScript.commandCenterScript.movingObjTypeVancant[index].Count;
			if (snowballCount > 0) {
				newSnowball = shoppingCartScript.commandCenterScript.movingObjTypeParent[index].GetChild(shoppingCartScript.commandCenterScript.movingObjTypeVancant[index][snowballCount - 1]).gameObject;
				// Removing the index marks the pooled object as in use.
				shoppingCartScript.commandCenterScript.movingObjTypeVancant[index].RemoveAt(snowballCount - 1);
			} else {
				levelSettingsScript.SpawnMovingObjToPool(index);
				newSnowball = shoppingCartScript.commandCenterScript.movingObjTypeParent[index].GetChild(shoppingCartScript.commandCenterScript.movingObjTypeParent[index].childCount - 1).gameObject;
			}
			newSnowball.SetActive(true);
			newSnowball.transform.localScale = Vector3.one * newSnowBallSize;
			newSnowball.transform.position = mySnowball.position;
			newSnowball.transform.rotation = currentRoadBlockScript.pathTargets[targetMarkerNum].rotation;
			snowball scriptHandle = newSnowball.GetComponent("snowball") as snowball;
			scriptHandle.shoppingCart = shoppingCart;	
			scriptHandle.currentRoadBlockScript = currentRoadBlockScript;
			scriptHandle.targetPoint = targetMarkerNum;
			// The cart's sideways offset from its current marker. The snowball aims at this plus a
			// random -2..2, clamped to ±15, so a cart at x = 14 with a draw of 2 gives 15.
			float baydOffsetX = shoppingCartScript.currentRoadBlockScript.pathTargets[shoppingCartScript.targetMarkerNum].InverseTransformPoint(shoppingCart.position).x;
			scriptHandle.targetOffset = Mathf.Clamp(shoppingCartScript.randomNumPoolScript.GetRandomRange(-2, 2) + baydOffsetX, -15, 15);
			scriptHandle.currentOffset = currentRoadBlockScript.pathTargets[targetMarkerNum].InverseTransformPoint(newSnowball.transform.position).x;
			// Thrown snowballs travel at twice the snowman's current run speed.
			scriptHandle.currentSpeed = runSpeed * 2f;
			scriptHandle.startingDistanceToBaby = newSnowball.transform.InverseTransformPoint(shoppingCart.position).z;
			scriptHandle.abominableSnowmanScript = this;
			scriptHandle.Reboot();
			mySnowball.gameObject.SetActive(false);
			// One second of cooldown between throws, or none in crazy snowball mode.
			if (!level_abmScript.crazySnowballMode)
				nextSnowballTime = Time.time + 1f;
			else
				nextSnowballTime = Time.time;
		}
	}
		
		

	/// <summary>
	/// The game manager's checkpoint doubles as the hit counter. Each hit raises it by one, and the
	/// bar width becomes checkpoint / hitToKillAbominable, with * 1f forcing float division. With 5
	/// hits to kill, the third hit gives 0.6, and the fifth reaches 1 and kills the snowman.
	/// </summary>
	public void DeductHealth() {
		currentRoadBlockScript.levelSettingsScript.commandCenterScript.gameManagerScript.SetCheckpoint(currentRoadBlockScript.levelSettingsScript.commandCenterScript.gameManagerScript.checkpoint + 1, true);
		currentRoadBlockScript.levelSettingsScript.commandCenterScript.shoppingCartScript.UI_ingameScript.SetupTimeline(false);
		lifeDisplayBar.localScale = new Vector3(currentRoadBlockScript.levelSettingsScript.commandCenterScript.gameManagerScript.checkpoint / (level_abmScript.hitToKillAbominable * 1f), lifeDisplayBar.localScale.y, lifeDisplayBar.localScale.z);
		if (lifeDisplayBar.localScale.x >= 1f) {
			// isDead stops the chasing in FixedUpdate, which destroys the object once it is
			// off-screen and more than 2 seconds have passed since deathTime.
			isDead = true;
			deathTime = Time.time;
			Destroy(lifeDisplay.gameObject);
			animation.Stop();
			rigidbody.isKinematic = false;
			rigidbody.constraints = RigidbodyConstraints.None;
			// Freed of kinematics and constraints, the body is pushed forward by 2000 and spun
			// around the road's right axis so it topples.
			rigidbody.AddRelativeForce(0, 0, 2000);
			Vector3 WorldSpaceReferencePoint = currentRoadBlockScript.transform.TransformDirection(Vector3.right);
			rigidbody.AddTorque(WorldSpaceReferencePoint * 4000);
			// In game mode 0 the ammo display is dismissed and fixed activations are scheduled for
			// the next four roads.
			if (shoppingCartScript.commandCenterScript.gameManagerScript.gameMode == 0) {
				shoppingCartScript.babyIKScript.babyAmmoDisplay.animation.Play("rayGunDisplayDestroy");
				levelSettingsScript.nextRoadFixedActivationNum = 2;
				//begin countdown
				levelSettingsScript.roadFixedActivationNum[3] = levelSettingsScript.levelRoadNum + 1;
				levelSettingsScript.roadFixedActivationNum[4] = levelSettingsScript.levelRoadNum + 2;
				levelSettingsScript.roadFixedActivationNum[5] = levelSettingsScript.levelRoadNum + 3;
				levelSettingsScript.roadFixedActivationNum[6] = levelSettingsScript.levelRoadNum + 4;
				//check to see if there's a dynamite left
				if (level_abmScript.dynamiteLeft == 0) {
					level_abmScript.DisableDynamiteArm();
					Destroy(level_abmScript.dynamiteInCartContainer);
				}
				//turn on each dynamite
				for (int i = level_abmScript.dynamiteLeft; i > 0; i --) {
					if (i == 1)
						level_abmScript.DisableDynamiteArm();
					else {
						GameObject newDynamite = level_abmScript.dynamiteSpawnPoint[level_abmScript.dynamiteLeft - 1].GetChild(0).gameObject;
						dynamiteInCart scriptHandle = newDynamite.GetComponent("dynamiteInCart") as dynamiteInCart;
						scriptHandle.startTime = Time.time + (9 - level_abmScript.dynamiteLeft) * .2f;
						scriptHandle.abominableDestroyed = true;
						scriptHandle.lerpPercent = 0f;
						scriptHandle.enabled = true;
						scriptHandle.lastPos = newDynamite.transform.position;
					}
					level_abmScript.dynamiteLeft --;
				}
				level_abmScript.abominableIsDead = true;
			} else {
				// In other modes a fresh snowman spawns on the road before the cart's current one.
				level_abmScript.SpawnAbominableSnowman(shoppingCartScript.currentRoadBlockScript.previousRoadScript);
			}
		}
	}
}
