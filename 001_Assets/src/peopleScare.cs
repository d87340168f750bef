/*
 * Controls a pooled standing figure that starts its animation as the shopping cart approaches and
 * then cross-fades to crouchEdit when the cart reaches its marker. Reboot restores state and the
 * start pose before reuse. ToRagdoll swaps the main rigidbody and collider for the bone
 * rigidbodies. DisablePerson hides the figure once it is behind the cart and unseen, and adds its
 * sibling index to the command center's vacancy list.
 */
using UnityEngine;

public class peopleScare : MonoBehaviour {
	public Rigidbody[] myRigidbodies;
	public SkinnedMeshRenderer myRenderer;
	public Animation myAnimator;
	public AnimationClip startAni;
	public shoppingCart shoppingCartScript;
	public road currentRoadBlockScript;
	public int targetPoint;
	private bool isStanding;
	private bool isAnimating;
	public bool isDead;
	public int roadBlockNum;
	private bool isDisabled;
	private bool willCrouch;

	
	/// <summary>
	/// The removal and start checks match the people class. The figure is disabled when passed and
	/// out of view. Its animation starts when the cart is under 20 units from the marker, counting
	/// the rest of the previous block if the cart is one block back.
	/// </summary>
	void FixedUpdate () {
		if (shoppingCartScript.currentRoadBlockScript.roadBlock == roadBlockNum) {
			//destroy
			if (shoppingCartScript.targetMarkerNum > (targetPoint + 1) && !myRenderer.isVisible) {
				DisablePerson();
			}
			
		} else if (shoppingCartScript.currentRoadBlockScript.roadBlock > roadBlockNum) {
			if (!myRenderer.isVisible) {
				DisablePerson();
			}
		}
		
		if (!isDead) {
			if (!isAnimating) {
				//animation
				if (shoppingCartScript.currentRoadBlockScript.roadBlock >= (roadBlockNum - 1)) {
					if (shoppingCartScript.currentRoadBlockScript.roadBlock == roadBlockNum) {
						if (currentRoadBlockScript.roadSpecsScript.markerToMarkerDist[targetPoint] - shoppingCartScript.distanceOnRoadBlock < 20) {
							isAnimating = true;
							myAnimator.enabled = true;
							myAnimator.Play();
						}
					} else {
						if (shoppingCartScript.currentRoadBlockScript.roadSpecsScript.roadBlockTotalLength - shoppingCartScript.distanceOnRoadBlock + currentRoadBlockScript.roadSpecsScript.markerToMarkerDist[targetPoint] < 20) {
							isAnimating = true;
							myAnimator.enabled = true;
							myAnimator.Play();
						}
					}
				}
			} else if (isStanding && willCrouch) {
				if (shoppingCartScript.currentRoadBlockScript.roadBlock == roadBlockNum) {
					if (shoppingCartScript.targetMarkerNum >= targetPoint) {
						myAnimator.CrossFade("crouchEdit", 0.5f);
						isStanding = false;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Restores the standing start pose and re-enables the main collider, renderer and rigidbody
	/// physics. Setting enabled resumes FixedUpdate.
	/// </summary>
	public void Reboot () {
		isDisabled = false;
		isDead = false;
		isStanding = true;
		isAnimating = false;
		collider.enabled = true;
		myRenderer.enabled = true;
		rigidbody.isKinematic = false;
		gameObject.SampleAnimation(startAni, 0f);
		enabled = true;
		willCrouch = true;
	}
	
	/// <summary>
	/// The main collider goes off and its rigidbody turns kinematic while every bone rigidbody
	/// becomes dynamic with its collider on.
	/// </summary>
	public void ToRagdoll () {
		isDead = true;
		myAnimator.Stop();
		myAnimator.enabled = false;
		collider.enabled = false;
		rigidbody.isKinematic = true;
		
		for (int i = 0; i < myRigidbodies.Length; i++) {
			myRigidbodies[i].collider.enabled = true;
			myRigidbodies[i].isKinematic = false;
		}
	}
	
	/// <summary>
	/// Runs once per reboot. A dead figure's bones are frozen and the start pose restored before
	/// the object is hidden. Its sibling index then goes to the vacancy list chosen by the parent's
	/// sibling index.
	/// </summary>
	private void DisablePerson() {
		if (!isDisabled) {
			isDisabled = true;
			if (isDead) {
				for (int i = 0; i < myRigidbodies.Length; i++) {
					myRigidbodies[i].collider.enabled = false;
					myRigidbodies[i].isKinematic = true;
				}
				gameObject.SampleAnimation(startAni, 0f);
			}
			collider.enabled = false;
			myRenderer.enabled = false;
			myAnimator.Stop();
			myAnimator.enabled = false;
			rigidbody.isKinematic = true;
			currentRoadBlockScript.levelSettingsScript.commandCenterScript.peopleTypeVancant[transform.parent.GetSiblingIndex()].Add(transform.GetSiblingIndex());
			enabled = false;
		}
	}
}
