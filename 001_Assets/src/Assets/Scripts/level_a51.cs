/*
 * Runs a UFO encounter for one level. On Start it resets or clamps the saved checkpoint and
 * registers itself with the input manager. Once the cart is far enough into this level's roads, it
 * spawns either regular UFOs or the mother UFO. Each spawned UFO gets a back-reference to this
 * component. SpawnExplosion is the shared helper for pooled explosion effects, flame colliders and
 * distance-based sounds. SpawnUnfinishExplosions chains itself through Invoke to blow up a fixed
 * list of points in turn and, near the end, kills cars and knocks loose objects inside a large
 * sphere.
 */
using UnityEngine;

public class level_a51 : MonoBehaviour {
	private levelSettings levelSettingsScript;
	/// <summary>
	/// Upper limit on how many regular UFOs Start spawns at once.
	/// </summary>
	public int UFOinScene = 3;
	public int droneAttackCheckpoint = 6;
	/// <summary>
	/// Checkpoint value at which Start spawns the mother UFO instead of regular UFOs; the regular
	/// UFO count is taken from the gap to this value.
	/// </summary>
	public int motherUFOCheckpoint = 12;
	/// <summary>
	/// Set by SpawnMotherUFO before the pooled object is set up, and checked in Start so the mother
	/// UFO is not spawned a second time.
	/// </summary>
	public bool motherUFOSpawened;
	public int motherUFOStartHealth = 20;
	public int UFOStartHealth = 5;
	private randomNumPool randomNumPoolScript;
	public Transform[] unfinishExplosionPoints;
	/// <summary>
	/// Index of the next point in unfinishExplosionPoints; SpawnUnfinishExplosions advances it and
	/// nothing here resets it, so the sequence walks the array once.
	/// </summary>
	private int unfinishExplosionCount;
	public road unfinishRoadScript;
	public Vector3 unfinishSphereCastPos;
	
	private int layerMask = 532480;
	
	void Start () {
		levelSettingsScript = gameObject.GetComponent<levelSettings>();
		randomNumPoolScript = levelSettingsScript.commandCenterScript.gameManagerScript.randomNumPoolScript;
		
		levelSettingsScript.commandCenterScript.shoppingCartScript.inputManagerScript.level_a51Script = this;

		// Outside player level 9 the checkpoint always restarts at 0; on level 9 it is reset only
		// on the first road, and the in-game timeline is set up with false.
		if(levelSettingsScript.commandCenterScript.gameManagerScript.GetPlayerLevel() != 9) {
			levelSettingsScript.commandCenterScript.gameManagerScript.SetCheckpoint(0, true);		
		}
		else {
			if(levelSettingsScript.commandCenterScript.gameManagerScript.GetLevelRoadNum() == 1) {
				levelSettingsScript.commandCenterScript.gameManagerScript.SetCheckpoint(0, true);
			}
			levelSettingsScript.commandCenterScript.shoppingCartScript.UI_ingameScript.SetupTimeline(false);
		}
		
		road roadScript = levelSettingsScript.commandCenterScript.shoppingCartScript.currentRoadBlockScript;
		// UFOs appear only when the cart's current road block belongs to this level and its road
		// number has reached roadFixedActivationNum[2].
		if(roadScript.levelSettingsScript == levelSettingsScript && roadScript.levelRoadNum >= levelSettingsScript.roadFixedActivationNum[2]) {
			if(levelSettingsScript.commandCenterScript.gameManagerScript.GetCheckpoint() < motherUFOCheckpoint) {
				// Spawns the UFOs still needed to reach the mother UFO checkpoint, capped by
				// UFOinScene: with the defaults, checkpoint 10 gives 12-10=2 UFOs, while
				// checkpoint 0 gives 12, capped to 3.
				int UFOtospawn = motherUFOCheckpoint - levelSettingsScript.commandCenterScript.gameManagerScript.checkpoint;
				if(UFOtospawn > UFOinScene) UFOtospawn = UFOinScene;
				for(int i=1;i<=UFOtospawn;i++) {
					SpawnUFO();
				}
			}
			else {
				// A checkpoint at or past motherUFOCheckpoint is set back to exactly that value
				// before the mother UFO is spawned.
				levelSettingsScript.commandCenterScript.gameManagerScript.SetCheckpoint(motherUFOCheckpoint, true);
				if(!motherUFOSpawened) {
					SpawnMotherUFO();
				}
			}
		}
		
		babyIK babyIKScript = levelSettingsScript.commandCenterScript.shoppingCartScript.babyIKScript;
		babyIKScript.SpawnRayGunDisplay(9);
	}
	
	/// <summary>
	/// Takes a regular UFO from misc pool slot 13 and places it in the air relative to the first
	/// road in roadList.
	/// </summary>
	public void SpawnUFO() {
		GameObject newUFO = null;
		int newIndex = 13;
		// Pool pattern used by every spawn in this class: the vacant list holds child indices
		// under miscTypeParent for the slot, and the last index is taken and removed. When the
		// list is empty, SpawnMiscObjToPool adds an object and the parent's last child is used.
		int index = levelSettingsScript.commandCenterScript.miscObjTypeVancant[newIndex].Count;
		if(index > 0) {
			newUFO = levelSettingsScript.commandCenterScript.miscTypeParent[newIndex].GetChild(levelSettingsScript.commandCenterScript.miscObjTypeVancant[newIndex][index-1]).gameObject;
			levelSettingsScript.commandCenterScript.miscObjTypeVancant[newIndex].RemoveAt(index-1);
		}	
		else {
			levelSettingsScript.SpawnMiscObjToPool(newIndex);
			newUFO = levelSettingsScript.commandCenterScript.miscTypeParent[newIndex].GetChild(levelSettingsScript.commandCenterScript.miscTypeParent[newIndex].childCount-1).gameObject;
		}
		ufo ufoScript = newUFO.GetComponent<ufo>();
		ufoScript.shoppingCartScript = levelSettingsScript.commandCenterScript.shoppingCartScript;
		ufoScript.level_a51Script = this;
		// Local offset on roadList[0]: x is a multiple of 4, y a multiple of 10, and z a multiple
		// of 10 behind the road origin; if the random calls return -2, 2 and -15, the UFO targets
		// local (-8, 20, -150).
		Vector3 newPos = levelSettingsScript.commandCenterScript.shoppingCartScript.commandCenterScript.roadList[0].transform.TransformPoint(randomNumPoolScript.GetRandomRange(-5,5)*4,randomNumPoolScript.GetRandomRange(1,3)*10,randomNumPoolScript.GetRandomRange(-20,-10)*10);
		ufoScript.targetPos = newPos;
		// lastUFOPos lies 1000 units further along the road's backward direction from the target.
		ufoScript.lastUFOPos = newPos + levelSettingsScript.commandCenterScript.shoppingCartScript.commandCenterScript.roadList[0].transform.TransformDirection(Vector3.back)*1000;
		// Setup runs before SetActive, once the cart, the owner and both positions are assigned.
		ufoScript.Setup();

		newUFO.SetActive(true);
		// While time is paused, no physics step runs to apply a rigidbody position, so the
		// transform is moved directly instead.
		if(Time.timeScale == 0) {
			newUFO.transform.position = newPos;
		}
		else {
			newUFO.rigidbody.position = newPos;
		}
	}
	
	/// <summary>
	/// Marks the mother UFO as spawned first, then pulls it from misc pool slot 14. It is placed at
	/// local (0, 20, -100) on roadList[0] before Setup, with lastUFOPos 1000 units behind that
	/// point.
	/// </summary>
	public void SpawnMotherUFO() {
		motherUFOSpawened = true;
		GameObject newUFO = null;
		int newIndex = 14;
		int index = levelSettingsScript.commandCenterScript.miscObjTypeVancant[newIndex].Count;
		if(index > 0) {
			newUFO = levelSettingsScript.commandCenterScript.miscTypeParent[newIndex].GetChild(levelSettingsScript.commandCenterScript.miscObjTypeVancant[newIndex][index-1]).gameObject;
			levelSettingsScript.commandCenterScript.miscObjTypeVancant[newIndex].RemoveAt(index-1);
		}	
		else {
			levelSettingsScript.SpawnMiscObjToPool(newIndex);
			newUFO = levelSettingsScript.commandCenterScript.miscTypeParent[newIndex].GetChild(levelSettingsScript.commandCenterScript.miscTypeParent[newIndex].childCount-1).gameObject;
		}
		Vector3 targetPos = levelSettingsScript.commandCenterScript.roadList[0].transform.TransformPoint(0,20,-100);
		newUFO.transform.position = targetPos;
		motherUFO motherUFOscript = newUFO.GetComponent<motherUFO>();
		motherUFOscript.shoppingCartScript = levelSettingsScript.commandCenterScript.shoppingCartScript;
		motherUFOscript.lastUFOPos = targetPos + levelSettingsScript.commandCenterScript.shoppingCartScript.commandCenterScript.roadList[0].transform.TransformDirection(Vector3.back)*1000;
		motherUFOscript.level_a51Script = this;		
		motherUFOscript.Setup();
		newUFO.SetActive(true);
	}
	
	public void SpawnExplosion(bool isSpray, Vector3 hitPos, bool needFlameCollier, road roadScript) {
		// Distance to the main camera decides both whether a spray effect is shown and which sound
		// set plays; it is computed even when no visual spawns.
		float distance = Vector3.Distance(hitPos,Camera.main.transform.position);
		// Non-spray explosions always show; spray effects (pool slot 0) show only within 120 units
		// of the camera.
		if(!isSpray || distance < 120) {
			int index;
			if(isSpray) index = 0;
			else index = 15;//ufoExplosion
			
			GameObject newExplosion = null;
			int indexTotal = levelSettingsScript.commandCenterScript.miscObjTypeVancant[index].Count;
			if(indexTotal > 0) {
				newExplosion = levelSettingsScript.commandCenterScript.miscTypeParent[index].GetChild(levelSettingsScript.commandCenterScript.miscObjTypeVancant[index][indexTotal-1]).gameObject;
				levelSettingsScript.commandCenterScript.miscObjTypeVancant[index].RemoveAt(indexTotal-1);
			}	
			else {
				levelSettingsScript.SpawnMiscObjToPool(index);
				newExplosion = levelSettingsScript.commandCenterScript.miscTypeParent[index].GetChild(levelSettingsScript.commandCenterScript.miscTypeParent[index].childCount-1).gameObject;
			}
			// The Detonator receives its command center, is placed at hitPos and activated, and
			// only then is Explode called.
			Detonator detonatorScript = newExplosion.GetComponent<Detonator>();
			detonatorScript.commandCenterScript = levelSettingsScript.commandCenterScript;
			newExplosion.transform.position = hitPos;
			newExplosion.SetActive(true);
			detonatorScript.Explode();
		}
		
		// The flame object gets its collider enabled and is added to the given road's
		// flameSpawnedList, so roadScript must be non-null whenever needFlameCollier is true.
		if(needFlameCollier) {
			int newIndex = 2;//flame
			GameObject newObj = null;
			int index = levelSettingsScript.commandCenterScript.miscObjTypeVancant[newIndex].Count;
			if(index > 0) {
				newObj = levelSettingsScript.commandCenterScript.miscTypeParent[newIndex].GetChild(levelSettingsScript.commandCenterScript.miscObjTypeVancant[newIndex][index-1]).gameObject;
				levelSettingsScript.commandCenterScript.miscObjTypeVancant[newIndex].RemoveAt(index-1);
			}	
			else {
				levelSettingsScript.SpawnMiscObjToPool(newIndex);
				newObj = levelSettingsScript.commandCenterScript.miscTypeParent[newIndex].GetChild(levelSettingsScript.commandCenterScript.miscTypeParent[newIndex].childCount-1).gameObject;
			}
			newObj.SetActive(true);
			if(newIndex == 2) newObj.collider.enabled = true;
			newObj.transform.position = hitPos;
			roadScript.flameSpawnedList.Add(newObj);
		}
		
		//spawn explosion sound
		if(distance < 50) {
			// Sound plays on every call, including far sprays that were skipped: within 50 units a
			// clip from explosionClip, otherwise one from explosionClipFar, with the index picked
			// by GetRandomRange(0,1).
			levelSettingsScript.commandCenterScript.PlaySoundEffects(levelSettingsScript.commandCenterScript.explosionClip[randomNumPoolScript.GetRandomRange(0,1)],1);
		}
		else {
			levelSettingsScript.commandCenterScript.PlaySoundEffects(levelSettingsScript.commandCenterScript.explosionClipFar[randomNumPoolScript.GetRandomRange(0,1)],1);
		}
	}

	
	/// <summary>
	/// Each call plays explosionClip[2], explodes the current point and, while points remain,
	/// schedules itself again after a random 0.2 to 0.6 seconds; unfinishExplosionPoints must hold
	/// at least one point.
	/// </summary>
	public void SpawnUnfinishExplosions() {
		levelSettingsScript.commandCenterScript.PlaySoundEffects(levelSettingsScript.commandCenterScript.explosionClip[2],1);
		SpawnExplosion(false, unfinishExplosionPoints[unfinishExplosionCount].position, false, unfinishRoadScript);
		unfinishExplosionCount ++;
		if(unfinishExplosionCount < unfinishExplosionPoints.Length) {
			Invoke("SpawnUnfinishExplosions", randomNumPoolScript.GetRandomNormalized(0.2f,0.6f));
			// Trace with 4 points: the third call advances the count to 3, which equals Length-1,
			// so the sweep runs once, with forces centred on the last point before the fourth call
			// explodes it. With a single point, the sweep never runs.
			if(unfinishExplosionCount == unfinishExplosionPoints.Length-1) {
				// A sphere cast of radius 150 over 0.01 units acts as an overlap test around
				// unfinishSphereCastPos, filtered by layerMask.
				RaycastHit[] allHits = Physics.SphereCastAll(unfinishSphereCastPos, 150, Vector3.up, 0.01f, layerMask);
				for (int i = 0; i < allHits.Length; i++) {
					GameObject hitObj = allHits[i].collider.gameObject;
					// Layer 13 objects and other objects carrying a car component get the same
					// handling: living cars die and are pushed from the last point, bikes with
					// force 1500 and other cars with 3000, radius 200, upward modifier 10.
					if(hitObj.layer == 13) {
						car carScript = hitObj.GetComponent<car>();
						if(carScript != null && !carScript.isDead) {
							carScript.CarDeath();
							if(carScript.isBike) {
								allHits[i].collider.rigidbody.AddExplosionForce(1500, unfinishExplosionPoints[unfinishExplosionCount].position, 200.0F, 10.0F);
							}
							else {
								allHits[i].collider.rigidbody.AddExplosionForce(3000, unfinishExplosionPoints[unfinishExplosionCount].position, 200.0F, 10.0F);
							}
						}
					}
					else {
						car carScript = hitObj.GetComponent<car>();
						if(carScript != null) {
							if(!carScript.isDead) {
								carScript.CarDeath();
								if(carScript.isBike) {
									allHits[i].collider.rigidbody.AddExplosionForce(1500, unfinishExplosionPoints[unfinishExplosionCount].position, 200.0F, 10.0F);
								}
								else {
									allHits[i].collider.rigidbody.AddExplosionForce(3000, unfinishExplosionPoints[unfinishExplosionCount].position, 200.0F, 10.0F);
								}
							}							
						}
						else if(hitObj.rigidbody.drag == 11) {
							// The body leaves kinematic mode, loses all constraints, is spun
							// around y and is pushed from the last point.
							hitObj.rigidbody.isKinematic = false;
							hitObj.rigidbody.constraints = RigidbodyConstraints.None;
							hitObj.rigidbody.AddTorque(0,7000,0);
							hitObj.rigidbody.drag = 3;
							hitObj.rigidbody.AddExplosionForce(3000, unfinishExplosionPoints[unfinishExplosionCount].position, 200.0F, 10.0F);
							// The press component must sit on the third child; the first rigidbody
							// of its ragdoll gets the same push.
							press pressScript = hitObj.transform.GetChild(2).GetComponent<press>();
							pressScript.ToRagdoll();
							pressScript.myRigidbodies[0].AddExplosionForce(3000, unfinishExplosionPoints[unfinishExplosionCount].position, 200.0F, 10.0F);
						}
					}
				}
			}
		}
	}
}
