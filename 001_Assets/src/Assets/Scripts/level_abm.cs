/*
 * Runs a snow level with an abominable snowman. Start uses the saved checkpoint to decide whether
 * the snowman is spawned or treated as dead, turns the camera to its reverse pose, sets up the
 * snow effects and hands the cart a dynamite container shortly after. FixedUpdate keeps spawning
 * pooled trees, dynamite boxes and health boxes beside the cart on timers. It also slowly turns
 * the cart toward the path while controlMode is 1. Dynamite pickups refill the cart through
 * SpawnDynamiteInCart, capped at dynamiteMax. EnableDynamiteArm and DisableDynamiteArm toggle the
 * baby's IK arm and the cart's dynamite object.
 */
using UnityEngine;

public class level_abm : MonoBehaviour {
	
	public GameObject abominableSnowman;
	public GameObject lifeDisplay;
	public levelSettings levelSettingsScript;
	private RaycastHit hit;
	private shoppingCart shoppingCartScript;
	private Rigidbody shoppingCartRigidbody;
	private bool abominableSpawned;
	private int levelRoadNumToSpawnAbominable;
	/// <summary>
	/// Earliest time of the next roadside spawn, whether tree or box; every spawn pushes it 0.5 to
	/// 1 seconds ahead.
	/// </summary>
	private float nextTreeSpawnTime;
	private bool foundInPool;
	private GameObject newTree;
	private GameObject newDynamiteBox;
	private GameObject newHealthBox;
	public ParticleEmitter snowPuff;
	private randomNumPool randomNumPoolScript;
	
	public abominableSnowman abominableSnowmanScript;
	public int dynamiteMax = 10;
	/// <summary>
	/// Dynamite count in the cart; SpawnDynamiteInCartContainer sets it to 10, and
	/// SpawnDynamiteInCart raises it by at most 2 per call, up to dynamiteMax.
	/// </summary>
	public int dynamiteLeft;
	/// <summary>
	/// Checkpoint threshold: a saved checkpoint at or above it makes Start treat the snowman as
	/// already dead.
	/// </summary>
	public int hitToKillAbominable = 20;
	public GameObject dynamiteInCartContainer;
	public bool dynamiteInCartActivated;
	/// <summary>
	/// Slots for cart dynamite; SpawnDynamiteInCartContainer fills indices 1 to 9, and
	/// SpawnDynamiteInCart reads slot dynamiteLeft, so the array needs at least dynamiteMax
	/// entries.
	/// </summary>
	public Transform[] dynamiteSpawnPoint;
	private int bonusRoadLevelNum;
	public bool abominableIsDead;
	/// <summary>
	/// Box timers: the earlier one decides the box type, and an elapsed one forces a box in place
	/// of a tree.
	/// </summary>
	private float nextDynamiteBoxTime;
	private float nextHealthBoxTime;
	/// <summary>
	/// Switched on by FixedUpdate 60 seconds after the snowman spawns, and cleared by each spawn.
	/// </summary>
	public bool crazySnowballMode;
	private float abmoniableStartTime;

	private int layerMask = 256;
	
	void Start () {
		shoppingCartScript = levelSettingsScript.commandCenterScript.shoppingCartScript;
		randomNumPoolScript = levelSettingsScript.commandCenterScript.gameManagerScript.randomNumPoolScript;
		shoppingCartRigidbody = shoppingCartScript.rigidbody;
		// The first dynamite and health boxes fall due GetRandomRange(8,12) seconds after start.
		nextDynamiteBoxTime = Time.time + randomNumPoolScript.GetRandomRange(8,12);
		nextHealthBoxTime = Time.time + randomNumPoolScript.GetRandomRange(8,12);
		// Setup applies only when the cart's current road belongs to this level; otherwise the
		// checkpoint is simply reset to 0.
		if(levelSettingsScript.commandCenterScript.shoppingCartScript.currentRoadBlockScript.levelSettingsScript == levelSettingsScript) {
			// Past the first road, the camera goes straight to its reverse pose with a 180 yaw,
			// and input switches to controlMode 1, which FixedUpdate's steering assist requires.
			if(levelSettingsScript.commandCenterScript.gameManagerScript.GetLevelRoadNum() > 1) {
				 //when first spawn in,set camera to reverse pos
				camera cameraScript = levelSettingsScript.commandCenterScript.cameraScript;
				cameraScript.cameraCurrentPos = cameraScript.cameraReversePos;
				cameraScript.cameraTarget.position = shoppingCartScript.transform.TransformPoint(cameraScript.cameraCurrentPos);
				Camera.main.transform.localEulerAngles = new Vector3(cameraScript.cameraMainRot_reversePos,180,0);
				levelSettingsScript.commandCenterScript.shoppingCartScript.inputManagerScript.controlMode = 1;
				
				// A saved checkpoint below hitToKillAbominable restarts the fight from 0 with a
				// new snowman. Otherwise the checkpoint is clamped to the threshold and the
				// snowman counts as dead, which also rules out dynamite boxes.
				if(shoppingCartScript.commandCenterScript.gameManagerScript.GetCheckpoint() < hitToKillAbominable) {
					shoppingCartScript.commandCenterScript.gameManagerScript.SetCheckpoint(0, true);
					if(!abominableSpawned) SpawnAbominableSnowman(shoppingCartScript.commandCenterScript.roadList[0].GetComponent<road>());
					// The dynamite container is handed over 0.1 seconds later through Invoke, and
					// only if the cart is still alive by then.
					Invoke("SpawnDynamiteInCartContainer",0.1f);
				}
				else {
					shoppingCartScript.commandCenterScript.gameManagerScript.SetCheckpoint(hitToKillAbominable, true);
					abominableIsDead = true;
				}
			}
			shoppingCartScript.snowDust.transform.localPosition = Vector3.forward * 2.12f;
			shoppingCartScript.snowDust.gameObject.SetActive(true);
			shoppingCartScript.ChangeTrailType(1);
			
			
			shoppingCartScript.UI_ingameScript.SetupTimeline(false);
		}
		else {
			shoppingCartScript.commandCenterScript.gameManagerScript.SetCheckpoint(0, true);
		}
	}
	
	void FixedUpdate() {
		// All spawning and steering run only while the cart is on one of this level's roads
		// numbered 1 or above.
		if(levelSettingsScript.commandCenterScript.shoppingCartScript.currentRoadBlockScript.levelSettingsScript == levelSettingsScript) {
			if(levelSettingsScript.commandCenterScript.shoppingCartScript.currentRoadBlockScript.levelRoadNum >= 1) {
				if(!crazySnowballMode) {
					// With a snowman spawned at time 30, crazySnowballMode turns on at the first
					// physics step after time 90.
					if(abominableSnowmanScript != null && Time.time > abmoniableStartTime+60) {
						crazySnowballMode = true;
					}
				}			
				// Roadside spawns need the tree timer elapsed, a road number above 1 and a road
				// that is not a level change road.
				if(Time.time > nextTreeSpawnTime && shoppingCartScript.currentRoadBlockScript.levelRoadNum > 1 && !shoppingCartScript.currentRoadBlockScript.isLevelChangeRoad) {
					// Positions are built in the space of the cart's current path target: x from
					// the cart's lateral offset, z from the camera's depth.
					float xPos = shoppingCartScript.currentRoadBlockScript.pathTargets[shoppingCartScript.targetMarkerNum].InverseTransformPoint(shoppingCartScript.transform.position).x;
					float zPos = shoppingCartScript.currentRoadBlockScript.pathTargets[shoppingCartScript.targetMarkerNum].InverseTransformPoint(Camera.main.transform.position).z;				
					// Objects go on the side opposite the cart: a cart left of the path (x < 0)
					// gets x from GetRandomRange(5,15), otherwise from GetRandomRange(-15,-4).
					if(xPos < 0) {
						xPos = randomNumPoolScript.GetRandomRange(5,15);
					}
					else {
						xPos = randomNumPoolScript.GetRandomRange(-15,-4);
					}
				
					// A box replaces the tree when GetRandomRange(0,5) returns 1 or either box
					// timer has elapsed.
					if(randomNumPoolScript.GetRandomRange(0,5) == 1 || (Time.time >= nextHealthBoxTime || Time.time >= nextDynamiteBoxTime)) {
						// Dynamite is chosen when its timer is the earlier one, the snowman is
						// alive and the ammo display exists; otherwise a health box spawns.
						// Example: with dynamite due at 20 and health at 25, time 21 spawns
						// dynamite and moves its timer 3 to 8 seconds ahead.
						if(nextDynamiteBoxTime < nextHealthBoxTime && !abominableIsDead && shoppingCartScript.babyIKScript.babyAmmoDisplay != null) {
							int newIndex = 10;//dynamitebox
							int index = levelSettingsScript.commandCenterScript.miscObjTypeVancant[newIndex].Count;
							if(index > 0) {
								newDynamiteBox = levelSettingsScript.commandCenterScript.miscTypeParent[newIndex].GetChild(levelSettingsScript.commandCenterScript.miscObjTypeVancant[newIndex][index-1]).gameObject;
								levelSettingsScript.commandCenterScript.miscObjTypeVancant[newIndex].RemoveAt(index-1);
							}	
							else {
								levelSettingsScript.SpawnMiscObjToPool(newIndex);
								newDynamiteBox = levelSettingsScript.commandCenterScript.miscTypeParent[newIndex].GetChild(levelSettingsScript.commandCenterScript.miscTypeParent[newIndex].childCount-1).gameObject;
							}
							// Boxes appear 10 units above the chosen point, each axis rotated by a
							// random multiple of 45 degrees, and RebootPowerUpBox runs before
							// activation.
							newDynamiteBox.transform.position = shoppingCartScript.currentRoadBlockScript.pathTargets[shoppingCartScript.targetMarkerNum].TransformPoint(xPos,10,zPos);
							newDynamiteBox.transform.rotation = Quaternion.Euler(randomNumPoolScript.GetRandomRange(0,8)*45,randomNumPoolScript.GetRandomRange(0,8)*45,randomNumPoolScript.GetRandomRange(0,8)*45);
							powerUpBox powerUpBoxScript = newDynamiteBox.GetComponent<powerUpBox>();
							powerUpBoxScript.shoppingCartScript = shoppingCartScript;
							powerUpBoxScript.RebootPowerUpBox();
							newDynamiteBox.SetActive(true);
							nextTreeSpawnTime = Time.time + randomNumPoolScript.GetRandomNormalized(0.5f,1);
							nextDynamiteBoxTime = Time.time + randomNumPoolScript.GetRandomRange(3,8);
						}
						else {
							int newIndex = 20;//healthbox
							int index = levelSettingsScript.commandCenterScript.miscObjTypeVancant[newIndex].Count;
							if(index > 0) {
								newHealthBox = levelSettingsScript.commandCenterScript.miscTypeParent[newIndex].GetChild(levelSettingsScript.commandCenterScript.miscObjTypeVancant[newIndex][index-1]).gameObject;
								levelSettingsScript.commandCenterScript.miscObjTypeVancant[newIndex].RemoveAt(index-1);
							}	
							else {
								levelSettingsScript.SpawnMiscObjToPool(newIndex);
								newHealthBox = levelSettingsScript.commandCenterScript.miscTypeParent[newIndex].GetChild(levelSettingsScript.commandCenterScript.miscTypeParent[newIndex].childCount-1).gameObject;
							}
							newHealthBox.transform.position = shoppingCartScript.currentRoadBlockScript.pathTargets[shoppingCartScript.targetMarkerNum].TransformPoint(xPos,10,zPos);
							newHealthBox.transform.rotation = Quaternion.Euler(randomNumPoolScript.GetRandomRange(0,8)*45,randomNumPoolScript.GetRandomRange(0,8)*45,randomNumPoolScript.GetRandomRange(0,8)*45);
							powerUpBox powerUpBoxScript = newHealthBox.GetComponent<powerUpBox>();
							powerUpBoxScript.shoppingCartScript = shoppingCartScript;
							powerUpBoxScript.RebootPowerUpBox();
							newHealthBox.SetActive(true);
							nextTreeSpawnTime = Time.time + randomNumPoolScript.GetRandomNormalized(0.5f,1);
							nextHealthBoxTime = Time.time + randomNumPoolScript.GetRandomRange(3,8);
							
							// Once the snowman is dead, the dynamite timer is pushed 999 seconds
							// out, so its elapsed value no longer forces a box on every spawn.
							if(abominableIsDead) {
								nextDynamiteBoxTime = Time.time + 999;
							}
						}
					}
					else {
						// Trees come from a random static type listed in staticTypeToUse, pooled
						// the same way as the misc objects.
						int newIndex = levelSettingsScript.staticTypeToUse[randomNumPoolScript.GetRandomRange(0,levelSettingsScript.staticTypeToUse.Length-1)];
						int index = levelSettingsScript.commandCenterScript.staticObjTypeVancant[newIndex].Count;
						if(index > 0) {
							newTree = levelSettingsScript.commandCenterScript.staticObjTypeParent[newIndex].GetChild(levelSettingsScript.commandCenterScript.staticObjTypeVancant[newIndex][index-1]).gameObject;
							levelSettingsScript.commandCenterScript.staticObjTypeVancant[newIndex].RemoveAt(index-1);
						}	
						else {
							levelSettingsScript.SpawnStaticObjToPool(newIndex);
							newTree = levelSettingsScript.commandCenterScript.staticObjTypeParent[newIndex].GetChild(levelSettingsScript.commandCenterScript.staticObjTypeParent[newIndex].childCount-1).gameObject;
						}
						// A downward ray from 10 units above, 30 units long and filtered by
						// layerMask, sets the tree on the hit point facing opposite the path
						// target; with no hit, the tree keeps its previous pose but is still
						// activated.
						if(Physics.Raycast(shoppingCartScript.currentRoadBlockScript.pathTargets[shoppingCartScript.targetMarkerNum].TransformPoint(xPos,10,zPos), Vector3.down, out hit, 30,layerMask)) {
							newTree.transform.position = hit.point;
							newTree.transform.rotation = shoppingCartScript.currentRoadBlockScript.pathTargets[shoppingCartScript.targetMarkerNum].rotation;
							newTree.transform.Rotate(0,180,0);
						}

						abm_tree treeScript = newTree.GetComponent<abm_tree>();
						treeScript.shoppingCartScript = shoppingCartScript;
						// StartDisableTimer is called before SetActive.
						treeScript.StartDisableTimer();
						newTree.SetActive(true);
						nextTreeSpawnTime = Time.time + randomNumPoolScript.GetRandomNormalized(0.5f,1);
					}
				}
				// In controlMode 1 and away from walls, the cart's rotation moves 5% of the way
				// toward the path target's rotation on each physics step.
				if (shoppingCartScript.currentRoadBlockScript != null
				    && !shoppingCartScript.isTouchingWall
				    && shoppingCartScript.inputManagerScript.controlMode == 1)
				{
					shoppingCartRigidbody.MoveRotation(Quaternion.Lerp(shoppingCartRigidbody.rotation,shoppingCartScript.currentRoadBlockScript.pathTargets[shoppingCartScript.targetMarkerNum].rotation, 0.05f));
				}
			}
		}
	}
	
	/// <summary>
	/// Resets the fight state (dead flag, the start time used for the 60-second crazy mode, and
	/// checkpoint 0), then instantiates a new snowman 30 units above roadScript at a lateral
	/// offset.
	/// </summary>
	public void SpawnAbominableSnowman(road roadScript) {
		abominableIsDead = false;
		abmoniableStartTime = Time.time;
		crazySnowballMode = false;
		shoppingCartScript.commandCenterScript.gameManagerScript.SetCheckpoint(0, true);
		abominableSpawned = true;
		// offset1 is twice a value from GetRandomRange(-5,5); a draw of 3 places the snowman 6
		// units to the side, and the same offset is stored as currentOffset.
		int offset1 = levelSettingsScript.commandCenterScript.randomNumPoolScript.GetRandomRange(-5,5) * 2;
		Vector3 newPos = roadScript.transform.TransformPoint(offset1,30,0);
		GameObject newAbominableSnowman = (GameObject)Instantiate(abominableSnowman,newPos,roadScript.transform.rotation);
		abominableSnowmanScript = newAbominableSnowman.GetComponent<abominableSnowman>();
		abominableSnowmanScript.level_abmScript = this;
		abominableSnowmanScript.currentRoadBlockScript = roadScript;
		abominableSnowmanScript.shoppingCart = levelSettingsScript.commandCenterScript.shoppingCart.transform;
		abominableSnowmanScript.shoppingCartScript = levelSettingsScript.commandCenterScript.shoppingCartScript;
		abominableSnowmanScript.levelSettingsScript = levelSettingsScript;
		abominableSnowmanScript.currentOffset = offset1;
		// Each snowman gets its own life display, parked 100 units up, with the bar taken from its
		// first child; Reboot runs after all references are set.
		GameObject newLifeDisplay = (GameObject)Instantiate(lifeDisplay);
		abominableSnowmanScript.lifeDisplay = newLifeDisplay.transform;
		abominableSnowmanScript.lifeDisplayBar = newLifeDisplay.transform.GetChild(0).transform;
		newLifeDisplay.transform.position = Vector3.up*100;
		abominableSnowmanScript.Reboot();
	}
	
	/// <summary>
	/// Runs only if the cart is alive. It parents the container to the cart mesh at zero local
	/// offset, fills slots 1 to 9 from misc pool 12, and leaves dynamiteLeft at 10.
	/// </summary>
	public void SpawnDynamiteInCartContainer() {
		if(!shoppingCartScript.isDead) {
			dynamiteInCartActivated = true;
			dynamiteInCartContainer.transform.parent = shoppingCartScript.shoppingCartMesh;
			dynamiteInCartContainer.transform.localPosition = Vector3.zero;
			dynamiteInCartContainer.transform.localRotation = Quaternion.identity;
			dynamiteInCartContainer.SetActive(true);
			commandCenter commandCenterScript = shoppingCartScript.commandCenterScript;
			dynamiteLeft = 1;
			for(int i=1;i<=9;i++) {
				int newIndex = 12;//dynamiteInCart
				GameObject newDynamite;
				int index = commandCenterScript.miscObjTypeVancant[newIndex].Count;
				if(index > 0) {
					newDynamite = commandCenterScript.miscTypeParent[newIndex].GetChild(shoppingCartScript.commandCenterScript.miscObjTypeVancant[newIndex][index-1]).gameObject;
					commandCenterScript.miscObjTypeVancant[newIndex].RemoveAt(index-1);
				}
				else {
					// Pool growth here goes through the levelSettings of the cart's current road.
					shoppingCartScript.currentRoadBlockScript.levelSettingsScript.SpawnMiscObjToPool(newIndex);
					newDynamite = commandCenterScript.miscTypeParent[newIndex].GetChild(commandCenterScript.miscTypeParent[newIndex].childCount-1).gameObject;
				}
				
				newDynamite.transform.parent = dynamiteSpawnPoint[i];
				// The world position is set after parenting, so each stick starts 2 units above
				// the camera.
				newDynamite.transform.position = Camera.main.transform.position + Vector3.up * 2;
				newDynamite.transform.localRotation = Quaternion.identity;
				dynamiteInCart dynamiteInCartScript = newDynamite.GetComponent<dynamiteInCart>();
				dynamiteInCartScript.RebootDynamiteInCart(this,i);
				
				dynamiteLeft ++;
			}
			
			shoppingCartScript.inputManagerScript.level_abmScript = this;
			EnableDynamiteArm();
			
			//add ammo range bar
			shoppingCartScript.babyIKScript.SpawnRayGunDisplay(15);
			// The ammo display created by SpawnRayGunDisplay(15) is shown and animated; its bar
			// and text are linked to babyIK and reset to full, and ammo is set to rayGunAmmoFull.
			shoppingCartScript.babyIKScript.babyAmmoDisplay.SetActive(true);
			shoppingCartScript.babyIKScript.babyAmmoDisplay.animation.Play();
			rayGunDisplay rayGunDisplayScript = shoppingCartScript.babyIKScript.babyAmmoDisplay.GetComponent<rayGunDisplay>();
			shoppingCartScript.babyIKScript.rayGunDisplayBar = rayGunDisplayScript.rayGunDisplayBar;
			shoppingCartScript.babyIKScript.rayGunDisplayTxt = rayGunDisplayScript.rayGunDisplayTxt;
			shoppingCartScript.babyIKScript.rayGunDisplayBar.localScale = Vector3.one;
			shoppingCartScript.babyIKScript.rayGunDisplayTxt.text = "100%";
			shoppingCartScript.babyIKScript.rayGunAmmo = shoppingCartScript.babyIKScript.rayGunAmmoFull;
		}
	}
	
	/// <summary>
	/// Refills up to 2 dynamite per call while the snowman lives: with dynamiteMax 10, dynamiteLeft
	/// 9 gives 1 and dynamiteLeft 3 gives 2. Each refill reboots the stick under slot dynamiteLeft,
	/// or plays this object's audio when dynamiteLeft is 0. When the cart is already full, the full
	/// icon is shown at powerUpBox, so callers must pass a box in that case.
	/// </summary>
	public void SpawnDynamiteInCart(Transform powerUpBox = null) {
		if(!abominableSnowmanScript.isDead) {
			if(dynamiteLeft < dynamiteMax) {
				EnableDynamiteArm();
				int amountToSpawn = dynamiteMax - dynamiteLeft;
				if(amountToSpawn > 2) amountToSpawn = 2;
				for(int i=1;i<=amountToSpawn;i++) {
					if(dynamiteLeft > 0) {
						GameObject newDynamite = dynamiteSpawnPoint[dynamiteLeft].transform.GetChild(0).gameObject;
						dynamiteInCart dynamiteInCartScript = newDynamite.GetComponent<dynamiteInCart>();
						dynamiteInCartScript.RebootDynamiteInCart(this,i);
					}
					else {
						audio.Play();
					}
					dynamiteLeft ++;
				}
			}
			else {
				shoppingCartScript.commandCenterScript.ShowFullIcon(powerUpBox.position);
			}
		}
	}
	
	/// <summary>
	/// Enables the baby IK aimed at the camera rig's transform, sets justGotRayGun and shows the
	/// cart's dynamite object.
	/// </summary>
	public void EnableDynamiteArm() {
		shoppingCartScript.babyIKScript.enabled = true;
		shoppingCartScript.babyIKScript.armTarget = shoppingCartScript.commandCenterScript.cameraScript.transform;
		shoppingCartScript.babyIKScript.justGotRayGun = true;
		shoppingCartScript.dynamite.SetActive(true);
	}
	
	/// <summary>
	/// Reverses EnableDynamiteArm, except that armTarget is left unchanged.
	/// </summary>
	public void DisableDynamiteArm() {
		shoppingCartScript.babyIKScript.enabled = false;
		shoppingCartScript.babyIKScript.justGotRayGun = false;
		shoppingCartScript.dynamite.SetActive(false);
	}
}
