/*
 * Drives a crossing car across the road once the cart reaches its road block. FixedUpdate moves
 * through three stages. First it waits for the cart to be on this block at targetMarkerNum 2 or
 * higher. Next it waits a random GetRandomRange(0, 4) seconds, then drives 38 units along its own
 * forward axis. While moving, it brakes when the radar reports carIsInFront and speeds up again
 * otherwise, and it disables itself once the cart leaves the block. Reboot resets the stages for
 * reuse, and DisableCrossing returns the car's index to the command center's vacant pool.
 */
using UnityEngine;

public class obsticleCrossing : MonoBehaviour {
	
	public AudioClip hornClip;
	public float carSpeed = 8;
	public float frontBumperDistance;
	public BoxCollider myRadarCollider;
	public GameObject wheelCollider;
	
	private Rigidbody myRigidbody;
	private bool startedMoving;
	private bool isTriggered;
	private float startMovingTime;
	private float currentCarSpeed;
	
	public shoppingCart shoppingCartScript;
	public GameObject currentRoadBlock;
	public bool isDead;
	
	private Vector3 targetPos;
	
	public bool carIsInFront;
	public int carInFrontCount;
	
	public bool isGoingToLeft;
	private bool isDisabled;
	
	void Awake() {
		myRigidbody = this.rigidbody;
		
		isDisabled = true;
		
		myRadarCollider.gameObject.SetActive(false);
		wheelCollider.SetActive(false);
		// obsticleCrossingRadar skips layer-13 bodies whose drag is exactly 4; this value is set
		// here and in DisableCrossing.
		myRigidbody.drag = 4;
	}

	void FixedUpdate () {
		if(!isDead) {
			if(!isTriggered) {
				if(shoppingCartScript.currentRoadBlock == currentRoadBlock && shoppingCartScript.targetMarkerNum>=2) {
					isTriggered = true;
					
					startMovingTime = Time.time+shoppingCartScript.randomNumPoolScript.GetRandomRange(0, 4);
				}
			}
			else if(!startedMoving) {
				if(Time.time>=startMovingTime) {
					startedMoving = true;
					
					// The destination is fixed once, 38 units ahead in the car's local space at
					// the moment it starts.
					targetPos = transform.TransformPoint(0, 0, 38);
					
					myRadarCollider.gameObject.SetActive(true);
				}
			}
			else {
				// Once the cart is on another block past marker 1, the car is retired and put back
				// in the pool.
				if(shoppingCartScript.currentRoadBlock != currentRoadBlock && shoppingCartScript.targetMarkerNum>1) {
					DisableCrossing();
				}
				else {
					if(carIsInFront) {
						if(currentCarSpeed>0) {
							// Braking is 0.5 per physics step and acceleration 0.1: with carSpeed
							// 8, stopping takes 16 steps and getting back to full speed takes 80.
							currentCarSpeed = Mathf.MoveTowards(currentCarSpeed, 0, 0.5f);
						}
					}
					else {
						if(currentCarSpeed<carSpeed) {
							currentCarSpeed = Mathf.MoveTowards(currentCarSpeed, carSpeed, 0.1f);
						}
					}
					
					// MoveTowards stops exactly at targetPos, so the car halts at the end of its
					// path.
					myRigidbody.MovePosition(Vector3.MoveTowards(myRigidbody.position, targetPos, currentCarSpeed*Time.deltaTime));
				}
			}
		}
	}
	
	public void Reboot() {
		isDisabled = false;
		
		isTriggered = false;
		startedMoving = false;
		
		carIsInFront = false;
		carInFrontCount = 0;
		
		currentCarSpeed = 0;
		isDead = false;
		// Reboot puts the car back on layer 13, where other radars can detect it.
		if(this.gameObject.layer!=13) {
			this.gameObject.layer=13;
		}
	}
	
	private void DisableCrossing() {
		// The guard makes sure the index is added to the vacant pool only once per use.
		if(!isDisabled) {
			isDisabled = true;
			myRadarCollider.gameObject.SetActive(false);
			// The pool is indexed by the parent's sibling index, and each entry is this car's
			// sibling index under that parent.
			shoppingCartScript.commandCenterScript.crossingTypeVancant[this.transform.parent.GetSiblingIndex()].Add(this.transform.GetSiblingIndex());
			wheelCollider.SetActive(false);
			myRigidbody.drag = 4;
			this.gameObject.SetActive(false);
		}
	}
	
}
