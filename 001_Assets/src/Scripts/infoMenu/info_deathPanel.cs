/*
 * Plays the death panel by sampling its clip by hand against real time. DeathPanelIn poses the
 * clip's first frame and hides the child mesh. After 0.6 seconds the mesh appears with a power-up
 * sound. Once the clip's length has elapsed, the replay panel opens and this object deactivates.
 */
using UnityEngine;

public class info_deathPanel : MonoBehaviour
{
	
	public infoMenu infoMenuScript;
	
	int status;
	float lastRealTime;
	float animationLength;
	float animationTime;
	GameObject myMesh;
	
	void Update()
	{
		switch (status)
		{
		case 1: //等待开始
			if (Time.realtimeSinceStartup - lastRealTime > .6f)
			{
				myMesh.SetActive(true);
				status = 2;
				infoMenuScript.commandCenterScript.PlaySoundEffects(infoMenuScript.commandCenterScript.powerUpSound[1], 1);
				lastRealTime = Time.realtimeSinceStartup;
			}
			break;
		case 2: //等待动画到结束
			// Real frame deltas accumulate here. For example, a 2-second clip finishes on the
			// first frame after 2 seconds have built up.
			animationTime += (Time.realtimeSinceStartup - lastRealTime);
			if (animationTime > animationLength)
			{
				infoMenuScript.audio.Play();
				infoMenuScript.replayScript.ReplayPanelIn();
				status = 0;
				gameObject.SetActive(false);
			}
			else
			{
				gameObject.SampleAnimation(animation.clip, animationTime);
				lastRealTime = Time.realtimeSinceStartup;
			}
			break;
		}
	}
	
	public void DeathPanelIn()
	{
		if (myMesh == null)
		{
			// The first child is cached once and used as the mesh that stays hidden during the
			// delay.
			myMesh = transform.GetChild(0).gameObject;
		}
		
		gameObject.SampleAnimation(animation.clip, 0);
		animationLength = animation.clip.length;
		animationTime = 0;
		myMesh.SetActive(false);
		gameObject.SetActive(true);
		status = 1;
		lastRealTime = Time.realtimeSinceStartup;
	}
}
