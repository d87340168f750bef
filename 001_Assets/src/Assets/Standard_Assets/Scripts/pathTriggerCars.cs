/*
 * Shifts the lateral offset of each layer-13 car that enters, adding newOffset[0] when the offset
 * is negative and newOffset[1] otherwise.
 */
using UnityEngine;

public class pathTriggerCars : MonoBehaviour {
	
	public float[] newOffset;

	void OnTriggerEnter(Collider other) {
		if(other.collider.gameObject.layer==13) {
			car carScript = other.gameObject.GetComponent<car>();
			
			if(carScript.carOffset<0) {
				carScript.carOffset = carScript.carOffset+newOffset[0];
			}
			else {
				carScript.carOffset = carScript.carOffset+newOffset[1];
			}
		}
	}
}
