/*
 * Enables the skier once activateTime passes, unless something entered the trigger first, which
 * disables the skier instead.
 */
using UnityEngine;

public class preActiveDetectorSkier : MonoBehaviour {
	public skier skierScript;
	public float activateTime;
	public bool hitSomething;

	void Update () {
		if (Time.time > activateTime && !hitSomething) {
			skierScript.EnableSkier();
			gameObject.SetActive(false);
		}
	}
	
	void OnTriggerEnter(Collider other) {
		hitSomething = true;
		skierScript.DisableSkier();
	}
}
