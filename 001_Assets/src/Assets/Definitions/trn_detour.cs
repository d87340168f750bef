/*
 * While a collider stays inside, the cart's push-down speed grows by 1% each physics callback;
 * entering caches the input manager first.
 */
using UnityEngine;

public class trn_detour : MonoBehaviour {
	
	public road roadScript;
	
	private inputManager inputManagerScript;
	
	void OnTriggerEnter(Collider other) { 
		inputManagerScript = roadScript.levelSettingsScript.commandCenterScript.shoppingCartScript.inputManagerScript;
	} 
	void OnTriggerStay(Collider other) { 
		inputManagerScript.cartPushDownSpeed = inputManagerScript.cartPushDownSpeed * 1.01f;
	} 
}
