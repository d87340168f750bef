/*
 * Turns about the vertical axis to face target at its own height, but only while it lies in front
 * of target.
 */
using UnityEngine;

public class decoLookAtCamera : MonoBehaviour
{
	public Transform target;
	Vector3 revisedTargetPos;
	
	void Update()
	{
		//Constant rotation of look at cam
		if(target.InverseTransformPoint(transform.position).z > 0)
		{			
			revisedTargetPos = target.position;
			revisedTargetPos.y = transform.position.y;

			transform.LookAt(revisedTargetPos);
		}
	}
}
