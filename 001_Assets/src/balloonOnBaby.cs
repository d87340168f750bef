/*
 * Animates a balloon through a status value. Status 1 grows it from 0.1 to 4 scale in 0.2 s;
 * status 2 settles it to 1 in 0.2 s and disables the script. Status 3 spins it and drifts it
 * toward a camera-relative point until 3 seconds pass or it is off-screen, then parents it back to
 * the container inactive. BalloonIn starts status 1, DisableBalloon starts status 3, and status 0
 * does nothing.
 */
using UnityEngine;
public class balloonOnBaby : MonoBehaviour {
	Transform myTransform;
	public Transform gameCamera;
	private Vector3 normalRotate = new Vector3 (2f, 0, 6f);
	public float disableTime;
	private Vector3 balloonSmallSize = new Vector3(.1f, .1f, .1f);
	private Vector3 balloonLargeSize = new Vector3(4f, 4f, 4f);
	private Vector3 balloonFallRight = new Vector3(2f, -2, -1);
	private Vector3 balloonFallLeft =  new Vector3(-2f, -2f, -1);
	public Vector3 targetPos;
	private int status;
	public Transform balloonOnBabyContainer;
	private float balloonInStartTime;
	private float lerpPercent;
	public int balloonType;
	public Vector3 deathRotation;
	
	
	
	void Awake () {
		myTransform = transform;
	}



	void FixedUpdate () {
		switch (status) {
		case 1:
			// Multiplying elapsed time by 5 makes each scaling phase last 0.2 seconds.
			lerpPercent = (Time.time - balloonInStartTime) * 5f;
			if (lerpPercent <= 1f) 
				myTransform.localScale = Vector3.Lerp(balloonSmallSize, balloonLargeSize, lerpPercent);
			else {
				status = 2;
				balloonInStartTime = Time.time;
			}
			break;
		case 2:
			lerpPercent = (Time.time - balloonInStartTime) * 5f;
			if (lerpPercent <= 1f) 
				myTransform.localScale = Vector3.Lerp(balloonLargeSize, Vector3.one, lerpPercent);
			else {
				status = 0;
				enabled = false;
			}
			break;
		case 3:
			myTransform.Rotate(deathRotation);
			// Moves 3% of the remaining way each step toward targetPos in the camera's space.
			myTransform.position = Vector3.Lerp (myTransform.position, gameCamera.TransformPoint(targetPos), .03f);
			if (Time.time > disableTime || !renderer.isVisible) {
				enabled = false;
				myTransform.parent = balloonOnBabyContainer;
				status = 0;
				gameObject.SetActive(false);
			}
			break;
		}
	}



	public void BalloonIn () {
		enabled = true;
		status = 1;
		myTransform.localScale = balloonSmallSize;
		balloonInStartTime = Time.time;
	}



	public void DisableBalloon(bool isLastBalloon, bool hitBlackBalloon) {
		enabled = true;
		status = 3;
		transform.parent = gameCamera;
		// When hitBlackBalloon is true, the existing deathRotation and targetPos are left as they
		// are. Otherwise the balloon falls toward the side of the camera it is on, to the right
		// for a positive x.
		if (!hitBlackBalloon) {
			deathRotation = normalRotate;
			if (gameCamera.InverseTransformPoint(transform.position).x > 0)
				targetPos = balloonFallRight;
			else
				targetPos = balloonFallLeft;
		}
		disableTime = Time.time + 3f;
	}
}
