/*
 * When the cart's trigger meets an object on layer 20, plays one of the pickup clips on the bubble
 * source, hides that object and calls the road sign's out routine.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class shoppingCartMap : MonoBehaviour 
{
	public commandCenterMap commandCenterMapScript;	
	public roadSign map_roadSignScript;
	public AudioSource bubbleAudioSouce;
	public AudioSource rollingSound;
	public AudioClip[] powerUpSound;


	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == 20) //hit a powerup icons
		{
			bubbleAudioSouce.clip = powerUpSound[commandCenterMapScript.gameManagerScript.randomNumPoolScript.GetRandomRange(0,2)];
			bubbleAudioSouce.Play();
			other.gameObject.SetActive(false);
			commandCenterMapScript.roadSignScript.RoadSignOut();
		}
	}
}
