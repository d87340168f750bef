/*
 * Mirrors the targets of a specialCarPath across the x axis of their parent once at Start, so the
 * same path serves the opposite side. Forward targets are then named as backward ones and backward
 * as forward.
 */
using UnityEngine;

public class mirrorSpecialCarPath : MonoBehaviour {
	
	public specialCarPath specialCarPathScript;
	
	void Start () {
		
		for(int i=0; i<specialCarPathScript.forwardTarget.Length; i++){
			
			Vector3 newPos = specialCarPathScript.forwardTarget[i].localPosition;
			newPos.x = -newPos.x;
			specialCarPathScript.forwardTarget[i].localPosition = newPos;
			// Turning by twice (360 minus yaw) about world up maps yaw y to minus y for a target
			// turned only about up: y 30 turns by 660 to 690, which is 330.
			specialCarPathScript.forwardTarget[i].Rotate((Vector3.up * (360f-specialCarPathScript.forwardTarget[i].eulerAngles.y)) * 2f, Space.World);
			
			// This half-turn about local up reverses the facing, so 330 becomes 150.
			specialCarPathScript.forwardTarget[i].Rotate(Vector3.up * 180);
			
			specialCarPathScript.forwardTarget[i].gameObject.name = "bwd0" + i;
			
		}//end mirror forward target

		for(int i=0; i<specialCarPathScript.backwardTarget.Length; i++){
			Vector3 newPos = specialCarPathScript.backwardTarget[i].localPosition;
			newPos.x = -newPos.x;
			specialCarPathScript.backwardTarget[i].localPosition = newPos;
			specialCarPathScript.backwardTarget[i].Rotate((Vector3.up * (360f-specialCarPathScript.backwardTarget[i].eulerAngles.y)) * 2f, Space.World);
			
			specialCarPathScript.backwardTarget[i].Rotate(Vector3.up * 180);
			
			specialCarPathScript.backwardTarget[i].gameObject.name = "fwd0" + i;
			
		}//end mirror backward target
		
	}//end function start
	
}//end class
