/*
 * Records whether the entering object is above this trigger, schedules ActivateRigidbody on the
 * parent after a random delay, then disables itself so it fires once.
 */
using UnityEngine;

public class bri_trigger : MonoBehaviour {
    bri_animation briAnimationScript;
	// Use this for initialization
	void Start () {
        briAnimationScript = transform.parent.GetComponent<bri_animation>();
	}

    void OnTriggerEnter(Collider other) {
        // A positive local y means the object's position is above the trigger's origin.
        if (transform.InverseTransformPoint(other.transform.position).y > 0) {
            briAnimationScript.babyIsOnTop = true;
        }
        else {
            briAnimationScript.babyIsOnTop = false;
        }
        briAnimationScript.Invoke("ActivateRigidbody", briAnimationScript.commandCenterScript.randomNumPoolScript.GetRandomNormalized(0, 1));
        gameObject.SetActive(false);
    }
}
