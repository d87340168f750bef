/*
 * Places a pedestrian beside a road block's pathTargets and, if it is a walker, paces it back and
 * forth between them. RebootPerson resets the ragdoll and animator and places the person at
 * startingTargetPoint, offset by peopleOffset on sideOfRoad. It then picks the next target one
 * step in the walking direction. FixedUpdate moves the walker toward targetPos at walkSpeed, and
 * CheckTargetProximity advances within one unit, reversing at either end. Update aims the
 * animator's look-at at lookAtTarget while babyInRange is set.
 */
using UnityEngine;

public class pedestrian : MonoBehaviour {
	
	public Animator pedestrianAnimator;
	public Transform lookAtTarget;
	public bool babyInRange;
	
	public bool isWalker;
	public float walkSpeed = 1.5f;
	public int startingTargetPoint;
	public int targetPoint;
	public bool useLegacyAnimation;
	public bool directionIsForward;
	
	public road currentRoadBlockScript;
	
	public Vector2 peopleOffset;
	
	public int sideOfRoad;//1 is right, -1 is left
	
	private Transform myTransform;
	private Vector3 targetPos;
	private Quaternion targetRot;
	
	private Vector3 spawnLocalPos;
	public GameObject boxtest;
	
	public bool isDead;
	public Rigidbody[] myRigidbodies;

	void Awake() {
		myTransform = this.transform;
	}
	
	public void RebootPerson(Transform roadHelper) {
		isDead = false;
		babyInRange = false;
		
		// Kinematic bodies let the animation, not physics, drive the bones again after a ragdoll.
		for(int i=0; i<myRigidbodies.Length; i++) {
			myRigidbodies[i].isKinematic = true;
		}
		
		if(!useLegacyAnimation) {
			pedestrianAnimator.enabled = true;
		}
		
		if(sideOfRoad==1) {
			// The offset is applied in the target's local space: x is sideways (mirrored for the
			// left side) and y is up.
			myTransform.position = currentRoadBlockScript.pathTargets[startingTargetPoint].TransformPoint(peopleOffset.x, peopleOffset.y, 0);
		}
		else {
			myTransform.position = currentRoadBlockScript.pathTargets[startingTargetPoint].TransformPoint(-peopleOffset.x, peopleOffset.y, 0);
		}
		
		myTransform.rotation = currentRoadBlockScript.pathTargets[startingTargetPoint].rotation;
		
		if(!directionIsForward) {
			myTransform.Rotate(0, 180, 0);
		}
		
		if(isWalker) {
			if(directionIsForward) {
				// The next target is one index along the walking direction: starting at 3 going
				// forward gives 4, going back gives 2.
				targetPoint = startingTargetPoint+1;
			}
			else {
				targetPoint = startingTargetPoint-1;
			}
			
			if(!useLegacyAnimation) {
				if(directionIsForward) {
					pedestrianAnimator.SetBool("facingCamera", false);
				}
				else {
					pedestrianAnimator.SetBool("facingCamera", true);
				}
			}
		}
		else if(sideOfRoad==1) {
			// A non-walker on the right side is turned an extra 180; if it is also not facing
			// forward, the two turns cancel out and it keeps the target's rotation.
			myTransform.Rotate(0, 180, 0);
		}
		
		if(sideOfRoad==1) {
			// The offset point is converted into the road block's local space and then placed
			// through roadHelper's transform, so the first target follows roadHelper rather than
			// the block itself.
			spawnLocalPos = currentRoadBlockScript.transform.InverseTransformPoint(currentRoadBlockScript.pathTargets[targetPoint].TransformPoint(peopleOffset.x, peopleOffset.y, 0));
			targetPos = roadHelper.TransformPoint(spawnLocalPos);
		}
		else {
			spawnLocalPos = currentRoadBlockScript.transform.InverseTransformPoint(currentRoadBlockScript.pathTargets[targetPoint].TransformPoint(-peopleOffset.x, peopleOffset.y, 0));
			targetPos = roadHelper.TransformPoint(spawnLocalPos);
		}
		// The yaw is roadHelper's yaw plus the target's local yaw, so a helper at 90 and a target
		// at 30 give 120.
		targetRot = Quaternion.Euler(0, roadHelper.eulerAngles.y + currentRoadBlockScript.pathTargets[targetPoint].localEulerAngles.y, 0);
		if(!directionIsForward) {
			targetRot *= Quaternion.Euler(0, 180, 0);
		}
		
	}
	
	void Update() {
		if(babyInRange && !useLegacyAnimation) {
			pedestrianAnimator.SetLookAtWeight(0.7f);
			pedestrianAnimator.SetLookAtPosition(lookAtTarget.position);
		}
	}

	void FixedUpdate() {
		if(isWalker && !isDead) {
			CheckTargetProximity();
			
			// The normalized direction keeps speed independent of distance: at walkSpeed 1.5 and a
			// 0.02 s step, the walker moves 0.03 units, well inside the one-unit arrival radius.
			myTransform.position = myTransform.position+(targetPos-myTransform.position).normalized*Time.deltaTime*walkSpeed;
		}
	}
	
	private void CheckTargetProximity() {
		if(Vector3.Distance(myTransform.position, targetPos)<1) {
			if(directionIsForward) {
				// Ping-pong at the ends: with four targets, arriving at index 3 while going
				// forward turns the walker back toward 2, and arriving at 0 going back sends it to
				// 1.
				if((targetPoint+1)<currentRoadBlockScript.pathTargets.Length) {
					targetPoint++;
					targetRot = currentRoadBlockScript.pathTargets[targetPoint].rotation;
				}
				else {
					targetPoint--;
					directionIsForward = false;
					targetRot = currentRoadBlockScript.pathTargets[targetPoint].rotation;
					targetRot *= Quaternion.Euler(0, 180, 0);
					
					if(!useLegacyAnimation) {
						pedestrianAnimator.SetBool("facingCamera", true);
					}
				}
			}
			else {
				if(targetPoint>0) {
					targetPoint--;
					targetRot = currentRoadBlockScript.pathTargets[targetPoint].rotation;
					targetRot *= Quaternion.Euler(0, 180, 0);
				}
				else {
					targetPoint++;
					directionIsForward = true;
					targetRot = currentRoadBlockScript.pathTargets[targetPoint].rotation;
					
					if(!useLegacyAnimation) {
						pedestrianAnimator.SetBool("facingCamera", false);
					}
				}
			}
			
			// Targets after the first are taken straight from pathTargets, without going through
			// roadHelper.
			if(sideOfRoad==1) {
				targetPos = currentRoadBlockScript.pathTargets[targetPoint].TransformPoint(peopleOffset.x, peopleOffset.y, 0);
			}
			else {
				targetPos = currentRoadBlockScript.pathTargets[targetPoint].TransformPoint(-peopleOffset.x, peopleOffset.y, 0);
			}
			
			// The rotation snaps to the new heading at each waypoint instead of turning gradually.
			myTransform.rotation = targetRot;
		}
	}
}
