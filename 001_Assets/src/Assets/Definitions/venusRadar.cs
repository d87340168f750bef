/*
 * On contact, starts the flytrap tracking the cart, arms its bite and hides itself.
 */
using UnityEngine;

public class venusRadar : MonoBehaviour {
	
	public venusFlyTrap venusFlyTrapScript;
		
	void OnTriggerEnter(Collider other) {		
		venusFlyTrapScript.lookAtBaby = true;
		venusFlyTrapScript.biteTrigger.enabled = true;
		this.gameObject.SetActive(false);
	}
}
