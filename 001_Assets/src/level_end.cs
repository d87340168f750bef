/*
 * While needToLerpPushDown is set, FixedUpdate eases the cart's push-down speed back to its normal
 * value at 30 units per second, then disables this component. For example, going from 90 to 60
 * takes one second.
 */
using UnityEngine;

public class level_end : MonoBehaviour {
	
	public bool needToLerpPushDown;
	
	private inputManager inputManagerScript;
	
	// Use this for initialization
	void Start () {
		levelSettings levelSettingsScript = gameObject.GetComponent<levelSettings>();
		inputManagerScript = levelSettingsScript.commandCenterScript.shoppingCartScript.inputManagerScript;
	}

	void FixedUpdate () 
	{
		if (needToLerpPushDown)
		{
			inputManagerScript.cartPushDownSpeed = Mathf.MoveTowards(inputManagerScript.cartPushDownSpeed, inputManagerScript.normalCartPushDownSpeed, Time.deltaTime * 30);
			
			// MoveTowards lands exactly on the target, so this equality check ends the ease.
			if (inputManagerScript.cartPushDownSpeed == inputManagerScript.normalCartPushDownSpeed)
			{
				needToLerpPushDown = false;
				this.enabled = false;
			}
		}	
	}
}
