using UnityEngine;

public class treeLookAtExact : MonoBehaviour {
	
	private Transform myTarget; //targets the camera position.
    private Transform myTransform; //this objects transform reference.
	
	public Renderer myRenderer;
	
	void Start () {
		myTarget = Camera.main.transform; //cache the cameras transform
        myTransform = transform; //cache your own for better performance 
	}
	
	void FixedUpdate () {
		if (myRenderer.isVisible)
		{
			Vector3 vecToLookAt = myTarget.position;
			// Holding the target at this object's own height keeps LookAt to a turn about the
			// vertical axis.
			vecToLookAt.y = myTransform.position.y;
			myTransform.LookAt(vecToLookAt);					
		}
	}
}
