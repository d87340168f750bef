using UnityEngine;

public class cameraIntro : MonoBehaviour {
	
	public Transform cameraHolder;
	
	// Update is called once per frame
	void Update () {
		transform.position = cameraHolder.position;
		transform.rotation = cameraHolder.rotation;
	}
}
