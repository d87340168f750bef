/*
 * Drives checkpoint progress for the level_trn level when a layer-14 collider enters, ignoring
 * entries within 5 seconds of the last counted enter or exit. A tunnel-spawning trigger sets up a
 * 17-train run and switches the in-game UI to percentage-based progress. Other triggers branch on
 * the current checkpoint: they advance it, rebuild the timeline and clear trainSpawned, or at
 * checkpoint 4 turn on the percentage display or the snow effects. hasTriggered ties exit to a
 * counted enter, so exit only restarts the cooldown, and starts the tunnel trigger's level audio,
 * after one.
 */
using UnityEngine;

public class trn_trigger : MonoBehaviour {
	
	public road roadScript;
	
	private bool hasTriggered;
	public bool isInTunnelTrainSpawningTrigger;
	
	private float lastActivatedTime;
	
	public bool isTimelinePercentageTrigger;
	
	void OnTriggerEnter(Collider other) {
		if (other.gameObject.layer == 14 && Time.time > lastActivatedTime + 5)
		{
			hasTriggered = true;
			level_trn level_trnScript = roadScript.levelSettingsScript.GetComponent<level_trn>();
			if (isInTunnelTrainSpawningTrigger)
			{
				level_trnScript.totalTrainsToSpawn = 17;
				level_trnScript.SpawnTrain(roadScript, 54, 1, true);
				level_trnScript.trainNumToNextDisable = 1;
				level_trnScript.levelSettingsScript.commandCenterScript.shoppingCartScript.UI_ingameScript.usePercentageToCheckPoint = true;
			}
			else
			{
				switch(level_trnScript.levelSettingsScript.commandCenterScript.gameManagerScript.GetCheckpoint())
				{
					case 0 :
					case 1 :
					case 2 :
						// Game mode 0 advances one checkpoint at a time, e.g. 1 becomes 2, and
						// rebuilds the timeline; other modes jump to a checkpoint drawn by
						// GetRandomRange(0,2).
						if(level_trnScript.levelSettingsScript.commandCenterScript.gameManagerScript.gameMode == 0)
						{
							level_trnScript.levelSettingsScript.commandCenterScript.gameManagerScript.SetCheckpoint(level_trnScript.levelSettingsScript.commandCenterScript.gameManagerScript.checkpoint + 1, false);						
							level_trnScript.levelSettingsScript.commandCenterScript.shoppingCartScript.UI_ingameScript.SetupTimeline(false);
						}
						else
						{
							level_trnScript.levelSettingsScript.commandCenterScript.gameManagerScript.SetCheckpoint(level_trnScript.levelSettingsScript.commandCenterScript.randomNumPoolScript.GetRandomRange(0,2), false);
						}
						level_trnScript.trainSpawned = false;
						break;
					case 3:
						level_trnScript.levelSettingsScript.commandCenterScript.gameManagerScript.SetCheckpoint(4,true);
						level_trnScript.levelSettingsScript.commandCenterScript.shoppingCartScript.UI_ingameScript.SetupTimeline(false);
						level_trnScript.trainSpawned = false;
						break;
					case 4:
						if (isTimelinePercentageTrigger)
						{
							roadScript.levelSettingsScript.commandCenterScript.shoppingCartScript.UI_ingameScript.usePercentageToCheckPoint = true;
						}
						else
						{
							// Needs the main camera to carry a FlareLayer component, which is
							// looked up by name and disabled.
							Behaviour halo = (Behaviour)Camera.main.GetComponent("FlareLayer");
						    halo.enabled = false;
							
							roadScript.levelSettingsScript.commandCenterScript.shoppingCartScript.snowDust.transform.localPosition = new Vector3(0, 1, -2);
							roadScript.levelSettingsScript.commandCenterScript.shoppingCartScript.snowDust.gameObject.SetActive(true);
							
							roadScript.levelSettingsScript.commandCenterScript.shoppingCartScript.ChangeTrailType(1);
						}
						break;
				}	
				// Counted for every accepted non-tunnel entry, whatever the checkpoint, including
				// ones outside 0 to 4.
				level_trnScript.levelSettingsScript.commandCenterScript.gameManagerScript.levelElementCount++;		
			}
			lastActivatedTime = Time.time;
		}
	} 
	void OnTriggerExit(Collider other) { 
		if (other.gameObject.layer == 14 && hasTriggered)
		{
			if (isInTunnelTrainSpawningTrigger)
			{
				level_trn level_trnScript = roadScript.levelSettingsScript.GetComponent<level_trn>();
				level_trnScript.audio.Play();
			}
			lastActivatedTime = Time.time;
			hasTriggered = false;
		}
	} 
}
