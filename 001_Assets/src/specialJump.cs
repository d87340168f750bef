/*
 * When any collider enters this trigger, it sets the road's jumpHeightNormal to either
 * jumpHeightSpecial or jumpHeightNormal, chosen by isOnTrigger.
 */
using UnityEngine;

public class specialJump : MonoBehaviour 
{
	public road roadScript;
	public bool isOnTrigger;
	
	public int jumpHeightNormal, jumpHeightSpecial;
	
	private void OnTriggerEnter (Collider other)
	{
		if (isOnTrigger)
		{
			roadScript.jumpHeightNormal = jumpHeightSpecial;
		}
		else
		{
			roadScript.jumpHeightNormal = jumpHeightNormal;	
		}
	}	
}
