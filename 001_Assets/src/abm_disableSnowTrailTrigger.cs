/*
 * One-shot trigger that turns off the cart's snow dust, sets trail type 0, then deactivates
 * itself.
 */
using UnityEngine;

public class abm_disableSnowTrailTrigger : MonoBehaviour {
	public road roadScript;
	
	void OnTriggerEnter( Collider other ) {
		
		roadScript.levelSettingsScript.commandCenterScript.shoppingCartScript.snowDust.gameObject.SetActive(false);
		roadScript.levelSettingsScript.commandCenterScript.shoppingCartScript.ChangeTrailType(0);
		
		gameObject.SetActive(false);
	}
}
