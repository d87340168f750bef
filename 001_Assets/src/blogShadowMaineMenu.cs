/*
 * Each frame moves onto the target and copies only its yaw, keeping pitch and roll at zero.
 */
using UnityEngine;

public class blogShadowMaineMenu : MonoBehaviour
{
	public Transform myTransform;
	public Transform blogShadowTarget;

	private void Update()
	{
		myTransform.position=blogShadowTarget.position;
		Vector3 toRot = Vector3.zero;
		toRot.y=blogShadowTarget.eulerAngles.y;
		myTransform.rotation = Quaternion.Euler(toRot);
	}
}
