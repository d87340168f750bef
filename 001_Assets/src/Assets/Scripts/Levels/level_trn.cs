/*
 * Drives a train-themed level. On start it reorders two fixed road picks, then sets or resumes the
 * checkpoint. After that, once the shopping cart reaches one of this level's road blocks, it
 * spawns that checkpoint's train or hand car a single time. SpawnTrain takes a car from the shared
 * vacant-object pool, aims it along the road's path targets and links it to
 * lastSpawnedTrainScript, so the calls for one train must run in car order. Each physics step also
 * fades the train sound by distance and, while isDetouring is set, clamps the cart's turn in the
 * air and judges its landing on the detour road.
 */
using UnityEngine;

public class level_trn : MonoBehaviour {

	public levelSettings levelSettingsScript;
	
	/// <summary>
	/// Car count of the current train; SpawnTrain compares trainNum with it to choose the exit car
	/// and the car whose sound is tracked.
	/// </summary>
	public int totalTrainsToSpawn;
	public bool trainSpawned = false;
	/// <summary>
	/// Index into commandCenterScript.roadList of the road block where trains start.
	/// </summary>
	public int spawnTrainRoadNum = 2;
	
	public Material[] trainMaterial;

	public GameObject tunnelRightTurn;
	public handCar handCarScript;
	private shoppingCart shoppingCartScript;
	private bool handCarSpawned = false;

	public bool needTrainNoise = false;
	public Transform trainToTrackForNoise;

	private Transform shoppingCart;
	
	public train lastSpawnedTrainScript;
	public int trainNumToNextDisable;
	
	public bool isDetouring = false;
	public road detourRoadScript;
	/// <summary>
	/// Chooses the detour handling in FixedUpdate: 0 does nothing, and 1 runs the air-turn clamp
	/// and the landing check.
	/// </summary>
	public int detourType;
	/// <summary>
	/// Yaw in degrees that the cart's heading is clamped around while it jumps during a type-1
	/// detour.
	/// </summary>
	public float detourRotLimitCenter;

	// Temporaly used while train spawning. may not be used after development.
	public train inTunnelCabooseScript;
	

	void Start () {
	
		levelSettingsScript = gameObject.GetComponent<levelSettings>();
		shoppingCartScript = levelSettingsScript.commandCenterScript.shoppingCartScript;
		shoppingCart = shoppingCartScript.transform;


		// randomize right or left immediately.
		Transform[] roadPlicksTemp = new Transform[2];
		// Both slots are copied before either is overwritten. In game mode 0 each slot then gets
		// one of the two at random, independently, so both slots can end up holding the same road.
		roadPlicksTemp[0] = levelSettingsScript.fixedRoadPool[2];
		roadPlicksTemp[1] = levelSettingsScript.fixedRoadPool[3];
		if (levelSettingsScript.commandCenterScript.gameManagerScript.gameMode == 0) {
			if (levelSettingsScript.commandCenterScript.randomNumPoolScript.GetRandomBool()) {
				levelSettingsScript.fixedRoadPool[2] = roadPlicksTemp[0];
			}
			else {
				levelSettingsScript.fixedRoadPool[2] = roadPlicksTemp[1];	
			}
			if (levelSettingsScript.commandCenterScript.randomNumPoolScript.GetRandomBool()) {
				levelSettingsScript.fixedRoadPool[3] = roadPlicksTemp[0];
			}
			else {
				levelSettingsScript.fixedRoadPool[3] = roadPlicksTemp[1];	
			}
		}


		// Outside player level 12 the checkpoint is set back to 0. In level 12 it is reset only on
		// road number 1; otherwise game mode 0 resumes from the saved checkpoint.
		if (levelSettingsScript.commandCenterScript.gameManagerScript.GetPlayerLevel() != 12) {
			levelSettingsScript.commandCenterScript.gameManagerScript.SetCheckpoint(0, true);
		}
		else {
			if (levelSettingsScript.commandCenterScript.gameManagerScript.GetLevelRoadNum() == 1) {
				levelSettingsScript.commandCenterScript.gameManagerScript.SetCheckpoint(0, true);

				levelSettingsScript.commandCenterScript.gameManagerScript.levelElementCount = 1;
			}
			else if (levelSettingsScript.commandCenterScript.gameManagerScript.gameMode == 0) { 
				// The element count is one more than the stored checkpoint.
				levelSettingsScript.commandCenterScript.gameManagerScript.levelElementCount = levelSettingsScript.commandCenterScript.gameManagerScript.GetCheckpoint() + 1;

				// * erase later roadpicks until no more checkpoint
				int checkpointStarter = levelSettingsScript.commandCenterScript.gameManagerScript.checkpoint + 1;
				// Shifts later road picks down so that slot 2 onward starts just after the
				// checkpoint. With checkpoint 2 (starter 3) and roadFixed.Length 8, i runs 1 to 4
				// and slots 2 to 5 take slots 4 to 7.
				for (int i = 1; i <= levelSettingsScript.roadFixed.Length - (checkpointStarter + 1); i++) {
						levelSettingsScript.fixedRoadPool[1 + i] = levelSettingsScript.fixedRoadPool[checkpointStarter + 1 + (i - 1)];
				}
			}
				
			shoppingCartScript.UI_ingameScript.SetupTimeline(false);
			
			// camera flare back on.
			Behaviour halo = (Behaviour)Camera.main.GetComponent("FlareLayer");
            // Only the level-12 branch turns the camera's flare layer back on, looked up by its
            // component name.
            halo.enabled = true;
		}
	}

	
	void FixedUpdate() {
		if (trainSpawned == false) {
			// Spawning waits until the cart's current road block belongs to this level, and
			// trainSpawned limits it to one spawn. Checkpoints outside 0 to 4 spawn nothing and
			// keep checking.
			if (shoppingCartScript.currentRoadBlockScript.levelSettingsScript == levelSettingsScript) {
				switch(levelSettingsScript.commandCenterScript.gameManagerScript.GetCheckpoint()) 
				{
					case 0:
					case 1:
					
						inTunnelCabooseScript = null;
						totalTrainsToSpawn = 13;
						
						road roadBlockToSpawnScript = levelSettingsScript.commandCenterScript.roadList[spawnTrainRoadNum].GetComponent<road>();
						// Checkpoints 0 and 1 start a forward 13-car train at the middle path
						// target of the spawn road; for example, 20 targets gives index 10.
						SpawnTrain(roadBlockToSpawnScript, Mathf.FloorToInt(roadBlockToSpawnScript.pathTargets.Length * .5f), totalTrainsToSpawn, false);
						trainSpawned = true;
						trainNumToNextDisable = totalTrainsToSpawn;
						break;
						
					case 2:
						inTunnelCabooseScript = null;
						totalTrainsToSpawn = 13;
						
						road roadBlockToSpawnScript0 = levelSettingsScript.commandCenterScript.roadList[spawnTrainRoadNum].GetComponent<road>();
						// Checkpoint 2 starts a single car at the road's last path target, and
						// SpawnTrain makes it run backward at this checkpoint.
						SpawnTrain(roadBlockToSpawnScript0, roadBlockToSpawnScript0.pathTargets.Length - 1, 1, false);
						trainSpawned = true;
						trainNumToNextDisable = 1;
						break;
						
					case 3:
						inTunnelCabooseScript = null;

						SpawnHandCar();
						trainSpawned = true;
						
						// Checkpoint 3 spawns only the hand car and sets the next fixed-road
						// activation three road numbers ahead.
						levelSettingsScript.roadFixedActivationNum[levelSettingsScript.nextRoadFixedActivationNum] = levelSettingsScript.levelRoadNum + 3;
						break;
						
					case 4:
						inTunnelCabooseScript = null;

						totalTrainsToSpawn = 13;
						
						// Checkpoint 4 sets two consecutive activation entries one apart; for
						// example, levelRoadNum 5 gives 6 and 7.
						levelSettingsScript.roadFixedActivationNum[levelSettingsScript.nextRoadFixedActivationNum] = levelSettingsScript.levelRoadNum + 1;
						levelSettingsScript.roadFixedActivationNum[levelSettingsScript.nextRoadFixedActivationNum + 1] = levelSettingsScript.roadFixedActivationNum[levelSettingsScript.nextRoadFixedActivationNum] + 1;
						
						// handCarSpawned keeps a second hand car from being taken from the pool.
						if (!handCarSpawned) {
							SpawnHandCar();
						}
						// The hand car gets the road number one past this level's.
						handCarScript.spawnTrainLevelRoadNum = levelSettingsScript.levelRoadNum + 1;
						
						trainSpawned = true;
						break;
				}
			}
		}
		
		
		// Sound starts only once the tracked car is within 60 units of the cart. After that, each
		// step moves the volume 0.25 × deltaTime of the way toward 1; at deltaTime 0.02 that is
		// 0.5% of the gap.
		if (needTrainNoise) {
			if (!audio.isPlaying) {
	
				if (Vector3.Distance(trainToTrackForNoise.position, shoppingCart.position) < 60) {
					audio.Play();
				}
			}
			else {
				audio.volume = Mathf.Lerp(audio.volume, 1.0f, 0.25f * Time.deltaTime);
			}
		}
		else {
			// When sound is no longer needed the volume decays toward 0, and playback stops below
			// 0.01, with the volume reset to exactly 0.
			if (audio.isPlaying) {
				audio.volume = Mathf.Lerp(audio.volume, 0.0f, Time.deltaTime);
				if (audio.volume < 0.01f) {
					audio.Stop();
					audio.volume = 0.0f;
				}
			}
		}
		
		
		if (isDetouring) {
			switch (detourType) {
				
				case 0:
					break;
					
				case 1:
					// check direction turn.
					if (shoppingCartScript.inputManagerScript.isJumping) {
						// In the air the cart's yaw is kept within 135 degrees of
						// detourRotLimitCenter. A delta of 150 rotates by 135 - 150 = -15, leaving
						// it at 135; a delta of -160 rotates by +25.
						float rotationDelta = Mathf.DeltaAngle(detourRotLimitCenter,  shoppingCart.eulerAngles.y);
						if (Mathf.Abs(rotationDelta) > 135.0f) {	
							if (rotationDelta < 0) {
								shoppingCart.Rotate(0, -135.0f - rotationDelta, 0);
							}
							else {
								shoppingCart.Rotate(0, 135.0f - rotationDelta, 0);
							}
						}
					}
					else {	
						/*	DETOUR TURN
						 *	
						 *	 	........... 
						 *		... 4  4 ...     this one will be default
						 *		.3 5  5  3.
						 *		.3 5  5  3.
						 *		.3 1  1  3.
						 *		... 2  2 ...
						 * 		...........
						 *
						*/
						if (shoppingCartScript.currentRoadBlockScript == detourRoadScript) {
							// On landing on the detour road, the cart's position in the road's
							// local frame picks a region, and each region starts its search at a
							// different path target: 43, 28, 14 or 0.
							Vector3 localPos = detourRoadScript.transform.InverseTransformPoint(shoppingCart.position);
							if (localPos.z > 38.00f) {
								// 4-5
								if (localPos.x > -43.00f) {
									// If no later target is still ahead of the cart, the last
									// target is kept as the default.
									shoppingCartScript.targetMarkerNum = detourRoadScript.pathTargets.Length - 1;
									for (int i = 43; i < detourRoadScript.pathTargets.Length; i++) {
										// The first target for which the cart has negative local
										// z, so the cart is still behind it, becomes the cart's
										// target marker.
										if (detourRoadScript.pathTargets[i].InverseTransformPoint(shoppingCart.position).z < 0) {
											shoppingCartScript.targetMarkerNum = i;
											break;
										}
									}
								}
								// 3-5 and 3-4
								else {
									for (int i = 28; i < detourRoadScript.pathTargets.Length; i++) {
										if (detourRoadScript.pathTargets[i].InverseTransformPoint(shoppingCart.position).z < 0) {
											shoppingCartScript.targetMarkerNum = i;
											break;
										}
									}
								}
							}
							else if (localPos.x < -49.00f) {
								for (int i = 14; i < detourRoadScript.pathTargets.Length; i++) {
									if (detourRoadScript.pathTargets[i].InverseTransformPoint(shoppingCart.position).z < 0) {
										shoppingCartScript.targetMarkerNum = i;
										break;
									}
								}
							}
							else {
								for (int i = 0; i < detourRoadScript.pathTargets.Length; i++) {
									if (detourRoadScript.pathTargets[i].InverseTransformPoint(shoppingCart.position).z < 0) {
										shoppingCartScript.targetMarkerNum = i;
										break;
									}
								}
							}
						}
						else {	// temporaly.
						}
										
						// The landing kills the cart if its yaw differs from the target marker's
						// yaw by more than turnLimit. Otherwise its forces are cleared and an
						// upward push and a spin are applied.
						if (Mathf.Abs(Mathf.DeltaAngle(shoppingCartScript.currentRoadBlockScript.pathTargets[shoppingCartScript.targetMarkerNum].eulerAngles.y, shoppingCart.eulerAngles.y)) > shoppingCartScript.turnLimit) {
							shoppingCartScript.Death("hitObsticle");
						}
						else {
							shoppingCartScript.inputManagerScript.StopAllForces();
							shoppingCart.rigidbody.AddForce(Vector3.up * 500.0f);
							shoppingCartScript.shoppingCartMesh.rigidbody.AddTorque(Vector3.up * 300.0f);
						}
						// Clearing both flags ends the detour, so the landing check runs once per
						// detour.
						detourRoadScript.overrideTurnLimit = false;
						isDetouring = false;
					}
					break;	
			}
		}
	}
	

	
	
	/// <summary>
	/// Places one car from the pool at a path target of the given road, aims it along the path and
	/// links it to lastSpawnedTrainScript. It then sets the car up as an engine, exit car or middle
	/// car from trainNum. A tunnel train always travels backward.
	/// </summary>
	public void SpawnTrain(road roadBlockToSpawnScript, int pathTargetNum, int trainNum, bool isInTunnelTrain) {
		Transform spawnOrigin = roadBlockToSpawnScript.pathTargets[pathTargetNum];
		Vector3 spawnPosition = roadBlockToSpawnScript.pathTargets[pathTargetNum].position;
		
		bool activateOnMeet = true;
		Quaternion spawnRotation = Quaternion.identity;
		int checkpoint;

		
		// Checkpoints 3 and 4 outside the tunnel keep the identity rotation and forward travel.
		if (!isInTunnelTrain) {
			checkpoint = levelSettingsScript.commandCenterScript.gameManagerScript.GetCheckpoint();
			switch(checkpoint)
			{
				case 0:
				case 1:
					// A forward car faces away from the point two targets behind it. Near the road
					// start that point is read from the previous road at index 2 - pathTargetNum;
					// for example, pathTargetNum 1 reads index 1 there.
					if (pathTargetNum - 2 < 0) {
						spawnRotation = Quaternion.LookRotation(spawnOrigin.position - roadBlockToSpawnScript.previousRoadScript.pathTargets[-(pathTargetNum - 2)].position, Vector3.up);
					}
					else {
						spawnRotation = Quaternion.LookRotation(spawnOrigin.position - roadBlockToSpawnScript.pathTargets[pathTargetNum - 2].position, Vector3.up);
					}
					
					activateOnMeet = true;
					break;
					
				case 2:
					// A backward car faces away from the point two targets ahead. Past the road
					// end that point comes from the next road; with 20 targets and pathTargetNum
					// 19, it reads next-road index 21 - 19 = 2.
					if (pathTargetNum + 2 > roadBlockToSpawnScript.pathTargets.Length - 1) {
						spawnRotation = Quaternion.LookRotation(spawnOrigin.position - roadBlockToSpawnScript.nextRoadScript.pathTargets[pathTargetNum + 2 - (roadBlockToSpawnScript.pathTargets.Length - 1)].position, Vector3.up);
					}
					else {
						spawnRotation = Quaternion.LookRotation(spawnOrigin.position - roadBlockToSpawnScript.pathTargets[pathTargetNum + 2].position, Vector3.up);
					}
					activateOnMeet = false;
					break;
			}
		}
		else {
			if (pathTargetNum + 2 > roadBlockToSpawnScript.pathTargets.Length - 1) {
				spawnRotation = Quaternion.LookRotation(spawnOrigin.position - roadBlockToSpawnScript.nextRoadScript.pathTargets[pathTargetNum + 2 - (roadBlockToSpawnScript.pathTargets.Length - 1)].position, Vector3.up);
			}
			else {
				spawnRotation = Quaternion.LookRotation(spawnOrigin.position - roadBlockToSpawnScript.pathTargets[pathTargetNum + 2].position, Vector3.up);
			}
			activateOnMeet = false;
		}
		

			
		int categoryNum;
		// Car 1 uses category 5. A car uses 6 when the checkpoint is 0, it is the last car, travel
		// is backward or it is a tunnel train; otherwise it gets 6 or 7 at random.
		if (trainNum == 1) {
			categoryNum = 5;	// train eng.
		}
		else if (levelSettingsScript.commandCenterScript.gameManagerScript.GetCheckpoint() == 0 || trainNum == totalTrainsToSpawn || !activateOnMeet || isInTunnelTrain) {
			categoryNum = 6;
		}
		else if (levelSettingsScript.commandCenterScript.randomNumPoolScript.GetRandomBool()) {
			categoryNum = 6;
		}
		else {
			categoryNum = 7;
		}
			
		// Takes the category's last vacant index, removes it from the list and activates that
		// child, so the list must not be empty.
		int spawnObjectListElementCount = levelSettingsScript.commandCenterScript.miscObjTypeVancant[categoryNum].Count;
		GameObject spawnObject = levelSettingsScript.commandCenterScript.miscTypeParent[categoryNum].GetChild(levelSettingsScript.commandCenterScript.miscObjTypeVancant[categoryNum][spawnObjectListElementCount - 1]).gameObject;
		
		levelSettingsScript.commandCenterScript.miscObjTypeVancant[categoryNum].RemoveAt(spawnObjectListElementCount - 1);
		spawnObject.SetActive(true);
		spawnObject.transform.position = spawnPosition;
		spawnObject.transform.rotation = spawnRotation;
		train spawnObjectScript = spawnObject.GetComponent<train>();
		
		// * CONFIGURING trainScripts BEGIN
		
		// * UPDATE TARGET POINTS
		
		spawnObjectScript.currentRoadBlockScript = roadBlockToSpawnScript;
		// Going forward, the new car is linked ahead of the previous one and heads for the next
		// target. Past the road end it wraps to target 1 of the next road.
		if (activateOnMeet) {
			if (lastSpawnedTrainScript != null) {
				spawnObjectScript.followingTrainScript = lastSpawnedTrainScript;
				lastSpawnedTrainScript.trainInFrontScript = spawnObjectScript;
				if (spawnObjectScript.trainFlatCarJumpScript != null) {
					spawnObjectScript.trainFlatCarJumpScript.gameObject.SetActive(true);
					
					
					if (lastSpawnedTrainScript.trainFlatCarJumpScript != null) {
						lastSpawnedTrainScript.trainFlatCarJumpScript.gameObject.SetActive(false);
					}
				}
			}
			else {
				spawnObjectScript.followingTrainScript = null;
			}
			spawnObjectScript.trainInFrontScript = null;
			spawnObjectScript.targetPoint = pathTargetNum + 1;
			spawnObjectScript.previousRoadBlockScript = roadBlockToSpawnScript.previousRoadScript;
			if (spawnObjectScript.targetPoint > spawnObjectScript.currentRoadBlockScript.pathTargets.Length - 1) {
				spawnObjectScript.currentRoadBlockScript = roadBlockToSpawnScript.nextRoadScript;
				spawnObjectScript.previousRoadBlockScript = roadBlockToSpawnScript;
				spawnObjectScript.targetPoint = 1;
			}
		}
		else {
			// Going backward, the new car trails the previous one and heads for the previous
			// target. Below 0 it wraps to Length - 2 of the previous road.
			if (lastSpawnedTrainScript != null) {
				lastSpawnedTrainScript.followingTrainScript = spawnObjectScript;
				spawnObjectScript.trainInFrontScript = lastSpawnedTrainScript;
			}
			else {
				spawnObjectScript.trainInFrontScript = null;
			}
			spawnObjectScript.followingTrainScript = null;
			spawnObjectScript.targetPoint = pathTargetNum - 1;
			spawnObjectScript.previousRoadBlockScript = roadBlockToSpawnScript.nextRoadScript;
			if (spawnObjectScript.targetPoint < 0) {
				spawnObjectScript.currentRoadBlockScript = roadBlockToSpawnScript.previousRoadScript;
				spawnObjectScript.previousRoadBlockScript = roadBlockToSpawnScript;
				spawnObjectScript.targetPoint = spawnObjectScript.currentRoadBlockScript.pathTargets.Length - 2;
			}
		}
		spawnObjectScript.targetPointPos = spawnObjectScript.currentRoadBlockScript.pathTargets[spawnObjectScript.targetPoint].position;
		
		
		spawnObjectScript.directionIsForward = activateOnMeet;
		spawnObjectScript.shoppingCartScript = shoppingCartScript;
		spawnObjectScript.level_trnScript = this;
		spawnObjectScript.trainNum = trainNum;
		
		
		// Tunnel cars take a material from range 3 to 5, except at checkpoint 4; all other cars
		// take one from range 0 to 2.
		if (!isInTunnelTrain || levelSettingsScript.commandCenterScript.gameManagerScript.GetCheckpoint() == 4) {
			spawnObject.renderer.material = trainMaterial[levelSettingsScript.commandCenterScript.randomNumPoolScript.GetRandomRange(0, 2)];
		}
		else {	// train inside tunnel
			spawnObject.renderer.material = trainMaterial[levelSettingsScript.commandCenterScript.randomNumPoolScript.GetRandomRange(3, 5)];
		}
		
		spawnObjectScript.isInTunnelTrain = isInTunnelTrain;
		
		// * CONFIGURING ENGINE/CABOOSE/SHADOWS BEGIN
		if (activateOnMeet) {
			
			// Every forward car is flagged as an engine, and car 1 is the exit car. The car whose
			// number equals totalTrainsToSpawn becomes the sound source.
			spawnObjectScript.isTrainEngine = true;
			if (trainNum == 1) {
				spawnObjectScript.isExitCar = true;
			}
			else {
				spawnObjectScript.isExitCar = false;
				if (trainNum == totalTrainsToSpawn) {
					trainToTrackForNoise = spawnObject.transform;
					InitializeTrainNoise();
				}
			}
			spawnObjectScript.shadowInTunnel.SetActive(false);
			spawnObjectScript.shadowOutside.SetActive(true);
		}
		else {
			if (isInTunnelTrain) {
				
				// In a backward train the last-numbered car is the exit car, and inside the tunnel
				// it is also stored as inTunnelCabooseScript.
				if (trainNum == totalTrainsToSpawn) {
					spawnObjectScript.isExitCar = true;
					inTunnelCabooseScript = spawnObjectScript;
				}
				else {
					spawnObjectScript.isExitCar = false;
				}
				if (levelSettingsScript.commandCenterScript.gameManagerScript.GetCheckpoint() == 4) {
					spawnObjectScript.meetingPointStage = 2;
				}
				else {
					spawnObjectScript.meetingPointStage = 0;
				}
				
				
				if (trainNum == 1) {
					// The first tunnel car takes its shadow from the road object's last name
					// character. "L" keeps 0 degrees, "R" turns 180, and anything else uses the
					// outside shadow.
					string roadObjName = roadBlockToSpawnScript.gameObject.name.Substring(roadBlockToSpawnScript.gameObject.name.Length - 1, 1);
					
					switch(roadObjName)
					{
						case "L":
							spawnObjectScript.shadowInTunnel.transform.localRotation = Quaternion.Euler(0, 0, 0);
							spawnObjectScript.shadowInTunnel.SetActive(true);
							spawnObjectScript.shadowOutside.SetActive(false);
							break;
						
						case "R":
							spawnObjectScript.shadowInTunnel.transform.localRotation = Quaternion.Euler(0, 180, 0);
							spawnObjectScript.shadowInTunnel.SetActive(true);
							spawnObjectScript.shadowOutside.SetActive(false);
							break;
						
						default:
							spawnObjectScript.shadowInTunnel.SetActive(false);
							spawnObjectScript.shadowOutside.SetActive(true);
							break;
					}
				}
				else {
					// Later tunnel cars copy the previous car's shadow state, so they depend on an
					// earlier call having set lastSpawnedTrainScript.
					if (lastSpawnedTrainScript.shadowInTunnel.activeSelf) {
						spawnObjectScript.shadowInTunnel.transform.localRotation = lastSpawnedTrainScript.shadowInTunnel.transform.localRotation;

						spawnObjectScript.shadowInTunnel.SetActive(true);
					}
					else {
						spawnObjectScript.shadowInTunnel.SetActive(false);
					}
					if (lastSpawnedTrainScript.shadowOutside.activeSelf) {
						spawnObjectScript.shadowOutside.SetActive(true);
					}
					else {
						spawnObjectScript.shadowOutside.SetActive(false);
					}
				}
			}
			else {	// not in the tunnel
				if (trainNum == totalTrainsToSpawn) {
					spawnObjectScript.isExitCar = true;
				}
				else {
					spawnObjectScript.isExitCar = false;
				}
				
				spawnObjectScript.shadowInTunnel.SetActive(false);
				spawnObjectScript.shadowOutside.SetActive(true);
			}
			
			
			// In a backward train car 1 is the engine and sound source, and each later car points
			// trainInFrontScript at the previous car.
			if (trainNum == 1) {
				spawnObjectScript.isTrainEngine = true;
				trainToTrackForNoise = spawnObject.transform;
				InitializeTrainNoise();
			}
			else {
				spawnObjectScript.trainInFrontScript = lastSpawnedTrainScript;
				spawnObjectScript.isTrainEngine = false;
			}
		}
		// * CONFIGURING ENGINE/CABOOSE/SHADOWS END	
		
		
		spawnObjectScript.Reboot();
		
		// The next call links to this car.
		lastSpawnedTrainScript = spawnObjectScript;
	}
	
	
	/// <summary>
	/// Places the hand car from pool category 8 at the middle path target of roadList entry 1,
	/// tilted by that target's slope. It then points the handCar script on its "radar" child at the
	/// next target.
	/// </summary>
	void SpawnHandCar() {
		int spawnCategoryNum = 8;
		road roadBlockToSpawnScript = levelSettingsScript.commandCenterScript.roadList[1].GetComponent<road>();
		int pathTargetNum = Mathf.FloorToInt(roadBlockToSpawnScript.pathTargets.Length * .5f);
		Transform spawnOrigin = roadBlockToSpawnScript.pathTargets[pathTargetNum];
		Vector3 spawnPosition = spawnOrigin.position;
		Quaternion spawnRotation = spawnOrigin.rotation;
		
		
		spawnRotation *= Quaternion.Euler(roadBlockToSpawnScript.roadSpecsScript.pathTargetSlope[pathTargetNum], 0, 0);
		
		
		int spawnObjectListElementCount = levelSettingsScript.commandCenterScript.miscObjTypeVancant[spawnCategoryNum].Count;
		GameObject spawnObject = levelSettingsScript.commandCenterScript.miscTypeParent[spawnCategoryNum].GetChild(levelSettingsScript.commandCenterScript.miscObjTypeVancant[spawnCategoryNum][spawnObjectListElementCount - 1]).gameObject;
		
		levelSettingsScript.commandCenterScript.miscObjTypeVancant[spawnCategoryNum].RemoveAt(spawnObjectListElementCount - 1);
		spawnObject.SetActive(true);
		// Position and rotation go through the rigidbody rather than the transform.
		spawnObject.rigidbody.position = spawnPosition;
		spawnObject.rigidbody.rotation = spawnRotation;
		
		
		handCarScript = spawnObject.transform.Find("radar").GetComponent<handCar>();
		handCarScript.targetPoint = pathTargetNum + 1;
		handCarScript.targetPointPos = roadBlockToSpawnScript.pathTargets[handCarScript.targetPoint].position;
		handCarScript.currentRoadBlockScript = roadBlockToSpawnScript;
		handCarScript.shoppingCart = levelSettingsScript.commandCenterScript.shoppingCart.transform;
		handCarScript.level_trnScript = this;
		handCarScript.commandCenterScript = levelSettingsScript.commandCenterScript;
		
		
		handCarScript.Reboot();
		
		handCarSpawned = true;
	}
	
	
	/// <summary>
	/// Silences and stops the audio so that FixedUpdate restarts it by distance and fades it in
	/// from zero.
	/// </summary>
	public void InitializeTrainNoise() {
		audio.volume = 0.0f;
		audio.Stop();
		needTrainNoise = true;
	}

	
	
}
