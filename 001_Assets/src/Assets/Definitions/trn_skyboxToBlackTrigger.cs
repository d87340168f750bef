/*
 * On entry, calls the skybox's ToNormalMat with 12 and this trigger's isToBlackTrigger flag, at
 * most once per 2 seconds; Start finds the road on the parent.
 */
using UnityEngine;

public class trn_skyboxToBlackTrigger : MonoBehaviour {
	
	public bool isToBlackTrigger;
	
	private road roadScript;
	private float lastActivatedTime;
	
	void Start () {
		roadScript = transform.parent.GetComponent<road>();
	}
	
	void OnTriggerEnter(Collider other) { 
		if (Time.time > lastActivatedTime + 2f)
		{
			if (isToBlackTrigger)
			{
				roadScript.levelSettingsScript.commandCenterScript.skyboxScript.ToNormalMat(12, true);
			}
			else
			{
				roadScript.levelSettingsScript.commandCenterScript.skyboxScript.ToNormalMat(12, false);
			}
			lastActivatedTime = Time.time;
		}
	} 
}
