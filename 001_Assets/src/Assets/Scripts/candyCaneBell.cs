/*
 * Whenever the road four parents up reports a new roadBlock, this pickup is reset: its body goes
 * kinematic, the power-up collider turns on, its own collider turns off, and its local pose
 * returns to zero.
 */
using UnityEngine;

public class candyCaneBell : MonoBehaviour
{
	public CapsuleCollider powerUpCol;
	 road roadScript;
	 int myRoadBlock;
	
	 Transform myTransform;
	 Rigidbody myRigidbody;
	
	void Start ()
	{
		roadScript = transform.parent.parent.parent.parent.transform.GetComponent<road>();
		myTransform = transform;
		myRigidbody = rigidbody;
	}
	
	void FixedUpdate ()
	{
		if (roadScript.roadBlock != myRoadBlock) {
			myRoadBlock = roadScript.roadBlock;
			myRigidbody.isKinematic = true;
			powerUpCol.enabled = true;
			collider.enabled = false;
			myTransform.localPosition = Vector3.zero;
			myTransform.localRotation = Quaternion.identity;
		}
	}
}
