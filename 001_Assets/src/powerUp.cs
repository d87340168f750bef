/*
 * Spins the object around its y axis at 300 degrees per second while visible.
 */
using UnityEngine;

public class powerUp : MonoBehaviour {
	private Renderer myRenderer;

	void Start () {
		myRenderer = renderer;
	}
	
	void FixedUpdate () {
		if (myRenderer.isVisible) {
			transform.Rotate(0, Time.deltaTime * 300, 0);
		}
	}
}
