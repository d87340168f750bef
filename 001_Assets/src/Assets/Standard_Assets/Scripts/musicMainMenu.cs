/*
 * Plays menu music from 19.1 seconds in, then after five seconds fades it at decreaseVolumnSpeed
 * per second and deactivates the object.
 */
using UnityEngine;

public class musicMainMenu : MonoBehaviour {

	public AudioSource musicClip;
	public float decreaseVolumnTime;
	public float decreaseVolumnSpeed = 0.25f;
	
	// Use this for initialization
	void Start () {
		// timeSamples counts samples, so seconds are multiplied by the frequency: 44100 Hz gives
		// 842310.
		musicClip.timeSamples = (int)(musicClip.clip.frequency*19.1f);
		musicClip.Play();
		
		decreaseVolumnTime = Time.time+5;
	}

	void Update() {
		if(Time.time>decreaseVolumnTime) {
			float _newVolume = (musicClip.volume-Time.deltaTime*decreaseVolumnSpeed);
			
			if(_newVolume<0) {
				musicClip.Stop();
				this.gameObject.SetActive(false);
			}
			else {
				musicClip.volume = _newVolume;
			}
		}
	}
	
}
