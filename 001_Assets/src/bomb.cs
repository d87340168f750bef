/*
 * Plays the bomb's sound only while time is running. Once the cart reaches this road block and the
 * bomb is off screen, the bomb stops, records its index as vacant and deactivates.
 */
using UnityEngine;

public class bomb : MonoBehaviour
{
	public shoppingCart shoppingCartScript;
	public road currentRoadBlockScript;
	public bool isDisabled;
	
	private void FixedUpdate()
	{
		if(shoppingCartScript.currentRoadBlockScript.roadBlock>=currentRoadBlockScript.roadBlock)
		{
			if(shoppingCartScript.currentRoadBlockScript.roadBlock==currentRoadBlockScript.roadBlock)
			{
				if(!renderer.isVisible)
				{
					DisableBomb();
				}
			}
			else
			{
				if(!renderer.isVisible)
				{
					DisableBomb();
				}
			}
		}
	}

	/// <summary>
	/// A timeScale of 0 counts as paused and stops the sound. Any other value restarts it.
	/// </summary>
	private void Update()
	{
		if(Time.timeScale==0)
		{
			if(audio.isPlaying)
			{
				audio.Stop();
			}
		}
		else
		{
			if(!audio.isPlaying)
			{
				audio.Play();
			}
		}
	}
	
	private void DisableBomb()
	{
		if(!isDisabled)
		{
			isDisabled=true;
			audio.Stop();
			currentRoadBlockScript.levelSettingsScript.commandCenterScript.miscObjTypeVancant[transform.parent.GetSiblingIndex()].Add(transform.GetSiblingIndex());
			gameObject.SetActive(false);
		}
	}
}
