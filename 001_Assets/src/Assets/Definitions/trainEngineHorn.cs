/*
 * Sounds the horn clip when a layer-14 collider enters while the train's directionIsForward is
 * false.
 */
using UnityEngine;

public class trainEngineHorn : MonoBehaviour {
		
	public train tranScript;
	public AudioClip hornClip;
	
	void OnTriggerEnter(Collider other) {
		if (other.gameObject.layer == 14)
		{
			if (tranScript.directionIsForward == false)
			{
				tranScript.shoppingCartScript.commandCenterScript.PlaySoundEffects(hornClip, 1f);
			}
		}
	}
}
