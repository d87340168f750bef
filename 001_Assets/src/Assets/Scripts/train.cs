/*
 * Drives one car of a train along a chain of road blocks by stepping between their pathTargets
 * markers. Only the car flagged isTrainEngine moves itself. Each FixedUpdate it also drags its
 * followers, each of which keeps a 7 unit gap to the car in front. A car spawns the next car four
 * markers ahead when it first reaches a marker. Cars are returned to commandCenter's pools once
 * they are invisible and behind the shopping cart. The order of removal is coordinated through
 * level_trnScript.trainNumToNextDisable. In-tunnel engines replace their fixed speed with one
 * computed so the train reaches a meeting distance at the same time as the cart. Reboot must run
 * before a car is activated, and the first FixedUpdate after it only arms movement.
 */
using UnityEngine;

public class train : MonoBehaviour {

	public road currentRoadBlockScript;
	public road previousRoadBlockScript;
	public Transform rearConnectionPoint;
	public GameObject myLight;
	/// <summary>
	/// Picks which markers behind the car set its facing: three to four behind for engine-sized
	/// cars, two to three behind otherwise.
	/// </summary>
	public bool isEngineSize;
	public bool directionIsForward = true;
	public trainFlatCarJump trainFlatCarJumpScript;
	public float currentSpeed = 10;
	public GameObject shadowOutside;
	public GameObject shadowInTunnel;
	public Transform powerUpTarget;
	public shoppingCart shoppingCartScript;
	public commandCenter commandCenterScript;
	public bool canStartMoving;
	private Rigidbody myRigidbody;
	private Transform myTransform;
	/// <summary>
	/// Index into currentRoadBlockScript.pathTargets of the marker the car is heading to.
	/// </summary>
	public int targetPoint = 0;
	public Vector3 targetPointPos;
	public bool isTrainEngine;
	public train trainInFrontScript;
	public train followingTrainScript;
	public bool isExitCar;
	private float percentageTravelled;
	private Vector3 lookFromPos;
	private Vector3 lookToPos;
	private Vector3 travelDirection;
	private Vector3 newTargetPos;
	public Transform myPowerUp;
	public level_trn level_trnScript;
	public int trainNum;
	private bool childSpawned = false;
	private bool isDisabled = false;
	/// <summary>
	/// Speeds are in world units per second: 10 normally and 30 for an in-tunnel engine.
	/// </summary>
	private float normalSpeed = 10;
	private float inTunnelSpeed = 30;
	public bool isInTunnelTrain = false;
	public float lastShoppingCartDistanceToTarget = 0;
	/// <summary>
	/// Indexed by meetingPointStage, so each stage has its own target distance on the road block.
	/// </summary>
	public float[] meetingDistanceOnRoad;
	private float trainDistanceonRoad;
	public int meetingPointStage = 0;
	public train inTunnelCabooseScript;
	private float babyDistanceToMarker = 0;
	
	void Awake ()
	{
		myRigidbody = rigidbody;
		myTransform = transform;
	}
	
	/// <summary>
	/// Car 1 turns its light on only when travelling backward. The speed rules: a non-tunnel car
	/// uses 10. A tunnel car other than car 1 copies trainInFrontScript, so that link must already
	/// be set. Tunnel car 1 uses 10 at checkpoint 4 and 30 otherwise. Cars other than car 1 get a
	/// powerup unless they are tunnel cars away from checkpoint 4.
	/// </summary>
	public void Reboot(){
		commandCenterScript = shoppingCartScript.commandCenterScript;
		
		//Enable light if is engine
		if(trainNum == 1){
			if(directionIsForward){
				myLight.gameObject.SetActive(false);
			}
			else{
				myLight.gameObject.SetActive(true);
			}
		}
		
		if(!isInTunnelTrain){
			currentSpeed = normalSpeed;
		}
		else if(trainNum != 1){
			currentSpeed = trainInFrontScript.currentSpeed;
		}
		else if(commandCenterScript.gameManagerScript.GetCheckpoint() == 4){
			currentSpeed = normalSpeed;
		}
		else{
			currentSpeed = inTunnelSpeed;
		}
		
		if(trainNum != 1){
			if(!isInTunnelTrain){
				SpawnTrainPowerUp();
			}
			else if(commandCenterScript.gameManagerScript.checkpoint == 4){
				SpawnTrainPowerUp();
			}
		}
		
		isDisabled = false;
		// Clearing canStartMoving makes the first FixedUpdate skip movement and just set it again.
		canStartMoving = false;
		childSpawned = false;
		lastShoppingCartDistanceToTarget = 0;
	}
	
	void FixedUpdate () {
		//If all Targeted markers are loaded
		if(canStartMoving){
			//check if roadblock exist
			if(currentRoadBlockScript != null){
				//check if current roadblock is active
				if(currentRoadBlockScript.gameObject.activeSelf){
					//not yet deactivated
					if(shoppingCartScript.currentRoadBlockScript.roadBlock >= currentRoadBlockScript.roadBlock){
						// On the cart's own road block, a car is culled only once the cart's
						// marker number has passed the car's targetPoint. On a block the cart has
						// already passed, any invisible car is culled.
						if(shoppingCartScript.currentRoadBlockScript.roadBlock == currentRoadBlockScript.roadBlock){
							//Check if second child object is one step off screen
							if(shoppingCartScript.targetMarkerNum > targetPoint){
								//check for culling
								if(!renderer.isVisible){
									// DestroyTrain acts only on the car whose trainNum equals
									// trainNumToNextDisable, so the calls from other cars do
									// nothing and cars leave in sequence.
									DestroyTrain();
								}
							}
						}
						else{
							//check for culling
							if(!renderer.isVisible){
								DestroyTrain();
							}
						}
					}
				}
				//roadblock have deactivated
				else{
					//check for culling
					if(!renderer.isVisible){
						DestroyTrain();
					}
					//Destination hack
					else if(!directionIsForward){
						// A backward car on a deactivated block is retargeted 10 units behind
						// marker 0. That is the same stopping point used at the start of the
						// track.
						targetPointPos = currentRoadBlockScript.pathTargets[0].TransformPoint(Vector3.back * 10f);
					}
				}
				
				//Engine train control
				if(isTrainEngine){
					//If on meeting point
					if(isInTunnelTrain){
						// CalculateTargetMeetingSpeed returns a distance for this step. Dividing
						// by deltaTime turns it back into the speed that MoveAndRotate multiplies
						// by deltaTime.
						currentSpeed = CalculateTargetMeetingSpeed() / Time.deltaTime;
					}
					
					//If destroyed skip calculations
					if(isTrainEngine){
						MoveAndRotate();
						
						// MoveAndRotate may call SpawnChild, and a forward car above trainNum 1
						// gives up the engine role there. The flag is checked again so such a car
						// does not also drive the followers.
						if(isTrainEngine){
							MoveFollowingTrains();
						}
					}
				}
			}
			else{
				DestroyTrain();
			}
		}
		else{
			// Only an in-tunnel car 1 seeds lastShoppingCartDistanceToTarget, so its first speed
			// ratio has a previous sample to compare with.
			canStartMoving = true;
			if(isInTunnelTrain && trainNum == 1){
				CalculateBabyDistanceToMarker();
				lastShoppingCartDistanceToTarget = babyDistanceToMarker;
			}
		}
	}

	/// <summary>
	/// The car returns its powerup to the vacancy list keyed by the parent's sibling index. An exit
	/// car also reopens track and monkey spawning in the level settings. A backward car hands the
	/// engine role, and any meeting state, to its follower and advances trainNumToNextDisable. A
	/// forward car unlinks itself from the car in front and decrements the counter. Finally the car
	/// files its own sibling index as vacant and deactivates.
	/// </summary>
	private void DestroyTrain(){
		if(!isDisabled && level_trnScript.trainNumToNextDisable == trainNum){
			isDisabled = true;
			
			//Disable powerup if spawned
			if(myPowerUp != null){
				commandCenterScript.powerUpTypeVancant[myPowerUp.parent.GetSiblingIndex()].Add(myPowerUp.GetSiblingIndex());
				myPowerUp.gameObject.SetActive(false);
				myPowerUp = null;	
			}
			
			if(isExitCar){
				level_trnScript.lastSpawnedTrainScript = null;
				if(!isInTunnelTrain){
					if(commandCenterScript.gameManagerScript.gameMode == 0){
						// In gameMode 0 the slot at the current nextRoadFixedActivationNum index
						// gets levelRoadNum + 1. Other modes pick the slot at random and set the
						// slot after it to 999999.
						level_trnScript.levelSettingsScript.roadFixedActivationNum[level_trnScript.levelSettingsScript.nextRoadFixedActivationNum] = level_trnScript.levelSettingsScript.levelRoadNum + 1;
					}
					else{
						level_trnScript.levelSettingsScript.nextRoadFixedActivationNum = commandCenterScript.randomNumPoolScript.GetRandomRange(2,4);
						level_trnScript.levelSettingsScript.roadFixedActivationNum[level_trnScript.levelSettingsScript.nextRoadFixedActivationNum] = level_trnScript.levelSettingsScript.levelRoadNum + 1;
						level_trnScript.levelSettingsScript.roadFixedActivationNum[level_trnScript.levelSettingsScript.nextRoadFixedActivationNum + 1] = 999999; //Prevent additional track spawns
					}
					level_trnScript.levelSettingsScript.canSpawnMonkey = true;
				}
				level_trnScript.needTrainNoise = false;
			}
			if(!directionIsForward){
				//If this is the engine and not the last engine, open for next train to control
				if(isTrainEngine && !isExitCar){
					// The follower takes over mid-approach with the same stage, speed, last cart
					// sample and caboose, so the meeting calculation continues without a reset.
					followingTrainScript.isTrainEngine = true;
					if(isInTunnelTrain){
						followingTrainScript.meetingPointStage = meetingPointStage;
						followingTrainScript.currentSpeed = currentSpeed;
						followingTrainScript.lastShoppingCartDistanceToTarget = lastShoppingCartDistanceToTarget;
						followingTrainScript.meetingDistanceOnRoad = meetingDistanceOnRoad;
						followingTrainScript.inTunnelCabooseScript = inTunnelCabooseScript;
					}
				}
				level_trnScript.trainNumToNextDisable++;
			}
			else{
				if(!isTrainEngine){
					trainInFrontScript.followingTrainScript = null;
				}
				level_trnScript.trainNumToNextDisable--;
			}
			commandCenterScript.miscObjTypeVancant[transform.parent.GetSiblingIndex()].Add(transform.GetSiblingIndex());
			gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Returns the marker at targetPoint + offset, reaching into previousRoadBlockScript when the
	/// index leaves the current block. The last marker of one block is treated as the first of the
	/// next. Forward example: targetPoint 1 and offset -3 give -2, which maps to previous[Length -
	/// 3]. Backward example, with a current block of 10 markers: index 11 maps to previous[2].
	/// </summary>
	private Transform GetPathTargetTransform(int targetPointOffset){
		int pathTargetIndex = targetPoint + targetPointOffset;
		
		if(directionIsForward){
			if(pathTargetIndex < 0){
				return previousRoadBlockScript.pathTargets[previousRoadBlockScript.pathTargets.Length - 1 + pathTargetIndex];
			}
			else{
				return currentRoadBlockScript.pathTargets[pathTargetIndex];
			}
		}
		else{
			if(pathTargetIndex > currentRoadBlockScript.pathTargets.Length - 1){
				return previousRoadBlockScript.pathTargets[pathTargetIndex - (currentRoadBlockScript.pathTargets.Length - 1)];
			}
			else{
				return currentRoadBlockScript.pathTargets[pathTargetIndex];
			}
		}
	}
	
	/// <summary>
	/// Returns a per-step distance meant to bring the train to
	/// meetingDistanceOnRoad[meetingPointStage] in the same number of steps the cart needs. The
	/// ratio is the cart's remaining distance over the distance it covered since the last sample.
	/// For example, remaining 20 after 21 gives 20 steps, so a train 40 away moves 2 per step. The
	/// result is clamped at 0. Within 2 units of the point, the train keeps currentSpeed, which is
	/// the previous step's speed.
	/// </summary>
	private float CalculateTargetMeetingSpeed(){
		float shoppingCartRatio = 0;
		float trainDistanceToDest = 0;
		float tmpTargetMeetingSpeed = 0;
		
		// Once the cart is dead, the train just runs at the fixed 30 units per second.
		if(shoppingCartScript.isDead){
			tmpTargetMeetingSpeed = inTunnelSpeed * Time.deltaTime;
		}
		else{
			switch(meetingPointStage){
			//Approach the meeting point
			case 0:
				//Calculate trainDistanceOnRoad
				trainDistanceonRoad = currentRoadBlockScript.pathTargets[targetPoint].InverseTransformPoint(myRigidbody.position).z + currentRoadBlockScript.roadSpecsScript.markerToMarkerDist[targetPoint];
				
				CalculateBabyDistanceToMarker();
				
				shoppingCartRatio = babyDistanceToMarker / (lastShoppingCartDistanceToTarget - babyDistanceToMarker);
				trainDistanceToDest = (trainDistanceonRoad - meetingDistanceOnRoad[meetingPointStage]);
				tmpTargetMeetingSpeed = trainDistanceToDest/shoppingCartRatio;
				// Within 2 units, stage 1 begins. The caboose reference is cleared so that stage 1
				// first waits for the level's caboose.
				if(trainDistanceToDest < 2){
					meetingPointStage = 1;
					inTunnelCabooseScript = null;
				}
				lastShoppingCartDistanceToTarget = babyDistanceToMarker;
				break;
			//Train stop at point
			case 1:
				// Stages 1 and 2 measure from the caboose's rear connection point instead of this
				// car's position.
				if(inTunnelCabooseScript != null){
					trainDistanceonRoad = inTunnelCabooseScript.currentRoadBlockScript.pathTargets[inTunnelCabooseScript.targetPoint].InverseTransformPoint(inTunnelCabooseScript.rearConnectionPoint.position).z + inTunnelCabooseScript.currentRoadBlockScript.roadSpecsScript.markerToMarkerDist[inTunnelCabooseScript.targetPoint];
					
					CalculateBabyDistanceToMarker();
					
					shoppingCartRatio = babyDistanceToMarker / (lastShoppingCartDistanceToTarget - babyDistanceToMarker);
					trainDistanceToDest = (trainDistanceonRoad - meetingDistanceOnRoad[meetingPointStage]);
					tmpTargetMeetingSpeed = trainDistanceToDest/shoppingCartRatio;
					
					lastShoppingCartDistanceToTarget = babyDistanceToMarker;
				}
				else{
					//wait until inTunnelTrain is spawned
					if(level_trnScript.inTunnelCabooseScript != null &&
						level_trnScript.inTunnelCabooseScript.currentRoadBlockScript.roadBlock == currentRoadBlockScript.roadBlock){
						inTunnelCabooseScript = level_trnScript.inTunnelCabooseScript;
						CalculateBabyDistanceToMarker();
						lastShoppingCartDistanceToTarget = babyDistanceToMarker;
					}
					
					tmpTargetMeetingSpeed = currentSpeed * Time.deltaTime;
				}
				break;
			//Train go with inTunnel caboose
			case 2:
				if(inTunnelCabooseScript != null){
					trainDistanceonRoad = inTunnelCabooseScript.currentRoadBlockScript.pathTargets[inTunnelCabooseScript.targetPoint].InverseTransformPoint(inTunnelCabooseScript.rearConnectionPoint.position).z + inTunnelCabooseScript.currentRoadBlockScript.roadSpecsScript.markerToMarkerDist[inTunnelCabooseScript.targetPoint];
					
					CalculateBabyDistanceToMarker();
					
					shoppingCartRatio = babyDistanceToMarker / (lastShoppingCartDistanceToTarget - babyDistanceToMarker);
					trainDistanceToDest = (trainDistanceonRoad - meetingDistanceOnRoad[meetingPointStage]);
					tmpTargetMeetingSpeed = trainDistanceToDest/shoppingCartRatio;
					
					lastShoppingCartDistanceToTarget = babyDistanceToMarker;
				}
				else{
					if(level_trnScript.inTunnelCabooseScript != null){
						inTunnelCabooseScript = level_trnScript.inTunnelCabooseScript;
						CalculateBabyDistanceToMarker();
						lastShoppingCartDistanceToTarget = babyDistanceToMarker;
					}
					
					tmpTargetMeetingSpeed = currentSpeed * Time.deltaTime;
				}
				break;
			}
			//Safety
			if(tmpTargetMeetingSpeed < 0){
				tmpTargetMeetingSpeed = 0;
			}
			//close enough, go full speed
			if(trainDistanceToDest < 2){
				tmpTargetMeetingSpeed = currentSpeed * Time.deltaTime;
			}
		}
		
		
		return tmpTargetMeetingSpeed;
	}
	
	/// <summary>
	/// Away from checkpoint 4, the distance is the meeting distance minus the cart's distance on
	/// its block. At checkpoint 4 with a caboose on a later block, it sums the rest of the cart's
	/// block and each full block between them, then adds the meeting distance. Example: blocks of
	/// 100, cart at 30, caboose two blocks ahead, meeting distance 20 gives 70 + 100 + 20 = 190. At
	/// checkpoint 4 with no caboose, the result is 0.
	/// </summary>
	private void CalculateBabyDistanceToMarker(){
		babyDistanceToMarker = 0;
		
		if(commandCenterScript.gameManagerScript.checkpoint != 4){
			babyDistanceToMarker = meetingDistanceOnRoad[meetingPointStage] - shoppingCartScript.distanceOnRoadBlock;
		}
		else{
			if(inTunnelCabooseScript != null){
				int roadBlockDifference = inTunnelCabooseScript.currentRoadBlockScript.roadBlock - shoppingCartScript.currentRoadBlockScript.roadBlock;
				
				if(roadBlockDifference > 0){
					//Calculate distance positively
					road tmpRoadBlockScript = shoppingCartScript.currentRoadBlockScript;
					
					for(int i = 0; i < roadBlockDifference; i++){
						if(i == 0){
							babyDistanceToMarker = tmpRoadBlockScript.roadSpecsScript.roadBlockTotalLength - shoppingCartScript.distanceOnRoadBlock;
							tmpRoadBlockScript = tmpRoadBlockScript.nextRoadScript;
						}
						else{
							babyDistanceToMarker += tmpRoadBlockScript.roadSpecsScript.roadBlockTotalLength;
							tmpRoadBlockScript = tmpRoadBlockScript.nextRoadScript;
						}
					}
					
					babyDistanceToMarker += meetingDistanceOnRoad[meetingPointStage];
				}
				else{
					babyDistanceToMarker = meetingDistanceOnRoad[meetingPointStage] - shoppingCartScript.distanceOnRoadBlock;
				}
			}
		}
	}
	
	/// <summary>
	/// Spawns the next car four markers ahead, wrapping into nextRoadScript. Example: with 10
	/// markers, targetPoint 7 gives 11, which becomes index 2 on the next block. Forward cars count
	/// trainNum down to 1 and give the engine role to the new car. Backward cars count up to
	/// totalTrainsToSpawn and stay the engine. If the cart is dead, childSpawned stays false and
	/// the spawn is tried again at the next marker.
	/// </summary>
	private void SpawnChild ()
	{
		if(!shoppingCartScript.isDead){
			if(directionIsForward){
				if(trainNum > 1){
					if(targetPoint + 4 > currentRoadBlockScript.pathTargets.Length - 1){
						level_trnScript.SpawnTrain(currentRoadBlockScript.nextRoadScript, targetPoint + 4 - (currentRoadBlockScript.pathTargets.Length - 1), trainNum - 1, isInTunnelTrain);
					}
					else{
						level_trnScript.SpawnTrain(currentRoadBlockScript, targetPoint + 4, trainNum - 1, isInTunnelTrain);
					}
					isTrainEngine = false;
				}
			}
			else{
				if(trainNum < level_trnScript.totalTrainsToSpawn){
					if(targetPoint + 4 > currentRoadBlockScript.pathTargets.Length - 1){
						level_trnScript.SpawnTrain(currentRoadBlockScript.nextRoadScript, targetPoint + 4 - (currentRoadBlockScript.pathTargets.Length - 1), trainNum + 1, isInTunnelTrain);
					}
					else{
						level_trnScript.SpawnTrain(currentRoadBlockScript, targetPoint + 4, trainNum + 1, isInTunnelTrain);
					}
				}
			}
			childSpawned = true;
		}
	}
	
	//Move and rotate functions
	public void MoveAndRotate(){
		//calculate distance to distination
		newTargetPos = Vector3.MoveTowards(myTransform.position, targetPointPos, currentSpeed * Time.deltaTime);
		//if distance is reached, calculate target positions further.
		if(newTargetPos == targetPointPos){
			//spawn automatic child
			if(!childSpawned){
				// Fires the spawn only on the first marker reached after Reboot.
				SpawnChild();
			}
			//direction calculation
			if(directionIsForward){
				if(targetPoint < currentRoadBlockScript.pathTargets.Length - 1){
					targetPoint ++;
				}
				else{
					// Index 1 is used because marker 0 of the next block is the same point as the
					// last marker of this one.
					targetPoint = 1;
					previousRoadBlockScript = currentRoadBlockScript;
					currentRoadBlockScript = currentRoadBlockScript.nextRoadScript;
				}
				targetPointPos = currentRoadBlockScript.pathTargets[targetPoint].position;
			}
			else{
				if(targetPoint > 0){
					targetPoint --;
					targetPointPos = currentRoadBlockScript.pathTargets[targetPoint].position;
				}
				else if(currentRoadBlockScript.previousRoadScript != null){
					previousRoadBlockScript = currentRoadBlockScript;
					currentRoadBlockScript = currentRoadBlockScript.previousRoadScript;
					// Length - 2 is used because the last marker of the previous block coincides
					// with marker 0 of this one.
					targetPoint = currentRoadBlockScript.pathTargets.Length - 2;
					targetPointPos = currentRoadBlockScript.pathTargets[targetPoint].position;
				}
				//Stop at start of track
				else{
					targetPointPos = currentRoadBlockScript.pathTargets[targetPoint].TransformPoint(Vector3.back * 10f);
				}
			}
			//Recalculate distance
			newTargetPos = Vector3.MoveTowards(myTransform.position, targetPointPos, currentSpeed * Time.deltaTime);
		}
		//Move train towards target
		myTransform.position = newTargetPos;
		
		//Is Angle Correct?
		//Percentage Traveled Calculation
		if(directionIsForward){
			// The fraction is 0 at the marker behind and 1 at the target. lookFromPos tracks the
			// car along the current segment. lookToPos sits at the same fraction on a segment 2 to
			// 4 markers back, so the car faces along the chord between them, which roughly matches
			// its body. The rotation eases toward that chord at 10 × deltaTime per step.
			percentageTravelled = GetPathTargetTransform(-1).InverseTransformPoint(myRigidbody.position).z / GetPathTargetTransform(-1).InverseTransformPoint(currentRoadBlockScript.pathTargets[targetPoint].position).z;
			travelDirection = targetPointPos - GetPathTargetTransform(-1).position;
			lookFromPos = GetPathTargetTransform(-1).position + travelDirection * percentageTravelled;
			
			if(isEngineSize){
				travelDirection = GetPathTargetTransform(-3).position - GetPathTargetTransform(-4).position;
				lookToPos = GetPathTargetTransform(-4).position + travelDirection * percentageTravelled;
			}
			else{
				travelDirection = GetPathTargetTransform(-2).position - GetPathTargetTransform(-3).position;
				lookToPos = GetPathTargetTransform(-3).position + travelDirection * percentageTravelled;
			}
		}
		else{
			percentageTravelled = GetPathTargetTransform(1).InverseTransformPoint(myRigidbody.position).z / GetPathTargetTransform(1).InverseTransformPoint(currentRoadBlockScript.pathTargets[targetPoint].position).z;
			travelDirection = targetPointPos - GetPathTargetTransform(1).position;
			lookFromPos = GetPathTargetTransform(1).position + travelDirection * percentageTravelled;
			
			if(isEngineSize){
				travelDirection = GetPathTargetTransform(3).position - GetPathTargetTransform(4).position;
				lookToPos = GetPathTargetTransform(4).position + travelDirection * percentageTravelled;
			}
			else{
				travelDirection = GetPathTargetTransform(2).position - GetPathTargetTransform(3).position;
				lookToPos = GetPathTargetTransform(3).position + travelDirection * percentageTravelled;
			}
		}
		//Look Direction Calculation and Rotaion Change
		myRigidbody.MoveRotation(Quaternion.Lerp(myRigidbody.rotation, Quaternion.LookRotation(lookFromPos - lookToPos, Vector3.up), 10 * Time.deltaTime));
		
		//Adjust target powerup position
		if(myPowerUp != null){
			// A carried powerup is moved to powerUpTarget each step so it rides on the car.
			myPowerUp.position = powerUpTarget.position;
		}
	}
	
	/// <summary>
	/// Walks the chain of followers in order. Each follower's speed is set so that one step brings
	/// it to 7 units behind the rear connection point of the car in front. Example: a gap of 7.5
	/// with deltaTime 0.02 gives 25 units per second, a 0.5 unit move. At 7 units or less, the
	/// speed is 0. The walk stops at the first inactive or missing follower.
	/// </summary>
	private void MoveFollowingTrains(){
		int followingTrains = level_trnScript.totalTrainsToSpawn - trainNum;
		
		//Move other trains to align with engine
		train followingTrainTmpScript = followingTrainScript;
		if(followingTrainScript != null){
			for(int i = 1; i <= followingTrains; i --){
				//If enabled
				if(followingTrainTmpScript.gameObject.activeSelf){
					float zDistance = followingTrainTmpScript.transform.InverseTransformPoint(followingTrainTmpScript.trainInFrontScript.rearConnectionPoint.position).z;
					if(zDistance > 7f){
						//Match speed
						followingTrainTmpScript.currentSpeed = (zDistance - 7f) / Time.deltaTime;
					}
					else{
						followingTrainTmpScript.currentSpeed = 0;
					}
					followingTrainTmpScript.MoveAndRotate();
					

					followingTrainTmpScript = followingTrainTmpScript.followingTrainScript;
					if(followingTrainTmpScript != null){
						if(!followingTrainTmpScript.gameObject.activeSelf){
							break;
						}
					}
					else{
						break;
					}
				}
				else{
					break;
				}
			}
		}
	}
	
	private void SpawnTrainPowerUp (){
		int powerUpTypeNum;
		GameObject spawnedObj = null;
		// Places the powerup at a random offset on the car using GetRandomRange: x is (-3, 3) ×
		// 0.5 and z is (-12, 1). Its height is kept.
		powerUpTarget.localPosition = new Vector3(commandCenterScript.randomNumPoolScript.GetRandomRange(-3, 3) * 0.5f, powerUpTarget.localPosition.y, commandCenterScript.randomNumPoolScript.GetRandomRange(-12, 1));
		
		//get random powerup from pool
		powerUpTypeNum = commandCenterScript.randomNumPoolScript.GetRandomRange(1,5);
		
		//checks if array is empty
		int totalPoolVacant = commandCenterScript.powerUpTypeVancant[powerUpTypeNum].Count;
		if(totalPoolVacant > 0){
			// Reuses the last vacant index in the list, removing it so that no two cars take the
			// same pooled object.
			spawnedObj = commandCenterScript.powerUpTypeParent[powerUpTypeNum].GetChild(commandCenterScript.powerUpTypeVancant[powerUpTypeNum][totalPoolVacant - 1]).gameObject;
			commandCenterScript.powerUpTypeVancant[powerUpTypeNum].RemoveAt(totalPoolVacant - 1);
		}
		//if no available object in the array, creates new one at the end of the array.
		else{
			// With the pool empty, the level settings add a new object. The new object is assumed
			// to be the last child of the type's parent.
			commandCenterScript.roadManagerScript.levelSettingsObjScript.SpawnPowerUpObjToPool(powerUpTypeNum);
			
			spawnedObj = commandCenterScript.powerUpTypeParent[powerUpTypeNum].GetChild(commandCenterScript.powerUpTypeParent[powerUpTypeNum].childCount - 1).gameObject;
		}
		
		
		myPowerUp = spawnedObj.transform;
		spawnedObj.transform.position = powerUpTarget.position;
		spawnedObj.gameObject.SetActive(true);
		spawnedObj.gameObject.renderer.enabled = true;
		spawnedObj.gameObject.collider.enabled = true;
	}//end spawnPowerUp
}
