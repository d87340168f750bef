/*
 * Fades a ghost's material color from colorStart toward colorFinal, using the skinned renderer
 * when one is assigned and the plain mesh renderer otherwise.
 */
using UnityEngine;

public class ghostMaterialFadeIn : MonoBehaviour {
	public SkinnedMeshRenderer ghostSkinnedMeshRenderer;
	public MeshRenderer ghostMeshRenderer;
	/// <summary>
	/// Each frame closes this fraction of the remaining color gap, so about half of it is gone
	/// after 138 frames.
	/// </summary>
	float colorFadeInSpeed=0.005f;
	public Color colorFinal;
	public Color colorStart;
	bool isSkinnedMesh;
	// Use this for initialization
	void Start () {
		if(ghostSkinnedMeshRenderer!=null){
			isSkinnedMesh=true;
			ghostSkinnedMeshRenderer.material.color=colorStart;
		}
		else{
			isSkinnedMesh=false;
			ghostMeshRenderer.material.color=colorStart;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(isSkinnedMesh){
			ghostSkinnedMeshRenderer.material.color=Color.Lerp(ghostSkinnedMeshRenderer.material.color,colorFinal,colorFadeInSpeed);
		}
		else{
			ghostMeshRenderer.material.color=Color.Lerp(ghostMeshRenderer.material.color,colorFinal,colorFadeInSpeed);
		}
	}
}
