/*
 * Fires a road block's scripted event once when something enters, then deactivates itself. On the
 * first level road it plays the special level's animations. There, when isProVersion is false, it
 * also pauses the game and shows the pro version panel. On other roads it starts the dia_animation
 * road or side-road animation, either at once or after a random delay.
 */
using UnityEngine;

public class dia_trigger : MonoBehaviour
{
	dia_animation dia_animationScript;
	public bool isForSideRoad;
	
	//Access related script
	road roadScript;
	
	void Awake()
	{
		roadScript = transform.parent.GetComponent<road>();
		
		// On the first level road dia_animationScript stays null; OnTriggerEnter never uses it in
		// that case.
		if(roadScript.levelRoadNum != 1)
		{
			dia_animationScript = roadScript.specialLevelGO.GetComponent<dia_animation>();
			
			if(isForSideRoad)
				dia_animationScript.mySideRoadTrigger = gameObject;
			else
				dia_animationScript.myRoadTrigger = gameObject;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if(roadScript.levelRoadNum == 1)
		{
			if(!roadScript.levelSettingsScript.commandCenterScript.gameManagerScript.isProVersion)
			{		
				for(int i=0;i<4;i++)
					roadScript.specialLevelGO.transform.GetChild(i).animation.Play();

				roadScript.levelSettingsScript.commandCenterScript.DisableAllAnimatedIcons();
				
				// A timeScale of 0 freezes physics and scaled time while the pro version panel is
				// shown.
				Time.timeScale = 0;
				roadScript.levelSettingsScript.commandCenterScript.shoppingCartScript.UI_ingameScript.UIOut();
				roadScript.levelSettingsScript.commandCenterScript.infoMenuScript.proVersionPanelScript.ProVersionPanelIn(2);
				roadScript.levelSettingsScript.commandCenterScript.infoMenuScript.audio.Play();
			}
			else
			{
				roadScript.specialLevelGO.transform.GetChild(1).animation.Play();
				roadScript.specialLevelGO.transform.GetChild(2).animation.Play();
			}
		}
		else
		{
			if(isForSideRoad)
			{
				dia_animationScript.Invoke("SideRoadAnimation", roadScript.levelSettingsScript.commandCenterScript.randomNumPoolScript.GetRandomNormalized(0.5f, 1));				
			}
			else
			{		
				// The first two road blocks animate at once; later ones wait a random delay.
				if(roadScript.roadBlock <= 2)
					dia_animationScript.RoadAnimation();
				else
					dia_animationScript.Invoke("RoadAnimation", roadScript.levelSettingsScript.commandCenterScript.randomNumPoolScript.GetRandomNormalized(0.5f, 1));
			}
		}
		
		gameObject.SetActive(false);
	}
}
