/*
 * When an object named exactly "shoppingCart" enters, spawns a copy of the command center's
 * levels[1], gives it the command center and camera references, then spawns its pool and first
 * road.
 */
using UnityEngine;

public class levelChangeTrigger : MonoBehaviour {
	
	private commandCenter commandCenterScript;

	void OnTriggerEnter (Collider other) {
		
		if (other.gameObject.name == "shoppingCart"){

			shoppingCart shoppingCartScript = other.collider.gameObject.GetComponent<shoppingCart>();

			commandCenter commandCenterScript = shoppingCartScript.commandCenterScript;

			// Every qualifying entry spawns another piece.
			GameObject levelPiece = (GameObject)Instantiate(commandCenterScript.levels[1]);

			levelSettings levelSettingsScript = levelPiece.GetComponent<levelSettings>();
			
			levelSettingsScript.commandCenterScript = commandCenterScript;
			levelSettingsScript.cameraScript = commandCenterScript.cameraScript;
			levelSettingsScript.SpawnPool(true);
			levelSettingsScript.SpawnRoadInitial();

		}
		
	}
}
