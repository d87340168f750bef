/*
 * Shows the crash panel after a crash. It first saves any changed control and sound preferences,
 * then plays the "crashPanelIn" clip. EventTurnCrashPanelOff decides what follows. If lives
 * remain, it sets status 1, which waits for bgPlane to report status 0 and then hides this panel
 * and brings the traffic light back. With zero lives, it opens either the extra-life offer or the
 * death panel.
 */
using UnityEngine;

public class info_crashPanel : MonoBehaviour
{
	public infoMenu infoMenuScript;
	
	public TextMesh remainingLives;
	
	int status; //0 idle, 1 animateMoveAway  
	
	void Update()
	{
		switch (status)
		{
		case 1:
			// bgPlane returns to status 0 once its panels fully cover the screen, so this panel
			// hides only behind the cover.
			if (infoMenuScript.bgPlaneScript.status == 0)
			{
				status = 0;
				gameObject.SetActive(false);
				if (infoMenuScript.gameManagerScript.GetRemainingLifes() == 0)
				{
					Application.LoadLevel("mainMenu");
				}
				else
				{
					infoMenuScript.trafficLightScript.TrafficLightIn(false);
				}
			}
			break;
		}
	}
	
	public void CrashPanelIn()
	{
		//记录玩家声音模式设置 和 控制模式设置
		bool saveRecord = false;
		// Each preference is written only when it differs from the stored value. Save then runs
		// only if something changed or commandCenter flagged a new longest time.
		if (PlayerPrefs.GetInt("controlMode") != infoMenuScript.gameManagerScript.controlMode)
		{
			PlayerPrefs.SetInt("controlMode", infoMenuScript.gameManagerScript.controlMode);
			saveRecord = true;
		}
		
		if (PlayerPrefs.GetInt("playerSound") != infoMenuScript.gameManagerScript.playerSound)
		{
			PlayerPrefs.SetInt("playerSound", infoMenuScript.gameManagerScript.playerSound);
			saveRecord = true;
		}
		
		if (saveRecord || infoMenuScript.commandCenterScript.newLongestTime)
		{
			PlayerPrefs.Save();
		}
		
		remainingLives.text = infoMenuScript.gameManagerScript.GetRemainingLifes().ToString();
		animation.enabled = true;
		animation.Play("crashPanelIn");
		gameObject.SetActive(true);
		infoMenuScript.audio.Play();
		if (infoMenuScript.gameManagerScript.remainingLives == 0)
		{
			infoMenuScript.gameManagerScript.adNetworkManagerScript.ToggleBanner(true);
		}
		status = 0;
	}
	
	void EventMoveTimelineOffScreen()
	{
		infoMenuScript.commandCenterScript.shoppingCartScript.UI_ingameScript.UIOut();
		if (infoMenuScript.gameManagerScript.GetRemainingLifes() != 0)
		{
			// With zero lives the cover is not faded in here, because the extra-life or death
			// panel takes over instead.
			infoMenuScript.bgPlaneScript.FadeIn();
		}
	}
	
	void EventTurnCrashPanelOff()
	{
		animation.Stop();
		animation.enabled = false;
		if (infoMenuScript.gameManagerScript.GetRemainingLifes() == 0)
		{
			if (infoMenuScript.gameManagerScript.hasVideoAds)
			{
				// The extra-life offer needs video ads enabled, a video ad status of 0 and an
				// available video; in every other case the death panel shows.
				if (infoMenuScript.gameManagerScript.GetVideoAdStatus() == 0 && 
				    infoMenuScript.gameManagerScript.adNetworkManagerScript.CheckVideoAvailability(true))
				{
					infoMenuScript.extraLifeBabyScript.ExtraBabyLifeIn();
					gameObject.SetActive(false);
				}
				else
				{
					infoMenuScript.deathPanelScript.DeathPanelIn();
					gameObject.SetActive(false);
				}
			}
			else
			{
				infoMenuScript.deathPanelScript.DeathPanelIn();
				gameObject.SetActive(false);
			}
		}
		else
		{
			status = 1;
			// With exactly one life left, video availability is checked early; the result is not
			// used here.
			if (infoMenuScript.gameManagerScript.remainingLives == 1)
			{
				infoMenuScript.gameManagerScript.adNetworkManagerScript.CheckVideoAvailability(true);
			}
		}
	}
}
