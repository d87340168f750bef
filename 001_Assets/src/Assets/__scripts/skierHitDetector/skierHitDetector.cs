/*
 * Sorts trigger contacts on a living skier by the other collider's layer. Layer 14 crashes the
 * skier into the cart with snow, sound, damage and a blast. Layer 27 topples it when a living
 * skier is directly ahead. Layer 21 topples it near the cart when another skier is in front.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class skierHitDetector : MonoBehaviour 
{
	public skier skierScript;	
	private Vector3 relativePosOfSkier;

	void OnTriggerEnter(Collider other)
	{
		if (skierScript.isDead == false) 
		{
			switch(other.collider.gameObject.layer)
			{
				case 14://power_sled
					skierScript.ToRagdoll ();						
					level_vac levelVacScript = skierScript.currentRoadBlockScript.levelSettingsScript.GetComponent<level_vac> ();		
					levelVacScript.snowPuff.gameObject.transform.position = skierScript.transform.position;
					levelVacScript.snowPuff.transform.rotation = skierScript.shoppingCartScript.transform.rotation;
					levelVacScript.snowPuff.Emit(20);
		
					shoppingCart shopCartScript = skierScript.shoppingCartScript;
					if (shopCartScript.isDead == false) 
					{
						// The scream, damage and blast only happen while the cart is alive. If
						// this hit killed the cart, a weaker blast with no spin is used.
						shopCartScript.commandCenterScript.PlaySoundEffects (shopCartScript.commandCenterScript.manScream [shopCartScript.randomNumPoolScript.GetRandomRange (0, shopCartScript.commandCenterScript.manScream.Length - 1)], 1);
						shopCartScript.commandCenterScript.DeductHealth (skierScript.myRigidbodies [0].position, true, false);
						if (shopCartScript.isDead == true) {
							skierScript.myRigidbodies [0].AddExplosionForce (5000, shopCartScript.transform.TransformPoint (0, 1, -2), 15);
							skierScript.myRigidbodies [4].AddExplosionForce (700, skierScript.myRigidbodies [0].position, 10);
							skierScript.myRigidbodies [6].AddExplosionForce (700, skierScript.myRigidbodies [0].position, 10);
						} else {
							skierScript.myRigidbodies [0].AddRelativeTorque (0, -10000, 0);
							skierScript.myRigidbodies [0].AddExplosionForce (10000, shopCartScript.transform.TransformPoint (0, 1, -2), 15);
							skierScript.myRigidbodies [4].AddExplosionForce (1000, skierScript.myRigidbodies [0].position, 10);
							skierScript.myRigidbodies [6].AddExplosionForce (1000, skierScript.myRigidbodies [0].position, 10);
						}
					}
					break;

				case 27://DeathSkiPerson
					
					relativePosOfSkier = skierScript.transform.InverseTransformPoint(other.collider.transform.parent.transform.position);
				
					// Counts only if the other skier is ahead and within 0.75 units sideways, in
					// this skier's local space.
					if (relativePosOfSkier.z > 0 && Mathf.Abs(relativePosOfSkier.x) < 0.75f)
					{		
						skier skierLoopScript = other.transform.parent.GetComponent<skier>();
							
						if (skierLoopScript.isDead == false)
						{
							skierScript.ToRagdoll();
						}
					}
					break;

				case 21://skier
					if (skierScript.skierNoBones.isVisible == true)
					{
					// Applies only while the skier is rendered and its local z relative to the
					// cart is under 30.
					if (skierScript.shoppingCartScript.transform.InverseTransformPoint(skierScript.transform.position).z < 30)
						{	
							relativePosOfSkier = skierScript.transform.InverseTransformPoint(other.collider.transform.position);
							if (relativePosOfSkier.z > 0 && Mathf.Abs(relativePosOfSkier.x) < 1)
							{		
								
								skierScript.ToRagdoll();
								// The blast origin lies four times the offset toward the other
								// skier, far past it, so this skier is thrown back with a slight
								// lift.
								skierScript.myRigidbodies[0].AddExplosionForce(5000,(transform.position + (other.collider.transform.position - transform.position) * 4),30,0.25f);
							}
						}	
					}
					break;
			}
		}
	}
}
