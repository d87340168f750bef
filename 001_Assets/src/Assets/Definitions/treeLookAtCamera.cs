using UnityEngine;

public class treeLookAtCamera : MonoBehaviour {
	
	private Transform myTarget; //target object who's position you want to replicate.
    private Transform myTransform; //this objects transform reference.
	
	private road currentRoadBlockscript;
	
	void Start () {
		myTarget = Camera.main.transform; //cache the cameras transform
        myTransform = transform; //cache your own for better performance 
		
		// The road script may sit one, two or three parents up; grandparent is tried first, then
		// parent, then great-grandparent.
		currentRoadBlockscript = transform.parent.parent.GetComponent<road>();
		
		if (currentRoadBlockscript == null)
		{
			currentRoadBlockscript = transform.parent.GetComponent<road>();
			if (currentRoadBlockscript == null)
			{
				currentRoadBlockscript = transform.parent.parent.parent.GetComponent<road>();
			}
		}
		
		// Facing the camera once here orients the tree before its road block activates.
		myTransform.rotation = myTarget.rotation;
	}
	
	void FixedUpdate () {
		// Tracking runs only while the road block is active and the tree is on screen.
		if (currentRoadBlockscript.isActivated && renderer.isVisible)
		{
			myTransform.rotation = myTarget.rotation;						
		}
	}
}
