/*
 * Holds the ending baby's rigidbodies as a plain data container with no behaviour of its own.
 */
using UnityEngine;
public class babyEnding : MonoBehaviour {
	public Rigidbody[] myRigibodies;
}
