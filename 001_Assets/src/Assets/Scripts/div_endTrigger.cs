/*
 * Marks the end of a dive section. With isCloth set, entering while alive switches the shopping
 * cart from diving back to normal driving and makes it jump. Before that, FixedUpdate kills the
 * cart if it sinks below two units above the sixth path marker. After death the cloth turns solid
 * and the component disables itself. Without isCloth, entering sets the dive turn limit to 45.
 */
using UnityEngine;

public class div_endTrigger : MonoBehaviour
{
	public road roadScript;
	public bool isCloth;
	shoppingCart shoppingCartScript;
	Transform shoppingCart;
	bool clothActivated;
	
	void Start()
	{
		// roadScript must be assigned before Start, since both other methods rely on the cart
		// cached here.
		shoppingCartScript = roadScript.levelSettingsScript.commandCenterScript.shoppingCartScript;
		shoppingCart = shoppingCartScript.transform;
	}
		
	void FixedUpdate()
	{
		if(isCloth)
		{
			if(!shoppingCartScript.isDead)
			{
				// Falling below pathTargets[5] height plus 2 before the cloth activates counts as
				// a miss. For example, with the marker at y = -100 the cart dies below y = -98.
				if(shoppingCart.position.y < (roadScript.pathTargets[5].position.y + 2) && !clothActivated)
				{
					shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.inputManagerScript.commandCenterScript.metalHitClip[0], 1);
					shoppingCartScript.SpawnDeathIcon(Camera.main.transform.InverseTransformPoint(shoppingCart.position));

					shoppingCartScript.BreakDeadBabyJoint(true);
					shoppingCartScript.Death("hitPeople");
				}
			}
			else
			{
				// After death the trigger becomes a solid collider on layer 9. Checking isTrigger
				// first makes this happen once.
				if(collider.isTrigger)
				{
					collider.isTrigger = false;
					gameObject.layer = 9;
					
					enabled = false;
				}
			}
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(isCloth)
		{		
			if(!clothActivated)
			{
				//If not dead yet, ok to transform
				if(!shoppingCartScript.isDead)
				{
					// These steps undo the dive setup. divDetector is removed, and the wall
					// detector, normal collider, wheel colliders and front trigger come back. The
					// mesh pose, center of mass and hinge are reset.
					shoppingCartScript.inputManagerScript.StopAllForces();
					shoppingCartScript.inputManagerScript.controlMode = 0;
					
					Destroy(shoppingCartScript.divDetectorScript);
					shoppingCartScript.wallDetectorScript.gameObject.SetActive(true);
					
					shoppingCartScript.shoppingCartMesh.gameObject.layer = 10;
					shoppingCartScript.sphereCollider.enabled = false;
					shoppingCartScript.normalCollider.enabled = true;
					shoppingCartScript.collider.enabled = true;
					shoppingCartScript.frontTrigger.SetActive(true);
					
					for(int i=0;i<shoppingCartScript.wheels.Length;i++)
					{
						shoppingCartScript.wheels[i].collider.enabled = true;
					}
					
					shoppingCartScript.shoppingCartMesh.localRotation = Quaternion.identity;
					shoppingCartScript.shoppingCartMesh.localPosition = Vector3.forward*0.06001306f;
					
					shoppingCartScript.transform.rigidbody.centerOfMass = Vector3.zero;
					
					shoppingCartScript.myHingeJoint.axis = Vector3.up;
					shoppingCartScript.myHingeJoint.anchor = Vector3.zero;
					
					commandCenter tempCommandCenterScript = roadScript.levelSettingsScript.commandCenterScript;
					
					// Restarts the camera's blend back to its normal position, timed from this
					// moment with camChangePercent at 0.
					tempCommandCenterScript.cameraScript.changingCamPos = true;
					tempCommandCenterScript.cameraScript.isChangingToNormalPos = true;
					tempCommandCenterScript.cameraScript.camChangePercent = 0;
					tempCommandCenterScript.cameraScript.camChangeStartTime = Time.time;
					
					tempCommandCenterScript.shoppingCartScript.balloon_onBabyString.localScale = Vector3.one;
					
					shoppingCartScript.transform.rigidbody.AddForce(Vector3.up*2900);
					shoppingCartScript.shoppingCartMesh.rigidbody.AddTorque(Vector3.up * 300);
					
					shoppingCartScript.ChangeSpecialAction(1);// Jump this time
					tempCommandCenterScript.PlaySoundEffects(tempCommandCenterScript.jumpSoundClip, tempCommandCenterScript.randomNumPoolScript.GetRandomNormalized(0.5f, 1));
					
					shoppingCartScript.inputManagerScript.cartForwardSpeed = 0;
					shoppingCartScript.inputManagerScript.cartPushDownSpeed = shoppingCartScript.inputManagerScript.normalCartPushDownSpeed;
					
					shoppingCartScript.inputManagerScript.jumpDisabled = false;
					
					// Rotates by the negative of the current x and z euler angles, turning the
					// cart back toward upright.
					tempCommandCenterScript.shoppingCart.transform.Rotate(-tempCommandCenterScript.shoppingCart.transform.eulerAngles.x, 0, -tempCommandCenterScript.shoppingCart.transform.eulerAngles.z);
					
					shoppingCartScript.blogShadowOrientationScript.ChangeMode(0);
					
					roadScript.overrideTurnLimit = false;
					
					end_cloth endClothScript = roadScript.specialLevelGO.GetComponent<end_cloth>();
					
					for(int i=0;i<endClothScript.catcherCollider.Length;i++)
					{
						endClothScript.catcherCollider[i].SetActive(false);
					}
					
					if(tempCommandCenterScript.gameManagerScript.controlMode == 1)
						tempCommandCenterScript.shoppingCartScript.UI_ingameScript.leftRightBtnsScript.leftRightBtnsIn();
				}
				// This is set even if the cart is already dead, which also stops the fall check in
				// FixedUpdate.
				clothActivated = true;
			}
		}
		else
		{
			roadScript.levelSettingsScript.commandCenterScript.shoppingCartScript.inputManagerScript.divTurnLimit = 45;
			enabled = false;
		}
	}
}
