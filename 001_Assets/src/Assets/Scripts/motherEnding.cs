/*
 * Drives the mother on the ending road. Once the cart reaches this road block her animation
 * starts, and each physics step she turns according to motherBalloon.finalScenePhase, mostly
 * tracking the baby's head with her own. When her clip ends in phase 3, she moves the shared phase
 * to 4. Until the balloon is hit, the balloon string is stretched between its pivot and the
 * look-at target, and ToRagdoll hands her body over to physics.
 */
using UnityEngine;

public class motherEnding : MonoBehaviour {
	public Transform motherHead;
	public road roadScript;
	
	Transform shoppingCart;
	Rigidbody myRigidbody;
	/// <summary>
	/// isDead stops all FixedUpdate work; balloonHit, set by motherBalloon, freezes the string.
	/// </summary>
	public bool isDead;public bool balloonHit;
	
	public Transform balloonString;
	
	public Transform balloonStringPivot;
	public Transform balloon;
	public Transform balloonPivot;
	public Transform babyHead;
	public Transform balloonLookAtTarget;
	public GameObject hitCollider;
	
	public motherBalloon motherBalloonScript;
	public Rigidbody[] myRigidbodies;
	shoppingCart shoppingCartScript;
	
	bool isAnimating;
	
	Quaternion newRot;
	
	void Start () {
		myRigidbody = rigidbody;
		shoppingCart = roadScript.levelSettingsScript.commandCenterScript.shoppingCart.transform;
		shoppingCartScript = shoppingCart.GetComponent<shoppingCart>();
		// babyHead starts as the head bone inside the cart's baby; motherBalloon replaces it with
		// the ragdoll's head after the hit.
		babyHead = shoppingCart.Find("shoppingCartMesh/baby/Armature_000/Hips/Spine/Chest/Neck/Head").transform;
		balloonString.position = balloonStringPivot.position;
		balloonString.LookAt(balloonLookAtTarget);
		Vector3 tempScale = Vector3.one;
		// The string is scaled along z to the pivot-to-target distance. For example, points 3
		// units apart give a z scale of 3, so a mesh one unit long on z spans the gap.
		tempScale.z = Vector3.Distance(balloonString.position, balloonLookAtTarget.position);
		balloonString.localScale = tempScale;
	}
	
	void FixedUpdate () {
		if (!isDead) {
			if (shoppingCartScript.currentRoadBlockScript.roadBlock == roadScript.roadBlock) {
				if (!isAnimating) {
					animation.enabled = true;
					animation.Play();
					isAnimating = true;
				}
				else{
					switch(motherBalloonScript.finalScenePhase){
					case 0:
						// Phase 0 turns her body toward the cart on the horizontal plane only, by
						// giving the cart position her own height.
						Vector3 tempPos = shoppingCart.position;
						tempPos.y = myRigidbody.position.y;
						newRot = Quaternion.LookRotation(tempPos - myRigidbody.position);
						// Inside FixedUpdate, deltaTime is the fixed step, so 10*deltaTime is 0.2
						// per step with a 0.02 s step.
						myRigidbody.MoveRotation(Quaternion.Lerp(myRigidbody.rotation, newRot, 10*Time.deltaTime));
						newRot = Quaternion.LookRotation(babyHead.position - motherHead.position);
						motherHead.rotation = Quaternion.Lerp(motherHead.rotation, newRot, Time.deltaTime*10);
						break;
					case 1:
					case 2:
						myRigidbody.MoveRotation(Quaternion.Lerp(myRigidbody.rotation, roadScript.transform.rotation, 10*Time.deltaTime));
						newRot = Quaternion.LookRotation(babyHead.position - motherHead.position);
						motherHead.rotation = Quaternion.Lerp(motherHead.rotation, newRot, Time.deltaTime*10);
						break;
					case 3:
						newRot = Quaternion.LookRotation(babyHead.position - motherHead.position);
						motherHead.rotation = Quaternion.Lerp(motherHead.rotation, newRot, Time.deltaTime*10);
						// Waits for the current clip to finish before the catch pose, then
						// advances the shared phase to 4, which enables the successful release in
						// motherBalloon.
						if (!animation.isPlaying) {
							animation.Play("readyToCatch");
							motherBalloonScript.finalScenePhase = 4;
						}
						break;
					case 4:
					case 5:
						newRot = Quaternion.LookRotation(babyHead.position - motherHead.position);
						motherHead.rotation = Quaternion.Lerp(motherHead.rotation, newRot, Time.deltaTime*10);
						break;
					}
				}
			}
			if (!balloonHit) {
				balloonString.position = balloonStringPivot.position;
				balloonString.LookAt(balloonLookAtTarget);
				Vector3 tempScale = Vector3.one;
				tempScale.z = Vector3.Distance(balloonString.position, balloonLookAtTarget.position);
				balloonString.localScale = tempScale;
			}
		}
	}
	
	/// <summary>
	/// withForce also pushes every body with a force of 2000, from a point 10 units behind and 1
	/// unit above the cart, with radius 40.
	/// </summary>
	public void ToRagdoll (bool withForce) {
		isDead = true;
		hitCollider.SetActive(false);
		animation.Stop();
		for (int i=0; i<myRigidbodies.Length; i++) {
			myRigidbodies[i].isKinematic = false;
			myRigidbodies[i].collider.enabled = true;
		}
		if (withForce) {
			Vector3 pos = shoppingCart.TransformPoint(0f, 1f, -10f);
			for (int i=0; i<myRigidbodies.Length; i++) {
				myRigidbodies[i].collider.enabled = true;
				myRigidbodies[i].isKinematic = false;
				myRigidbodies[i].AddExplosionForce(2000, pos, 40);
			}
		}
	}
}
