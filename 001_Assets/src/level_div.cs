/*
 * Switches the player's cart into a falling mode: SetForDiv swaps its colliders, adds a detector,
 * shifts its physics and sets up the camera, then removes this component. Start calls it with no
 * look-at target when the cart's current road block already uses this level settings object.
 * Otherwise it waits for an outside call, which may pass a Transform for the camera.
 */
using UnityEngine;

public class level_div : MonoBehaviour
{

	public levelSettings levelSettingsScript;
	
	void Start()
	{
		if (levelSettingsScript.commandCenterScript.shoppingCartScript.currentRoadBlockScript.levelSettingsScript == levelSettingsScript)
		{	
			SetForDiv(null);
		}
	}
	
	public void SetForDiv(Transform lookAtTrigger) 
	{
		shoppingCart shoppingCartScript = levelSettingsScript.commandCenterScript.shoppingCartScript;
		
		if (!shoppingCartScript.isDead)
		{
			shoppingCartScript.inputManagerScript.controlMode = 2;
			shoppingCartScript.wallDetectorScript.gameObject.SetActive(false);
			shoppingCartScript.shoppingCartMesh.gameObject.layer = 14;
			// The new divDetector gets both the cart script and its transform, so it can reach the
			// cart from the mesh.
			shoppingCartScript.divDetectorScript = shoppingCartScript.shoppingCartMesh.gameObject.AddComponent<divDetector>();
			shoppingCartScript.divDetectorScript.shoppingCartScript = shoppingCartScript;
			shoppingCartScript.divDetectorScript.shoppingCart = shoppingCartScript.transform;
			shoppingCartScript.sphereCollider.enabled = true;
			shoppingCartScript.normalCollider.enabled = false;
			shoppingCartScript.collider.enabled = false;
			
			shoppingCartScript.frontTrigger.SetActive(false);
			
			// With every wheel collider off, the sphere collider is the only one of those set here
			// that stays enabled.
			for (int i=0; i<shoppingCartScript.wheels.Length; i++)
			{
				shoppingCartScript.wheels[i].collider.enabled = false;
			}
			
			shoppingCartScript.myHingeJoint.axis = Vector3.one;
			shoppingCartScript.myHingeJoint.anchor = Vector3.up;
			shoppingCartScript.transform.rigidbody.centerOfMass = Vector3.up;
			
			camera cameraScript = shoppingCartScript.commandCenterScript.cameraScript;
			
			// With no target, the camera snaps straight to the falling position. With a target, a
			// timed change starts from now at zero percent, the light is dark and the cart is held
			// from moving.
			if (lookAtTrigger == null)
			{
				cameraScript.cameraCurrentPos = cameraScript.cameraFallingPos;
				cameraScript.cameraTarget.position = shoppingCartScript.transform.TransformPoint(cameraScript.cameraCurrentPos);
				Camera.main.transform.localEulerAngles = new Vector3(cameraScript.cameraMainRot_fallingPos,0,0);
				cameraScript.cameraLight.intensity = 0.8f;
				shoppingCartScript.balloon_onBabyString.localScale = Vector3.one * 0.5f;
			}
			else
			{
				cameraScript.changingCamPos = true;
				cameraScript.isChangingToFallingPos = true;
				cameraScript.lookAtHelper = lookAtTrigger;
				cameraScript.camChangeStartTime = Time.time;
				cameraScript.camChangePercent = 0;
				cameraScript.cameraLight.intensity = 0;
				
				shoppingCartScript.inputManagerScript.canStartMoving = false;
			}
			
			cameraScript.cameraLight.gameObject.SetActive(true);
			shoppingCartScript.blogShadowOrientationScript.ChangeMode(1);
			shoppingCartScript.inputManagerScript.jumpDisabled = true;
			shoppingCartScript.shoppingCartMesh.rigidbody.AddTorque(Vector3.one * 40000);
			
			shoppingCartScript.isAirborne = true;
		}
		
		// This runs even when the cart is dead, so any call removes this component.
		Destroy(this);
	}
}
