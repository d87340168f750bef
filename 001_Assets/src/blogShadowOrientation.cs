/*
 * Rotates a projector shadow under the cart on each physics step. It either points straight down
 * and spins with the cart's yaw, or follows the main camera. ChangeMode sets the matching field of
 * view, range and offset.
 */
using UnityEngine;

public class blogShadowOrientation : MonoBehaviour
{
	public Transform shoppingCartMesh;
	public Transform cameraMain;
	public Transform myTransform;
	public Projector myProjector;
	
	public int mode;
	private Vector3 mode0Rot=new Vector3(90,0,0);
	
	private void FixedUpdate()
	{
		switch(mode)
		{
		case 0:
			// Because the projector points straight down at 90 pitch, the cart's yaw is applied as
			// negative roll.
			mode0Rot.z=-shoppingCartMesh.eulerAngles.y;
			myTransform.eulerAngles=mode0Rot;
			break;
		case 1:
			Quaternion tempRot = cameraMain.rotation;
			tempRot *= Quaternion.Euler(new Vector3(0f, 0f, shoppingCartMesh.localEulerAngles.y));
			myTransform.rotation = tempRot;
			break;
		}
	}
	
	public void ChangeMode(int targetMode)
	{
		switch(targetMode)
		{
		case 0:
			myProjector.fieldOfView=26;
			myProjector.farClipPlane=10;
			myProjector.transform.localPosition=Vector3.forward*-7.5f;
			mode=0;
			break;
		case 1:
			myProjector.fieldOfView=50;
			myProjector.farClipPlane=50;
			myProjector.transform.localPosition=Vector3.forward*-3.0f;
			mode=1;
			break;
		}
	}
}
