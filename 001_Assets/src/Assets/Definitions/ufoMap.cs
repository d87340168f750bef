/*
 * Spins the mesh 200 degrees per second about Y while visible.
 */
using UnityEngine;

public class ufoMap : MonoBehaviour {
	
	public Transform ufoMesh;
	
	public Renderer myRenderer;
	
	void FixedUpdate () {
		if (myRenderer.isVisible)
		{
			ufoMesh.Rotate(0,Time.deltaTime*200,0);
		}
	}
}
