/*
 * Drifts its object toward a point offset from the main camera while spinning it, and destroys the
 * object five seconds after Start.
 */
using UnityEngine;

public class rayGunAutoDestruct : MonoBehaviour {

	Transform	mainCamera;
	// Use this for initialization
	void Start () {
		mainCamera = Camera.main.transform;
		Destroy(this.gameObject, 5);
	}
	
	void FixedUpdate () {
		this.transform.position = Vector3.Lerp (this.transform.position, mainCamera.TransformPoint(1f, 1f, -2f), .01f);		
		this.transform.Rotate(2f, 2f, 0f);
	}
}
