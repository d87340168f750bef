/*
 * Plays its animation on the first trigger entry, then disables its collider and itself.
 */
using UnityEngine;

public class towTruck : MonoBehaviour
{
	void OnTriggerEnter (Collider other)
	{
		animation.Play();
		collider.enabled = false;
		enabled = false;
	}
}
