/*
 * Swaps the cart's turn limit for newTurnLimit when a collider enters, saving the previous value,
 * and puts that saved value back when a collider exits.
 */
using UnityEngine;

public class turnLimitChangeTrigger : MonoBehaviour {
	
	public int newTurnLimit;
	private int originalTurnLimit;
	
	public road roadScript;
	
	void OnTriggerEnter(Collider other)
	{
		originalTurnLimit = roadScript.levelSettingsScript.commandCenterScript.shoppingCartScript.turnLimit;
		roadScript.levelSettingsScript.commandCenterScript.shoppingCartScript.turnLimit = newTurnLimit;
	}
	void OnTriggerExit(Collider other)
	{
		roadScript.levelSettingsScript.commandCenterScript.shoppingCartScript.turnLimit = originalTurnLimit;
	}
}
