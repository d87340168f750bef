/*
 * A pooled snowball that is launched upward by one 1000-unit force on its first physics step after
 * a reboot. It is disabled once the cart has passed its road position and it is off-screen.
 * HitBaby hides it, plays a puff at the cart and disables it one second later. Disabling returns
 * its sibling index to the static-object vacancy list. RebootSnowballFalling clears every flag,
 * including forceAdded, so the next FixedUpdate launches it again.
 */
using UnityEngine;

public class snowballFalling : MonoBehaviour
{
	public ParticleEmitter snowPuff;

	public Transform myShadow;

	public Renderer myRenderer;

	public GameObject snowballMesh;

	public int targetPoint;

	public shoppingCart shoppingCartScript;

	public road roadScript;

	private bool isDead;

	private bool isDisabled;

	private bool forceAdded;

	private bool hitBaby;

	private void FixedUpdate()
	{
		if (!forceAdded)
		{
			rigidbody.AddForce(Vector3.up * 1000f);
			forceAdded = true;
		}
		// The ball is disabled when it is not rendered and the cart is on a later road block, or
		// on the same block past targetPoint.
		if (!hitBaby && shoppingCartScript.currentRoadBlockScript.roadBlock >= roadScript.roadBlock)
		{
			if (shoppingCartScript.currentRoadBlockScript.roadBlock == roadScript.roadBlock)
			{
				if (shoppingCartScript.targetMarkerNum > targetPoint && !myRenderer.isVisible)
				{
					DisableSnowballFalling();
				}
			}
			else if (!myRenderer.isVisible)
			{
				DisableSnowballFalling();
			}
		}
		if (!isDisabled && !isDead)
		{
			// Resets the shadow to world identity every step, so it does not turn with the
			// tumbling body.
			myShadow.rotation = Quaternion.identity;
		}
	}

	public void RebootSnowballFalling()
	{
		isDead = false;
		isDisabled = false;
		hitBaby = false;
		collider.enabled = true;
		rigidbody.isKinematic = false;
		forceAdded = false;
		snowballMesh.SetActive(true);
		myShadow.gameObject.SetActive(true);
	}

	public void HitBaby()
	{
		hitBaby = true;
		rigidbody.isKinematic = true;
		snowballMesh.gameObject.SetActive(false);
		snowPuff.gameObject.transform.position = shoppingCartScript.transform.position;
		snowPuff.gameObject.transform.rotation = shoppingCartScript.transform.rotation;
		collider.enabled = false;
		myShadow.gameObject.SetActive(false);
		snowPuff.Emit(30);
		// The delay lets the puff play before the object is deactivated.
		Invoke("DisableSnowballFalling", 1f);
	}

	private void DisableSnowballFalling()
	{
		if (!isDisabled)
		{
			isDisabled = true;
			roadScript.levelSettingsScript.commandCenterScript.staticObjTypeVancant[transform.parent.GetSiblingIndex()].Add(transform.GetSiblingIndex());
			rigidbody.isKinematic = true;
			// Clears any pending delayed disable, so a timer from an earlier HitBaby cannot switch
			// off a rebooted snowball.
			CancelInvoke();
			gameObject.SetActive(false);
		}
	}
}
