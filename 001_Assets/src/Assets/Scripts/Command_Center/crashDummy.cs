/*
 * Drives a roadside dummy. While the cart is on the dummy's road block, the dummy turns to face
 * the cart and plays a random block reaction as the cart nears. A road block calls ToRagdoll to
 * knock it over and Reboot to ready it again. Once the cart is past its road block and it is off
 * screen, it hides itself and turns the component off.
 */
using UnityEngine;

public class crashDummy : MonoBehaviour {

	public Rigidbody[] myRigidBodies;
	public CapsuleCollider myCollisionCollider;
	public SkinnedMeshRenderer myRenderer;
	public Animation myAnimator;
	public Rigidbody myRigidbody;

	public int myPathTarget; // the dummy will be hit when that targetMarkerNum has been reached

	public Transform shoppingCart; // find the shopping cart position to know if it's gonna hit you
	public bool isDead;
	private bool isAnimating, isDisabled;
	public shoppingCart shoppingCartScript;

	public int roadBlockNum;

	private int reactionType; // 1: just one arm lift, 2: lift two arms
	private int reationDistance;

	void FixedUpdate()
	{
		// This check runs before the alive check, so a dead ragdoll is hidden too once the cart
		// has moved past its road block and the dummy leaves the view.
		if (shoppingCartScript.currentRoadBlockScript.roadBlock > roadBlockNum && !myRenderer.isVisible) { DisableSkeleton (); }

		if (!isDead && !isDisabled && shoppingCartScript.currentRoadBlockScript.roadBlock == roadBlockNum) {

			// The reaction starts reationDistance targets early. With myPathTarget 10 and
			// reationDistance 3, it starts when the cart reaches target 7. isAnimating stops it
			// from restarting every step.
			if( !isAnimating && shoppingCartScript.targetMarkerNum >= myPathTarget - reationDistance){
				isAnimating = true;
				myAnimator.Play();
				myAnimator.CrossFade("block"+reactionType, 0.35f);

			}

			// look at the car
			Vector3 lookTarget = shoppingCart.position;
			// Pinning the look target to the dummy's own height makes it turn only about the
			// vertical axis. The 0.2 lerp eases the turn over several physics steps.
			lookTarget.y = rigidbody.position.y;
			Quaternion targetRotation = Quaternion.LookRotation (lookTarget - rigidbody.position);
			rigidbody.MoveRotation (Quaternion.Lerp (rigidbody.rotation, targetRotation, 0.2f));
			
	    }
	}


	// roadblocks will call this func
	public void Reboot()
	{
		
		isDisabled = false;
		isDead = false;
		myRenderer.enabled = true;
		myAnimator.enabled = true;
		gameObject.SampleAnimation (animation.clip, 0);
		// These two values pick the crossfaded clip ("block1" or "block2") and how many path
		// targets early the reaction starts.
		reactionType = shoppingCartScript.randomNumPoolScript.GetRandomRange(1,2);
		reationDistance = shoppingCartScript.randomNumPoolScript.GetRandomRange(2,4);

		myCollisionCollider.enabled = true;
		enabled = true;

	}

	// roadblocks will call this func
	public void ToRagdoll(Transform hitObject, bool shoppingCartIsDead)
	{
		isDead = true;
		myAnimator.Stop();
		myAnimator.enabled = false;

		myCollisionCollider.enabled = false;

		// The explosion centre is 1 unit up and 10 units behind in hitObject's local space. Half
		// the force is used when the cart itself died.
		Vector3 explosionPos = hitObject.TransformPoint (0, 1, -10);
		for (int i = 0; i < myRigidBodies.Length; i++) {
			myRigidBodies [i].collider.enabled = true;
			myRigidBodies [i].isKinematic = false;
			if(shoppingCartIsDead){		myRigidBodies [i].AddExplosionForce (600f, explosionPos, 40); }
			else{ myRigidBodies [i].AddExplosionForce (1200f, explosionPos, 40); }

		}

	}

	void DisableSkeleton(){
		if (!isDisabled) {
			isDisabled = true;
			isAnimating = false;

			animation.Stop ();
			myCollisionCollider.enabled = false;
			if (isDead) {
				for (int i = 0; i < myRigidBodies.Length; i++) {

					myRigidBodies [i].collider.enabled = false;
					myRigidBodies [i].isKinematic = true;

				} 
			}
			myRenderer.enabled = false;
			myAnimator.enabled = false;
			// This records the dummy's sibling index in the staticObjTypeVancant list that its
			// parent's sibling index selects. Setting enabled to false then stops FixedUpdate
			// until Reboot.
			shoppingCartScript.commandCenterScript.staticObjTypeVancant [transform.parent.GetSiblingIndex ()].Add (transform.GetSiblingIndex ());
			enabled = false;

		}
	}
}
