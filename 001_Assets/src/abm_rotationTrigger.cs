/*
 * Trigger that turns the camera around the shopping cart and switches the input control mode, with
 * a five-second cooldown.
 */
using UnityEngine;

public class abm_rotationTrigger : MonoBehaviour {
	
	public int rotationType;
	
	private float lastTriggerTime;
	
	public road roadScript;
	
	void OnTriggerEnter( Collider other ) {
		
		// lastTriggerTime starts at 0, so the second test lets it fire in the first five seconds;
		// after that, five seconds must pass since the last firing.
		if ( Time.time>lastTriggerTime+5 || Time.time<=5 ) {
			
			lastTriggerTime= Time.time;
			
			shoppingCart shoppingCartScript= roadScript.levelSettingsScript.commandCenterScript.shoppingCartScript;
			camera cameraScript= shoppingCartScript.commandCenterScript.cameraScript;
			
			if ( !shoppingCartScript.isDead ) {
				// A helper child at the cart's pose becomes the camera target's parent, and the
				// camera transition restarts from 0 now.
				GameObject lookAtHelper= new GameObject();
				lookAtHelper.name= "lookAtHelper";
				lookAtHelper.transform.position= shoppingCartScript.transform.position;
				lookAtHelper.transform.parent= shoppingCartScript.gameObject.transform;
				lookAtHelper.transform.rotation= shoppingCartScript.transform.rotation;
				cameraScript.lookAtHelper= lookAtHelper.transform;
				
				cameraScript.cameraTarget.transform.parent= lookAtHelper.transform;
				
				cameraScript.camChangePercent= 0;
				cameraScript.camChangeStartTime= Time.time;
				cameraScript.changingCamPos= true;
				
				shoppingCartScript.inputManagerScript.canStartMoving= false;

				level_abm levelSettingsScript= roadScript.levelSettingsScript.GetComponent<level_abm>();
				// Type 0 selects control mode 1 and the reverse camera, and spawns the snowman
				// only on road 1; type 1 restores mode 0 and the high camera; other values leave
				// the mode unchanged.
				switch ( rotationType ) {
					
					case 0:		// into reverse
						shoppingCartScript.inputManagerScript.controlMode= 1;
						cameraScript.isChangingToReversePos= true;
						if ( roadScript.levelRoadNum==1 ) {
							levelSettingsScript.SpawnAbominableSnowman(roadScript);
						}
						break;
						
					case 1:		// into high
						shoppingCartScript.inputManagerScript.controlMode= 0;
						cameraScript.isChangingToHighPos= true;
						break;
				}
			}
			
		}
	}
}
