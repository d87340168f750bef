/*
 * A pooled roadside figure stays hidden until Reboot shows its static mesh. Once the cart is on
 * the same road block and within a random reaction distance, it swaps to the animated mesh, raises
 * the shield and turns to face the cart. ToRagdoll hands the body to physics. When neither mesh is
 * visible and the cart has moved past this road block, DisablePoliceman hides everything and
 * returns its slot to a vacancy list. InitializePoliceman must run first, because FixedUpdate
 * reads myRigidbody.
 */
using UnityEngine;

public class policeman : MonoBehaviour {

	public Renderer policemanStatic;
	public SkinnedMeshRenderer policemanAni;
	public Rigidbody[] myRigidbodies;
	public CapsuleCollider myCollisionCollider;
	public Transform shield;
	public Animation myAnimator;
	public AnimationClip startPos;

	public Rigidbody myRigidbody;
	public Transform shoppingCart;

	public bool isDead;

	public shoppingCart shoppingCartScript;

	public int roadBlockNum;


	private bool isAnimating;
	private bool isDisabled;
	/// <summary>
	/// Set by Reboot as a multiple of 10 from GetRandomRange(1, 3).
	/// </summary>
	private int reactionDistance;

	public float distanceOnRoadBlock;
	
	private Quaternion newRot;
	private float animationStartTime;

	public void InitializePoliceman () {
		myRigidbody = rigidbody;
		for(int i = 0; i < myRigidbodies.Length; i++) {
			myRigidbodies[i].collider.enabled = false;
			myRigidbodies[i].isKinematic = true;
		}
		myAnimator.enabled = false;
		policemanAni.enabled = false;
		policemanStatic.enabled = false;
		shield.gameObject.SetActive(false);
	}

	void FixedUpdate () {
		if(!policemanAni.isVisible && !policemanStatic.isVisible) {
			if(shoppingCartScript.currentRoadBlockScript.roadBlock >= roadBlockNum) {
				if(shoppingCartScript.currentRoadBlockScript.roadBlock == roadBlockNum) {
					// On the cart's current road block, disable only once animation started more
					// than 0.1 s ago; a figure not yet animating is kept.
					if((isAnimating == true) && (Time.time > (animationStartTime + 0.1f))) {
						DisablePoliceman ();
					}
				} else {
					DisablePoliceman ();
				}
			}
		}

		if(isDead == false) {
			if(isDisabled == false) {
				if(shoppingCartScript.currentRoadBlockScript.roadBlock == roadBlockNum) {
					if(isAnimating == false) {
						// Example: with distanceOnRoadBlock 100 and reactionDistance 20, animation
						// starts when the cart reaches 80.
						if(shoppingCartScript.distanceOnRoadBlock >= distanceOnRoadBlock - reactionDistance) {
							policemanAni.enabled = true;
							policemanStatic.enabled = false;
							myAnimator.enabled = true;
							isAnimating = true;
							myAnimator.Play ();
							animationStartTime = Time.time;
							myAnimator.CrossFade("waitingEdit", 0.35f);
							shield.gameObject.SetActive(true);
						}
					} else {
						Vector3 lookAtPos = this.shoppingCart.position;
						// Flattening y keeps the turn to yaw only.
						lookAtPos.y = myRigidbody.position.y;
						newRot = Quaternion.LookRotation(lookAtPos - myRigidbody.position);
						// Moves a fraction 10 × deltaTime toward the target each step, e.g. 0.2 at
						// a 0.02 s step.
						myRigidbody.MoveRotation(Quaternion.Lerp(myRigidbody.rotation ,newRot, 10.0f * Time.deltaTime));
					}
				}
			}
		}
	}

	public void Reboot() {
		isDisabled = false;
		isDead = false;

		policemanAni.enabled = false;
		policemanStatic.enabled = true;

		// Sampling startPos at time 0 resets the pose before reuse.
		gameObject.SampleAnimation(startPos, 0);

		reactionDistance = shoppingCartScript.randomNumPoolScript.GetRandomRange (1, 3) * 10;

		myCollisionCollider.enabled = true;
		enabled = true;
	}

	public void ToRagdoll (Transform hitObject, bool shoppingCartIsDead) {
		isDead = true;
		policemanAni.enabled = true;
		policemanStatic.enabled = false;
		
		myAnimator.Stop();
		myAnimator.enabled = false;

		myCollisionCollider.enabled = false;
		
		// Explosion origin lies 1 unit up and 10 behind the hit object in its local space; force
		// is halved when the cart is dead.
		Vector3 force = hitObject.TransformPoint(0, 1.0f, -10.0f);

		for (int i = 0; i < myRigidbodies.Length; i++) {
			myRigidbodies[i].collider.enabled = true;
			myRigidbodies[i].isKinematic = false;
			if(shoppingCartIsDead == true) {
				myRigidbodies[i].AddExplosionForce(600.0f, force, 40.0f);
			} else {
				myRigidbodies[i].AddExplosionForce(1200.0f, force, 40.0f);
			}
		}
	}

	private void DisablePoliceman () {
		if(isDisabled == false) {
			isDisabled = true;
			isAnimating = false;
			animation.Stop();
			myAnimator.enabled = false;
			myCollisionCollider.enabled = false;

			// Limb colliders were only enabled if ToRagdoll ran.
			if(isDead == true) {
				for (int i = 0; i < myRigidbodies.Length; i++) {
					myRigidbodies[i].collider.enabled = false;
					myRigidbodies[i].isKinematic = true;
				}
			}

			policemanAni.enabled = false;
			policemanStatic.enabled = false;
			shield.gameObject.SetActive(false);

			// The parent's sibling index picks the vacancy list; this object's own index is added
			// as free.
			shoppingCartScript.commandCenterScript.miscObjTypeVancant[transform.parent.GetSiblingIndex()].Add(transform.GetSiblingIndex());

			enabled = false;
		}
	}
}
