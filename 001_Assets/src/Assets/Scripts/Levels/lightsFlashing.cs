/*
 * Pulses a light: it starts at a random intensity, then each physics step scales it up past 3 and
 * back down to 0.2.
 */
using UnityEngine;

public class lightsFlashing : MonoBehaviour {

	private bool flashingOn;
	public float flashSpeedOn = 1.2f;
	public float flashSpeedOff = 0.8f;

	void Start () {
		light.intensity = Random.Range(0.2f, 3.0f);
	}
	
	void FixedUpdate () {
		if (flashingOn) {
			light.intensity *= flashSpeedOn;
			if (light.intensity > 3.0f) {
				flashingOn = false;
			}
		}
		else {
			light.intensity *= flashSpeedOff;
			if (light.intensity <= 0.2f) {
				flashingOn = true;
			}
		}
	}
}
