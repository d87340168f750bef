/*
 * One-shot trigger in the a51 level that swaps in the unfinished road when the player's checkpoint
 * is below a computed threshold, and passes that road's explosion points to the level to spawn
 * explosions.
 */
using UnityEngine;

public class a51_timelinePercentageTrigger : MonoBehaviour {
	public road roadScript;
	
	public GameObject finishRoad;
	public GameObject unfinishRoad;
	
	public Transform[] unfinishExplosionPoints;
	public Transform unfinishSphereCast;
	
	void OnTriggerEnter( Collider other ) {
		roadScript.levelSettingsScript.commandCenterScript.shoppingCartScript.UI_ingameScript.usePercentageToCheckPoint= true;
		
		level_a51 levelToWorkOn= roadScript.levelSettingsScript.GetComponent<level_a51>();
		
		// For example, motherUFOCheckpoint 10 plus motherUFOStartHealth 5 gives 15, so checkpoint
		// 12 gets the unfinished road.
		int unfinishedCheckpoint= levelToWorkOn.motherUFOCheckpoint +levelToWorkOn.motherUFOStartHealth;
		if ( roadScript.levelSettingsScript.commandCenterScript.gameManagerScript.checkpoint<unfinishedCheckpoint ) {
			finishRoad.SetActive(false);
			unfinishRoad.SetActive(true);
			
			levelToWorkOn.unfinishExplosionPoints= unfinishExplosionPoints;
			levelToWorkOn.unfinishRoadScript= roadScript;
			levelToWorkOn.unfinishSphereCastPos= unfinishSphereCast.position;
			levelToWorkOn.SpawnUnfinishExplosions();
		}
		
		gameObject.SetActive(false);
	}
}
