/*
 * Runs a pooled roadside skeleton that wakes as the cart nears its road block, raises its sword,
 * swings once as the cart passes, and becomes a ragdoll when struck. FixedUpdate reads the cart's
 * road block and distance each physics step. Reboot resets the skeleton and picks a start pose
 * before reuse. ToRagdoll hands the body to physics, and DisableSkeleton hides the skeleton and
 * returns its slot to the command center.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class skeleton : MonoBehaviour 
{
	public Rigidbody[] myRigidBodies;
	public CapsuleCollider myCollisionCollider;
	public AudioClip swingClip;
	public SkinnedMeshRenderer myRenderer;
	public MeshRenderer mySwordRenderer;
	public AnimationClip ani_waiting;
	public AnimationClip ani_crumble;
	public Animation myAnimator;
	public Rigidbody myRigidbody;
	public Transform spawnPoint;
	public Transform shoppingCart;	
	private bool swordIsUp;
	private bool hasSwinged;
	public bool isDead;
	public shoppingCart shoppingCartScript;
	public int roadBlockNum;
	private bool isAnimating;
	private bool isCrumble;
	private bool isDisabled;
	
	void FixedUpdate () 
	{	
		// This check sits outside the isDead test, so dead ragdolls are recycled too once the cart
		// has moved to a later block and they are off screen.
		if (shoppingCartScript.currentRoadBlockScript.roadBlock > roadBlockNum && myRenderer.isVisible == false)
		{
			DisableSkeleton();
		}

		if (isDead == false) 
		{
			if (isAnimating == false) {				
				// Wakes one block early, e.g. roadBlockNum 5 starts when the cart reaches block 4.
				// A crumble skeleton keeps its sampled first frame here and only plays once the
				// cart is within 30 units.
				if (shoppingCartScript.currentRoadBlockScript.roadBlock >= roadBlockNum - 1) {
					isAnimating = true;

					myAnimator.enabled = true;
					if (isCrumble == false) {
						myAnimator.Play ();
					}
				}
			} else {

				if (swordIsUp == false) {
					if (shoppingCartScript.currentRoadBlockScript.roadBlock >= roadBlockNum - 1) {
						if (isCrumble) {
							if (Vector3.Distance (transform.position, shoppingCart.position) < 30) {
								swordIsUp = true;
								if (isCrumble) {
									myAnimator.Play ();
								}
								myAnimator.CrossFade ("swordUp", 1.3f);

							}
						} else {
							if (Vector3.Distance (transform.position, shoppingCart.position) < 20) {
								swordIsUp = true;
								if (isCrumble) {
									myAnimator.Play ();
								}
								myAnimator.CrossFade ("swordUp", 0.5f);

							}
						}
					}
				} else {
					if (hasSwinged == false) 
					{
						if (shoppingCartScript.inputManagerScript.isJumping == false) 
						{											
							// Swings only after tracking the cart has turned it more than 80
							// degrees from its spawn facing. hasSwinged is set even when the cart
							// is out of reach, so a missed swing is not retried.
							if (Mathf.Abs (Mathf.DeltaAngle (spawnPoint.eulerAngles.y, transform.eulerAngles.y)) > 80) 
							{
								if (Vector3.Distance (transform.position, shoppingCart.position) < 2.5f) {
									myAnimator.CrossFade ("swing", 0.1f);
									if (shoppingCartScript.isDead == false) {
										shoppingCartScript.commandCenterScript.DeductHealth (myRigidbody.position, true, false);
										shoppingCartScript.commandCenterScript.PlaySoundEffects (swingClip, 1);
										shoppingCartScript.commandCenterScript.PlaySoundEffects (shoppingCartScript.commandCenterScript.metalHitClip [0], shoppingCartScript.randomNumPoolScript.GetRandomNormalized (0.8f, 1));
									}
								}				
								hasSwinged = true;
							}
						}
					}		
					//fix rotation
					Quaternion lookRot = Quaternion.LookRotation (new Vector3 (shoppingCart.position.x, rigidbody.position.y, shoppingCart.position.z) - rigidbody.position);
					// Turns 20% of the way toward the cart each step, with the target flattened to
					// the skeleton's own height so it only yaws.
					rigidbody.MoveRotation ((Quaternion.Lerp (rigidbody.rotation, lookRot, 0.2f)));
				}
			}
		}	
	}


	public void Reboot()
	{
		isDisabled = false;
		swordIsUp = false;
		hasSwinged = false;
		isDead = false;
		myRenderer.enabled = true;
		mySwordRenderer.enabled = true;
		// Level 12 always uses the crumble pose; elsewhere it is a coin flip. Sampling frame 0
		// poses the skeleton now, while playback waits for FixedUpdate.
		if (shoppingCartScript.randomNumPoolScript.GetRandomBool() || shoppingCartScript.currentRoadBlockScript.levelSettingsScript.levelNum == 12)
		{
			gameObject.SampleAnimation(ani_crumble,0);
			myAnimator.clip = ani_crumble;
			isCrumble = true;
		}
		else
		{
			gameObject.SampleAnimation(ani_waiting,0);
			myAnimator.clip = ani_waiting;
			isCrumble = false;
		}
		myCollisionCollider.enabled = true;		
		enabled = true;		
	}
	
	public void ToRagdoll(Transform hitObject)
	{
		isDead = true;
		
		myAnimator.Stop();
		myAnimator.enabled = false;

		myCollisionCollider.enabled = false;
		
		Vector3 forcePos = Vector3.zero;
		if (hitObject != null) 
		{
			// The blast origin is 1 up and 2 back in the hitting object's local space, so the
			// limbs fly along its direction. With no hit object, each limb only gets a small
			// upward push.
			forcePos = hitObject.TransformPoint (0, 1, -2);
		}
		
		for (int i = 0; i < myRigidBodies.Length; i++) 
		{
			myRigidBodies [i].collider.enabled = true;
			myRigidBodies [i].isKinematic = false;
	
			if (hitObject != null)
			{
				myRigidBodies [i].AddExplosionForce (3000, forcePos, 15);
			}
			else
			{
				myRigidBodies[i].AddForce(Vector3.up * 100);
			}
		}

	}

	private void DisableSkeleton()
	{
		if (isDisabled == false) {
			isDisabled = true;
			isAnimating = false;
			myCollisionCollider.enabled = false;

			if (isDead)
			{
				for (int i = 0; i < myRigidBodies.Length; i++) {
					myRigidBodies [i].collider.enabled = false;
					myRigidBodies [i].isKinematic = true;
				}
			}
			myRenderer.enabled = false;
			mySwordRenderer.enabled = false;
			animation.Stop ();
			myAnimator.enabled = false;
			// Frees this slot: the outer index is the parent's position among its siblings, and
			// the stored value is this object's position under that parent.
			shoppingCartScript.commandCenterScript.peopleTypeVancant [transform.parent.GetSiblingIndex()].Add (transform.GetSiblingIndex ());
			enabled = false;
		}
	}
}
