/*
 * Controls a posed figure that turns toward the shopping cart once it is near and emits flashes at
 * random intervals. When hit, it turns into a ragdoll and releases its equipment. RebootPress must
 * run before FixedUpdate, because its first call fetches the command center and cart references,
 * freezes the bones and samples the pose. Figures with isOnVan are never removed by FixedUpdate,
 * and level-change figures are deactivated without returning to the static pool.
 */
using UnityEngine;

public class press : MonoBehaviour {
	private Rigidbody myRigidbody;
	public Rigidbody[] myRigidbodies;
	public Transform myEquipment;
	public Transform myEquipmentHand;
	public AnimationClip myPose;
	public SkinnedMeshRenderer myRenderer;
	public GameObject myCollider;
	public ParticleEmitter cameraFlash;
	public bool isOnVan;
	public bool isLevelChange;
	public int levelChangeActivatePoint;
	public road currentRoadBlockScript;
	public float percentOnRoad;
	public int targetPoint;
	private Quaternion myEquipmentRot;
	public bool isDead;
	public shoppingCart shoppingCartScript;
	public Transform shoppingCart;
	private bool isDisabled;
	private bool canLookAt;
	private float nextFlashTime;
	private commandCenter commandCenterScript;

	void Start () {
		// Only level-change figures reboot themselves on Start; others wait for RebootPress to be
		// called.
		if (isLevelChange) {
			RebootPress();
		}
	}

	void FixedUpdate () {
		
		// Figures on a van are never disabled here. Others are disabled when out of view and
		// either the cart has passed their marker on the same block or the cart is on a later
		// block.
		if (!isOnVan) {
			if (shoppingCartScript.currentRoadBlockScript.roadBlock == currentRoadBlockScript.roadBlock) {
				//destroy
				if (shoppingCartScript.targetMarkerNum > targetPoint && !myRenderer.isVisible) {
					DisablePerson();
				}
			} else if(shoppingCartScript.currentRoadBlockScript.roadBlock > currentRoadBlockScript.roadBlock) {
				if (!myRenderer.isVisible) {
					DisablePerson();
				}
			}
		}
		//anim
		if (!isDead) {
			if (!canLookAt) {
				if (isLevelChange) {
					// A level-change figure with activate point 0 may start from the previous
					// block. Any other activate point needs the cart on the same block with its
					// marker count at least that point.
					if (levelChangeActivatePoint == 0) {
						if (shoppingCartScript.currentRoadBlockScript.roadBlock >= currentRoadBlockScript.roadBlock - 1) {
							if (shoppingCartScript.targetMarkerNum >= levelChangeActivatePoint) {
								canLookAt = true;
								nextFlashTime = Time.time;
							}
						}
					} else {
						if (shoppingCartScript.currentRoadBlockScript.roadBlock == currentRoadBlockScript.roadBlock) {
							if (shoppingCartScript.targetMarkerNum >= levelChangeActivatePoint) {
								canLookAt = true;
								nextFlashTime = Time.time;
							}
						}
					}
				} else {
					// Other figures start as soon as the cart is on the same block, or one block
					// back once the cart's percentOnRoadBlock reaches percentOnRoad.
					if (shoppingCartScript.currentRoadBlockScript.roadBlock >= currentRoadBlockScript.roadBlock - 1) {
						if (shoppingCartScript.currentRoadBlockScript.roadBlock == currentRoadBlockScript.roadBlock) {
							canLookAt = true;
							nextFlashTime = Time.time;
						} else {
							if (shoppingCartScript.percentOnRoadBlock >= percentOnRoad) {
								canLookAt = true;
								nextFlashTime = Time.time;
							}
						}
					}
				}
			} else {
				Vector3 shoppingCartPos = shoppingCart.position;
				// On a van, the transform is rotated directly and may tilt down toward a lower
				// cart but never up. Otherwise the look target is levelled and the rigidbody is
				// rotated, so only the yaw changes.
				if (isOnVan) {
					
					if (shoppingCart.position.y > myRigidbody.position.y) {
						shoppingCartPos.y = myRigidbody.position.y;
					}
					
					transform.rotation = Quaternion.Lerp(myRigidbody.rotation, Quaternion.LookRotation(shoppingCartPos - myRigidbody.position), 10f * Time.deltaTime);
				} else {
					shoppingCartPos.y = myRigidbody.position.y;
					myRigidbody.MoveRotation(Quaternion.Lerp(myRigidbody.rotation, Quaternion.LookRotation(shoppingCartPos - myRigidbody.position), 10f * Time.deltaTime));
				}
				
				//fire flash
				if (cameraFlash != null) {
					// The first flash fires on the step after activation because nextFlashTime was
					// set to the activation time. Later flashes follow after a random gap with
					// bounds 0.5 and 1.0 seconds, and the sound's second argument is drawn with
					// bounds 0.9 and 1.1.
					if (Time.time > nextFlashTime) {
						cameraFlash.Emit(1);
						commandCenterScript.PlaySoundEffects(commandCenterScript.cameraFlashClip, 
							shoppingCartScript.randomNumPoolScript.GetRandomNormalized(0.9f, 1.1f));
						nextFlashTime = Time.time + shoppingCartScript.randomNumPoolScript.GetRandomNormalized(0.5f, 1.0f);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// The null check on shoppingCartScript limits the setup block to the first reboot. The
	/// equipment's local rotation is saved there so DisablePerson can put the equipment back in the
	/// hand.
	/// </summary>
	public void RebootPress () {
		if (shoppingCartScript == null) {
			commandCenterScript = currentRoadBlockScript.levelSettingsScript.commandCenterScript;
			shoppingCartScript = commandCenterScript.shoppingCartScript;
			shoppingCart = shoppingCartScript.transform;
			myRigidbody = rigidbody;
			
			myEquipmentRot = myEquipment.localRotation;
			for (int i = 0; i < myRigidbodies.Length; i++) {
				myRigidbodies[i].collider.enabled = false;
				myRigidbodies[i].isKinematic = true;
			}
			myEquipment.rigidbody.isKinematic = true;
			myEquipment.localPosition = Vector3.zero;
			myEquipment.localRotation = myEquipmentRot;
			myEquipment.collider.enabled = false;
			
			//static pose set
			gameObject.SampleAnimation(myPose, 0f);
		}
		
		// These flags reset on every reboot, so the figure waits for the cart again before turning
		// and flashing.
		canLookAt = false;
		isDisabled = false;
		myCollider.SetActive(true);
		isDead = false;
	}
	
	/// <summary>
	/// Bones become dynamic and the main collider object is switched off. The equipment becomes a
	/// dynamic body reparented to the figure's root, so it no longer follows the hand.
	/// </summary>
	public void ToRagdoll() {
		isDead = true;
		
		for (int i = 0; i < myRigidbodies.Length; i++) {
			myRigidbodies[i].collider.enabled = true;
			myRigidbodies[i].isKinematic = false;
		}
		myCollider.SetActive(false);
		myEquipment.rigidbody.isKinematic = false;
		myEquipment.parent = transform;
		myEquipment.collider.enabled = true;
	}
	
	/// <summary>
	/// Runs once per reboot. A dead figure is restored first: the main and bone rigidbodies become
	/// kinematic, the pose is resampled, and the equipment goes back to the hand at its saved
	/// rotation with its collider off.
	/// </summary>
	public void DisablePerson() {
		if (!isDisabled) {
			isDisabled = true;
			myCollider.SetActive(false);
			if (isDead) {
				myRigidbody.isKinematic = true;
				for (int i = 0; i < myRigidbodies.Length; i++) {
					myRigidbodies[i].collider.enabled = false;
					myRigidbodies[i].isKinematic = true;
				}
				
				//set to start position for safe keeping
				gameObject.SampleAnimation(myPose, 0f);

				myEquipment.rigidbody.isKinematic = true;
				myEquipment.parent = myEquipmentHand;
				myEquipment.localPosition = Vector3.zero;
				myEquipment.localRotation = myEquipmentRot;
				myEquipment.collider.enabled = false;
				
			}
			
			// Only figures neither on a van nor for a level change return their index to the
			// static pool. Level-change figures are only deactivated, and van figures stay active.
			if (!isOnVan && !isLevelChange) {
				commandCenterScript.staticObjTypeVancant[transform.parent.GetSiblingIndex()].Add(transform.GetSiblingIndex());
				gameObject.SetActive(false);
			} else if (isLevelChange) {
				gameObject.SetActive(false);
			}
		}
	}
}
