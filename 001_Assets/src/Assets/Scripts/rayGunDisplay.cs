/*
 * Holds a display bar and text for other scripts; DestroyDisplay removes the whole object.
 */
using UnityEngine;

public class rayGunDisplay : MonoBehaviour {
	
	public Transform	rayGunDisplayBar;
	public TextMesh	rayGunDisplayTxt;
	
	void DestroyDisplay(){
		Destroy(this.gameObject);
	}
}
