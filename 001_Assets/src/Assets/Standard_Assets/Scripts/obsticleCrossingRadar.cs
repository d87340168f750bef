/*
 * A trigger zone on a crossing car that counts other layer-13 bodies ahead of it and plays a horn
 * when a layer-14 object enters. Enter and exit use the same tests so the count stays balanced.
 * carIsInFront clears only when the count gets back to zero.
 */
using UnityEngine;

public class obsticleCrossingRadar : MonoBehaviour {

	public obsticleCrossing obsticleCrossingScript;
	private Transform myTransform;
	
	void Start() {
		myTransform = this.transform;
	}
	
	void OnTriggerEnter(Collider other) {
		switch(other.collider.gameObject.layer) {
			case 13:
				if(other.collider.rigidbody.drag != 4) {
					if(other.collider.renderer.enabled) {
						// Only bodies more than frontBumperDistance+0.5 ahead on local z are
						// counted: with frontBumperDistance 2, a body at z 2.4 is ignored and one
						// at z 3 is counted.
						if(myTransform.InverseTransformPoint(other.collider.transform.position).z>obsticleCrossingScript.frontBumperDistance+0.5f) {
							obsticleCrossingScript.carInFrontCount++;
							obsticleCrossingScript.carIsInFront = true;
						}
					}
				}
			break;
			
			case 14:
				// The horn is passed along with a random value between 0.8 and 1.
				obsticleCrossingScript.shoppingCartScript.commandCenterScript.PlaySoundEffects(obsticleCrossingScript.hornClip, obsticleCrossingScript.shoppingCartScript.randomNumPoolScript.GetRandomNormalized(0.8f, 1));
			break;
		}
	}
	
	void OnTriggerExit(Collider other) {
		switch(other.collider.gameObject.layer) {
			case 13:
				if(other.collider.rigidbody.drag != 4) {
					if(other.collider.renderer.enabled) {
						if(myTransform.InverseTransformPoint(other.collider.transform.position).z>obsticleCrossingScript.frontBumperDistance+0.5f) {
							obsticleCrossingScript.carInFrontCount--;
							
							// The flag clears only when the last tracked body has left.
							if(obsticleCrossingScript.carInFrontCount==0) {
								obsticleCrossingScript.carIsInFront = false;
							}
						}
					}
				}
			break;
		}
	}
}
