/*
 * A one-shot trigger that, on any entry, applies the action named by myFunction to the cart or
 * road and then deactivates itself. A string that matches no case does nothing and leaves the
 * trigger active.
 */
using UnityEngine;

public class pathTargetTrigger : MonoBehaviour {
	
	public road roadScript;
	public Transform[] alternativePathTargets;
	
	private shoppingCart shoppingCartScript;
	
	public int targetNum;
	
	public string myFunction;
	
	void Start() {
		// The cart is found through the road's level settings, so roadScript must be assigned
		// before Start runs.
		shoppingCartScript = roadScript.levelSettingsScript.commandCenterScript.shoppingCartScript;
	}

	void OnTriggerEnter(Collider other) {
		switch(myFunction) {
			case "goToMarker":
				shoppingCartScript.targetMarkerNum = targetNum;
				this.gameObject.SetActive(false);
			break;
			
			case "changeToAlternatePath":
				// Replaces the road's cart path with the alternate targets, then points the cart
				// at targetNum on that path.
				roadScript.pathTargetsCart = alternativePathTargets;
				shoppingCartScript.targetMarkerNum = targetNum;
				this.gameObject.SetActive(false);
			break;

			case "disableTurnLimits":
				roadScript.overrideTurnLimit = true;
				this.gameObject.SetActive(false);
			break;

			case "90turnLimit":
				shoppingCartScript.turnLimit = 110;
				this.gameObject.SetActive(false);
			break;

			case "enableTurnLimits":
				roadScript.overrideTurnLimit = false;
				this.gameObject.SetActive(false);
			break;
		}
	}
	
}
