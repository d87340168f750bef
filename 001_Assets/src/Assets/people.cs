/*
 * Drives a pooled walker that paces back and forth between path markers of one road block,
 * starting its animation when the shopping cart gets close and giving itself back to the command
 * center once left behind. Reboot must run before FixedUpdate, because it fetches the capsule
 * collider, picks a walking speed and aims at the current marker. Each physics step either turns
 * the rigidbody toward targetRot or moves it toward pathTargetWorldPos. Reaching that point calls
 * GoToNextTarget, which steps targetPoint within pathTargetMin..pathTargetMax or calls TurnAround
 * at an end.
 */
using UnityEngine;

public class people : MonoBehaviour {
	public Rigidbody[] myRigidbodies;
	public SkinnedMeshRenderer myRenderer;
	public AnimationClip originalWalk;
	public Animation myAnimator;
	public Rigidbody myRigidbody;
	public int targetPoint;
	public road currentRoadBlockScript;
	public bool directionIsForward;
	public float offsetAmount;
	private bool isTurning;
	private Vector3 targetPos;
	private Vector3 pathTargetWorldPos;
	private Quaternion targetRot;
	public bool isDead;
	public int pathTargetMin;
	public int pathTargetMax;
	public Transform shoppingCart;
	public shoppingCart shoppingCartScript;
	private bool isAnimating;
	public int roadBlock;
	private bool isDisabled;
	private CapsuleCollider myCollider;
	private float walkingSpeed = 1.0f;
	
	/// <summary>
	/// Resets the walker for reuse. The capsule collider is looked up only on the first call and
	/// starts disabled; FixedUpdate switches it on once the cart's targetMarkerNum reaches
	/// targetPoint on this road block.
	/// </summary>
	public void Reboot () {
		if (myCollider == null) {
			myCollider = gameObject.GetComponent<CapsuleCollider>();
			myCollider.enabled = false;
		}

		isDisabled = false;
		myRenderer.enabled = true;
		isTurning = false;
		SetTargetPointPos();

		isDead = false;
		isAnimating = false;
		
		// The speed is drawn from the cart's random pool with bounds 0.4 and 1.3. It serves both
		// as movement in units per second and as the default clip's playback speed, so slow
		// walkers also animate slowly.
		walkingSpeed = shoppingCartScript.randomNumPoolScript.GetRandomNormalized(0.4f, 1.3f);
		animation[animation.clip.name].speed = walkingSpeed;
		// Sampling frame zero of the walk clip puts the skeleton back in its walking pose after
		// any earlier ragdoll.
		gameObject.SampleAnimation(originalWalk, 0f);
		
		enabled = true;
	}
	
	void FixedUpdate () {
		// On the walker's own block, the collider turns on when the cart's marker reaches
		// targetPoint. The walker is disabled once the cart is more than one marker past it and
		// the mesh is off screen. When the cart is on a later block, being out of view is enough.
		if (shoppingCartScript.currentRoadBlockScript.roadBlock == roadBlock) {
			//collider
			if (!myCollider.enabled && !isDead && !isDisabled) {
				if (shoppingCartScript.targetMarkerNum >= targetPoint) {
					myCollider.enabled = true;
				}
			}
			
			//destroy
			if (shoppingCartScript.targetMarkerNum > (targetPoint + 1) && !myRenderer.isVisible) {
				DisablePerson();
			}
			
		} else if (shoppingCartScript.currentRoadBlockScript.roadBlock > roadBlock) {
			if (!myRenderer.isVisible) {
				DisablePerson();
			}
		}
		
		if (!isDead) {
			//animation
			if (!isAnimating && shoppingCartScript.currentRoadBlockScript.roadBlock >= (roadBlock - 1)) {
				// The animation starts when the cart is under 20 units before this walker's
				// marker. On the same block that gap is markerToMarkerDist[targetPoint] minus
				// distanceOnRoadBlock. One block back, the rest of the cart's block is added:
				// total length 100, cart at 90 and marker at 12 gives 22, so it does not start
				// yet.
				if (shoppingCartScript.currentRoadBlockScript.roadBlock == roadBlock) {
					if (currentRoadBlockScript.roadSpecsScript.markerToMarkerDist[targetPoint] - shoppingCartScript.distanceOnRoadBlock < 20) {
						isAnimating = true;
						myAnimator.enabled = true;
						animation.Play();
					}
				} else {
					if (shoppingCartScript.currentRoadBlockScript.roadSpecsScript.roadBlockTotalLength - shoppingCartScript.distanceOnRoadBlock + currentRoadBlockScript.roadSpecsScript.markerToMarkerDist[targetPoint] < 20) {
						isAnimating = true;
						myAnimator.enabled = true;
						animation.Play();
					}
				}
			}
		
			//movement and rotation
			if (isTurning) {
				// While turning, the walker eases toward targetRot by a factor of 4 × deltaTime
				// per step and does not move. The turn ends once the yaw is within 1 degree.
				if (Mathf.Abs(Mathf.DeltaAngle(myRigidbody.rotation.eulerAngles.y, targetRot.eulerAngles.y)) > 1f) {
					myRigidbody.MoveRotation (Quaternion.Lerp(myRigidbody.rotation, targetRot, 4f * Time.deltaTime));
				} else {
					isTurning = false;
				}
			} else if (!isTurning) {
				// MoveTowards returns the target exactly when it is within one step, which is what
				// the equality test below relies on.
				targetPos = Vector3.MoveTowards(myRigidbody.position, pathTargetWorldPos, walkingSpeed * Time.deltaTime);
				if (targetPos == pathTargetWorldPos) {
					GoToNextTarget();
				}
				
				// GoToNextTarget may have started a turn, in which case no move happens this step.
				if (!isTurning) {
					myRigidbody.MovePosition(targetPos);
				}
			}
		}
	}
	
	/// <summary>
	/// Steps targetPoint one marker in the walking direction inside pathTargetMin..pathTargetMax,
	/// or reverses at the end marker through TurnAround, then recomputes targetPos toward the new
	/// point.
	/// </summary>
	private void GoToNextTarget() {
		if (directionIsForward) {
			if (targetPoint < pathTargetMax) {
				targetPoint++;
				SetTargetPointPos();
			} else {
				TurnAround();
			}
		} else {
			if (targetPoint > pathTargetMin) {
				targetPoint--;
				SetTargetPointPos();
			} else {
				TurnAround();
			}
		}
		targetPos = Vector3.MoveTowards(myRigidbody.position, pathTargetWorldPos, walkingSpeed * Time.deltaTime);
	}
	
	/// <summary>
	/// Stops the animation and makes every bone rigidbody dynamic with its collider on, so physics
	/// moves the body. The capsule collider is turned off.
	/// </summary>
	public void ToRagdoll() {
		isDead = true;
		animation.Stop();
		myAnimator.enabled = false;
		for (int i = 0; i < myRigidbodies.Length; i++) {
			myRigidbodies[i].collider.enabled = true;
			myRigidbodies[i].isKinematic = false;
		}
		myCollider.enabled = false;
	}
	
	/// <summary>
	/// The isDisabled flag makes this run once per reboot. A dead walker's bones are made kinematic
	/// again and the walk pose is restored. The vacancy list is picked by the parent's sibling
	/// index and receives this object's sibling index.
	/// </summary>
	private void DisablePerson() {
		if (!isDisabled) {
			isDisabled = true;
			myCollider.enabled = false;
			if (isDead) {
				for (int i = 0; i < myRigidbodies.Length; i++) {
					myRigidbodies[i].collider.enabled = false;
					myRigidbodies[i].isKinematic = true;
				}
				gameObject.SampleAnimation(originalWalk, 0f);
			}
			
			myRenderer.enabled = false;
			animation.Stop();
			myAnimator.enabled = false;
			
			shoppingCartScript.commandCenterScript.peopleTypeVancant[transform.parent.GetSiblingIndex()].Add(transform.GetSiblingIndex());
			enabled = false;
		}
	}
	
	/// <summary>
	/// Builds the point to walk to from the path target transform, shifted sideways by offsetAmount
	/// and raised by a height that depends on the level number. Level numbers not listed leave
	/// pathTargetWorldPos unchanged. Walking backwards faces the marker's rotation turned 180
	/// degrees. Outside a turn the rotation snaps at once; during a turn FixedUpdate eases into it.
	/// </summary>
	private void SetTargetPointPos () {
		switch (currentRoadBlockScript.levelSettingsScript.levelNum) {
			case 3:
				pathTargetWorldPos = currentRoadBlockScript.pathTargets[targetPoint].TransformPoint(offsetAmount, 0.16f, 0f);
				break;
			case 4:
				pathTargetWorldPos = currentRoadBlockScript.pathTargets[targetPoint].TransformPoint(offsetAmount, 0.18f, 0f);
				break;
			case 6:
				pathTargetWorldPos = currentRoadBlockScript.pathTargets[targetPoint].TransformPoint(offsetAmount, 0.18f, 0f);
				break;
			case 16:
				//walk along path
				pathTargetWorldPos = currentRoadBlockScript.pathTargets[targetPoint].TransformPoint(offsetAmount, 0, 0f);
				break;
		}
			
		if (directionIsForward) {
			targetRot = currentRoadBlockScript.pathTargets[targetPoint].rotation;
		} else {
			targetRot = currentRoadBlockScript.pathTargets[targetPoint].rotation * Quaternion.Euler(0f, 180f, 0f);
		}
		
		if (!isTurning) {
			myRigidbody.MoveRotation(targetRot);
		}
		
	}
	
	/// <summary>
	/// Flips the direction and aims one marker back the way the walker came. For example, going
	/// forward at pathTargetMax 5 becomes going backward toward marker 4.
	/// </summary>
	public void TurnAround () {
		isTurning = true;
		//new walking direction
		if (directionIsForward) {
			directionIsForward = false;
			targetPoint--;
			SetTargetPointPos();
		} else {
			directionIsForward = true;
			targetPoint++;
			SetTargetPointPos();
		}
	}
}
