/*
 * Moves a cart along the path targets of linked road blocks and speeds it up or slows it down by
 * its distance from the shopping cart. It throws pooled bombs on a timer and explodes when it hits
 * something on the interact layer. Reboot must run first, because it caches the parent transform
 * and rigidbody that FixedUpdate moves. FixedUpdate walks the current block's pathTargets, hops to
 * nextRoadScript at the end of each block, and spawns a train once. After OnTriggerEnter sets
 * isDead, FixedUpdate only waits five seconds and then deactivates the parent.
 */
using UnityEngine;

public class handCar : MonoBehaviour {
	public Transform lookHelper;
	float carSpeed = 10f;
	private float carSpeedHigh;
	private float carSpeedLow;

	public Transform handle;
	public Transform handleLookTarget;
	public Animation thrower;
	public Animation pumper;

	public Rigidbody[] convictsRigidbodies;

	public Transform bomb;
	public AudioSource squeakyWheels;
	bool canStartMoving;
	int miscType = 9;
	public Transform shoppingCart;
	Transform myTransform;
	Rigidbody myRigidbody;
	public int targetPoint;
	public road currentRoadBlockScript;
	public bool isDead;
	Vector3 handleLookAtPos;
	float nextThrowTime;
	public level_trn level_trnScript;
	public commandCenter commandCenterScript;
	shoppingCart shoppingCartScript;
	float destructTime;
	Quaternion targetRot;

	public Vector3 targetPointPos;
	Vector3 newTargetPos;
	float distanceFromShoppingCart;
	public int spawnTrainLevelRoadNum;
	bool trainSpawned;

	public bool isGoingFast;
	private float nextSpeedModeChangeTime;
	private bool reachedTargetDistanceFromBaby;

	/// <summary>
	/// The speed band comes from the player cart's speed: a normalCartForwardSpeed of 20 gives 26
	/// high and 14 low. The first throw waits ten seconds, and the thrower is posed at its first
	/// frame.
	/// </summary>
	public void Reboot () {
		myTransform = transform.parent.transform;
		myRigidbody = transform.parent.rigidbody;
		shoppingCartScript=commandCenterScript.shoppingCartScript;
		carSpeedHigh = shoppingCartScript.inputManagerScript.normalCartForwardSpeed*1.3f;
		carSpeedLow = shoppingCartScript.inputManagerScript.normalCartForwardSpeed * 0.7f;
		nextThrowTime = Time.time + 10f;
		thrower.gameObject.SampleAnimation(thrower["thrower"].clip, 0f);
		
		// The convict bodies ride along kinematic, with colliders off, until a crash frees them.
		for (int i = 0; i < convictsRigidbodies.Length; i++) {
			convictsRigidbodies[i].isKinematic = true;
			convictsRigidbodies[i].collider.enabled = false;
		}

		squeakyWheels.volume = 0;
		squeakyWheels.Play();
	}

	
	void FixedUpdate () {
		// The first call only sets canStartMoving, so movement begins one physics step later.
		if (canStartMoving) {
			if (!isDead) {
				// After the train spawns, the cart lerps toward high speed when closer than 40 and
				// toward low speed otherwise. The factor 15 × deltaTime is 0.3 at a 0.02 s step,
				// closing 30% of the gap per step.
				if(trainSpawned){
					distanceFromShoppingCart = Vector3.Distance (myRigidbody.position, shoppingCart.position);
					if (distanceFromShoppingCart < 40f) {
						carSpeed = Mathf.Lerp (carSpeed, carSpeedHigh, 15f * Time.deltaTime);
					} else {
						carSpeed = Mathf.Lerp (carSpeed, carSpeedLow, 15f * Time.deltaTime);
					}
				}else{
					distanceFromShoppingCart = Vector3.Distance (myRigidbody.position, shoppingCart.position);

					// Before the train, the cart alternates modes. Fast mode starts a 2 s timer
					// once the cart is 40 or more away, then switches to slow. Slow mode starts a
					// 7 s timer once the cart is within 20, then switches to fast. The timer
					// starts at the first crossing and keeps running even if the distance swings
					// back.
					if (isGoingFast) {
						if(distanceFromShoppingCart < 40f){
							carSpeed = Mathf.Lerp (carSpeed, carSpeedHigh, 15f * Time.deltaTime);
						}else{
							carSpeed = Mathf.Lerp (carSpeed, carSpeedLow, 15f * Time.deltaTime);
							if(!reachedTargetDistanceFromBaby){ reachedTargetDistanceFromBaby = true;nextSpeedModeChangeTime = Time.time + 2f;}
						}

						if(reachedTargetDistanceFromBaby && Time.time > nextSpeedModeChangeTime){ isGoingFast = false; reachedTargetDistanceFromBaby = false;}
					}else{
						if(distanceFromShoppingCart < 20f){
							carSpeed = Mathf.Lerp (carSpeed, carSpeedHigh, 15f * Time.deltaTime);
							if(!reachedTargetDistanceFromBaby){ reachedTargetDistanceFromBaby = true;nextSpeedModeChangeTime = Time.time + 7f;}
						}else{
							carSpeed = Mathf.Lerp (carSpeed, carSpeedLow, 15f * Time.deltaTime);
						}
						if(reachedTargetDistanceFromBaby && Time.time > nextSpeedModeChangeTime){ isGoingFast = true; reachedTargetDistanceFromBaby = false;}
					}

				}


				// The volume fades over 40 to 80 units: 40 or less gives 1, 60 gives 0.5, and 80
				// or more gives 0.
				squeakyWheels.volume = 1 - (Mathf.Clamp (distanceFromShoppingCart, 40f, 80f) - 40f) * 0.025f;

				Vector3 prevTargetPos = lookHelper.position;

				newTargetPos = Vector3.MoveTowards (
					myRigidbody.position, targetPointPos, carSpeed * Time.deltaTime
				);
				// Reaching the waypoint advances the index by one per step, and the step is
				// recomputed toward the new target so the cart doesn't stall.
				if (newTargetPos == targetPointPos) {

					targetPoint++;
					// At the end of a block, the cart resumes at index 1 of the next block,
					// skipping index 0. The train spawns once, on the block whose levelRoadNum
					// matches spawnTrainLevelRoadNum.
					if (targetPoint == currentRoadBlockScript.pathTargets.Length) {
						currentRoadBlockScript = currentRoadBlockScript.nextRoadScript;
						if(currentRoadBlockScript.levelRoadNum == spawnTrainLevelRoadNum && !trainSpawned){
							level_trnScript.SpawnTrain(currentRoadBlockScript.nextRoadScript, 5, 1, true);
							level_trnScript.trainNumToNextDisable = 1;
							trainSpawned = true;
						}
						
						targetPoint = 1;
					}

					targetPointPos = currentRoadBlockScript.pathTargets[targetPoint].position;
					newTargetPos = Vector3.MoveTowards (
						myRigidbody.position, targetPointPos, carSpeed * Time.deltaTime
					);
				}
				myRigidbody.MovePosition (newTargetPos);
				// The heading runs from the look helper's position before the move to the new
				// position.
				targetRot = Quaternion.LookRotation (newTargetPos - prevTargetPos, Vector3.up);
				myRigidbody.MoveRotation (targetRot);

				//rotateANgle
				handleLookAtPos = handle.InverseTransformPoint (handleLookTarget.position);
				// Zeroing the target's local x keeps the handle turning only within its own y–z
				// plane.
				handleLookAtPos = handle.TransformPoint (0f, handleLookAtPos.y, handleLookAtPos.z);

				handle.LookAt (handleLookAtPos);

				if (Time.time > nextThrowTime) {
					thrower.Play ();

					GameObject newObj;
					// miscObjTypeVancant lists the child indices of idle objects per type, and the
					// last one is taken. With none idle, a new object is spawned and taken as the
					// last child.
					int vacantObjNum = commandCenterScript.miscObjTypeVancant [miscType].Count;
					
					if (vacantObjNum > 0) {//if there's any vacant object in pool
						newObj = commandCenterScript.miscTypeParent [miscType].GetChild (commandCenterScript.miscObjTypeVancant [miscType] [vacantObjNum - 1]).gameObject;
						commandCenterScript.miscObjTypeVancant [miscType].RemoveAt (vacantObjNum - 1);
					} else {
						level_trnScript.levelSettingsScript.SpawnMiscObjToPool (miscType);
						newObj = commandCenterScript.miscTypeParent [miscType].GetChild (commandCenterScript.miscTypeParent [miscType].childCount - 1).gameObject;
					}

					bomb newBombScript = newObj.GetComponent<bomb> ();
					newBombScript.currentRoadBlockScript = currentRoadBlockScript;
					newBombScript.shoppingCartScript = shoppingCartScript;

					newBombScript.isDisabled = false;

					newObj.transform.position = bomb.position;
					newObj.transform.rotation = bomb.rotation;
					newObj.SetActive (true);
					newObj.audio.Play ();
					// Velocities are cleared so a reused bomb drops its old motion. The push is
					// forward with a sideways part of 0.1 per random unit, times 1000.
					newObj.rigidbody.velocity = Vector3.zero;
					newObj.rigidbody.angularVelocity = Vector3.zero;
					newObj.rigidbody.AddForce (myTransform.TransformDirection (
						(commandCenterScript.randomNumPoolScript.GetRandomRange (-3, 3)) * 0.1f, 0f, 1f) * 1000f
					);

					// A roll of 2 gives a 2 s wait until the next throw.
					nextThrowTime = Time.time + (commandCenterScript.randomNumPoolScript.GetRandomRange (0, 3) * 0.5f + 1f);
				}

			} else if (Time.time > destructTime) {
				myRigidbody.gameObject.SetActive (false);
			}

		} else {
			canStartMoving = true;
		}
	}
	
	/// <summary>
	/// Only the first Interact-layer hit counts. It frees the parent body and the convicts, shows a
	/// pooled crash effect at the thrower, and hides the cart. It also moves the cart to
	/// DeactivatedObj and knocks it up and back.
	/// </summary>
	void OnTriggerEnter (Collider other) {
		if (!isDead && other.gameObject.layer == (int)GameLayers.Interact) {
			isDead = true;
			destructTime = Time.time + 5f;

			transform.parent.rigidbody.isKinematic = false;

			squeakyWheels.Stop ();
			thrower.Stop ();
			pumper.Stop ();

			for (int i = 0; i < convictsRigidbodies.Length; i++) {
				convictsRigidbodies[i].isKinematic = false;
				convictsRigidbodies[i].collider.enabled = true;
			}

			commandCenterScript.PlaySoundEffects(commandCenterScript.explosionClip[0], 1f);

			GameObject newObj;
			int miscTypeCrash = 15;//crash
			int vacantObjNum = commandCenterScript.miscObjTypeVancant [miscTypeCrash].Count;

			if (vacantObjNum > 0) {//if there's any vacant object in pool
				newObj = commandCenterScript.miscTypeParent [miscTypeCrash].GetChild (commandCenterScript.miscObjTypeVancant [miscTypeCrash] [vacantObjNum - 1]).gameObject;
				commandCenterScript.miscObjTypeVancant [miscTypeCrash].RemoveAt (vacantObjNum - 1);
			} else {
				// New crash objects are spawned through the player cart's road block rather than
				// level_trnScript.
				shoppingCartScript.currentRoadBlockScript.levelSettingsScript.SpawnMiscObjToPool (miscTypeCrash);
				newObj = commandCenterScript.miscTypeParent [miscTypeCrash].GetChild (commandCenterScript.miscTypeParent [miscTypeCrash].childCount - 1).gameObject;
			}

			Detonator newDetonator = newObj.GetComponent<Detonator> ();
			newDetonator.commandCenterScript= commandCenterScript;
			newDetonator.size = 10f;

			newObj.transform.position = thrower.gameObject.transform.position;
			newObj.SetActive (true);
			newDetonator.Explode ();

			myRigidbody.gameObject.renderer.enabled = false;
			myRigidbody.gameObject.layer = (int)GameLayers.DeactivatedObj;

			myRigidbody.AddRelativeForce (0f, 1000f, -1000f);

			// Launching index 11 needs at least twelve convict bodies.
			convictsRigidbodies[0].AddForce (
				Vector3.up * 20000f
			);

			convictsRigidbodies[11].AddForce (
				Vector3.up * 20000f
			);
		}
	}

}
