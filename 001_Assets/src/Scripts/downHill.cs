/*
 * Trigger zone that blends the cart's downward push speed and the camera between their normal
 * values and a steeper downhill setup. On first entry it sets the target speed and records where
 * the cart was on the road block. Each stay frame turns the distance travelled since then into a
 * blend factor. A "pushDown" zone blends toward the downhill values; a "restore" zone blends back
 * and snaps to normal at the end. Either zone deactivates itself once the blend is complete.
 */
using UnityEngine;

public class downHill : MonoBehaviour {
	
	public road roadScript;
	
	private inputManager inputManagerScript;
	private float downHillSpeed = -30f;
	
	public string myFunction;
	
	private bool activated;
	private shoppingCart shoppingCartScript;
	private camera cameraScript;
	
	
	//downhill camera
	private Vector3 downhillCameraLocalPos = new Vector3 (0f, 6f, -4.5f);
	private float downhillCameraMainRot = 30f;
	//normal camera
	private float startPercentOnRoad;
	private float lerpPercent;
	
	void Start(){
		shoppingCartScript = roadScript.levelSettingsScript.commandCenterScript.shoppingCartScript;
		inputManagerScript = shoppingCartScript.inputManagerScript;
		cameraScript = shoppingCartScript.commandCenterScript.cameraScript;
	}
	
	void OnTriggerEnter(Collider other){
		if(!activated){
			// The flag limits setup to the first collider that enters, so later overlaps cannot
			// move the recorded start point.
			activated = true;
			//speed
			downHillSpeed = -inputManagerScript.cartForwardSpeed * 3f;

			switch(myFunction){
			case "pushDown":
				//camera
				startPercentOnRoad = shoppingCartScript.percentOnRoadBlock;
				break;
			case "restore":
				//camera
				startPercentOnRoad = shoppingCartScript.percentOnRoadBlock;
				break;
			}
			
			
		}
		
		
	}
	
	void OnTriggerStay(Collider other){
		switch(myFunction){
		case "pushDown":
			//speed
			lerpPercent = (shoppingCartScript.percentOnRoadBlock-startPercentOnRoad)*5f;
			inputManagerScript.cartPushDownSpeed = Mathf.Lerp(inputManagerScript.normalCartPushDownSpeed, downHillSpeed, lerpPercent);
			//camera
			cameraScript.cameraTarget.localPosition = Vector3.Lerp(cameraScript.cameraHighPos, downhillCameraLocalPos, lerpPercent);
			cameraScript.cameraMain.localRotation = Quaternion.Lerp(Quaternion.Euler(Vector3.right * cameraScript.cameraMainRot_highPos), Quaternion.Euler(Vector3.right * downhillCameraMainRot), lerpPercent);
			
			//fully lerped
			if(lerpPercent >=1f){
				gameObject.SetActive(false);
			}
			break;
		case "restore":
			//speed
			lerpPercent = (shoppingCartScript.percentOnRoadBlock-startPercentOnRoad)*5f;
			// Blends from the current speed each frame at twice the rate, so the speed already
			// equals the normal value once the factor reaches 0.5.
			inputManagerScript.cartPushDownSpeed = Mathf.Lerp(inputManagerScript.cartPushDownSpeed, inputManagerScript.normalCartPushDownSpeed, lerpPercent*2f);
			//camera
			cameraScript.cameraTarget.localPosition = Vector3.Lerp(downhillCameraLocalPos, cameraScript.cameraHighPos, lerpPercent);
			cameraScript.cameraMain.localRotation = Quaternion.Lerp(Quaternion.Euler(Vector3.right * downhillCameraMainRot), Quaternion.Euler(Vector3.right * cameraScript.cameraMainRot_highPos), lerpPercent);
			//fully lerped
			if(lerpPercent >=1f){
				inputManagerScript.cartPushDownSpeed = inputManagerScript.normalCartPushDownSpeed;
				cameraScript.cameraTarget.localPosition = cameraScript.cameraHighPos;
				cameraScript.cameraMain.localRotation = Quaternion.Euler(Vector3.right * cameraScript.cameraMainRot_highPos);
				gameObject.SetActive(false);
			}
			break;
		}
	}
	
}
