/*
 * Any collider entering this trigger sets the level's level_res duck flag and records the time.
 */
using UnityEngine;

public class cameraDuck : MonoBehaviour {
	
	private shoppingCart shoppingCartScript;
	public road roadScript;
	private level_res level_resScript;
	
	void Start() {
		level_resScript = roadScript.levelSettingsScript.GetComponent<level_res>();
	}
	
	void OnTriggerEnter(Collider other) {
		level_resScript.needToDuck = true;
		level_resScript.duckStartTime = Time.time;
	}
}
