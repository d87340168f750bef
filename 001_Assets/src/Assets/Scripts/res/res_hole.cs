/*
 * Sets up a hole section in one of three layouts: no obstacle, an obstacle on the left, or an
 * obstacle on the right with a vehicle placed on that side. It remembers the last vehicle shown on
 * each side, so the next call can switch it off before showing another.
 */
using UnityEngine;

public class res_hole : MonoBehaviour {

	public GameObject[]	holeObsticle;	// 0 for left and 1 for right
	public Transform[]	leftPos;
	public Transform[]	rightPos;
	
	public GameObject[]	leftSideVehicles;
	public GameObject[]	rightSideVehicles;
	
	/// <summary>
	/// Index of the vehicle last enabled on each side (0 left, 1 right); it starts at 0, so the
	/// first call disables vehicle 0 on both sides.
	/// </summary>
	private	int[]	lastActivatedVehicle = new int[2];

	public void RebootHoleObsticle(int obsticleMode, int randomCarIndex, int thePos){
		
		switch(obsticleMode){
			case 0: {	// no obsticle, no baddie
				holeObsticle[0].SetActive(false);
				holeObsticle[1].SetActive(false);
				leftSideVehicles[lastActivatedVehicle[0]].SetActive(false);
				rightSideVehicles[lastActivatedVehicle[1]].SetActive(false);
				break;
			}
			case 1: {	// left obsticle
				holeObsticle[0].SetActive(true);
				holeObsticle[1].SetActive(false);
				leftSideVehicles[lastActivatedVehicle[0]].SetActive(false);
				rightSideVehicles[lastActivatedVehicle[1]].SetActive(false);
				// The vehicle is moved through its rigidbody to the chosen spawn point before it
				// is enabled.
				leftSideVehicles[randomCarIndex].rigidbody.position = leftPos[thePos].position;
				leftSideVehicles[randomCarIndex].rigidbody.rotation = leftPos[thePos].rotation;
				leftSideVehicles[randomCarIndex].SetActive(true);
				lastActivatedVehicle[0] = randomCarIndex;
				break;
			}
			case 2: {	// right obsticle
				holeObsticle[0].SetActive(false);
				holeObsticle[1].SetActive(true);
				leftSideVehicles[lastActivatedVehicle[0]].SetActive(false);
				rightSideVehicles[lastActivatedVehicle[1]].SetActive(false);
				rightSideVehicles[randomCarIndex].rigidbody.position = rightPos[thePos].position;
				rightSideVehicles[randomCarIndex].rigidbody.rotation = rightPos[thePos].rotation;
				rightSideVehicles[randomCarIndex].SetActive(true);
				lastActivatedVehicle[1] = randomCarIndex;
				break;
			}
		}
	}
	
}
