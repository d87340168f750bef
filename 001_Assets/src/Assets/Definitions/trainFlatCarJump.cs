/*
 * Sets the cart's jump height override to 3500 while any collider is inside, and back to 0 on
 * exit.
 */
using UnityEngine;

public class trainFlatCarJump : MonoBehaviour {
	
	public train trainScript;
	
	void OnTriggerEnter (Collider other) {
		trainScript.shoppingCartScript.inputManagerScript.jumpHeightOverrideAmount = 3500;
	}
	
	void OnTriggerExit (Collider other) {
		trainScript.shoppingCartScript.inputManagerScript.jumpHeightOverrideAmount = 0;
	}
}
