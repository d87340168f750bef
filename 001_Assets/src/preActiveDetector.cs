/*
 * Checks a car's spawn spot before the car becomes active. After activateTime the trigger collider
 * is switched on, and if nothing has entered it by the next step, the car and its colliders are
 * enabled and the detector deactivates itself. Overlap on the checked layers with any non-car
 * object, or with a car of the same carOffset, disables the car instead.
 */
using UnityEngine;

public class preActiveDetector : MonoBehaviour {
	public car carScript;
	public float activateTime;
	public bool hitSomething;
	public bool colliderActivated;
	public BoxCollider myCollider;

	void FixedUpdate () {
		// With time stopped the check is skipped and the car is enabled and made visible at once.
		if (Time.timeScale == 0) {
			myCollider.enabled = false;
			colliderActivated = false;
			carScript.carIsEnabled = true;
			EnableCarColliders();
			carScript.EnableVisibility();
			gameObject.SetActive(false);
		} else if (Time.time > activateTime) {
			// The collider is enabled on one step and judged on the next, which gives
			// OnTriggerEnter one physics step to set hitSomething.
			if (!colliderActivated) {
				myCollider.enabled = true;
				colliderActivated = true;
			} else if (!hitSomething) {
				myCollider.enabled = false;
				colliderActivated = false;
				carScript.carIsEnabled = true;
				EnableCarColliders();
				gameObject.SetActive(false);
			}
		}
	}
	
	void OnTriggerEnter(Collider other) {
		//people
		if (other.collider.gameObject.layer == 13) {
			car carScriptOnObject = other.GetComponent<car>();
			if (carScriptOnObject != null) {
				// A car with a different carOffset is ignored.
				if (carScriptOnObject.carOffset == carScript.carOffset) {
					hitSomething = true;
					carScript.DisableCar();
				}
			} else {
				hitSomething = true;
				carScript.DisableCar();
			}
		//power box
		} else if (other.collider.gameObject.layer == 19) {
			hitSomething = true;
				carScript.DisableCar();
		//bike collider
		} else if (other.collider.gameObject.layer == 26) {
			// For this layer the car script sits on the collider's parent.
			car carScriptOnObject = other.transform.parent.GetComponent<car>();
			if (carScriptOnObject != null) {
				if (carScriptOnObject.carOffset == carScript.carOffset) {
					hitSomething = true;
					carScript.DisableCar();
				}
			} else {
				hitSomething = true;
				carScript.DisableCar();
			}
		}
	}
	
	private void EnableCarColliders () {
		carScript.myBoxCollider.enabled = true;
		if (carScript.isBike) {
			carScript.bikeCollider.SetActive(true);
		}
	}
}
