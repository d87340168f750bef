/*
 * When something enters the trigger, frees the pose's rigidbodies and blasts them from forcePoint,
 * or from a point below and behind the cart if it is unset. It then plays the hit sound and
 * disables its own trigger, so the effect fires once.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class skeletonDead : MonoBehaviour 
{
	public Rigidbody[] myRigidbodies;
	public road roadScript;
	public Transform forcePoint;
	public AudioClip hitSound;

	void OnTriggerEnter(Collider other)
	{
		Vector3 forcePos = roadScript.levelSettingsScript.commandCenterScript.shoppingCart.transform.TransformPoint (0, -2, -1);
		for (int i = 0; i < myRigidbodies.Length; i++) 
		{
			myRigidbodies[i].isKinematic = false;
			myRigidbodies [i].collider.enabled = true;
			if (forcePoint == null)
			{
				myRigidbodies [i].AddExplosionForce (300, forcePos, 15);
			}
			else
			{
				myRigidbodies [i].AddExplosionForce (300, forcePoint.position, 15);
			}
		}
		roadScript.levelSettingsScript.commandCenterScript.PlaySoundEffects (hitSound, roadScript.levelSettingsScript.commandCenterScript.randomNumPoolScript.GetRandomNormalized (0.7f,1));
		collider.enabled = false;

	}
}
