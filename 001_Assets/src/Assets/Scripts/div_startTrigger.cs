/*
 * Arms this dive start trigger only when the cart is on a different level from this road's. On
 * entry it places a lookAtHelper at the trigger, passes it to level_div.SetForDiv, then
 * deactivates.
 */
using UnityEngine;

public class div_startTrigger : MonoBehaviour
{
	public road roadScript;
	bool canTriggerDetect;
	
	void Start()
	{
		if(roadScript.levelSettingsScript.commandCenterScript.shoppingCartScript.currentRoadBlockScript.levelSettingsScript == roadScript.levelSettingsScript)
			gameObject.SetActive(false);
		else
			canTriggerDetect = true;
	}

	void OnTriggerEnter(Collider other)
	{
		if(canTriggerDetect)
		{
			GameObject lookAtHelper = new GameObject();
			lookAtHelper.name = "lookAtHelper";
			
			lookAtHelper.transform.parent = transform.parent;
			lookAtHelper.transform.position = transform.position;
			
			level_div levelDivScript = roadScript.levelSettingsScript.GetComponent<level_div>();
			levelDivScript.SetForDiv(lookAtHelper.transform);
			
			gameObject.SetActive(false);
		}
	}
}
