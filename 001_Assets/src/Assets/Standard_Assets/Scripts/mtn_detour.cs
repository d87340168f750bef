/*
 * Sends the cart into a scripted mountain drop or detour when something enters this trigger. On
 * entry it looks up the cart, input and camera scripts through the road's level settings. It then
 * fills in and enables the level_mtn component for the mode in myFunction, and starts a jump if
 * none is running. A two-second cooldown on lastActivatedTime blocks repeat firing. OnTriggerStay
 * keeps that time current while the trigger is still occupied after firing, and OnTriggerExit
 * clears the active flag and hides the cars again.
 */
using UnityEngine;

public class mtn_detour : MonoBehaviour {
	
	[HideInInspector]
	public Transform endTarget;
	
	private shoppingCart shoppingCartScript;
	private inputManager inputManagerScript;
	private camera cameraScript;
	
	public road roadScript;
	/// <summary>
	/// Chooses the branch in OnTriggerEnter: 0 sets up drop speeds, 1 hands this road to level_mtn
	/// as the detour; any other value only sets makeCarsVisible.
	/// </summary>
	public int myFunction;
	
	private float dropSpeed;
	private float dropForwardSpeed;
	
	private float lastActivatedTime;
	private bool activated;

	void OnTriggerEnter(Collider other) {
		// Cooldown: with lastActivatedTime at 10.0, an entry at 11.5 is ignored and one at 12.1
		// runs. The field starts at 0, so nothing fires in the first two seconds of play.
		if(Time.time>lastActivatedTime+2.0f) {
			shoppingCartScript = roadScript.levelSettingsScript.commandCenterScript.shoppingCartScript;
			inputManagerScript = shoppingCartScript.inputManagerScript;
			// This runs before the switch, so cars are made visible even when neither branch's
			// marker check passes.
			shoppingCartScript.makeCarsVisible = true;
			cameraScript = shoppingCartScript.commandCenterScript.cameraScript;
			
			switch(myFunction) {
				case 0:
					if(shoppingCartScript.targetMarkerNum<22) {
						shoppingCartScript.targetMarkerNum = 56;
						
						level_mtn _level_mtn = roadScript.levelSettingsScript.GetComponent<level_mtn>();
						// Drop speeds scale with the cart's current forward speed: at
						// cartForwardSpeed 10, dropSpeed is -40 and dropForwardSpeed is 8.
						_level_mtn.dropSpeed = -inputManagerScript.cartForwardSpeed*4;
						_level_mtn.dropForwardSpeed = inputManagerScript.cartForwardSpeed*0.8f;
						_level_mtn.hasLanded = false;
						_level_mtn.lerpStartTime = Time.time;
						_level_mtn.myFunction = myFunction;
						_level_mtn.enabled = true;
						
						// Only starts a jump if none is running, so the landing sensor coroutine
						// is not started twice.
						if(!inputManagerScript.isJumping) {
							StartCoroutine(inputManagerScript.ActivateJumpLandingSensor());
							cameraScript.justJumped = true;
							cameraScript.jumpCounter = 0;
							inputManagerScript.isJumping = true;
							shoppingCartScript.ChangeSpecialAction(1);
						}
						
						activated = true;
						lastActivatedTime = Time.time;
					}
				break;
				
				case 1:
					if(shoppingCartScript.targetMarkerNum<31) {
						roadScript.overrideTurnLimit = true;
						// Turns on the next block's colliders before the cart reaches it.
						roadScript.nextRoadScript.EnableRoadColliders();
						
						level_mtn _level_mtn = roadScript.levelSettingsScript.GetComponent<level_mtn>();
						_level_mtn.detourRoadScript = roadScript;
						_level_mtn.myFunction = myFunction;
						_level_mtn.lerpStartTime = Time.time;
						_level_mtn.hasLanded = false;
						// The cart's start yaw is the road's yaw minus 90: a road at 180 degrees
						// gives 90.
						_level_mtn.shoppingCartStartRot = roadScript.transform.eulerAngles.y-90;
						_level_mtn.enabled = true;
						
						if(!inputManagerScript.isJumping) {
							StartCoroutine(inputManagerScript.ActivateJumpLandingSensor());
							cameraScript.justJumped = true;
							cameraScript.jumpCounter = 0;
							inputManagerScript.isJumping = true;
							shoppingCartScript.ChangeSpecialAction(1);
						}
						
						activated = true;
						lastActivatedTime = Time.time;
					}
				break;
			}
		}
	}

	void OnTriggerStay(Collider other) {
		// Refreshing the time while occupied makes the two-second cooldown count from when the
		// cart leaves, not from when it entered.
		if(activated) {
			lastActivatedTime = Time.time;
		}
	}
	
	void OnTriggerExit(Collider other) {
		if(activated) {
			activated = false;
			lastActivatedTime = Time.time;
			shoppingCartScript.makeCarsVisible = false;
		}
	}
	
}
