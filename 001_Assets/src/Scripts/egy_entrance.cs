/*
 * Plays both door animations on the first ActivateDoors call and ignores later calls.
 */
using UnityEngine;

public class egy_entrance : MonoBehaviour
{
	public Animation[] doors;
	
	private bool hasTrigger;
	
	public void ActivateDoors(){
		if(!hasTrigger){
			doors[0].Play();
			doors[1].Play();
			hasTrigger = true;
		}
	}
}
