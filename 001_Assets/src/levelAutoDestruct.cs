/*
 * Destroys its own object in the physics step where the command center's currentRoadBlockNum
 * exactly equals roadBlockToDestruct.
 */
using UnityEngine;

public class levelAutoDestruct : MonoBehaviour {
	
	public commandCenter commanCenterScript;
	public float roadBlockToDestruct;
	
	public levelSettings levelSettingsScript;

	void FixedUpdate () {
	
		if (commanCenterScript.currentRoadBlockNum == roadBlockToDestruct) {

			Destroy(gameObject);

		}		
		
	}
}
