/*
 * Runs a standing person on a road block. It starts the animation once the cart reaches the block,
 * or once the cart passes percentOnRoad on the block before it. The collider follows
 * myColliderMoveTarget in x and z, and ToRagdoll hands the body to physics. When the cart has gone
 * past it and it is off screen, DisablePerson hides it, returns its index to the command center's
 * vacant pool and disables the component. The cart is beyond the person when it is past marker
 * targetPoint+1 on this block or on a later block. Reboot sets the cart reference that FixedUpdate
 * reads.
 */
using UnityEngine;

public class pedestrianStatic : MonoBehaviour {

	public GameObject currentRoadBlock;
	public road currentRoadBlockScript;
	public SkinnedMeshRenderer myRenderer;
	public Rigidbody[] myRigidbodies;
	public bool isDead;
	
	public int animationToPlay;
	
	public Transform myCollider;
	public Transform myColliderMoveTarget;
	
	private bool isDisabled;
	
	public AnimationClip startPos;
	
	private shoppingCart shoppingCartScript;
	public float percentOnRoad;
	public int targetPoint;
	private bool isAnimating;
	
	void FixedUpdate () {
		if(shoppingCartScript.currentRoadBlockScript.roadBlock==currentRoadBlockScript.roadBlock) {
			if(shoppingCartScript.targetMarkerNum>(targetPoint+1)) {
				// The person is hidden only while off screen, so it never vanishes in view.
				if(!myRenderer.isVisible) {
					DisablePerson();
				}
			}
		}
		else if(shoppingCartScript.currentRoadBlockScript.roadBlock>currentRoadBlockScript.roadBlock) {
			if(!myRenderer.isVisible) {
				DisablePerson();
			}
		}
		
		if(!isDead && !isDisabled) {
			if(myColliderMoveTarget!=null) {
				// Only x and z follow the target; the collider keeps its own height.
				myCollider.position = new Vector3(myColliderMoveTarget.position.x, myCollider.position.y, myColliderMoveTarget.position.z);
			}
			
			if(!isAnimating) {
				// The animation can start only when the cart is on this block or the one just
				// before it.
				if(shoppingCartScript.currentRoadBlockScript.roadBlock>=currentRoadBlockScript.roadBlock-1) {
					if(shoppingCartScript.currentRoadBlockScript.roadBlock==currentRoadBlockScript.roadBlock) {
						isAnimating = true;
						animation.enabled = true;
						animation.Play( );
					}
					else {
						// From the block before, the animation starts once the cart's progress
						// reaches percentOnRoad, for example 0.6 of the way along.
						if(shoppingCartScript.percentOnRoadBlock>=percentOnRoad) {
							isAnimating = true;
							animation.enabled = true;
							animation.Play( );
						}
					}
				}
			}
		}
	}
	
	public void Reboot() {
		isDisabled = false;
		myRenderer.enabled = true;
		
		// Rigidbodies are frozen and their colliders switched off only if the last use ended in a
		// ragdoll.
		if(isDead) {
			for(int i=0; i<myRigidbodies.Length; i++) {
				myRigidbodies[i].isKinematic = true;
				myRigidbodies[i].collider.enabled = false;
			}
		}
		
		myCollider.gameObject.SetActive(true);
		
		// Starts the clip at a random point: a draw of 0.25 on a 4-second clip gives 1 second.
		// startPos is sampled at the same time, so the first pose matches.
		float rndOffset = currentRoadBlockScript.levelSettingsScript.commandCenterScript.randomNumPoolScript.GetRandomNormalized(0, 1)*animation[animation.clip.name].length;
		animation[animation.clip.name].time = rndOffset;
		gameObject.SampleAnimation(startPos, rndOffset);
		
		// The cart reference is cached on the first Reboot.
		if(shoppingCartScript==null) {
			shoppingCartScript = currentRoadBlockScript.levelSettingsScript.commandCenterScript.shoppingCartScript;
		}

		isDead = false;
		isAnimating = false;
		this.enabled = true;
	}
	
	public void ToRagdoll() {
		isDead = true;
		animation.Stop();
		
		for(int i=0; i<myRigidbodies.Length; i++) {
			myRigidbodies[i].isKinematic = false;
			myRigidbodies[i].collider.enabled = true;
		}
		
		myCollider.gameObject.SetActive(false);
	}
	
	private void DisablePerson() {
		// The guard makes sure the index is added to the vacant pool only once per use.
		if(!isDisabled) {
			isDisabled = true;
			myRenderer.enabled = false;
			myCollider.gameObject.SetActive(false);
			animation.Stop();
			animation.enabled = false;
			
			// The pool is indexed by the parent's sibling index, and each entry is this person's
			// sibling index under that parent.
			currentRoadBlockScript.levelSettingsScript.commandCenterScript.staticObjTypeVancant[this.transform.parent.GetSiblingIndex()].Add(this.transform.GetSiblingIndex());
			this.enabled = false;
		}
	}
}
