/*
 * Controls a roadside figure that reacts to the player's cart and can be recycled. When the cart
 * is in the same road block and within a random number of path markers of it, the figure plays a
 * reaction clip and a sound, and turns to face the cart each physics step. After the cart has
 * passed it and it is off screen, it disables itself and adds its index back to the command
 * center's staticObjTypeVancant list. Reboot prepares it for reuse, and ToRagdoll hands its limbs
 * to physics when it is hit.
 */
using UnityEngine;

public class monkey : MonoBehaviour 
{
	public Rigidbody[] myRigidBodies;
	public CapsuleCollider myCollisionCollider;
	public SkinnedMeshRenderer myRenderer;
	public Animation myAnimator;
	public Rigidbody myRigidbody;
	public int myPathTarget;
	public Transform shoppingCart;
	public bool isDead;
	public shoppingCart shoppingCartScript;
	public int roadBlockNum; //トンネルがいちなら monkeyが１にいる
	bool isAnimating, isDisabled;
	int reactionType;
	int reationDistance;

	/// <summary>
	/// The figure is disabled only while it is not visible, and only once the cart is past it:
	/// either in a later road block, or in the same block with a target marker beyond this
	/// figure's.
	/// </summary>
	void FixedUpdate()
	{
		//reation check distance enable
		if (shoppingCartScript.currentRoadBlockScript.roadBlock >= roadBlockNum)//if player passes this monkey, disable the monkey
		{
			//if cart is in the same area, check target num of path to disable the monkey
			if (shoppingCartScript.currentRoadBlockScript.roadBlock == roadBlockNum)
			{
				if (shoppingCartScript.targetMarkerNum > myPathTarget)
				{
					if (!myRenderer.isVisible)
					{
						DisableMonkey();
					}
				}
			}else
			{
				//just check visual
				if (!myRenderer.isVisible)
				{
					DisableMonkey();
				}
			}
		}
		if (!isDead)
		{
			if (shoppingCartScript.currentRoadBlockScript.roadBlock == roadBlockNum)
			{
				if (!isAnimating)
				{
					// The reaction starts reationDistance markers early; with myPathTarget 30 and
					// a distance of 10, it fires once the cart targets marker 20 or higher.
					if (shoppingCartScript.targetMarkerNum >= myPathTarget - reationDistance)
					{
						isAnimating = true;
						myAnimator.Play();
						// The clip name is built from reactionType, so the animator needs a clip
						// of that name for every value the pool can return.
						myAnimator.CrossFade("reaction"+reactionType+"Edit", 0.35f);
						shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.monkeySound[shoppingCartScript.randomNumPoolScript.GetRandomRange(0, 2)], 1);
						
					}
				}
				//look at cart
				Quaternion targetRotation = Quaternion.LookRotation((new Vector3(shoppingCart.position.x, rigidbody.position.y, shoppingCart.position.z))-rigidbody.position);
				rigidbody.MoveRotation(Quaternion.Lerp (rigidbody.rotation, targetRotation, 0.2f));
			}
		}
	}
	public void Reboot()
	{
		isDisabled = false;
		myRenderer.enabled = true;
		myAnimator.enabled = true;
		gameObject.SampleAnimation(animation.clip, 0);
		// Reaction type and distance are drawn again from the shared random pool on each reuse.
		reactionType = shoppingCartScript.randomNumPoolScript.GetRandomRange(1, 2);
		reationDistance = shoppingCartScript.randomNumPoolScript.GetRandomRange(8, 12);
		myCollisionCollider.enabled = true;
		this.enabled = true;
		// The limb colliders are turned off and the limbs made kinematic again only when the
		// figure was ragdolled.
		if (isDead)
		{
			for(int i = 0; i<myRigidBodies.Length;i++)
			{
				myRigidBodies[i].collider.enabled = false;
				myRigidBodies[i].isKinematic = true;
			}
		}
		isDead =false;
	}
	public void ToRagdoll(Transform hitObject, bool shoppingCartIsDead)
	{
		isDead = true;
		myAnimator.Stop();
		myAnimator.enabled = false;
		myCollisionCollider.enabled = false;
		Vector3 focusPoint = Vector3.zero;
		// The blast center lies 1 unit up and 10 units behind the hit object in its local space.
		// The push is half as strong when the cart is dead.
		focusPoint = hitObject.TransformPoint(0, 1, -10);

		for(int i = 0; i<myRigidBodies.Length;i++)
		{
			myRigidBodies[i].collider.enabled = true;
			myRigidBodies[i].isKinematic = false;
		}
		if (shoppingCartIsDead)
		{
			myRigidBodies[0].AddExplosionForce(6000f, focusPoint, 40);
		}else{
			myRigidBodies[0].AddExplosionForce(12000f, focusPoint, 40);
		}
		// Smaller pushes from the root body go to limbs 4, 6, 8 and 10, so myRigidBodies needs at
		// least 11 entries.
		myRigidBodies[4].AddExplosionForce(500f, myRigidBodies[0].position, 40);
		
		myRigidBodies[6].AddExplosionForce(500f, myRigidBodies[0].position, 40);
		
		myRigidBodies[8].AddExplosionForce(500f, myRigidBodies[0].position, 40);
		
		myRigidBodies[10].AddExplosionForce(500f, myRigidBodies[0].position, 40);
		
	}
	void DisableMonkey()
	{
		// The isDisabled guard makes sure the index goes into the vacancy list only once per use,
		// until Reboot clears the flag.
		if (!isDisabled)
		{
			isDisabled = true;
			isAnimating = false;
			animation.Stop();
			myCollisionCollider.enabled = false;
			if (isDead)
			{
				for(int i = 0; i<myRigidBodies.Length;i++)
				{
					myRigidBodies[i].collider.enabled = false;
					myRigidBodies[i].isKinematic = true;
				}
			}
			
			myRenderer.enabled = false;
			myAnimator.enabled = false;
			
			// The list is chosen by the parent's sibling index, and the entry added is this
			// figure's own sibling index under that parent.
			shoppingCartScript.commandCenterScript.staticObjTypeVancant[transform.parent.GetSiblingIndex()].Add(transform.GetSiblingIndex());
			
			this.enabled = false;
		}
	}
}
