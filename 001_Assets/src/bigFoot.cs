/*
 * Turns a roadside figure to face the cart and plays random sounds, starting when the cart is
 * within two road blocks and stopping once the cart passes this block. RebootBigFoot fills the
 * cached references that FixedUpdate reads, and it resets the pose and sound for reuse.
 */
using UnityEngine;

public class bigFoot : MonoBehaviour
{
	public road roadScript;
	public GameObject bigFootGO;
	public AudioClip[] monkeySound;
	
	private level_fun level_funScript;
	
	private Transform myTransform;
	
	private shoppingCart shoppingCartScript;
	
	private bool isActivated;
	private bool shoppingCartPassed;
	
	private Vector3 lookAtPos;
	
	private void FixedUpdate()
	{
		if(!isActivated)
		{
			if(shoppingCartScript.currentRoadBlockScript.roadBlock>=(roadScript.roadBlock-2))
			{
				isActivated=true;
				bigFootGO.animation.Play();
			}
		}
		else
		{
			if(!shoppingCartPassed)
			{
				lookAtPos=shoppingCartScript.transform.position;
				// Keeps the target at this object's own height, so LookAt only changes its yaw.
				lookAtPos.y=myTransform.position.y;
				myTransform.LookAt(lookAtPos);
				// A new random clip starts only after the shared audio source has finished the
				// last one.
				if(!level_funScript.bigFootSound.isPlaying)
				{
					level_funScript.bigFootSound.clip=monkeySound[roadScript.levelSettingsScript.commandCenterScript.randomNumPoolScript.GetRandomRange(0,monkeySound.Length-1)];
					level_funScript.bigFootSound.Play();
				}
				if(shoppingCartScript.currentRoadBlockScript.roadBlock>roadScript.roadBlock)
				{
					bigFootGO.animation.Stop();
					shoppingCartPassed=true;
				}
			}
		}
	}
	
	public void RebootBigFoot()
	{
		// References are looked up on the first reboot and kept after that.
		if(shoppingCartScript==null)
		{
			shoppingCartScript=roadScript.levelSettingsScript.commandCenterScript.shoppingCartScript;
			myTransform=transform;
			level_funScript=roadScript.levelSettingsScript.GetComponent<level_fun>();
		}
		shoppingCartPassed=false;
		isActivated=false;
		myTransform.localRotation=Quaternion.Euler(0.0f,180.0f,0.0f);
		bigFootGO.animation.Stop();
		level_funScript.bigFootSound.Stop();
		bigFootGO.SampleAnimation(bigFootGO.animation.clip, 0.0f);
	}
}
