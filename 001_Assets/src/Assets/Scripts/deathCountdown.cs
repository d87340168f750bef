/*
 * Ends the run four seconds after Start. A "trialDone" death hides the in-game UI, sets up the
 * end-trial panel and activates the remaining road blocks. Any other death hides the ray gun
 * display if it is shown and brings in the crash panel.
 */
using UnityEngine;

public class deathCountdown : MonoBehaviour
{
	float deathTime;
	public string deathType;
	float deathDuration = 4.0f;
	public commandCenter commandCenterScript;
	public shoppingCart shoppingCartScript;
	
	void Start()
	{
		deathTime = Time.time;
	}
	
	void FixedUpdate()
	{
		if((Time.time - deathTime) > deathDuration)
		{			
			if(deathType == "trialDone")
			{
				shoppingCartScript.UI_ingameScript.UIOut();
				// The end-trial panel must be the fifth child (index 4) of the current road
				// block's special level object.
				info_endTrialPanel endTrialPanelScript = shoppingCartScript.currentRoadBlockScript.specialLevelGO.transform.GetChild(4).GetComponent<info_endTrialPanel>();
				
				endTrialPanelScript.infoMenuScript = commandCenterScript.infoMenuScript;
				endTrialPanelScript.CameraUI = commandCenterScript.CameraUI;
				endTrialPanelScript.InitializePanel();

				road tempRoadScript = commandCenterScript.roadList[1].GetComponent<road>();
				
				// Walks the road chain from roadList[1] along nextRoadScript and activates each
				// block not yet active. It stops at the chain's end or after roadList.Count - 1
				// steps.
				for(int i=1;i<commandCenterScript.roadList.Count;i++)
				{
					if(!tempRoadScript.isActivated)
					{
						commandCenterScript.roadManagerScript.NewActivateRoadBlock(tempRoadScript);
						tempRoadScript.levelSettingsScript.SetupActivationRoad(tempRoadScript, true);

						if(tempRoadScript.nextRoadScript != null)
							tempRoadScript = tempRoadScript.nextRoadScript;
						else
							break;
					}
					else
					{
						if(tempRoadScript.nextRoadScript != null)
							tempRoadScript = tempRoadScript.nextRoadScript;
						else
							break;
					}
				}

			}
			else
			{
				if(shoppingCartScript.babyIKScript.babyAmmoDisplay != null && shoppingCartScript.babyIKScript.babyAmmoDisplay.activeSelf)
					shoppingCartScript.babyIKScript.babyAmmoDisplay.animation.Play("rayGunDisplayDestroy");
				
				commandCenterScript.infoMenuScript.crashPanelScript.CrashPanelIn();
			}
			// Disabling stops FixedUpdate, so these end-of-run actions happen once.
			enabled = false;
		}
	}
}
