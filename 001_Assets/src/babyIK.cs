/*
 * Drives left-hand IK for the baby's gun arm, with armWeight blending the hand toward armTarget,
 * toward missedPos, or toward a fixed point ahead. FixedUpdate raises or lowers the weight. In
 * level 15 it falls after firing and rises otherwise. Elsewhere, aimToTarget raises the arm;
 * firing then holds a beam for 0.5 s, otherwise the arm holds for 2 s, and then it lowers and the
 * script disables itself below 0.1. SpawnRayGunDisplay builds the ammo display under the UI camera
 * and caches its bar and text.
 */
using UnityEngine;
public class babyIK : MonoBehaviour {
	public Animator animator;
	public Transform armTarget;
	public float armWeight;
	public bool aimToTarget;
	public GameObject gun;
	public GameObject explosion;
	public LineRenderer gunBeam;
	private float aimingEndTime;
	public GameObject rayGunDisplay;
	public GameObject dynamiteDisplay;
	public AnimationClip rayGunDisplayOutClip;
	public GameObject babyAmmoDisplay;
	public Vector3 missedPos;
	public bool justGotRayGun;
	public bool justFired;
	public bool raiseArmDone;
	public float rayGunAmmo;
	public float rayGunAmmoFull;
	public Transform rayGunDisplayBar;
	public TextMesh rayGunDisplayTxt;
	public shoppingCart shoppingCartScript;
		
		
	
	void Start () {
		animator = GetComponent<Animator>();
	}



	void OnAnimatorIK() {
		if(animator) {
			// Position and rotation weights both follow armWeight, so a weight of 0 leaves the
			// animated hand untouched.
			animator.SetIKPositionWeight(AvatarIKGoal.LeftHand,armWeight);
			animator.SetIKRotationWeight(AvatarIKGoal.LeftHand,armWeight);
			Quaternion targetRot;
			// After firing, the hand aims at armTarget, or at missedPos when there is no target.
			// Otherwise it aims at a point 2 units right, up and forward in the baby's local
			// space.
			if (justFired) {
				if (armTarget != null) {
					animator.SetIKPosition(AvatarIKGoal.LeftHand, armTarget.position);
					targetRot = Quaternion.LookRotation(armTarget.position - gun.transform.position);
				} else {
					animator.SetIKPosition(AvatarIKGoal.LeftHand, missedPos);
					targetRot = Quaternion.LookRotation(missedPos - gun.transform.position);
				}
			} else {
				Vector3 wiggleAim = transform.TransformPoint(2f, 2f, 2f);
				animator.SetIKPosition(AvatarIKGoal.LeftHand, wiggleAim);
				targetRot = Quaternion.LookRotation(wiggleAim - gun.transform.position);
			}
			animator.SetIKRotation(AvatarIKGoal.LeftHand, targetRot);
		}
	}	



	void FixedUpdate () {
		if (shoppingCartScript.commandCenterScript.currentLevelScript.levelNum == 15) {
			if (justFired) {
				// Decays 10% per step; from 1 it drops below 0.1 after 22 steps (0.9^22 ≈ 0.098).
				armWeight = armWeight * .9f;
				
				if (armWeight < .1f) {
					// In this level the aim target is reset to the game camera once the arm is
					// down.
					shoppingCartScript.babyIKScript.armTarget = shoppingCartScript.commandCenterScript.cameraScript.transform;
					justFired = false;
				}
			}	else {
				// Rises 0.15 per step, reaching the clamp of 1 in 7 steps.
				armWeight = Mathf.Clamp(armWeight + .15f, 0, 1f);
			}
		} else {
			if (aimToTarget) {
				armWeight = Mathf.Clamp(armWeight + .15f, 0, 1f);
				// raiseArmDone makes the hold time be set only once per raise: 0.5 s with the beam
				// after firing, 2 s otherwise.
				if (armWeight >= 1f && !raiseArmDone) {
					if (justFired) {
						gunBeam.enabled = true;
						aimingEndTime = Time.time + .5f;
					} else
						aimingEndTime = Time.time + 2f;
					raiseArmDone = true;
				} 
			}	else {
				armWeight = armWeight * .90f;
				
				if (armWeight < .1f) {
					// The flags are reset before the script turns itself off, so the next aim
					// starts clean.
					justFired = false;
					justGotRayGun = false;
					raiseArmDone = false;
					enabled = false;
				}
			}
			
			if (raiseArmDone) {
				if (gunBeam.enabled) {
					// When the hold ends, clearing aimToTarget starts lowering the arm on the next
					// step.
					if (Time.time > aimingEndTime) {
						gunBeam.enabled = false;
						aimToTarget = false;
					} else {
						gunBeam.SetPosition(0, gun.transform.position);
						if (armTarget != null)
							gunBeam.SetPosition(1, armTarget.position);
						else
							gunBeam.SetPosition(1, missedPos);
					}
				} else if (Time.time > aimingEndTime)
					aimToTarget = false;		
			}
		}
	}



	public void SpawnRayGunDisplay (int levelNum) {
		// Level 9 uses the ray gun display and every other level the dynamite display. Either is
		// placed 5 units ahead of and 1.7 below the UI camera, parented to it, and left inactive.
		if (levelNum == 9)
			babyAmmoDisplay = (GameObject) Instantiate(rayGunDisplay, shoppingCartScript.commandCenterScript.CameraUI.transform.TransformPoint(0, -1.7f, 5), Quaternion.identity);
		else
			babyAmmoDisplay = (GameObject) Instantiate(dynamiteDisplay, shoppingCartScript.commandCenterScript.CameraUI.transform.TransformPoint(0, -1.7f, 5), Quaternion.identity);
		
		babyAmmoDisplay.transform.parent = shoppingCartScript.commandCenterScript.CameraUI.transform;
		babyAmmoDisplay.transform.localRotation = Quaternion.identity;
		babyAmmoDisplay.SetActive(false);

		
		
		if (shoppingCartScript.commandCenterScript.gameManagerScript.isLargeScreen) {
			babyAmmoDisplay.transform.localScale = Vector3.one * .8f;
		}
		
		// Both prefabs are read through the rayGunDisplay component to cache the bar and text.
		rayGunDisplay rayGunDisplayScript = babyAmmoDisplay.GetComponent("rayGunDisplay") as rayGunDisplay;
		rayGunDisplayBar = rayGunDisplayScript.rayGunDisplayBar;
		rayGunDisplayTxt = rayGunDisplayScript.rayGunDisplayTxt;
	}
}
