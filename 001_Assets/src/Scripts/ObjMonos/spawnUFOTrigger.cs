/*
 * When any collider enters, asks the road's level_a51 component to spawn UFOinScene UFOs, then
 * deactivates this trigger.
 */
using UnityEngine;

public class spawnUFOTrigger : MonoBehaviour
{
	public road roadScript;

	private void OnTriggerEnter(Collider other)
	{
		level_a51 levelA51Script = roadScript.levelSettingsScript.gameObject.GetComponent<level_a51>();
		for (int i = 1; i <= levelA51Script.UFOinScene; i++)
		{
			levelA51Script.SpawnUFO();
		}
		gameObject.SetActive(false);
	}
}
