/*
 * Keeps the shadow upright under its parent car by copying only the car's yaw each physics step
 * and zeroing pitch and roll.
 */
using UnityEngine;

public class carShadow : MonoBehaviour {

    private Transform	myCar;
    private Transform	myTransform;
    private Vector3		myRot;
	
	// Use this for initialization
    void Start () {
		myCar = transform.parent;
        myTransform = transform;
	}
	
    void FixedUpdate () {
		myRot = myCar.transform.eulerAngles;
		myRot.x = 0;
		myRot.z = 0;
        myTransform.rotation = Quaternion.Euler(myRot);
	}
}
