/*
 * Manages a pooled power-up box that hides when touched and is pooled once the cart is two road
 * blocks past the block where it was rebooted. RebootPowerUpBox records that block and shows the
 * box. IsTouched emits a snow puff and hides it. FixedUpdate keeps the shadow's yaw matching the
 * box until it is touched.
 */
using UnityEngine;

public class powerUpBox : MonoBehaviour {
	public shoppingCart shoppingCartScript;
	public Transform blogShadow;
	public Renderer myRenderer;
	public SphereCollider myTouchCollider;
	public ParticleEmitter snowPuff;
	private bool isTouched;
	private Transform myTransform;
	private int roadBlockToDestroy;
	private bool isDisabled;
	private Vector3 shadowRot;
	

	void Start () {
		myTransform = transform;
	}
	
	void FixedUpdate () {
		if (shoppingCartScript.currentRoadBlockScript.roadBlock >= roadBlockToDestroy) {
			DisablePowerUpBox();
		}
		
		if (!isTouched) {
			// Only the yaw is copied, so the shadow stays level whatever the box's pitch and roll.
			shadowRot = myTransform.transform.eulerAngles;
			shadowRot.x = 0;
			shadowRot.z = 0;
			blogShadow.rotation = Quaternion.Euler(shadowRot);
		}
	}
	
	public void RebootPowerUpBox () {
		isTouched = false;
		isDisabled = false;
		// For example, a box rebooted while the cart is on block 7 is pooled once the cart reaches
		// block 9.
		roadBlockToDestroy = shoppingCartScript.currentRoadBlockScript.roadBlock + 2;
		myTouchCollider.enabled = true;
		blogShadow.gameObject.SetActive(true);
		myRenderer.enabled = true;
		rigidbody.isKinematic = false;
	}
	
	private void DisablePowerUpBox () {
		if (!isDisabled) {
			isDisabled = true;
			// The isDisabled guard adds the index to the vacancy list only once.
			shoppingCartScript.commandCenterScript.miscObjTypeVancant[transform.parent.GetSiblingIndex()].Add(transform.GetSiblingIndex());
			gameObject.SetActive(false);
		}
	}

	public void IsTouched () {
		isTouched = true;
		snowPuff.Emit(15);
		myTouchCollider.enabled = false;
		blogShadow.gameObject.SetActive(false);
		myRenderer.enabled = false;
		rigidbody.isKinematic = true;
	}
}
