/*
 * Poses a set of catcher figures and keeps each head turned toward either the cart or the main
 * camera, chosen at random per catcher in Start. Aiming stops when CatcherToRagdoll hands that
 * catcher's body to physics. Start expects its parent to carry a road script and no more than five
 * catchers, the size of targetSelect.
 */
using UnityEngine;

/// <summary>
/// End cloth.
/// 
/// Face towards camera or player, disable cloth
/// </summary>
public class end_cloth : MonoBehaviour
{
	public AnimationClip catchPos;//for pivot align, make animation float to keep object at the initial rotation
	public GameObject[] catcher;
	
	public Transform[] catcherHead;
	public GameObject[] catcherCollider;

	public Rigidbody[] catcher0;
	public Rigidbody[] catcher1;
	public Rigidbody[] catcher2;
	public Rigidbody[] catcher3;
	public Rigidbody[] catcher4;
	
	private Transform cameraMain;
	private Transform baby;
	private Quaternion lookPos;
	
	private bool[] targetSelect = new bool[5];
	
	void Start(){
		road newRoadScript = transform.parent.GetComponent<road>();
		for(int i=0; i<catcher.Length; i++){
			// Sampling the first frame of catchPos puts each catcher into the catch pose without
			// playing the clip.
			catcher[i].SampleAnimation(catchPos, 0f);
			
			targetSelect[i] = newRoadScript.levelSettingsScript.commandCenterScript.randomNumPoolScript.GetRandomBool();
		}
		
		//link pos
		baby = newRoadScript.levelSettingsScript.commandCenterScript.shoppingCart.transform;
		cameraMain = Camera.main.transform;

	}
	
	void FixedUpdate(){
		for(int i=0; i<catcherHead.Length; i++){
			if(targetSelect[i]){
				// Head minus target gives a forward axis pointing away from the target. The
				// correction below is multiplied on the right, so it applies in the head's local
				// frame.
				lookPos = Quaternion.LookRotation(catcherHead[i].position- baby.position, Vector3.up);
			}else{
				lookPos = Quaternion.LookRotation(catcherHead[i].position- cameraMain.position, Vector3.up);
			}
			lookPos *= Quaternion.Euler(-180f, 0f, 90f);
			
			
			// A non-kinematic head, such as one released by CatcherToRagdoll, is left to physics
			// and no longer aimed.
			if(catcherHead[i].rigidbody.isKinematic){
				catcherHead[i].rotation = lookPos;
			}
		}
	}
	
	public void CatcherToRagdoll(int catcherNum){
		Rigidbody[] catcherParts = null;
		switch(catcherNum){
		case 0:
			catcherParts = catcher0;
			break;
		case 1:
			catcherParts = catcher1;
			break;
		case 2:
			catcherParts = catcher2;
			break;
		case 3:
			catcherParts = catcher3;
			break;
		case 4:
			catcherParts = catcher4;
			break;
		}
		
		// Enabling colliders and turning kinematic off hands every part of the chosen catcher to
		// the physics engine.
		for(int i=0; i<catcherParts.Length; i++){
			catcherParts[i].collider.enabled = true;
			catcherParts[i].isKinematic = false;
		}
	}
}
