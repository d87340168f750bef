/*
 * Shows and hides a switch by animation, keeping its collider disabled while it animates in or
 * out. EventSwitchInDone re-enables the collider and EventSwitchOutDone deactivates the object.
 * SwitchTimePanel rotates it to 0 when leaving an endless-runner panel and to 1 otherwise.
 */
using UnityEngine;

public class timePanelSwitch : MonoBehaviour 
{
	public Transform myTarget, myTransform;
	
	public void switchIn ()
	{
		collider.enabled = false;
		
		gameObject.SetActive(true);
		
		animation.Play("timePanelSwitchIn");
	}
	
	public void switchOut ()
	{
		collider.enabled = false;
		
		animation.Play("timePanelSwitchOut");
	}
	
	public void SwitchTimePanel (timePanel currentTimePanelScript)
	{
		if (currentTimePanelScript.isForEndlessRunner)
		{
			animation.Play("timePanelSwitchRotateTo0");
		}
		else
		{
			animation.Play("timePanelSwitchRotateTo1");
		}
	}
	
	private void EventSwitchInDone ()
	{
		collider.enabled = true;
	}
	
	private void EventSwitchOutDone ()
	{
		gameObject.SetActive(false);
	}
}
