/*
 * Moves a pooled snowball along a road's chain of path targets, steering toward each target
 * shifted sideways by targetOffset, at a speed tied to the snowman's run speed. FixedUpdate
 * advances targetPoint and hops to nextRoadScript at the end of each road. It disables the ball
 * when the snowman has passed it, when it is off-screen ahead of the cart, when it has shrunk
 * after the snowman's death, or when its road chain ends. HitSomething hides the ball and plays a
 * puff, and the ball is then disabled once its road block deactivates. Reboot derives the new
 * speed and first target from currentRoadBlockScript, targetPoint and currentSpeed, so those must
 * be set before it is called.
 */
using UnityEngine;

public class snowball : MonoBehaviour
{
	public Transform snowballMesh;

	public Vector3 startSize;

	public float snowballSpeed = 40f;

	public float randomSnowballSpeed;

	public Transform moveHelper;

	public ParticleEmitter snowPuff;

	public GameObject myBlobShadow;

	public float currentSpeed;

	public road currentRoadBlockScript;

	private Transform myTransform;

	public Rigidbody myRigidbody;

	public Transform shoppingCart;

	public int targetPoint;

	public float targetOffset;

	public float currentOffset;

	private Vector3 relativePos;

	public float startingDistanceToBaby;

	private Quaternion targetRot;

	private Vector3 targetPos;

	private bool justHitSomething;

	private bool isDisabled;

	private Vector3 pathTargetWorldPos;

	public abominableSnowman abominableSnowmanScript;

	private bool isShrinking;

	private void Start()
	{
		myTransform = transform;
		myRigidbody = rigidbody;
	}

	private void FixedUpdate()
	{
		if (currentRoadBlockScript != null)
		{
			if (justHitSomething)
			{
				if (!currentRoadBlockScript.gameObject.activeSelf)
				{
					DisableSnowball();
				}
			}
			else
			{
				// The ball is disabled once the snowman is on a later road block, or on the same
				// block but past this ball's target marker.
				if (abominableSnowmanScript.currentRoadBlockScript.roadBlock >= currentRoadBlockScript.roadBlock)
				{
					if (abominableSnowmanScript.currentRoadBlockScript.roadBlock == currentRoadBlockScript.roadBlock)
					{
						if (abominableSnowmanScript.targetMarkerNum > targetPoint)
						{
							DisableSnowball();
						}
					}
					else
					{
						DisableSnowball();
					}
				}
				// Keeps the target speed at no less than 1.3 times the snowman's run speed by
				// raising it to 1.5 times. For example, with a run speed of 20, a target of 24 is
				// under 26 and becomes 30.
				if (randomSnowballSpeed < abominableSnowmanScript.runSpeed * 1.3f)
				{
					randomSnowballSpeed = abominableSnowmanScript.runSpeed * 1.5f;
				}
				// Eases toward the target speed at a rate of 2.5 per second, so speed changes are
				// smoothed over several steps.
				currentSpeed = Mathf.Lerp(currentSpeed, randomSnowballSpeed, Time.deltaTime * 2.5f);
				if (isShrinking)
				{
					myTransform.localScale = Vector3.Lerp(myTransform.localScale, Vector3.zero, Time.deltaTime * 2.5f);
					currentSpeed = Mathf.Lerp(currentSpeed, 0f, Time.deltaTime * 1.5f);
					if (myTransform.localScale.x < 0.1f)
					{
						DisableSnowball();
					}
				}
				snowballMesh.Rotate(10f, 0f, 0f);
				// A positive z in the cart's local frame means the ball is ahead of the cart; once
				// it is ahead, or its road block is gone, and it is not rendered, it is disabled.
				float zRelativeToCart = shoppingCart.InverseTransformPoint(myTransform.position).z;
				if (zRelativeToCart > 0f || (zRelativeToCart <= 0f && !currentRoadBlockScript.gameObject.activeSelf))
				{
					if (!snowballMesh.renderer.isVisible)
					{
						DisableSnowball();
					}
				}
				if (abominableSnowmanScript.isDead)
				{
					isShrinking = true;
				}
				// Advances when the ball is within 1 unit of the target's plane (local z above
				// -1). Indexes stop at Length - 2, and the next road restarts at index 1.
				if (currentRoadBlockScript.pathTargets[targetPoint].InverseTransformPoint(myTransform.position).z > -1f)
				{
					if (targetPoint < currentRoadBlockScript.pathTargets.Length - 2)
					{
						targetPoint++;
					}
					else
					{
						currentRoadBlockScript = currentRoadBlockScript.nextRoadScript;
						if (currentRoadBlockScript == null)
						{
							DisableSnowball();
						}
						else
						{
							targetPoint = 1;
						}
					}
					// This check guards the pathTargets access below, because the road chain may
					// have just ended above.
					if (currentRoadBlockScript == null)
					{
						DisableSnowball();
					}
					else
					{
						pathTargetWorldPos = currentRoadBlockScript.pathTargets[targetPoint].TransformPoint(targetOffset, 0f, 0f);
					}
				}
				// Levels the target to the ball's height, so the look direction is horizontal and
				// only the heading turns.
				pathTargetWorldPos.y = myRigidbody.position.y;
				Quaternion lookRot = Quaternion.LookRotation(pathTargetWorldPos - myTransform.position, Vector3.up);
				myRigidbody.MoveRotation(Quaternion.Lerp(myTransform.rotation, lookRot, Time.deltaTime));
				// Moves along the ball's own axes, forward by speed times dt and down by half
				// that. At speed 40 and dt 0.02, that is 0.8 forward and 0.4 down.
				myRigidbody.MovePosition(myTransform.TransformPoint(0f, -Time.deltaTime * currentSpeed * 0.5f, Time.deltaTime * currentSpeed));
			}
		}
		else
		{
			DisableSnowball();
		}
	}

	public void Reboot()
	{
		isDisabled = false;
		rigidbody.isKinematic = false;
		justHitSomething = false;
		snowballMesh.gameObject.SetActive(true);
		collider.enabled = true;
		// Sets the target speed to the current speed times one plus a value from
		// GetRandomNormalized(1, 1.3).
		randomSnowballSpeed = currentSpeed * (currentRoadBlockScript.levelSettingsScript.commandCenterScript.randomNumPoolScript.GetRandomNormalized(1f, 1.3f) + 1f);
		myBlobShadow.SetActive(true);
		pathTargetWorldPos = currentRoadBlockScript.pathTargets[targetPoint].TransformPoint(targetOffset, 0f, 0f);
		isShrinking = false;
	}

	public void HitSomething(bool isBaby)
	{
		// With this flag set, FixedUpdate stops moving the ball and only waits for its road block
		// to deactivate.
		justHitSomething = true;
		myRigidbody.isKinematic = true;
		snowballMesh.gameObject.SetActive(false);
		if (isBaby)
		{
			// When isBaby is set, the puff appears 3 units ahead of the cart along the cart's
			// local z instead of at the ball.
			snowPuff.gameObject.transform.position = this.shoppingCart.TransformPoint(0f, 0f, 3f);
		}
		else
		{
			snowPuff.gameObject.transform.position = myTransform.position;
		}
		collider.enabled = false;
		myBlobShadow.SetActive(false);
		snowPuff.Emit(30);
	}

	private void DisableSnowball()
	{
		// The isDisabled guard stops this object's slot from being added to the vacancy list more
		// than once.
		if (!isDisabled)
		{
			if (!myRigidbody.isKinematic)
			{
				myRigidbody.velocity = Vector3.zero;
				myRigidbody.angularVelocity = Vector3.zero;
				myRigidbody.isKinematic = true;
			}
			isDisabled = true;
			// Adds this object's sibling index to the vacancy list chosen by its parent's sibling
			// index, so the pool can reuse the object.
			abominableSnowmanScript.currentRoadBlockScript.levelSettingsScript.commandCenterScript.movingObjTypeVancant[transform.parent.GetSiblingIndex()].Add(transform.GetSiblingIndex());
			gameObject.SetActive(false);
		}
	}
}
