/*
 * Each physics step turns this object so its forward axis points along the line from the shopping
 * cart through this object, away from the cart.
 */
using UnityEngine;

public class chn_lookPathTarget : MonoBehaviour {

    public road      roadScript;

	Transform		shoppingCart;
    Transform       myTransform;
	
	// Use this for initialization
	void Start () {
        shoppingCart = roadScript.levelSettingsScript.commandCenterScript.shoppingCart.transform;
        myTransform = transform;
	}
	
	void FixedUpdate () {
		myTransform.rotation = Quaternion.LookRotation(myTransform.position - shoppingCart.position, Vector3.up);
	}
}
