/*
 * Fades the music out at one volume unit per second, then stops it and deactivates the object.
 */
using UnityEngine;

public class musicEnding : MonoBehaviour {

	public AudioSource musicClip;
	
	void FixedUpdate() {
		float _newVolume = (musicClip.volume-Time.deltaTime);
		
		if(_newVolume<0) {
			musicClip.Stop();
			this.gameObject.SetActive(false);
		}
		else {
			musicClip.volume = _newVolume;
		}
	}
	
}
