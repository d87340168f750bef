/*
 * Holds references for a news van scene object: the cart, its road block, rigidbodies, equipment
 * and hand transforms, a pose clip, a renderer, a collider and a camera flash with its sound. No
 * behaviour is defined.
 */
using UnityEngine;

public class newsVanWithPhotographer : MonoBehaviour {

	private shoppingCart shoppingCartScript;
	private Transform shoppingCart;
	public road currentRoadBlockScript;
	
	private Rigidbody myRigidbody;
	public Rigidbody[] myRigidbodies;
	
	public Transform myEquipment;
	public Transform myEquipmentHand;
	private Quaternion myEquipmentRot;
	
	public AnimationClip myPose;
	
	public SkinnedMeshRenderer myRenderer;
	
	public GameObject myCollider;
	
	public ParticleEmitter cameraFlash;
	private AudioSource camerFlashSound;
	
}
