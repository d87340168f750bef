/*
 * While a layer-14 or layer-15 collider is on this slope and not jumping, the cart's push-down
 * speed is the normal value negated and scaled by climbAmount. A jump inside the slope restores
 * the normal value. Entering can play a metal hit sound for any collider. On exit, plain slopes
 * restore the normal push-down. Metal ones act by level: level 4 asks level_res to lerp back, and
 * level 18 restores it directly.
 */
using UnityEngine;

public class uphill : MonoBehaviour {
	
	public road roadScript;
	
	public float climbAmount = 1f;
	
	private shoppingCart shoppingCartScript;
	
	public bool hasMetalSound;
	
	private level_res level_resScript;
	
	void Start () {
		shoppingCartScript = roadScript.levelSettingsScript.commandCenterScript.shoppingCartScript;
	}
	
	void OnTriggerEnter(Collider other) { 
		
		if (hasMetalSound)
		{
			shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.metalHitClip[1], 1);
		}
		
		if (other.gameObject.layer == 15 || other.gameObject.layer == 14)
		{
			if (shoppingCartScript.inputManagerScript.isJumping == false)
			{
				// E.g. a normal speed of 10 with climbAmount 1.5 gives -15.
				shoppingCartScript.inputManagerScript.cartPushDownSpeed = -shoppingCartScript.inputManagerScript.normalCartPushDownSpeed * climbAmount;
			}
		}
	} 
	void OnTriggerStay(Collider other) { 
		
		if (other.gameObject.layer == 15 || other.gameObject.layer == 14)
		{
			if (shoppingCartScript.inputManagerScript.isJumping == false)
			{
				shoppingCartScript.inputManagerScript.cartPushDownSpeed = -shoppingCartScript.inputManagerScript.normalCartPushDownSpeed * climbAmount;
			}
			else
			{
				shoppingCartScript.inputManagerScript.cartPushDownSpeed = shoppingCartScript.inputManagerScript.normalCartPushDownSpeed;	
			}
		}
	} 
	void OnTriggerExit(Collider other) { 
		if (hasMetalSound == false)
		{
			if (other.gameObject.layer == 15 || other.gameObject.layer == 14)
			{
				shoppingCartScript.inputManagerScript.cartPushDownSpeed = shoppingCartScript.inputManagerScript.normalCartPushDownSpeed;
			}
		}
		else
		{
			if (other.gameObject.layer == 15 || other.gameObject.layer == 14)
			{
				switch(roadScript.levelSettingsScript.levelNum)
				{
					case 4:
						if (level_resScript == null)
						{
							// Looked up on the first metal exit in level 4 and cached for later
							// exits.
							level_resScript = roadScript.levelSettingsScript.GetComponent<level_res>();
						}
						level_resScript.needToLerpPushDown = true;
						break;
						case 18:
						shoppingCartScript.inputManagerScript.cartPushDownSpeed = shoppingCartScript.inputManagerScript.normalCartPushDownSpeed;
						break; 
				}
			}
		}
	} 
}
