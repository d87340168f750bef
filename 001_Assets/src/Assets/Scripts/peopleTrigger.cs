/*
 * Plays the named animation when a collider tagged baby enters the trigger.
 */
using UnityEngine;

public class peopleTrigger : MonoBehaviour {
	public string animationToTrigger;

	void OnTriggerEnter (Collider other) {
		if (other.collider.CompareTag("baby")) {
			animation.Play(animationToTrigger);
		}
	}

}
