/*
 * When a collider enters this trigger, or when ActivateInstruction is called directly, it finds
 * the level's instuctions component through the parent road and opens the panel at
 * instructionIndex unless the cart is dead.
 */
using UnityEngine;

public class instructionsTrigger : MonoBehaviour 
{
	public int instructionIndex = 0;

	void OnTriggerEnter(Collider other)
	{
		ActivateInstruction();
	}
	public void ActivateInstruction()
	{
		road roadScript = transform.parent.GetComponent<road>();
		levelSettings levelSettingsScript = roadScript.levelSettingsScript;
		if(!levelSettingsScript.commandCenterScript.shoppingCartScript.isDead)
		{
			instuctions instructionScript = levelSettingsScript.transform.GetComponent<instuctions>();
			instructionScript.enabled = true;
			instructionScript.SetupInstruction(instructionIndex);

			roadScript.levelSettingsScript.commandCenterScript.shoppingCartScript.UI_ingameScript.EmergencyStopOut(false);
			roadScript.levelSettingsScript.commandCenterScript.infoMenuScript.audio.Play();

			if(levelSettingsScript.levelNum == 9)
			{
				instructionScript.babyIKScript = levelSettingsScript.commandCenterScript.shoppingCartScript.babyIKScript;
				instructionScript.rayGunDisplayClipLength = instructionScript.babyIKScript.rayGunDisplayOutClip.length;
			}
		}

		// This runs whether or not the cart is dead, so each trigger fires at most once.
		gameObject.SetActive(false);
	}
}
