using UnityEngine;

public class treeLookAtCamera_map : MonoBehaviour {
	
	private Transform myTarget; //targets the camera position.
    private Transform myTransform; //this objects transform reference.
	
	void Start () {
		myTarget = Camera.main.transform; //cache the cameras transform
        myTransform = transform; //cache your own for better performance 
	}
	
	void FixedUpdate () {
		// Copies the camera rotation only while visible, so off-screen trees skip the work.
		if (renderer.isVisible)
		{
			myTransform.rotation = myTarget.rotation;						
		}
	}
}
