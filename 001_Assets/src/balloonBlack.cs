/*
 * Makes a black balloon rise and spin in front of the game camera, then returns it inactive to its
 * container once it leaves view. EnableBlackBalloon resets the speed, activates it and parents it
 * to the camera.
 */
using UnityEngine;
public class balloonBlack : MonoBehaviour {
	private float upSpeed;
	public Transform balloonOnBabyContainer;
	public Transform gameCamera;
	public Transform myTransform;
	
	
	
	void FixedUpdate () {
		if (!renderer.isVisible) {
			myTransform.parent = balloonOnBabyContainer;
			gameObject.SetActive(false);
		} else {
			myTransform.Rotate(1f, 1f, 1f);
			myTransform.position = myTransform.position + Vector3.up * upSpeed * Time.deltaTime;
			// Upward speed grows by 0.075 each step, so the climb accelerates.
			upSpeed += .075f;
		}
	}



	public void EnableBlackBalloon () {
		upSpeed = 0;
		gameObject.SetActive(true);
		myTransform.parent = gameCamera;
	}
}
