using UnityEngine;

public class treeLookAtCameraOuter : MonoBehaviour {
	
	private Transform myTarget; //targets the camera position.
    private Transform myTransform; //this objects transform reference.
	
	private road currentRoadBlockscript;
	private shoppingCart shoppingCartScript;
	
	void Start () {
		myTarget = Camera.main.transform; //cache the cameras transform
        myTransform = transform; //cache your own for better performance 
		
		// Here the road script must be exactly two parents up, with no fallback.
		currentRoadBlockscript = transform.parent.parent.GetComponent<road>();
		
		shoppingCartScript = currentRoadBlockscript.levelSettingsScript.commandCenterScript.shoppingCartScript;
	}
	
	void FixedUpdate () {
		// These trees turn to the camera only after the cart has died, and only while visible.
		if (shoppingCartScript.isDead && renderer.isVisible)
		{
			myTransform.rotation = myTarget.rotation;						
		}
	}
}
