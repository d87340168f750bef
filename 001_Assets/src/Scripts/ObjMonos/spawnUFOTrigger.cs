using UnityEngine;

public class spawnUFOTrigger : MonoBehaviour
{
	public road roadScript;

	private void OnTriggerEnter(Collider other)
	{
		level_a51 component = roadScript.levelSettingsScript.gameObject.GetComponent<level_a51>();
		for (int i = 1; i <= component.UFOinScene; i++)
		{
			component.SpawnUFO();
		}
		base.gameObject.SetActive(false);
	}
}
