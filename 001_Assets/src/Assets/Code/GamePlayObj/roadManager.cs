/*
 * Places gameplay objects along road blocks as the cart advances, and resets each road block for
 * reuse. RebootRoadBlock prepares a recycled block for its level, with mirrored variants, level
 * props, timers, billboard text and turn angles. It also makes that block the target for gradual
 * renderer enabling through ActivateRoadRenderer. NewLevelForActivation and NewActivateRoadBlock
 * choose the block being populated and reset the per-category counters and first thresholds. Each
 * Relocate method, given the travelled fraction, keeps placing objects while the fraction has
 * reached its next threshold, advancing counters and thresholds after each one. Instances come
 * from the commandCenter pools, either a vacant child or a child that levelSettings has just
 * added, and lateral offsets rotate through vacancy lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class roadManager : MonoBehaviour {
	
	// VERIFIED TO BE USED ________________________________________

	public Transform shoppingCart;
	
	/// <summary>
	/// Cart script given to every spawned object; read for relativePosFromTarget when placing
	/// people and power-ups, and for babyIKScript ammo on level 9.
	/// </summary>
	public shoppingCart shoppingCartScript;
	/// <summary>
	/// Holds the per-type pool parents and vacancy lists (the ...TypeParent and ...TypeVancant
	/// members) that every Relocate method draws from, plus gameManagerScript for mode, health,
	/// checkpoint and element count.
	/// </summary>
	public commandCenter commandCenterScript;
	/// <summary>
	/// Every random choice in this class is drawn from this object, through GetRandomRange,
	/// GetRandomBool or GetRandomNormalized.
	/// </summary>
	public randomNumPool randomNumPoolScript;

	/// <summary>
	/// Settings whose levelNum selects the branches in RebootRoadBlock; spawning reads
	/// levelSettingsObjScript instead, so the two can belong to different levels.
	/// </summary>
	public levelSettings levelSettingsRoadScript;
	
	/// <summary>
	/// Block whose renderers ActivateRoadRenderer turns on one by one; RebootRoadBlock replaces it
	/// only after the previous block's leftover renderers have been enabled.
	/// </summary>
	private road roadBlockToTurnOnScript;

	// VERIFIED TO BE USED ________________________________________





	// object spawn related info ________________________________________

	public levelSettings levelSettingsObjScript;

	/// <summary>
	/// Block currently populated by the Relocate methods; set by NewActivateRoadBlock, and all path
	/// target and marker indices below refer to it.
	/// </summary>
	public road roadBlockToActiveScript;

	/// <summary>
	/// Counts path targets used up, not only cars placed, because the per-level skip in
	/// RelocateMovingObj adds to it as well.
	/// </summary>
	public int numOfMovingObjSpawned;
	/// <summary>
	/// pathTargets.Length - 1 of the active block, or 0 when it has no moving objects;
	/// RelocateMovingObj stops once the count reaches it.
	/// </summary>
	public int movingObjToSpawn;
	/// <summary>
	/// Index into levelSettingsObjScript.carOffset for the next car; chosen from carOffsetVacant
	/// after each placement.
	/// </summary>
	private int movingObjOffsetIndex;
	
	private int nextMovingObjSpawnPathTarget;
	/// <summary>
	/// Car offset indices not yet used in the current round; refilled with every index except the
	/// one just used once it runs empty.
	/// </summary>
	private List<int> carOffsetVacant = new List<int>();
	
	/// <summary>
	/// Counts path targets passed, including targets where the level's random check left them
	/// empty.
	/// </summary>
	private int numOfStaticObjSpawned;
	private int nextStaticObjSpawnPathTarget;
	/// <summary>
	/// Copied from the block's maxStaticObjs, or 0 when the block has no static objects.
	/// </summary>
	public int staticObjToSpawn;
	private int staticObjOffsetIndex;
	
	/// <summary>
	/// Exclusive bound for nextPowerUpSpawnPathTarget: pathTargets.Length - 2 for most levels, and
	/// equal to the single chosen target on level 4.
	/// </summary>
	public int powerUpTargetMax;
	public int nextPowerUpSpawnPathTarget;

	public int numOfPeopleSpawned;
	/// <summary>
	/// Set per level in NewActivateRoadBlock (7, 2, 4, one per specialLevelGO child, or 1 to 2),
	/// and 0 when the block has no people.
	/// </summary>
	public int peopleToSpawn;
	/// <summary>
	/// Index into levelSettingsObjScript.peopleOffset; on levels 10 and 12 it alternates between 0
	/// and 1 with each person.
	/// </summary>
	private int peopleOffsetIndex;

	/// <summary>
	/// Chooses the obsticleCrossingPoints used by the two crossing objects: 0 gives points 0 and 1,
	/// 1 gives 2 and 3, 2 gives 0 and 3.
	/// </summary>
	private int crossingFormation;
	public int numOfCrossingObjSpawned;
	public int crossingObjToSpawn;

	/// <summary>
	/// Number of renderers of roadBlockToTurnOnScript already enabled, which is also the index of
	/// the next one to enable.
	/// </summary>
	private int numOfRendererSpawned;
	
	/// <summary>
	/// Travel-fraction thresholds. Each Relocate method keeps placing while the fraction passed to
	/// it is at least its threshold, and large values such as 10, 99 and 999 are used to stop
	/// placement for the rest of a block.
	/// </summary>
	public float nextMovingObjSpawnPercent;
	public float nextStaticObjSpawnPercent;
	public float nextPeopleObjSpawnPercent;
	public float nextPowerUpObjSpawnPercent;
	public float nextCrossingObjSpawnPercent;
	public float nextRoadRendererSpawnPercent;

	/// <summary>
	/// When true, RelocatePeopleObjs first flips a coin and on a loss only counts one person and
	/// moves the threshold. Levels 3, 6, 7 and 12, and level 4 blocks that have a specialLevelGO,
	/// switch it off.
	/// </summary>
	private bool usePeopleRandomSpawn = true;

	/// <summary>
	/// One result buffer shared by every raycast in this class, read right after each successful
	/// cast.
	/// </summary>
	private RaycastHit hit;
	
	/// <summary>
	/// Vacancy lists for static offsets and for level 16 people offsets, refilled the same way as
	/// carOffsetVacant.
	/// </summary>
	private List<int> staticOffsetVacant = new List<int>();
	private List<int> peopleOffsetVacant = new List<int>();
	
	
	/// <summary>
	/// Only bit 8 is set, so the downward raycasts consider colliders on layer 8 and ignore all
	/// other layers.
	/// </summary>
	private int layerMask = 1 << 8;

	// object spawn related info ________________________________________




	public void RebootRoadBlock (road roadScript) {

		// Resets a block for reuse: it becomes the renderer target, its activation flags are
		// cleared and its turn is restored. Level-specific variation then follows, chosen by
		// levelSettingsRoadScript.levelNum and by whether the block is a fixed-interval road.
		if (roadBlockToTurnOnScript != null && numOfRendererSpawned < roadBlockToTurnOnScript.myRenderers.Length) {
			// Renderers of the previous block that were not yet reached are turned on, using 1f as
			// a fully travelled fraction, because after the switch below ActivateRoadRenderer only
			// works on the new block.
			ActivateRoadRenderer(1f);
		}
		roadBlockToTurnOnScript = roadScript;

		numOfRendererSpawned = 0;

		// The first renderer is enabled once the fraction reaches rendererActivatePercent[0]; a
		// block without renderers gets 999, so its threshold is never met.
		if (roadScript.myRenderers.Length != 0) {
			nextRoadRendererSpawnPercent = roadBlockToTurnOnScript.roadSpecsScript.rendererActivatePercent[0];
		}
		else {
			nextRoadRendererSpawnPercent = 999f;
		}

		roadScript.isActivated = false;
		roadScript.hasAutoDestruct = false;
		// The turn starts from the block's original angle and may be overridden below for levels 2
		// and 17.
		roadScript.nextRoadRotation = roadScript.roadOriginalTurnAngle;


		// Fixed-interval blocks get a per-level variant; other blocks only have a level 4 case.
		if (roadScript.isFixedIntervalRoad) {
			switch (levelSettingsRoadScript.levelNum) {
				case 2:
					// Level 2 mirrors the fixed block at random. Path targets 5 to 9 move to
					// negative x and turn -45 degrees (target 5) or -90 (the rest), the turn and
					// the connection point's x change sign, and differentSideObjs[0] is shown
					// instead of [1].
					if (randomNumPoolScript.GetRandomBool()) {
						roadScript.nextRoadRotation = -roadScript.roadOriginalTurnAngle;
						
						for (int i = 5; i <= 9; i ++) {
							
							Vector3 pos = roadScript.pathTargets[i].localPosition;
							pos.x = -Mathf.Abs(pos.x);
							roadScript.pathTargets[i].localPosition = pos;
							
							if (i == 5) {
								roadScript.pathTargets[i].localEulerAngles = Vector3.up * -45;
							}
							else {
								roadScript.pathTargets[i].localEulerAngles = Vector3.up * -90;
							}
						}

						roadScript.nextRoadConnectionPoint = new Vector3(-64.99395f, 0f, 52.22661f);

						roadScript.differentSideObjs[0].SetActive(true);
						roadScript.differentSideObjs[1].SetActive(false);
						
					}
					else {
						// The unmirrored side runs the same steps with positive x and angles.
						// Because Mathf.Abs is used on both sides, a reused block ends on the
						// chosen side whichever side it was on before.
						roadScript.nextRoadRotation = roadScript.roadOriginalTurnAngle;
						
						for (int i = 5; i <= 9; i ++) {
							
							Vector3 pos = roadScript.pathTargets[i].localPosition;
							pos.x = Mathf.Abs(pos.x);
							roadScript.pathTargets[i].localPosition = pos;
							
							if (i == 5) {
								roadScript.pathTargets[i].localEulerAngles = Vector3.up * 45f;
							}
							else {
								roadScript.pathTargets[i].localEulerAngles = Vector3.up * 90f;
							}
						}
						
						roadScript.nextRoadConnectionPoint = new Vector3(64.99395f, 0f, 52.22661f);

						roadScript.differentSideObjs[1].SetActive(true);
						roadScript.differentSideObjs[0].SetActive(false);

					}

					break;
				case 4:
					// Level 4 reboots the train crossing and sets its start block from this
					// block's number minus a draw in the range 4 to 6; for example block 20 and a
					// draw of 5 give 15.
					res_trainCrossing trainCrossingScript = roadScript.specialLevelGO.GetComponent<res_trainCrossing>();
					trainCrossingScript.RebootTrainCrossing();

					trainCrossingScript.startMovingRoadBlockNum = roadScript.roadBlock - randomNumPoolScript.GetRandomRange(4, 6);
					break;
				case 5:
					// Level 5 draws a new intervalBeforeFixedRoad for the block's level settings,
					// in the range 10 to 25.
					roadScript.levelSettingsScript.intervalBeforeFixedRoad = randomNumPoolScript.GetRandomRange(10, 25);
					break;
				case 16:
					// Level 16 mirrors the whole block on x at random by giving it a scale of -1.
					if (randomNumPoolScript.GetRandomBool()) {
						roadScript.transform.localScale = Vector3.one;
					}
					else {
						roadScript.transform.localScale = new Vector3(-1f, 1f, 1f);
					}

					// Child 0 of pathTargets[0] stays out of the draw. With 5 children,
					// totaleRoadFixedChild is 4, the draw range is 1 to 3, and the loop below
					// scans children 1 to 3.
					int totaleRoadFixedChild = roadScript.pathTargets[0].childCount - 1;
					Transform roadFixedChild = roadScript.pathTargets[0].GetChild(randomNumPoolScript.GetRandomRange(1, totaleRoadFixedChild - 1));
					// Hides the first active candidate found, such as one activated by an earlier
					// reboot; the break means only one child is turned off.
					for (int i = 1; i < totaleRoadFixedChild; i ++) {
						if (roadScript.pathTargets[0].GetChild(i).gameObject.activeSelf) {
							roadScript.pathTargets[0].GetChild(i).gameObject.SetActive(false);
							break;
						}
					}

					// The chosen child and child 0 follow the block's scale when it is mirrored
					// and get unit scale otherwise, so a reused child does not keep an earlier
					// flip.
					if (roadScript.transform.localScale.x > 0f) {
						roadFixedChild.localScale = Vector3.one;
						roadScript.pathTargets[0].GetChild(0).localScale = Vector3.one;
					}
					else {
						roadFixedChild.localScale = roadScript.transform.localScale;
						roadScript.pathTargets[0].GetChild(0).localScale = roadScript.transform.localScale;
					}

					// This runs after the hide loop, so if the draw picked the child that was just
					// hidden, it ends up visible again.
					roadFixedChild.gameObject.SetActive(true);

					break;
			}
		}
		else {
			switch (levelSettingsRoadScript.levelNum) {
				case 4:
					// Non-fixed level 4 blocks with a hole obstacle reboot it with three random
					// draws, over the ranges 0 to 2, 0 to 2 and 0 to 1.
					if (roadScript.specialLevelGO != null) {
						res_hole holeObsticleScript = roadScript.specialLevelGO.GetComponent<res_hole>();
						holeObsticleScript.RebootHoleObsticle	(
																	randomNumPoolScript.GetRandomRange(0, 2),
																	randomNumPoolScript.GetRandomRange(0, 2),
																	randomNumPoolScript.GetRandomRange(0, 1)
																);
					}	

					break;
			}
		}


		// Level-specific setup that applies whether or not the block is a fixed-interval road.
		switch (levelSettingsRoadScript.levelNum) {
			case 5:
				// Level 5 level-change blocks pick one of three exits. The matching child of
				// specialLevelGO is activated and the connection point takes that exit's x, while
				// children 3 and 4 move to the other two x values. A draw of 1, for example,
				// connects at -0.4485 and moves children 3 and 4 to -20.97065 and 16.88909.
				if (roadScript.isLevelChangeRoad) {
					int newLevelNum = randomNumPoolScript.GetRandomRange(0, 2);
					switch (newLevelNum) {
						case 0:
							roadScript.nextRoadConnectionPoint = new Vector3(-20.97065f, 0.8376f, 71.76455f);
							roadScript.specialLevelGO.transform.GetChild(0).gameObject.SetActive(true);
							
							roadScript.specialLevelGO.transform.GetChild(3).localPosition = new Vector3(-0.4485f, 0.8376f, 71.76455f);
							roadScript.specialLevelGO.transform.GetChild(4).localPosition = new Vector3(16.88909f, 0.8376f, 71.76455f);
							break;
						case 1:
							roadScript.nextRoadConnectionPoint = new Vector3(-0.4485f, 0.8376f, 71.76455f);
							roadScript.specialLevelGO.transform.GetChild(1).gameObject.SetActive(true);
							
							roadScript.specialLevelGO.transform.GetChild(3).localPosition = new Vector3(-20.97065f, 0.8376f, 71.76455f);
							roadScript.specialLevelGO.transform.GetChild(4).localPosition = new Vector3(16.88909f, 0.8376f, 71.76455f);
							break;
						case 2:
							roadScript.nextRoadConnectionPoint = new Vector3(16.88909f, 0.8376f, 71.76455f);
							roadScript.specialLevelGO.transform.GetChild(2).gameObject.SetActive(true);
							
							roadScript.specialLevelGO.transform.GetChild(3).localPosition = new Vector3(-0.4485f, 0.8376f, 71.76455f);
							roadScript.specialLevelGO.transform.GetChild(4).localPosition = new Vector3(-20.97065f, 0.8376f, 71.76455f);
							break;
					}
				}
				else if (roadScript.isFixedIntervalRoad) {
					// Level 5 fixed-interval blocks reboot their bigFoot component instead.
					bigFoot bigFootScript = roadScript.specialLevelGO.GetComponent<bigFoot>();
					bigFootScript.RebootBigFoot();
				}

				break;
			case 12:
				// Level 12 fixed blocks write levelElementCount to the billboard TextMesh,
				// zero-padded to three digits: 7 gives "YSD - 007", 42 gives "YSD - 042", and 100
				// or more is written unpadded.
				if (roadScript.isFixedRoad && roadScript.pathTargets[0].childCount != 0) {
					TextMesh billBoardTextObj = roadScript.pathTargets[0].GetChild(0).GetComponent<TextMesh>();
					if (commandCenterScript.gameManagerScript.levelElementCount < 10) {
						billBoardTextObj.text = "YSD - 00" + commandCenterScript.gameManagerScript.levelElementCount.ToString();
					}
					else if (commandCenterScript.gameManagerScript.levelElementCount < 100) {
						billBoardTextObj.text = "YSD - 0" + commandCenterScript.gameManagerScript.levelElementCount.ToString();
					}
					else {
						billBoardTextObj.text = "YSD - " + commandCenterScript.gameManagerScript.levelElementCount.ToString();
					}
				}

				break;
			case 17:
				// Level 17 has three turn rules. On the block just before the last
				// roadFixedActivationNum entry, the turn is the cart's yaw minus the previous
				// block's turn, unless lastRoadBlockNum is 1. Other normal blocks take their own
				// yaw plus a normalized draw times 180. Level-change blocks keep their own yaw.
				if (!roadScript.isLevelChangeRoad) {
					if (roadScript.levelSettingsScript.levelRoadNum == roadScript.levelSettingsScript.roadFixedActivationNum[levelSettingsRoadScript.roadFixedActivationNum.Length - 1] - 1) {
						if (roadScript.levelSettingsScript.commandCenterScript.lastRoadBlockNum != 1) {
							roadScript.nextRoadRotation = shoppingCart.eulerAngles.y - commandCenterScript.previousRoadScript.nextRoadRotation;
						}
					}
					else {
						roadScript.nextRoadRotation = roadScript.transform.eulerAngles.y + randomNumPoolScript.GetRandomNormalized(0f, 1f) * 180f;
					}
				}
				else {
					roadScript.nextRoadRotation = roadScript.transform.eulerAngles.y;
				}
				
				break;
		}
	}
	
	/// <summary>
	/// Enables renderers of roadBlockToTurnOnScript in order until the next one's threshold is
	/// above percentageTravelled or all are on. While any remain, each call enables at least one.
	/// With thresholds 0.2, 0.5 and 0.8 and a fraction of 0.6, renderers 0 and 1 are enabled and
	/// the next threshold stays at 0.8.
	/// </summary>
	public void ActivateRoadRenderer (float percentageTravelled) {

		if (numOfRendererSpawned < roadBlockToTurnOnScript.myRenderers.Length) {
			bool stopActivating = false;
			while (!stopActivating) {
				roadBlockToTurnOnScript.myRenderers[numOfRendererSpawned].enabled = true;
				
				numOfRendererSpawned++;
				
				// rendererActivatePercent is indexed in step with myRenderers, so the next
				// threshold is read only while a renderer is left.
				if (numOfRendererSpawned < roadBlockToTurnOnScript.myRenderers.Length) {
					nextRoadRendererSpawnPercent = roadBlockToTurnOnScript.roadSpecsScript.rendererActivatePercent[numOfRendererSpawned];
				}
				
				if (percentageTravelled < nextRoadRendererSpawnPercent || numOfRendererSpawned >= roadBlockToTurnOnScript.myRenderers.Length) {
					stopActivating = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Creates new decoration instances with Instantiate rather than from the pools, one at each
	/// decoPoint of the block, and parents each to its point so it follows that point's transform.
	/// </summary>
	public void SpawnDeco	(road roadScript) {

		switch (roadScript.levelSettingsScript.levelNum) {
			case 13:
				for (int i = 0; i < roadScript.decoPoints.Length; i++) {
					// Level 13 draws a deco index from 0 to decosObj.Length - 1; indices 0 and 1
					// also get a random yaw of a normalized draw times 360 degrees.
					int decoChild = randomNumPoolScript.GetRandomRange(0, roadScript.levelSettingsScript.decosObj.Length - 1);
					GameObject decoGO = (GameObject)Instantiate			(
																			roadScript.levelSettingsScript.decosObj[decoChild], 
																			roadScript.decoPoints[i].position, 
																			roadScript.decoPoints[i].rotation
																		);
					if (decoChild <= 1) {
						decoGO.transform.Rotate(Vector3.up * randomNumPoolScript.GetRandomNormalized(0f, 1f) * 360);
					}
					decoGO.transform.parent = roadScript.decoPoints[i];
					decoGO.SetActive(true);
				}
				break;
			case 15:
				// Level 15 fixed blocks use decos drawn from 8 to 11, turned 180 degrees; other
				// level 15 blocks use decos drawn from 0 to 3.
				if (roadScript.isFixedRoad) {
					for (int i = 0; i < roadScript.decoPoints.Length; i++) {
						GameObject decoGO = (GameObject)Instantiate(
										   roadScript.levelSettingsScript.decosObj[randomNumPoolScript.GetRandomRange(8, 11)], 
										   roadScript.decoPoints[i].position, 
										   roadScript.decoPoints[i].rotation * Quaternion.Euler(0f, 180f, 0f)
										   );
						decoGO.transform.parent = roadScript.decoPoints[i];
						decoGO.SetActive(true);
					}
				}
				else {
					for (int i = 0; i < roadScript.decoPoints.Length; i++) {
						GameObject decoGO = (GameObject)Instantiate(
										   roadScript.levelSettingsScript.decosObj[randomNumPoolScript.GetRandomRange(0, 3)], 
										   roadScript.decoPoints[i].position, 
										   roadScript.decoPoints[i].rotation
										   );
						decoGO.transform.parent = roadScript.decoPoints[i];
						decoGO.SetActive(true);
					}
				}
				break;
			default:
					// The index is a normalized draw times (Length - 1), truncated by the cast:
					// with 5 decos, a draw of 0.9 gives 3.6 and so index 3.
					for (int i = 0; i < roadScript.decoPoints.Length; i++) {
						GameObject decoGO = (GameObject)Instantiate			(
																				roadScript.levelSettingsScript.decosObj[(int)(randomNumPoolScript.GetRandomNormalized(0f, 1f) * (roadScript.levelSettingsScript.decosObj.Length - 1))], 
																				roadScript.decoPoints[i].position, 
																				roadScript.decoPoints[i].rotation
																			);
						decoGO.transform.parent = roadScript.decoPoints[i];
						decoGO.SetActive(true);
					}
				break;
		}


	}




	/// <summary>
	/// Places moving objects, which are cars or, on level 14, skiers, at successive path targets of
	/// the active block. Each pass picks a type, takes a pooled instance and positions it by level
	/// and slope. It then advances the target by one plus a per-level skip, and repeats while
	/// percentageTravelled has reached the marker of the new target.
	/// </summary>
	public void RelocateMovingObj(float percentageTravelled) {


		bool stopRelocating = false;
		Vector3 pos = Vector3.zero;
		Quaternion angles = Quaternion.identity;
		GameObject objGO = null;

		while (!stopRelocating) {
			
			int carTypeToSpawn = 0;


			// With hasStreetCar, offsets 1 and 2 get type 8 when a draw from 0 to 2 gives 0. In
			// every other case the type comes from carTypeToUse starting at index 1, so entry 0 is
			// never drawn.
			if (levelSettingsObjScript.hasStreetCar) {
				if (movingObjOffsetIndex == 1 || movingObjOffsetIndex == 2) {
					if (randomNumPoolScript.GetRandomRange(0, 2) == 0) {
						carTypeToSpawn = 8;
					}
					else {
						carTypeToSpawn = levelSettingsObjScript.carTypeToUse[randomNumPoolScript.GetRandomRange(1, levelSettingsObjScript.carTypeToUse.Length - 1)];
					}
				}
				else {
					carTypeToSpawn = levelSettingsObjScript.carTypeToUse[randomNumPoolScript.GetRandomRange(1, levelSettingsObjScript.carTypeToUse.Length - 1)];
				}
			}
			else {
				// Without street cars, the draw over carTypeToUse starts at index 0.
				carTypeToSpawn = levelSettingsObjScript.carTypeToUse[randomNumPoolScript.GetRandomRange(0, levelSettingsObjScript.carTypeToUse.Length - 1)];
			}



			// Pool reuse takes the last vacant child index listed for the type and removes it from
			// the vacancy list.
			int numOfVacantPickup = commandCenterScript.movingObjTypeVancant[carTypeToSpawn].Count;
			if (numOfVacantPickup > 0) {
				objGO = commandCenterScript.movingObjTypeParent[carTypeToSpawn].GetChild(commandCenterScript.movingObjTypeVancant[carTypeToSpawn][numOfVacantPickup-1]).gameObject;
				commandCenterScript.movingObjTypeVancant[carTypeToSpawn].RemoveAt(numOfVacantPickup-1);
			}
			else {
				// When none is vacant, levelSettings adds one to the pool and the parent's last
				// child is taken, so the new object is expected to sit in that position.
				levelSettingsObjScript.SpawnMovingObjToPool(carTypeToSpawn);
				objGO = commandCenterScript.movingObjTypeParent[carTypeToSpawn].GetChild(commandCenterScript.movingObjTypeParent[carTypeToSpawn].childCount - 1).gameObject;
			}
			
			switch (levelSettingsObjScript.levelNum) {
				case 1:
					break;
				case 14:
					// For a level 14 skier, a ray is cast 20 units down on layer 8 from 10 above
					// the offset point; a hit places the skier 0.5 above the ground, and a miss
					// places it 3 above the path target.
					skier skierScript = objGO.GetComponent<skier>();
					skierScript.shoppingCartScript = shoppingCartScript;

					if (Physics.Raycast(roadBlockToActiveScript.pathTargets[nextMovingObjSpawnPathTarget].TransformPoint(levelSettingsObjScript.carOffset[movingObjOffsetIndex], 10f, 0.1f), Vector3.down, out hit, 20f, layerMask)) {
						pos = new Vector3(hit.point.x, hit.point.y + 0.5f, hit.point.z);
					}
					else {
						pos = roadBlockToActiveScript.pathTargets[nextMovingObjSpawnPathTarget].TransformPoint(levelSettingsObjScript.carOffset[movingObjOffsetIndex], 3f, 0f);
					}
					angles = roadBlockToActiveScript.pathTargets[nextMovingObjSpawnPathTarget].rotation;

					// The skier aims at the next path target, with the same lateral offset applied
					// to that target's position.
					skierScript.currentRoadBlock = roadBlockToActiveScript.gameObject;
					skierScript.currentRoadBlockScript = roadBlockToActiveScript;
					skierScript.targetPoint = nextMovingObjSpawnPathTarget + 1;
					skierScript.skierOffset = levelSettingsObjScript.carOffset[movingObjOffsetIndex];
					skierScript.targetPointWithOffset = skierScript.currentRoadBlockScript.pathTargets[skierScript.targetPoint].TransformPoint(skierScript.skierOffset, 0f, 0f);

					// Both transform and rigidbody are set, and Setup runs after the object is
					// active.
					objGO.transform.position = pos;
					objGO.transform.rotation = angles;
					objGO.SetActive(true);
					objGO.rigidbody.position = pos;
					objGO.rigidbody.rotation = angles;

					skierScript.Setup();
					break;
				case 6:
					// On level 6, placement depends on the block's slope value (0, 10 or 20) and
					// on whether the block has a specialCarPathScript.
					switch (roadBlockToActiveScript.slope) {
						case 0:
							// Slope 0 without a special path makes every car drive backward. It
							// spawns at the next target, turned 180 degrees with that target's
							// slope negated, and aims back at the current target.
							if (roadBlockToActiveScript.specialCarPathScript == null) {	
								pos = roadBlockToActiveScript.pathTargets[nextMovingObjSpawnPathTarget + 1].TransformPoint(levelSettingsObjScript.carOffset[movingObjOffsetIndex], 0f, 0f);
								angles = roadBlockToActiveScript.pathTargets[nextMovingObjSpawnPathTarget + 1].rotation;
								angles *= Quaternion.Euler(-roadBlockToActiveScript.roadSpecsScript.pathTargetSlope[nextMovingObjSpawnPathTarget + 1], 180f, 0f);
								objGO.GetComponent<car>().directionIsForward = false;

								objGO.GetComponent<car>().targetPoint = nextMovingObjSpawnPathTarget;
							}
							else {
								// On transition blocks with carSpawnDirection 0, targets 0 to 3
								// get forward cars and later targets get backward cars; with any
								// other direction, the sign of the lane offset decides.
								if (roadBlockToActiveScript.isTransRoad) {
									if(roadBlockToActiveScript.specialCarPathScript.carSpawnDirection == 0) {
										if (nextMovingObjSpawnPathTarget <= 3) {
											pos = roadBlockToActiveScript.specialCarPathScript.forwardTarget[nextMovingObjSpawnPathTarget].TransformPoint(levelSettingsObjScript.carOffset[movingObjOffsetIndex], 0, 0);
											angles = roadBlockToActiveScript.specialCarPathScript.forwardTarget[nextMovingObjSpawnPathTarget].rotation;

											objGO.GetComponent<car>().directionIsForward = true;

											objGO.GetComponent<car>().targetPoint = nextMovingObjSpawnPathTarget + 1;
										}
										else {
											// Backward cars use the backwardTarget one index ahead
											// with the offset negated, and they aim at the current
											// index.
											pos = roadBlockToActiveScript.specialCarPathScript.backwardTarget[nextMovingObjSpawnPathTarget+1].TransformPoint(-levelSettingsObjScript.carOffset[movingObjOffsetIndex], 0, 0);
											angles = roadBlockToActiveScript.specialCarPathScript.backwardTarget[nextMovingObjSpawnPathTarget+1].rotation;
										
											objGO.GetComponent<car>().directionIsForward = false;
	
											objGO.GetComponent<car>().targetPoint = nextMovingObjSpawnPathTarget;
										}
									}
									else {
										if (levelSettingsObjScript.carOffset[movingObjOffsetIndex] > 0) {
											pos = roadBlockToActiveScript.specialCarPathScript.forwardTarget[nextMovingObjSpawnPathTarget].TransformPoint(levelSettingsObjScript.carOffset[movingObjOffsetIndex], 0, 0);
											angles = roadBlockToActiveScript.specialCarPathScript.forwardTarget[nextMovingObjSpawnPathTarget].rotation;

											objGO.GetComponent<car>().directionIsForward = true;

											objGO.GetComponent<car>().targetPoint = nextMovingObjSpawnPathTarget + 1;
										}
										else {
											pos = roadBlockToActiveScript.specialCarPathScript.backwardTarget[nextMovingObjSpawnPathTarget+1].TransformPoint(-levelSettingsObjScript.carOffset[movingObjOffsetIndex], 0, 0);
											angles = roadBlockToActiveScript.specialCarPathScript.backwardTarget[nextMovingObjSpawnPathTarget+1].rotation;
										
											objGO.GetComponent<car>().directionIsForward = false;
	
											objGO.GetComponent<car>().targetPoint = nextMovingObjSpawnPathTarget;
										}
									}
								}
								else {
									// Non-transition blocks with a special path on slope 0 spawn
									// backward cars only.
									pos = roadBlockToActiveScript.specialCarPathScript.backwardTarget[nextMovingObjSpawnPathTarget+1].TransformPoint(-levelSettingsObjScript.carOffset[movingObjOffsetIndex], 0, 0);
									angles = roadBlockToActiveScript.specialCarPathScript.backwardTarget[nextMovingObjSpawnPathTarget+1].rotation;
									
									objGO.GetComponent<car>().directionIsForward = false;

									objGO.GetComponent<car>().targetPoint = nextMovingObjSpawnPathTarget;
								}
							}

							break;
						case 10:
							if (roadBlockToActiveScript.specialCarPathScript == null) {
								// On slope 10, positive offsets drive forward from the current
								// target, and zero or negative offsets drive backward from the
								// next one.
								if (levelSettingsObjScript.carOffset[movingObjOffsetIndex] > 0f) {
									pos = roadBlockToActiveScript.pathTargets[nextMovingObjSpawnPathTarget].TransformPoint(levelSettingsObjScript.carOffset[movingObjOffsetIndex], 0f, 0f);
									angles = roadBlockToActiveScript.pathTargets[nextMovingObjSpawnPathTarget].rotation;

									objGO.GetComponent<car>().directionIsForward = true;

									objGO.GetComponent<car>().targetPoint = nextMovingObjSpawnPathTarget + 1;
								}
								else {
									pos = roadBlockToActiveScript.pathTargets[nextMovingObjSpawnPathTarget + 1].TransformPoint(levelSettingsObjScript.carOffset[movingObjOffsetIndex], 0f, 0f);
									angles = roadBlockToActiveScript.pathTargets[nextMovingObjSpawnPathTarget + 1].rotation;
									angles *= Quaternion.Euler(-roadBlockToActiveScript.roadSpecsScript.pathTargetSlope[nextMovingObjSpawnPathTarget + 1], 180f, 0f);
									objGO.GetComponent<car>().directionIsForward = false;

									objGO.GetComponent<car>().targetPoint = nextMovingObjSpawnPathTarget;
								}
							}
							else {
								if (roadBlockToActiveScript.isTransRoad) {
									if(roadBlockToActiveScript.specialCarPathScript.carSpawnDirection == 10) {
										if (levelSettingsObjScript.carOffset[movingObjOffsetIndex] > 0f) {
											pos = roadBlockToActiveScript.specialCarPathScript.forwardTarget[nextMovingObjSpawnPathTarget].TransformPoint(levelSettingsObjScript.carOffset[movingObjOffsetIndex], 0f, 0f);
											angles = roadBlockToActiveScript.specialCarPathScript.forwardTarget[nextMovingObjSpawnPathTarget].rotation;

											objGO.GetComponent<car>().directionIsForward = true;

											objGO.GetComponent<car>().targetPoint = nextMovingObjSpawnPathTarget + 1;
										}
										else {
											pos = roadBlockToActiveScript.specialCarPathScript.backwardTarget[nextMovingObjSpawnPathTarget+1].TransformPoint(-levelSettingsObjScript.carOffset[movingObjOffsetIndex], 0, 0);
											angles = roadBlockToActiveScript.specialCarPathScript.backwardTarget[nextMovingObjSpawnPathTarget+1].rotation;
										
											objGO.GetComponent<car>().directionIsForward = false;
	
											objGO.GetComponent<car>().targetPoint = nextMovingObjSpawnPathTarget;
										}
									}
									else {
										// Transition blocks with any other spawn direction use
										// forwardTarget at half the index, truncated: target 5
										// gives index 2 and aims at 3. All of these cars drive
										// forward.
										int halvePathTarget = (int)(nextMovingObjSpawnPathTarget * 0.5f);
										pos = roadBlockToActiveScript.specialCarPathScript.forwardTarget[halvePathTarget].TransformPoint(levelSettingsObjScript.carOffset[movingObjOffsetIndex], 0, 0);
										angles = roadBlockToActiveScript.specialCarPathScript.forwardTarget[halvePathTarget].rotation;

										objGO.GetComponent<car>().directionIsForward = true;

										objGO.GetComponent<car>().targetPoint = halvePathTarget + 1;
									}
								}
								else {
									if (levelSettingsObjScript.carOffset[movingObjOffsetIndex] > 0) {
										pos = roadBlockToActiveScript.specialCarPathScript.forwardTarget[nextMovingObjSpawnPathTarget].TransformPoint(levelSettingsObjScript.carOffset[movingObjOffsetIndex], 0, 0);
										angles = roadBlockToActiveScript.specialCarPathScript.forwardTarget[nextMovingObjSpawnPathTarget].rotation;

										objGO.GetComponent<car>().directionIsForward = true;

										objGO.GetComponent<car>().targetPoint = nextMovingObjSpawnPathTarget + 1;
									}
									else {
										pos = roadBlockToActiveScript.specialCarPathScript.backwardTarget[nextMovingObjSpawnPathTarget+1].TransformPoint(-levelSettingsObjScript.carOffset[movingObjOffsetIndex], 0, 0);
										angles = roadBlockToActiveScript.specialCarPathScript.backwardTarget[nextMovingObjSpawnPathTarget+1].rotation;
										
										objGO.GetComponent<car>().directionIsForward = false;

										objGO.GetComponent<car>().targetPoint = nextMovingObjSpawnPathTarget;
									}
								}
							}

							break;
						case 20:
							if (roadBlockToActiveScript.specialCarPathScript == null) {
								// Slope 20 without a special path makes every car drive forward,
								// pitched by the slope of the next target.
								pos = roadBlockToActiveScript.pathTargets[nextMovingObjSpawnPathTarget].TransformPoint(levelSettingsObjScript.carOffset[movingObjOffsetIndex], 0f, 0f);
								angles = roadBlockToActiveScript.pathTargets[nextMovingObjSpawnPathTarget].rotation;

								angles *= Quaternion.Euler(-roadBlockToActiveScript.roadSpecsScript.pathTargetSlope[nextMovingObjSpawnPathTarget + 1], 0f, 0f);
								objGO.GetComponent<car>().directionIsForward = true;

								objGO.GetComponent<car>().targetPoint = nextMovingObjSpawnPathTarget + 1;
							}
							else {
								if (roadBlockToActiveScript.isTransRoad) {
									if (roadBlockToActiveScript.specialCarPathScript.carSpawnDirection == 20) {
										// With carSpawnDirection 20, the forward path is walked in
										// reverse from 10: target 2 spawns at forwardTarget[7] and
										// aims at 8.
										pos = roadBlockToActiveScript.specialCarPathScript.forwardTarget[10 - nextMovingObjSpawnPathTarget - 1].TransformPoint(levelSettingsObjScript.carOffset[movingObjOffsetIndex], 0f, 0f);
										angles = roadBlockToActiveScript.specialCarPathScript.forwardTarget[10 - nextMovingObjSpawnPathTarget - 1].rotation;

										objGO.GetComponent<car>().directionIsForward = true;

										objGO.GetComponent<car>().targetPoint = 10 - nextMovingObjSpawnPathTarget;
									}
									else if (levelSettingsObjScript.carOffset[movingObjOffsetIndex] > 0f) {
										pos = roadBlockToActiveScript.specialCarPathScript.forwardTarget[nextMovingObjSpawnPathTarget].TransformPoint(levelSettingsObjScript.carOffset[movingObjOffsetIndex], 0f, 0f);
										angles = roadBlockToActiveScript.specialCarPathScript.forwardTarget[nextMovingObjSpawnPathTarget].rotation;

										objGO.GetComponent<car>().directionIsForward = true;

										objGO.GetComponent<car>().targetPoint = nextMovingObjSpawnPathTarget + 1;
									}
									else {
										// Backward cars here use double the index: target 3 spawns
										// at backwardTarget[7] and aims at 6.
										int doubledPathTarget = nextMovingObjSpawnPathTarget * 2;
										pos = roadBlockToActiveScript.specialCarPathScript.backwardTarget[doubledPathTarget + 1].TransformPoint(-levelSettingsObjScript.carOffset[movingObjOffsetIndex], 0f, 0f);
										angles = roadBlockToActiveScript.specialCarPathScript.backwardTarget[doubledPathTarget + 1].rotation;

										objGO.GetComponent<car>().directionIsForward = false;

										objGO.GetComponent<car>().targetPoint = doubledPathTarget;
									}
								}
								else {
									if (levelSettingsObjScript.carOffset[movingObjOffsetIndex] > 0) {
										pos = roadBlockToActiveScript.specialCarPathScript.forwardTarget[nextMovingObjSpawnPathTarget].TransformPoint(levelSettingsObjScript.carOffset[movingObjOffsetIndex], 0, 0);
										angles = roadBlockToActiveScript.specialCarPathScript.forwardTarget[nextMovingObjSpawnPathTarget].rotation;

										objGO.GetComponent<car>().directionIsForward = true;

										objGO.GetComponent<car>().targetPoint = nextMovingObjSpawnPathTarget + 1;
									}
									else {
										pos = roadBlockToActiveScript.specialCarPathScript.backwardTarget[nextMovingObjSpawnPathTarget+1].TransformPoint(-levelSettingsObjScript.carOffset[movingObjOffsetIndex], 0, 0);
										angles = roadBlockToActiveScript.specialCarPathScript.backwardTarget[nextMovingObjSpawnPathTarget+1].rotation;
										
										objGO.GetComponent<car>().directionIsForward = false;

										objGO.GetComponent<car>().targetPoint = nextMovingObjSpawnPathTarget;
									}
								}
							}

							break;
					}

					break;
				case 2:
				case 4:
				case 11:
					// On levels 2, 4 and 11 the sign of the lane offset sets the direction.
					// Forward cars take the current target's slope; backward cars start at the
					// next target, turned 180 degrees with its slope negated.
					if (roadBlockToActiveScript.specialCarPathScript == null) {	
						if (levelSettingsObjScript.carOffset[movingObjOffsetIndex] > 0) {
							pos = roadBlockToActiveScript.pathTargets[nextMovingObjSpawnPathTarget].TransformPoint(levelSettingsObjScript.carOffset[movingObjOffsetIndex], 0, 0);
							angles = roadBlockToActiveScript.pathTargets[nextMovingObjSpawnPathTarget].rotation;
							angles *= Quaternion.Euler(roadBlockToActiveScript.roadSpecsScript.pathTargetSlope[nextMovingObjSpawnPathTarget], 0f, 0f);
							objGO.GetComponent<car>().directionIsForward = true;

							objGO.GetComponent<car>().targetPoint = nextMovingObjSpawnPathTarget + 1;
						}
						else {
							pos = roadBlockToActiveScript.pathTargets[nextMovingObjSpawnPathTarget + 1].TransformPoint(levelSettingsObjScript.carOffset[movingObjOffsetIndex], 0, 0);
							angles = roadBlockToActiveScript.pathTargets[nextMovingObjSpawnPathTarget + 1].rotation;
							angles *= Quaternion.Euler(-roadBlockToActiveScript.roadSpecsScript.pathTargetSlope[nextMovingObjSpawnPathTarget + 1], 180f, 0f);
							objGO.GetComponent<car>().directionIsForward = false;

							objGO.GetComponent<car>().targetPoint = nextMovingObjSpawnPathTarget;
						}
					}
					else {
						if (levelSettingsObjScript.carOffset[movingObjOffsetIndex] > 0) {
							pos = roadBlockToActiveScript.specialCarPathScript.forwardTarget[nextMovingObjSpawnPathTarget].TransformPoint(levelSettingsObjScript.carOffset[movingObjOffsetIndex], 0, 0);
							angles = roadBlockToActiveScript.specialCarPathScript.forwardTarget[nextMovingObjSpawnPathTarget].rotation;

							objGO.GetComponent<car>().directionIsForward = true;

							objGO.GetComponent<car>().targetPoint = nextMovingObjSpawnPathTarget + 1;
						}
						else {
							pos = roadBlockToActiveScript.specialCarPathScript.backwardTarget[nextMovingObjSpawnPathTarget+1].TransformPoint(-levelSettingsObjScript.carOffset[movingObjOffsetIndex], 0, 0);
							angles = roadBlockToActiveScript.specialCarPathScript.backwardTarget[nextMovingObjSpawnPathTarget+1].rotation;
							
							objGO.GetComponent<car>().directionIsForward = false;

							objGO.GetComponent<car>().targetPoint = nextMovingObjSpawnPathTarget;
						}
					}
					break;
				case 3:
				case 9:
					// Levels 3 and 9 use the same offset-sign rule, always on the plain path
					// targets.
					if (levelSettingsObjScript.carOffset[movingObjOffsetIndex] > 0) {

						pos = roadBlockToActiveScript.pathTargets[nextMovingObjSpawnPathTarget].TransformPoint(levelSettingsObjScript.carOffset[movingObjOffsetIndex], 0, 0);
						angles = roadBlockToActiveScript.pathTargets[nextMovingObjSpawnPathTarget].rotation;
						angles *= Quaternion.Euler(roadBlockToActiveScript.roadSpecsScript.pathTargetSlope[nextMovingObjSpawnPathTarget], 0f, 0f);
						objGO.GetComponent<car>().directionIsForward = true;

						objGO.GetComponent<car>().targetPoint = nextMovingObjSpawnPathTarget + 1;
					}
					else {
						
						pos = roadBlockToActiveScript.pathTargets[nextMovingObjSpawnPathTarget + 1].TransformPoint(levelSettingsObjScript.carOffset[movingObjOffsetIndex], 0, 0);
						angles = roadBlockToActiveScript.pathTargets[nextMovingObjSpawnPathTarget + 1].rotation;
						angles *= Quaternion.Euler(-roadBlockToActiveScript.roadSpecsScript.pathTargetSlope[nextMovingObjSpawnPathTarget + 1], 180f, 0f);
						objGO.GetComponent<car>().directionIsForward = false;

						objGO.GetComponent<car>().targetPoint = nextMovingObjSpawnPathTarget;
					}
					break;
			}



			// Every type except the skier shares one setup: lane offset, bike offset, block
			// references and cart, then Setup with the spawn position before activation.
			if (levelSettingsObjScript.levelNum != 14) {
				car carScript = objGO.GetComponent<car>();

				carScript.carOffset = levelSettingsObjScript.carOffset[movingObjOffsetIndex];

				// Bikes get an extra offset of a draw in the range -1 to 1 times 0.9, and their
				// pre-active detector moves by the same amount the other way on x.
				if (carScript.isBike) {
					carScript.bikeOffset = randomNumPoolScript.GetRandomRange(-1, 1) * 0.9f;
					Vector3 bikePreActiveDetectorPos = carScript.preActiveDetectorScript.transform.localPosition;
					bikePreActiveDetectorPos.x = -carScript.bikeOffset;
					carScript.preActiveDetectorScript.transform.localPosition = bikePreActiveDetectorPos;
				}

				carScript.currentRoadBlock = roadBlockToActiveScript.gameObject;
				carScript.currentRoadBlockScript = roadBlockToActiveScript;

				carScript.shoppingCartScript = shoppingCartScript;
				
				carScript.Setup				(
											pos
											);
				objGO.SetActive(true);
				
				// While timeScale is 0 no physics step runs to apply rigidbody changes, so the
				// transform is set directly; otherwise the rigidbody pose is set.
				if (Time.timeScale == 0) {
					objGO.transform.position = pos;
					objGO.transform.rotation = angles;
				}
				else {
					objGO.rigidbody.position = pos;
					objGO.rigidbody.rotation = angles;
				}
			}

			// Refills the list once every offset has been used, leaving out the one this car just
			// took. With 4 offsets and index 2 just used, for example, the list becomes 0, 1, 3.
			if (carOffsetVacant.Count == 0) {
				for (int i = 0; i < levelSettingsObjScript.carOffset.Length; i++) {
					if (i != movingObjOffsetIndex) {
						carOffsetVacant.Add(i);
					}
				}
			}
			
			// Count and path target advance together, so each target used counts toward
			// movingObjToSpawn.
			numOfMovingObjSpawned ++;
			nextMovingObjSpawnPathTarget++;
			
			// The next lane is removed from the vacancy list, so each offset is used at most once
			// per round.
			int carOffsetVacantIndex = randomNumPoolScript.GetRandomRange(0, carOffsetVacant.Count - 1);
			movingObjOffsetIndex = carOffsetVacant[carOffsetVacantIndex];
			carOffsetVacant.RemoveAt(carOffsetVacantIndex);

			// The per-level gaps skip path targets and also count toward movingObjToSpawn, so
			// fewer objects spawn on the block. On level 4, for example, a draw of 3 moves the
			// next spawn from target 0 to target 4.
			switch (levelSettingsObjScript.levelNum) {
				case 3:
					int additionalIndex3 = 0;
					// Level 3 skips one extra target when a draw from 0 to 3 gives 0, and none
					// otherwise.
					if (randomNumPoolScript.GetRandomRange(0, 3) != 0) {
						additionalIndex3 = 0;
					}
					else {
						additionalIndex3 = 1;
					}
					numOfMovingObjSpawned += additionalIndex3;
					nextMovingObjSpawnPathTarget += additionalIndex3;
					break;
				case 4:
					int additionalIndex4 = randomNumPoolScript.GetRandomRange(3, 4);
					numOfMovingObjSpawned += additionalIndex4;
					nextMovingObjSpawnPathTarget += additionalIndex4;
					break;
				case 6:
					if (roadBlockToActiveScript.slope == 20 && roadBlockToActiveScript.specialCarPathScript == null) {
						int additionalIndex6 = randomNumPoolScript.GetRandomRange(0, 1);
						numOfMovingObjSpawned += additionalIndex6;
						nextMovingObjSpawnPathTarget += additionalIndex6;
					}
					break;
				case 2:
					int additionalIndex = randomNumPoolScript.GetRandomRange(0, 2);
					numOfMovingObjSpawned += additionalIndex;
					nextMovingObjSpawnPathTarget += additionalIndex;
					break;
				case 9:
					int additionalIndex9 = randomNumPoolScript.GetRandomRange(1, 4);
					numOfMovingObjSpawned += additionalIndex9;
					nextMovingObjSpawnPathTarget += additionalIndex9;
					break;
				case 11:
					int additionalIndex11 = randomNumPoolScript.GetRandomRange(1, 4);
					numOfMovingObjSpawned += additionalIndex11;
					nextMovingObjSpawnPathTarget += additionalIndex11;
					break;
				case 14:
					int additionalIndex14 = randomNumPoolScript.GetRandomRange(1, 2);
					numOfMovingObjSpawned += additionalIndex14;
					nextMovingObjSpawnPathTarget += additionalIndex14;
					break;
			}
			
			// The next threshold is read only while more objects remain; once the count reaches
			// movingObjToSpawn, the loop ends whatever the threshold holds.
			if (numOfMovingObjSpawned < movingObjToSpawn) {
				nextMovingObjSpawnPercent = roadBlockToActiveScript.roadSpecsScript.markerPercentage[nextMovingObjSpawnPathTarget];
			}
			
			if (percentageTravelled < nextMovingObjSpawnPercent || numOfMovingObjSpawned >= movingObjToSpawn) {
				stopRelocating = true;
			}
		}
		
	}

	/// <summary>
	/// Places static obstacles at successive path targets while the fraction has reached the next
	/// marker. A per-level random check can leave a target empty, but the counters still advance,
	/// so skipped targets use up staticObjToSpawn.
	/// </summary>
	public void RelocateStaticObjs	(float percentageTravelled) {

		bool stopRelocating = false;
		Vector3 pos = Vector3.zero;
		Quaternion angles = Quaternion.identity;
		GameObject objGO = null;

		
		while (!stopRelocating) {
			
			bool canSpawnObj = true;

			switch (levelSettingsObjScript.levelNum) {
				case 1:
					// Level 1 spawns in gameMode 0 only when a draw from 0 to 2 gives 0; other
					// modes use a draw from 0 to 1.
					if (commandCenterScript.gameManagerScript.gameMode == 0) {
						if (randomNumPoolScript.GetRandomRange(0, 2) != 0) {
							canSpawnObj = false;
						}
					}
					else {
						if (randomNumPoolScript.GetRandomRange(0, 1) != 0) {
							canSpawnObj = false;
						}
					}
					break;
				case 5:
				case 7:
					if (randomNumPoolScript.GetRandomRange(0, 3) == 0) {
						canSpawnObj = false;
					}
					break;
				case 8:
					if (randomNumPoolScript.GetRandomRange(0, 4) == 0) {
						canSpawnObj = false;
					}
					break;
				case 12:
					// Level 12 spawns only while canSpawnMonkey is set, which NewActivateRoadBlock
					// clears on fixed blocks without statics, and then only when a draw from 0 to
					// 6 gives 0.
					if (!levelSettingsObjScript.canSpawnMonkey) {
						canSpawnObj = false;
					}
					else {
						if (randomNumPoolScript.GetRandomRange(0, 6) != 0) {
							canSpawnObj = false;
						}
					}
					break;
				case 17:
					if (randomNumPoolScript.GetRandomRange(0, 1) == 0) {
						canSpawnObj = false;
					}
					break;
				case 18:
					if (randomNumPoolScript.GetRandomRange(0, 1) == 0) {
						canSpawnObj = false;
					}
					break;
			}

			if (canSpawnObj) {
				int staticType = 99;
				// Level 18 forces one of types 26 to 28 once intervalCounter exceeds
				// intervalBeforeFixedRoad, then resets the counter and draws a new even interval
				// (a draw from 1 to 10, times 2). With an interval of 6 and the counter at 7, a
				// special type is chosen and the counter ends at 1 after the increment.
				if (levelSettingsObjScript.levelNum == 18) {
					if (levelSettingsObjScript.intervalCounter > levelSettingsObjScript.intervalBeforeFixedRoad) {
						staticType = randomNumPoolScript.GetRandomRange(26, 28);
						levelSettingsObjScript.intervalCounter = 0;
						levelSettingsObjScript.intervalBeforeFixedRoad = randomNumPoolScript.GetRandomRange(1, 10) * 2;
					}
					else {
						// Otherwise level 18 draws from the first entries of staticTypeToUse, in
						// the index range 0 to 2.
						staticType = levelSettingsObjScript.staticTypeToUse[randomNumPoolScript.GetRandomRange(0, 2)];
					}
					levelSettingsObjScript.intervalCounter ++;
				}
				else {
					staticType = levelSettingsObjScript.staticTypeToUse[randomNumPoolScript.GetRandomRange(0, levelSettingsObjScript.staticTypeToUse.Length - 1)];
				}
				// The same take-or-grow pool step as for cars, applied to the static pools.
				int numOfVacantStaticObj = commandCenterScript.staticObjTypeVancant[staticType].Count;
				if (numOfVacantStaticObj > 0) {
					objGO = commandCenterScript.staticObjTypeParent[staticType].GetChild(commandCenterScript.staticObjTypeVancant[staticType][numOfVacantStaticObj-1]).gameObject;
					commandCenterScript.staticObjTypeVancant[staticType].RemoveAt(numOfVacantStaticObj-1);
				}
				else {
					levelSettingsObjScript.SpawnStaticObjToPool(staticType);
					objGO = commandCenterScript.staticObjTypeParent[staticType].GetChild(commandCenterScript.staticObjTypeParent[staticType].childCount - 1).gameObject;
				}


				switch (levelSettingsObjScript.levelNum) {
					case 1:
						// Level 1 handles two types. Type 23 gets a yaw of 90 plus a draw from 0
						// to 10 in 18-degree steps and reboots a crashDummy with its block and
						// target. Type 24 faces back along the road and reboots a car_cutout.
						switch (staticType) {
							case 23:
								pos = roadBlockToActiveScript.pathTargets[nextStaticObjSpawnPathTarget].TransformPoint	(levelSettingsObjScript.staticOffset[staticObjOffsetIndex], 0f, 0f);
								angles = roadBlockToActiveScript.pathTargets[nextStaticObjSpawnPathTarget].rotation;
								angles *= Quaternion.Euler(0f, randomNumPoolScript.GetRandomRange(0, 10) * 18 + 90, 0f);
								crashDummy crashDummyScript = objGO.GetComponent<crashDummy>();
								crashDummyScript.shoppingCart = this.shoppingCart;
								crashDummyScript.shoppingCartScript = shoppingCartScript;

								crashDummyScript.roadBlockNum = roadBlockToActiveScript.roadBlock;
								crashDummyScript.myPathTarget = nextStaticObjSpawnPathTarget;
								crashDummyScript.Reboot();
							break;
							case 24:
								pos = roadBlockToActiveScript.pathTargets[nextStaticObjSpawnPathTarget].TransformPoint(levelSettingsObjScript.staticOffset[staticObjOffsetIndex], 0, 0);
								angles = roadBlockToActiveScript.pathTargets[nextStaticObjSpawnPathTarget].rotation;
								angles *= Quaternion.Euler(-roadBlockToActiveScript.roadSpecsScript.pathTargetSlope[nextStaticObjSpawnPathTarget], 180f, 0f);
								car_cutout truckCutout = objGO.GetComponent<car_cutout>();
								truckCutout.shoppingCartScript = this.shoppingCartScript;
								truckCutout.roadBlockNum = roadBlockToActiveScript.roadBlock;
								truckCutout.Reboot();
							break;
						}
						break;
					case 5:
						pos = roadBlockToActiveScript.pathTargets[nextStaticObjSpawnPathTarget].TransformPoint(levelSettingsObjScript.staticOffset[staticObjOffsetIndex], 0f, 0f);
						angles = roadBlockToActiveScript.pathTargets[nextStaticObjSpawnPathTarget].rotation;
						angles *= Quaternion.Euler(-roadBlockToActiveScript.roadSpecsScript.pathTargetSlope[nextStaticObjSpawnPathTarget], 180f, 0f);

						// Level 5 drops the object onto layer 8 with a 15-unit ray cast from 5
						// above and 0.5 back in world z; on a miss the path height stays.
						if (Physics.Raycast(pos + new Vector3(0, 5f, -0.5f), Vector3.down, out hit, 15, layerMask)) {
							pos.y = hit.point.y;
						}

						// Type 1 gets a random yaw in 10-degree steps and a venusFlyTrap given its
						// target and that target's markerPercentage; any other type is rebooted as
						// a wormHole.
						if (staticType == 1) {
							angles *= Quaternion.Euler(0f, randomNumPoolScript.GetRandomRange(-6, 6) * 10, 0f);
							venusFlyTrap venusFlyTrapScript = objGO.GetComponent<venusFlyTrap>();
							venusFlyTrapScript.currentRoadBlockScript = roadBlockToActiveScript;
							venusFlyTrapScript.shoppingCart = this.shoppingCart;
							venusFlyTrapScript.shoppingCartScript = shoppingCartScript;
							venusFlyTrapScript.targetPoint = nextStaticObjSpawnPathTarget;
							venusFlyTrapScript.percentOnRoad 
								= roadBlockToActiveScript.roadSpecsScript.markerPercentage[nextStaticObjSpawnPathTarget];
							venusFlyTrapScript.Reboot();
						}
						else {
							wormHole wormHoleScript = objGO.GetComponent<wormHole>();
							wormHoleScript.shoppingCartScript = shoppingCartScript;
							wormHoleScript.currentRoadBlockScript = roadBlockToActiveScript;
							wormHoleScript.Reboot();
						}
						break;
					case 7:
						pos = roadBlockToActiveScript.pathTargets[nextStaticObjSpawnPathTarget].TransformPoint(levelSettingsObjScript.staticOffset[staticObjOffsetIndex], 0f, 0f);
						angles = roadBlockToActiveScript.pathTargets[nextStaticObjSpawnPathTarget].rotation;
						angles *= Quaternion.Euler(0f, 180f, 0f);
						// Levels 7 and 8 record the object in the block's deadVehicleSpawnedList
						// and face it back along the road with a small random yaw.
						roadBlockToActiveScript.deadVehicleSpawnedList.Add(objGO);
						angles *= Quaternion.Euler(0f, randomNumPoolScript.GetRandomRange(-5, 5), 0f);
						break;
					case 8:
						pos = roadBlockToActiveScript.pathTargets[nextStaticObjSpawnPathTarget].TransformPoint(levelSettingsObjScript.staticOffset[staticObjOffsetIndex], 0f, 0f);
						angles = roadBlockToActiveScript.pathTargets[nextStaticObjSpawnPathTarget].rotation;
						angles *= Quaternion.Euler(0f, 180f, 0f);
						roadBlockToActiveScript.deadVehicleSpawnedList.Add(objGO);
						// On level 8, offsets from index 2 up turn the object around again, and
						// the object is made non-kinematic so physics moves it.
						if (staticObjOffsetIndex >= 2) {
							angles *= Quaternion.Euler(0f, 180f, 0f);
						}
						angles *= Quaternion.Euler(0f, randomNumPoolScript.GetRandomRange(-5, 5) * 3, 0f);
						objGO.rigidbody.isKinematic = false;
						break;
					case 12:
						pos = roadBlockToActiveScript.pathTargets[nextStaticObjSpawnPathTarget].TransformPoint(levelSettingsObjScript.staticOffset[staticObjOffsetIndex], 0f, 0f);
						angles = roadBlockToActiveScript.pathTargets[nextStaticObjSpawnPathTarget].rotation;
						angles *= Quaternion.Euler(0f, 180f, 0f);
						monkey monkeyScript = objGO.GetComponent<monkey>();
						monkeyScript.shoppingCart = this.shoppingCart;
						monkeyScript.shoppingCartScript = shoppingCartScript;

						monkeyScript.roadBlockNum = roadBlockToActiveScript.roadBlock;
						monkeyScript.myPathTarget = nextStaticObjSpawnPathTarget;
						monkeyScript.Reboot();
						
						break;
					case 13:
						// Level 13 places a snowballFalling 10 above the path at identity rotation
						// and gives it its target and block.
						pos = roadBlockToActiveScript.pathTargets[nextStaticObjSpawnPathTarget].TransformPoint(levelSettingsObjScript.staticOffset[staticObjOffsetIndex], 10f, 0f);
						angles = Quaternion.identity;

						snowballFalling snowballFallingScript = objGO.GetComponent<snowballFalling>();

						snowballFallingScript.targetPoint = nextStaticObjSpawnPathTarget;
						snowballFallingScript.roadScript = roadBlockToActiveScript;
						snowballFallingScript.shoppingCartScript = shoppingCartScript;
						snowballFallingScript.RebootSnowballFalling();
						break;

					case 14:
						skiLift skiLiftScript = objGO.GetComponent<skiLift>();

						skiLiftScript.currentRoadBlockScript = roadBlockToActiveScript;

						// For the level 14 ski lift, targetPos is read after RebootSkiLift. Target
						// 1 goes forward, 10% of the way from targetPos toward +5.43 on this
						// block's local x at lift height. Other targets go backward, 90% of the
						// way from targetPos toward -5.43 on the next block.
						if (nextStaticObjSpawnPathTarget == 1) {
							skiLiftScript.directionIsForward = true;
							skiLiftScript.RebootSkiLift();

							Vector3 posForwardStart 
								= roadBlockToActiveScript.transform.TransformPoint(5.43f, skiLiftScript.skiLiftHeight, 0f);
							Vector3 posForwardÉnd 
								= skiLiftScript.targetPos;
							Vector3 direction = (posForwardStart - posForwardÉnd) * 0.1f;
							pos = skiLiftScript.targetPos + direction;
							angles = roadBlockToActiveScript.nextRoadScript.transform.rotation;
						}
						else {
							skiLiftScript.directionIsForward = false;
							skiLiftScript.RebootSkiLift();

							Vector3 posBackwardÉnd 
								= roadBlockToActiveScript.nextRoadScript.transform.TransformPoint(-5.43f, skiLiftScript.skiLiftHeight, 0f);
							Vector3 posBackwardStart 
								= skiLiftScript.targetPos;
							Vector3 direction = (posBackwardÉnd - posBackwardStart) * 0.9f;
							pos = skiLiftScript.targetPos + direction;
							angles = roadBlockToActiveScript.transform.rotation;
	
							angles *= Quaternion.Euler(0f, 180f, 0f);
						}
						// targetRot faces from the spawn point toward targetPos.
						skiLiftScript.targetRot = Quaternion.LookRotation(skiLiftScript.targetPos - pos, Vector3.up);
						break;
					case 17:
						pos = roadBlockToActiveScript.pathTargets[nextStaticObjSpawnPathTarget].TransformPoint(levelSettingsObjScript.staticOffset[staticObjOffsetIndex], 0f, 0f);
						angles = roadBlockToActiveScript.pathTargets[nextStaticObjSpawnPathTarget].rotation;
						angles *= Quaternion.Euler(-roadBlockToActiveScript.roadSpecsScript.pathTargetSlope[nextStaticObjSpawnPathTarget], 180f, 0f);

						div_fallingObj div_fallingObjScript = objGO.GetComponent<div_fallingObj>();
						div_fallingObjScript.shoppingCartScript = this.shoppingCartScript;
						div_fallingObjScript.shoppingCart = this.shoppingCart;
						div_fallingObjScript.currentRoadBlockScript = roadBlockToActiveScript;
						// targetPointNum comes from the spawn count plus one, not from the path
						// target index.
						div_fallingObjScript.targetPointNum = numOfStaticObjSpawned + 1;
						div_fallingObjScript.Reboot(randomNumPoolScript);
						// Types 21 and 22 have their renderer and collider switched back on.
						if (staticType == 21 || staticType == 22) {
							objGO.gameObject.renderer.enabled = true;
							objGO.gameObject.collider.enabled = true;
						}
						break;
					case 18:
						switch (staticType) {
							case 26:
							case 27:
							case 28:
								// Level 18 types 26 to 28 sit 1 above the path with the target's
								// slope. Offsets 0 and 4 may turn around; 1 and 3 may turn around
								// and add a yaw in 10-degree steps; offset 2 turns by a draw from
								// 0 to 1 times 180.
								pos = roadBlockToActiveScript.pathTargets[nextStaticObjSpawnPathTarget].TransformPoint(levelSettingsObjScript.staticOffset[staticObjOffsetIndex], 1f, 0f);
								angles = roadBlockToActiveScript.pathTargets[nextStaticObjSpawnPathTarget].rotation;
								angles *= Quaternion.Euler(roadBlockToActiveScript.roadSpecsScript.pathTargetSlope[nextStaticObjSpawnPathTarget], 0f, 0f);
								switch (staticObjOffsetIndex) {
									case 0:
									case 4:
										if (randomNumPoolScript.GetRandomBool()) {
											angles *= Quaternion.Euler(0, 180, 0);
										}
									break;
									case 1:
									case 3:
										if (randomNumPoolScript.GetRandomBool()) {
											angles *= Quaternion.Euler(0, 180, 0);
										}
										angles *= Quaternion.Euler(0f, randomNumPoolScript.GetRandomRange(-3, 3) * 10, 0f);
									break;
									case 2:
										angles *= Quaternion.Euler(0, randomNumPoolScript.GetRandomRange(0, 1) * 180, 0);
									break;
								}
								roadBlockToActiveScript.deadVehicleSpawnedList.Add(objGO);
								angles *= Quaternion.Euler(0f, randomNumPoolScript.GetRandomRange(-5, 5), 0f);
								// Type 28 carries a press on child 2, which is rebooted with the
								// block, target and marker, kept kinematic and activated.
								if (staticType == 28) {
									press pressScript = objGO.transform.GetChild(2).GetComponent<press>();
									pressScript.currentRoadBlockScript = roadBlockToActiveScript;
									pressScript.percentOnRoad = roadBlockToActiveScript.roadSpecsScript.markerPercentage[nextStaticObjSpawnPathTarget];
									pressScript.targetPoint = nextStaticObjSpawnPathTarget;
									pressScript.RebootPress();
									pressScript.rigidbody.isKinematic = true;
									pressScript.gameObject.SetActive(true);
								}
								objGO.rigidbody.isKinematic = false;
								break;
							default:
								// Other level 18 types are presses themselves, placed at path
								// height facing back along the road and kept kinematic.
								pos = roadBlockToActiveScript.pathTargets[nextStaticObjSpawnPathTarget].TransformPoint(levelSettingsObjScript.staticOffset[staticObjOffsetIndex], 0f, 0f);
								angles = roadBlockToActiveScript.pathTargets[nextStaticObjSpawnPathTarget].rotation * Quaternion.Euler(0, 180, 0);
								press pressScript2 = objGO.GetComponent<press>();
								pressScript2.currentRoadBlockScript = roadBlockToActiveScript;
								pressScript2.percentOnRoad = roadBlockToActiveScript.roadSpecsScript.markerPercentage[nextStaticObjSpawnPathTarget];
								pressScript2.targetPoint = nextStaticObjSpawnPathTarget;
								pressScript2.RebootPress();
								pressScript2.transform.rotation 
									= roadBlockToActiveScript.pathTargets[nextStaticObjSpawnPathTarget].rotation * Quaternion.Euler(0f, 180f, 0f);
								objGO.rigidbody.isKinematic = true;
							break;
						}
						
						break;
				}

				// The same paused-versus-running placement as for cars.
				objGO.SetActive(true);

				if (Time.timeScale == 0) {				
					objGO.transform.position = pos;
					objGO.transform.rotation = angles;
				}
				else {
					objGO.rigidbody.position = pos;
					objGO.rigidbody.rotation = angles;
				}
			}


			// These counters advance even when the level's check left this target empty.
			numOfStaticObjSpawned ++;
			nextStaticObjSpawnPathTarget++;

			if (staticOffsetVacant.Count == 0) {
				for (int i = 0; i < levelSettingsObjScript.staticOffset.Length; i++) {
					if (i != staticObjOffsetIndex) {
						staticOffsetVacant.Add(i);
					}
				}
			}
			
			// Unlike car lanes, the index is a normalized draw times (Count - 1), truncated: with
			// 3 vacant offsets, a draw of 0.7 gives 1.4 and so index 1.
			int staticOffsetVacantIndex = (int) (randomNumPoolScript.GetRandomNormalized(0f, 1f) * (staticOffsetVacant.Count - 1));
			staticObjOffsetIndex = staticOffsetVacant[staticOffsetVacantIndex];
			staticOffsetVacant.RemoveAt(staticOffsetVacantIndex);
			
			if (numOfStaticObjSpawned < staticObjToSpawn) {
				nextStaticObjSpawnPercent = roadBlockToActiveScript.roadSpecsScript.markerPercentage[nextStaticObjSpawnPathTarget];
			}
			else {
				// 99 marks that this block has no further statics to place.
				nextStaticObjSpawnPercent = 99f;
			}


			if (percentageTravelled < nextStaticObjSpawnPercent || numOfStaticObjSpawned >= staticObjToSpawn) {
				stopRelocating = true;
			}
		}

	}
	
	/// <summary>
	/// Places pedestrians on the active block. With random spawning on, a lost coin flip skips the
	/// whole call, counting one person and moving the threshold. Otherwise it loops: it chooses a
	/// position by level, takes a pooled person unless that position was marked empty, and stops
	/// when the fraction is below the next threshold or everyone is counted.
	/// </summary>
	public  void RelocatePeopleObjs	(float percentageTravelled) {


		// The coin is drawn only when random spawning is on, because || stops at the first true
		// operand.
		if (!usePeopleRandomSpawn || randomNumPoolScript.GetRandomBool()) {
			bool stopRelocating = false;
			Vector3 pos = Vector3.zero;
			Quaternion angles = Quaternion.identity;
			bool directionIsForward = false;
			
			// Defaults for levels that do not set these values; pathTargetMax defaults to the
			// index of the last path target.
			int targetPoint = 999;
			int pathTargetMin = 0;
			int pathTargetMax = roadBlockToActiveScript.pathTargets.Length - 1;
			
			int pathTargetIndexToUse = 99;
			while (!stopRelocating) {
				
				switch (levelSettingsObjScript.levelNum) {
					case 3:
						// Level 3 uses a random child of the specialLevelGO group whose index
						// matches the person count, turned in 10-degree steps. The threshold grows
						// by 0.13 per person: 0.13, 0.26 and so on.
						int peopleChild = randomNumPoolScript.GetRandomRange(0, roadBlockToActiveScript.specialLevelGO.transform.GetChild(numOfPeopleSpawned).childCount - 1);
	
						Transform spawnTarget = roadBlockToActiveScript.specialLevelGO.transform.GetChild(numOfPeopleSpawned).GetChild(peopleChild);
	
						pos = spawnTarget.position;
						angles = spawnTarget.rotation;
						angles *= Quaternion.Euler(0, randomNumPoolScript.GetRandomRange(-4, 4) * 10, 0);

						nextPeopleObjSpawnPercent += 0.13f;
						break;
					case 4:
						// On level 4 the first person uses offset 0 and the rest use offset 1,
						// walking either way from a random inner path target; the threshold then
						// jumps to 0.75.
						if (numOfPeopleSpawned == 0) {
							peopleOffsetIndex = 0;
						}
						else {
							peopleOffsetIndex = 1;
						}

						if (randomNumPoolScript.GetRandomBool()) {
							directionIsForward = true;
						}

						pathTargetIndexToUse = randomNumPoolScript.GetRandomRange(1, roadBlockToActiveScript.pathTargets.Length - 2);

						// Forward walkers face along the target and head for the next one;
						// backward walkers are turned 180 degrees and head for the previous one.
						if (directionIsForward) {
							pos = roadBlockToActiveScript.pathTargets[pathTargetIndexToUse].TransformPoint	(
																												 levelSettingsObjScript.peopleOffset[peopleOffsetIndex],
																												 0.18f,
																												 0
																											 );
							angles = roadBlockToActiveScript.pathTargets[pathTargetIndexToUse].rotation;
							
							targetPoint = pathTargetIndexToUse + 1;
						}
						else {
							pos = roadBlockToActiveScript.pathTargets[pathTargetIndexToUse].TransformPoint	(
																												 levelSettingsObjScript.peopleOffset[peopleOffsetIndex],
																												 0.18f,
																												 0
																											 );
							angles = roadBlockToActiveScript.pathTargets[pathTargetIndexToUse].rotation * Quaternion.Euler(0, 180, 0);
							
							targetPoint = pathTargetIndexToUse - 1;
						}
						
						pathTargetMax = roadBlockToActiveScript.pathTargets.Length - 1;
						pathTargetMin = 0;

						nextPeopleObjSpawnPercent = 0.75f;

						break;
					case 6:
					case 7:
						if (randomNumPoolScript.GetRandomBool()) {
							directionIsForward = true;
						}
						
						pathTargetIndexToUse = 99;
						
						// Levels 6 and 7 have four slots, each used only while the cart's
						// relativePosFromTarget.x is on the matching side: negative for slots 0
						// and 2, positive for 1 and 3. Otherwise pos.y is set to 9, which the
						// check below treats as no spawn. Walker bounds are targets 0-4, 0-2, 6-8
						// and 4-8, and thresholds step 0.2, 0.4, 0.6, 0.8, then 10.
						switch (numOfPeopleSpawned) {
							case 0:
								if (shoppingCartScript.relativePosFromTarget.x < 0) {
									peopleOffsetIndex = 0;
									pathTargetMax = 4;
									pathTargetMin = 0;
									if (directionIsForward) {
										pathTargetIndexToUse = randomNumPoolScript.GetRandomRange(0, 3);
										pos = roadBlockToActiveScript.pathTargets[pathTargetIndexToUse].TransformPoint(	
																														levelSettingsObjScript.peopleOffset[peopleOffsetIndex],
																														0.2f,
																														0
																													);
										angles = roadBlockToActiveScript.pathTargets[pathTargetIndexToUse].rotation;

										targetPoint = pathTargetIndexToUse + 1;
									}
									else {
										pathTargetIndexToUse = randomNumPoolScript.GetRandomRange(1, 4);
										pos = roadBlockToActiveScript.pathTargets[pathTargetIndexToUse].TransformPoint	(
																														levelSettingsObjScript.peopleOffset[peopleOffsetIndex],
																														0.2f,
																														0
																													);
										angles = roadBlockToActiveScript.pathTargets[pathTargetIndexToUse].rotation * Quaternion.Euler(0, 180, 0);
										
										targetPoint = pathTargetIndexToUse - 1;
									}
								}
								else {
									pos.y = 9;
								}
								nextPeopleObjSpawnPercent = 0.4f;
								break;
							case 1:
								if (shoppingCartScript.relativePosFromTarget.x > 0) {
									peopleOffsetIndex = 1;
									pathTargetMax = 2;
									pathTargetMin = 0;
									if (directionIsForward) {
										pathTargetIndexToUse = randomNumPoolScript.GetRandomRange(0, 1);
										pos = roadBlockToActiveScript.pathTargets[pathTargetIndexToUse].TransformPoint	(
																															levelSettingsObjScript.peopleOffset[peopleOffsetIndex],
																															0.2f,
																															0
																														);
										angles = roadBlockToActiveScript.pathTargets[pathTargetIndexToUse].rotation;

										targetPoint = pathTargetIndexToUse + 1;
									}
									else {
										pathTargetIndexToUse = randomNumPoolScript.GetRandomRange(1, 2);
										pos = roadBlockToActiveScript.pathTargets[pathTargetIndexToUse].TransformPoint	(
																															levelSettingsObjScript.peopleOffset[peopleOffsetIndex],
																															0.2f,
																															0
																														);
										angles = roadBlockToActiveScript.pathTargets[pathTargetIndexToUse].rotation * Quaternion.Euler(0, 180, 0);
										
										targetPoint = pathTargetIndexToUse - 1;
									}
								}
								else {
									pos.y = 9;
								}

								nextPeopleObjSpawnPercent = 0.6f;
								break;
							case 2:
								if (shoppingCartScript.relativePosFromTarget.x < 0) {
									peopleOffsetIndex = 0;
									pathTargetMax = 8;
									pathTargetMin = 6;
									if (directionIsForward) {
										pathTargetIndexToUse = randomNumPoolScript.GetRandomRange(6, 7);
										pos = roadBlockToActiveScript.pathTargets[pathTargetIndexToUse].TransformPoint	(
																															levelSettingsObjScript.peopleOffset[peopleOffsetIndex],
																															0.2f,
																															0
																														);
										angles = roadBlockToActiveScript.pathTargets[pathTargetIndexToUse].rotation;

										targetPoint = pathTargetIndexToUse + 1;
									}
									else {
										pathTargetIndexToUse = randomNumPoolScript.GetRandomRange(7, 8);
										pos = roadBlockToActiveScript.pathTargets[pathTargetIndexToUse].TransformPoint	(
																															levelSettingsObjScript.peopleOffset[peopleOffsetIndex],
																															0.2f,
																															0
																														);
										angles = roadBlockToActiveScript.pathTargets[pathTargetIndexToUse].rotation * Quaternion.Euler(0, 180, 0);
										
										targetPoint = pathTargetIndexToUse - 1;
									}
								}
								else {
									pos.y = 9;
								}
								nextPeopleObjSpawnPercent = 0.8f;
								break;
							case 3:
								if (shoppingCartScript.relativePosFromTarget.x > 0) {
									peopleOffsetIndex = 1;
									pathTargetMax = 8;
									pathTargetMin = 4;
									if (directionIsForward) {
										pathTargetIndexToUse = randomNumPoolScript.GetRandomRange(4, 7);
										pos = roadBlockToActiveScript.pathTargets[pathTargetIndexToUse].TransformPoint	(
																															levelSettingsObjScript.peopleOffset[peopleOffsetIndex],
																															0.2f,
																															0
																														);
										angles = roadBlockToActiveScript.pathTargets[pathTargetIndexToUse].rotation;

										targetPoint = pathTargetIndexToUse + 1;
									}
									else {
										pathTargetIndexToUse = randomNumPoolScript.GetRandomRange(5, 8);
										pos = roadBlockToActiveScript.pathTargets[pathTargetIndexToUse].TransformPoint	(
																															levelSettingsObjScript.peopleOffset[peopleOffsetIndex],
																															0.2f,
																															0
																														);
										angles = roadBlockToActiveScript.pathTargets[pathTargetIndexToUse].rotation * Quaternion.Euler(0, 180, 0);
										
										targetPoint = pathTargetIndexToUse - 1;
									}
								}
								else {
									pos.y = 9;
								}
								nextPeopleObjSpawnPercent = 10f;
								break;
						}
						break;
					case 10:
					case 12:
						// Levels 10 and 12 alternate sides with each person and place them at the
						// specialLevelGO child whose index matches the count, shifted along its
						// local x.
						if (peopleOffsetIndex == 0) {
							peopleOffsetIndex = 1;
						}
						else {
							peopleOffsetIndex = 0;
						}

						angles = roadBlockToActiveScript.specialLevelGO.transform.GetChild(numOfPeopleSpawned).rotation;
						// Blocks longer than 90 shift by 0.05 steps of a draw from 0 to 13;
						// shorter blocks scale the side's peopleOffset by a normalized draw. Side
						// 0 shifts negative and turns 0 to 80 degrees, and side 1 shifts positive
						// and turns -80 to 0.
						if (roadBlockToActiveScript.roadSpecsScript.roadBlockTotalLength > 90) {
							if (peopleOffsetIndex == 0) {
								pos = roadBlockToActiveScript.specialLevelGO.transform.GetChild(numOfPeopleSpawned).TransformPoint	(
																																			-0.05f * randomNumPoolScript.GetRandomRange(0, 13),
																																			0,
																																			0
																																);
								angles *= Quaternion.Euler(Vector3.up * randomNumPoolScript.GetRandomRange(0, 8) * 10);
							}
							else {
								pos = roadBlockToActiveScript.specialLevelGO.transform.GetChild(numOfPeopleSpawned).TransformPoint	(
																																			0.05f * randomNumPoolScript.GetRandomRange(0, 13),
																																			0,
																																			0
																																	);
								angles *= Quaternion.Euler(Vector3.up * randomNumPoolScript.GetRandomRange(-8, 0) * 10);
							}
						}
						else {
							if (peopleOffsetIndex == 0) {
								pos = roadBlockToActiveScript.specialLevelGO.transform.GetChild(numOfPeopleSpawned).TransformPoint	(
																																			randomNumPoolScript.GetRandomNormalized(0f, 1f) * levelSettingsObjScript.peopleOffset[0],
																																			0,
																																			0
																																	);
								angles *= Quaternion.Euler(Vector3.up * randomNumPoolScript.GetRandomRange(0, 8) * 10);
							}
							else {
								pos = roadBlockToActiveScript.specialLevelGO.transform.GetChild(numOfPeopleSpawned).TransformPoint	(
																																			randomNumPoolScript.GetRandomNormalized(0f, 1f) * levelSettingsObjScript.peopleOffset[1],
																																			0,
																																			0
																																	);
								angles *= Quaternion.Euler(Vector3.up * randomNumPoolScript.GetRandomRange(-8, 0) * 10);
							}
						}


						// The threshold is the share of people counted, including this one: with 5
						// children it is 0.2 after the first and 0.4 after the second.
						nextPeopleObjSpawnPercent = (numOfPeopleSpawned + 1) / (float)peopleToSpawn;
						break;
					case 16:
						// Level 16 without a specialLevelGO picks offsets from peopleOffsetVacant,
						// as car lanes do; with one, the side follows that object's local x,
						// giving offset 3 when positive and 0 otherwise.
						if (roadBlockToActiveScript.specialLevelGO == null) {
							if (peopleOffsetVacant.Count == 0) {
								for (int i = 0; i < levelSettingsObjScript.peopleOffset.Length; i++) {
									if (i != peopleOffsetIndex) {
										peopleOffsetVacant.Add(i);
									}
								}
							}
							
							int peopleOffsetVacantIndex = randomNumPoolScript.GetRandomRange(0, peopleOffsetVacant.Count - 1);
							peopleOffsetIndex = peopleOffsetVacant[peopleOffsetVacantIndex];
							peopleOffsetVacant.RemoveAt(peopleOffsetVacantIndex);
						}
						else {
							if (roadBlockToActiveScript.specialLevelGO.transform.localPosition.x > 0) {
								peopleOffsetIndex = 3;
							}
							else {
								peopleOffsetIndex = 0;
							}
						}
						
						if (randomNumPoolScript.GetRandomBool()) {
							directionIsForward = true;
						}

						// Forward walkers start at a target drawn from 0 to Length - 2 and head
						// for the next one; backward walkers start from 1 to Length - 1 and head
						// for the previous one.
						if (directionIsForward) {
							int posIndex = randomNumPoolScript.GetRandomRange(0, roadBlockToActiveScript.pathTargets.Length - 2);
							pos = roadBlockToActiveScript.pathTargets[posIndex].TransformPoint	(
																													levelSettingsObjScript.peopleOffset[peopleOffsetIndex],
																													0,
																													0
																												);
							angles = roadBlockToActiveScript.pathTargets[posIndex].rotation;
							
							targetPoint = posIndex + 1;
						}
						else {
							int posIndex = randomNumPoolScript.GetRandomRange(1, roadBlockToActiveScript.pathTargets.Length - 1);
							pos = roadBlockToActiveScript.pathTargets[posIndex].TransformPoint	(
																													levelSettingsObjScript.peopleOffset[peopleOffsetIndex],
																													0,
																													0
																												);
							angles = roadBlockToActiveScript.pathTargets[posIndex].rotation * Quaternion.Euler(0, 180, 0);
							
							targetPoint = posIndex - 1;
						}
						nextPeopleObjSpawnPercent = 0.75f;
						break;
				}
				
				
				// A pos.y of 9 marks a slot left empty above; the count below still advances.
				if (pos.y != 9) {
					// The variable first holds a random index into peopleTypeToUse and is then
					// reused for that type's vacancy count.
					int numOfVacantPeople = randomNumPoolScript.GetRandomRange(0, levelSettingsObjScript.peopleTypeToUse.Length - 1);
					GameObject objGO = null;
					
					int peopleTypeToGet = levelSettingsObjScript.peopleTypeToUse[numOfVacantPeople];
					
					numOfVacantPeople = commandCenterScript.peopleTypeVancant[peopleTypeToGet].Count;
					if (numOfVacantPeople > 0) {
						objGO = commandCenterScript.peopleTypeParent[peopleTypeToGet].GetChild(commandCenterScript.peopleTypeVancant[peopleTypeToGet][numOfVacantPeople-1]).gameObject;
						commandCenterScript.peopleTypeVancant[peopleTypeToGet].RemoveAt(numOfVacantPeople-1);
					}
					else {
						levelSettingsObjScript.SpawnPeopleObjToPool(peopleTypeToGet);
						objGO = commandCenterScript.peopleTypeParent[peopleTypeToGet].GetChild(commandCenterScript.peopleTypeParent[peopleTypeToGet].childCount - 1).gameObject;
					}

					switch (levelSettingsObjScript.levelNum) {
						case 3:
							// Level 3 beach people get a disableDistance set by spawn order, from
							// 39.4 for the first to 80.9 for the seventh. They look at the baby
							// when the signed Mathf.DeltaAngle from the block's yaw to theirs is
							// at least 60 degrees.
							beachPeople beachPeopleScript = objGO.GetComponent<beachPeople>();
							
							beachPeopleScript.roadScript = roadBlockToActiveScript;

							switch (numOfPeopleSpawned) {
								case 0:
									beachPeopleScript.disableDistance = 39.4f;
								break;
								case 1:
									beachPeopleScript.disableDistance = 46.7f;
								break;
								case 2:
									beachPeopleScript.disableDistance = 53.9f;
								break;
								case 3:
									beachPeopleScript.disableDistance = 60.4f;
								break;
								case 4:
									beachPeopleScript.disableDistance = 67.6f;
								break;
								case 5:
									beachPeopleScript.disableDistance = 74.5f;
								break;
								case 6:
									beachPeopleScript.disableDistance = 80.9f;
								break;
							}

							beachPeopleScript.shoppingCartScript = shoppingCartScript;

							if (Mathf.DeltaAngle(roadBlockToActiveScript.transform.eulerAngles.y, angles.eulerAngles.y) >= 60) {
								beachPeopleScript.willLookAtBaby = true;
							}
							else {
								beachPeopleScript.willLookAtBaby = false;
							}

							beachPeopleScript.Reboot();
							break;
						// Level 7 walkers are peopleScare instances given their target and block,
						// and their rigidbody goes into the block's peopleSpawnedList.
						case 7:
							peopleScare peopleScareScript = objGO.GetComponent<peopleScare>();
							
							peopleScareScript.shoppingCartScript = shoppingCartScript;
							peopleScareScript.currentRoadBlockScript = roadBlockToActiveScript;
							peopleScareScript.targetPoint = targetPoint;
							peopleScareScript.roadBlockNum = roadBlockToActiveScript.roadBlock;
							peopleScareScript.Reboot();
							roadBlockToActiveScript.peopleSpawnedList.Add(objGO.rigidbody);
							break;
						case 10:
						case 12:
							// Levels 10 and 12 use skeletons whose spawnPoint is the
							// specialLevelGO child whose index matches the count; their rigidbody
							// is also added to peopleSpawnedList.
							skeleton skeletonScript = objGO.GetComponent<skeleton>();

							skeletonScript.shoppingCart = this.shoppingCart;
							skeletonScript.shoppingCartScript = shoppingCartScript;
							skeletonScript.spawnPoint = roadBlockToActiveScript.specialLevelGO.transform.GetChild(numOfPeopleSpawned);
							skeletonScript.roadBlockNum = roadBlockToActiveScript.roadBlock;
							skeletonScript.Reboot();
							roadBlockToActiveScript.peopleSpawnedList.Add(objGO.rigidbody);

							break;
						default:
							
							// Other levels use the generic people script with the direction,
							// target, offset and path bounds chosen above.
							people peopleScript = objGO.GetComponent<people>();
							
							peopleScript.currentRoadBlockScript = roadBlockToActiveScript;
							
							peopleScript.directionIsForward = directionIsForward;
							
							peopleScript.targetPoint = targetPoint;

							peopleScript.offsetAmount = levelSettingsObjScript.peopleOffset[peopleOffsetIndex];
							
							peopleScript.shoppingCart = this.shoppingCart;

							peopleScript.shoppingCartScript = shoppingCartScript;

							peopleScript.roadBlock = roadBlockToActiveScript.roadBlock;

							peopleScript.pathTargetMin = pathTargetMin;
							peopleScript.pathTargetMax = pathTargetMax;

							
							peopleScript.Reboot();
							break;
						}
	
	
					// The pose is set on the rigidbody after activation; this method has no
					// paused-time branch.
					objGO.SetActive(true);
	
						objGO.rigidbody.position = pos;
						objGO.rigidbody.rotation = angles;
	
				}
				numOfPeopleSpawned ++;
				// A person counts whether placed or marked empty, so the loop always ends by
				// peopleToSpawn.
				if (percentageTravelled < nextPeopleObjSpawnPercent || numOfPeopleSpawned >= peopleToSpawn) {
					stopRelocating = true;
				}
			}
		}
		else {

			// On a skipped call one person is counted and the threshold moves on by level: +0.5 on
			// levels 3, 4 and 16, +0.25 on 6 and 7, and count / peopleToSpawn on 10 and 12.
			numOfPeopleSpawned++;
			switch (levelSettingsObjScript.levelNum) {
				case 3:
					nextPeopleObjSpawnPercent += 0.5f;
				break;
				case 4:
					nextPeopleObjSpawnPercent += 0.5f;
				break;
				case 6:
				case 7:
					nextPeopleObjSpawnPercent += 0.25f;
				break;
				case 10:
				case 12:
					nextPeopleObjSpawnPercent = numOfPeopleSpawned / (float)peopleToSpawn;
				break;
				case 16:
				nextPeopleObjSpawnPercent += 0.5f;
				break;
			}
		}
	}

	/// <summary>
	/// Walks power-up path targets from nextPowerUpSpawnPathTarget, deciding at each target with a
	/// per-level chance whether to place a pickup. It stops when the fraction is below the next
	/// target's marker or powerUpTargetMax has been reached.
	/// </summary>
	public void RelocatePowerUp	(float percentageTravelled) {

		bool stopRelocating = false;
		Vector3 pos = Vector3.zero;
		GameObject objGO = null;
		float posX;
		int powerUpToUse = 99;
			
		while (!stopRelocating) {
			// For most levels, a draw that gives 1 means a pickup, for example a draw from 0 to 3
			// on levels 2, 4, 6 and 13; levels 8, 15 and 17 place one at every target.
			bool canSpawnPowerUp = false;

			switch (levelSettingsObjScript.levelNum) {
				case 1:
					if (commandCenterScript.gameManagerScript.gameMode == 0) {
						if (randomNumPoolScript.GetRandomRange(0, 3) == 1) {
							canSpawnPowerUp = true;
						}
					}
					else {
						if (randomNumPoolScript.GetRandomRange(0, 6) == 1) {
							canSpawnPowerUp = true;
						}
					}
				break;
				case 2:
				case 4:
				case 6:
				case 13:
					if (randomNumPoolScript.GetRandomRange(0, 3) == 1) {
						canSpawnPowerUp = true;
					}
					break;
				case 3:
					if (randomNumPoolScript.GetRandomRange(0, 8) == 1) {
						canSpawnPowerUp = true;
					}
					break;
				case 5:
					// Level 5 always places at targets 0 and 1 when the next block has a
					// specialLevelGO, and otherwise uses a draw from 0 to 8.
					if (roadBlockToActiveScript.nextRoadScript != null) {
						if (roadBlockToActiveScript.nextRoadScript.specialLevelGO != null	&& nextPowerUpSpawnPathTarget <= 1) {
							canSpawnPowerUp = true;
						}
						else if (randomNumPoolScript.GetRandomRange(0, 8) == 1) {
							canSpawnPowerUp = true;
						}
					}
					else {
						if (randomNumPoolScript.GetRandomRange(0, 8) == 1) {
							canSpawnPowerUp = true;
						}
					}
					break;
				case 7:
					if (randomNumPoolScript.GetRandomBool()) {
						canSpawnPowerUp = true;
					}
					break;
				case 10:
					if (randomNumPoolScript.GetRandomRange(0, 5) == 1) {
						canSpawnPowerUp = true;
					}
					break;
				case 18:
					if (randomNumPoolScript.GetRandomRange(0, 4) == 1) {
						canSpawnPowerUp = true;
					}
					break;
				case 12:
					// Level 12 uses a draw from 0 to 10, but while monkeys are off it does so only
					// from checkpoint 3 on.
					if (levelSettingsObjScript.canSpawnMonkey) {
						if (randomNumPoolScript.GetRandomRange(0, 10) == 1) {
							canSpawnPowerUp = true;
						}
					}
					else {
						if (commandCenterScript.gameManagerScript.checkpoint >= 3) {						
							if (randomNumPoolScript.GetRandomRange(0, 10) == 1) {
								canSpawnPowerUp = true;
							}
						}
					}
					break;
				case 11:
					if (randomNumPoolScript.GetRandomRange(0, 10) == 1) {
						canSpawnPowerUp = true;
					}
					break;
				case 9:
				case 14:
					if (randomNumPoolScript.GetRandomRange(0, 4) == 1) {
						canSpawnPowerUp = true;
					}
					break;
				case 8:
				case 15:
				case 17:
					canSpawnPowerUp = true;
					break;
				case 16:
					if (randomNumPoolScript.GetRandomRange(0, 4) == 1) {
						canSpawnPowerUp = true;
					}
					break;
			}

			if (canSpawnPowerUp) {
				// The lateral position is a normalized draw times powerUpOffsetDist, moved to
				// either side by a coin flip.
				posX = randomNumPoolScript.GetRandomNormalized(0f, 1f) * roadBlockToActiveScript.levelSettingsScript.powerUpOffsetDist;
				if (randomNumPoolScript.GetRandomBool()) {
					posX = -posX;
				}
				switch (levelSettingsObjScript.levelNum) {
					case 1:
						powerUpToUse = randomNumPoolScript.GetRandomRange(11, 16);
						pos = roadBlockToActiveScript.pathTargets[nextPowerUpSpawnPathTarget].TransformPoint	(
																													posX, 
																													randomNumPoolScript.GetRandomRange(3, 7), 
																													0
																												);
					break;
					case 7:
						powerUpToUse = randomNumPoolScript.GetRandomRange(12, 16);
						pos = roadBlockToActiveScript.pathTargets[nextPowerUpSpawnPathTarget].TransformPoint	(
																													posX, 
																													randomNumPoolScript.GetRandomRange(5, 9), 
																													0
																												);
					break;
					case 8:
						// On level 8, when the cart is more than 10 above its target, type 11 is
						// placed at the cart's x minus 1 plus twice a normalized draw, at a height
						// drawn from 23 to 27.
						if (shoppingCartScript.relativePosFromTarget.y > 10) {
							powerUpToUse = 11;
							pos = roadBlockToActiveScript.pathTargets[nextPowerUpSpawnPathTarget].TransformPoint	(
																														shoppingCartScript.relativePosFromTarget.x - 1 + randomNumPoolScript.GetRandomNormalized(0f, 1f) * 2, 
																														randomNumPoolScript.GetRandomRange(23, 27), 
																														0
																													);
						}
						else {
							powerUpToUse = randomNumPoolScript.GetRandomRange(12, 16);
							pos = roadBlockToActiveScript.pathTargets[nextPowerUpSpawnPathTarget].TransformPoint	(
																														posX, 
																														randomNumPoolScript.GetRandomRange(5, 9), 
																														0
																													);
						}
					break;
					case 9:
						// Level 9 picks by need: types 0 to 5 when health is 0, 6 to 10 when
						// ray-gun ammo is 0, and 0 to 10 otherwise.
						if (commandCenterScript.gameManagerScript.health == 0) {
							powerUpToUse = randomNumPoolScript.GetRandomRange(0, 5);
						}
						else if (shoppingCartScript.babyIKScript.rayGunAmmo == 0) {
							powerUpToUse = randomNumPoolScript.GetRandomRange(6, 10);
						}
						else {
							powerUpToUse = randomNumPoolScript.GetRandomRange(0, 10);
						}
						
						pos = roadBlockToActiveScript.pathTargets[nextPowerUpSpawnPathTarget].TransformPoint	(
																													posX, 
																													2.5f, 
																													0
																												);
					break;
					case 10:
						// Level 10 leaves type 0 out of the draw on blocks longer than 90 and on
						// the last target before powerUpTargetMax.
						if (roadBlockToActiveScript.roadSpecsScript.roadBlockTotalLength > 90 || nextPowerUpSpawnPathTarget == powerUpTargetMax - 1) {
							powerUpToUse = randomNumPoolScript.GetRandomRange(1, 5);
						}
						else {
							powerUpToUse = randomNumPoolScript.GetRandomRange(0, 5);
						}
						pos = roadBlockToActiveScript.pathTargets[nextPowerUpSpawnPathTarget].TransformPoint	(
																													posX, 
																													2.5f, 
																													0
																												);
					break;
					case 13:
					case 14:
						powerUpToUse = randomNumPoolScript.GetRandomRange(0, 5);
						// Levels 13 and 14 cast 15 units down onto layer 8 from 7.5 up and 0.5
						// ahead; a hit places the pickup 2 above the ground, and a miss places it
						// 5 lower, which is 2.5 above the path.
						pos = roadBlockToActiveScript.pathTargets[nextPowerUpSpawnPathTarget].TransformPoint	(
																													posX, 
																													7.5f, 
																													0.5f
																												);
						if (Physics.Raycast(pos, Vector3.down, out hit, 15, layerMask)) {
							pos.y = hit.point.y + 2;
						}
						else {
							pos.y = pos.y - 5;
						}
					break;
					case 15:
						powerUpToUse = randomNumPoolScript.GetRandomRange(1, 5);
						pos = roadBlockToActiveScript.pathTargets[nextPowerUpSpawnPathTarget].TransformPoint	(
																													posX, 
																													7.5f, 
																													0.5f
																												);
						if (Physics.Raycast(pos, Vector3.down, out hit, 15, layerMask)) {
							pos.y = hit.point.y + 2;
						}
						else {
							pos.y = pos.y - 5;
						}
					break;
					case 16:
						powerUpToUse = randomNumPoolScript.GetRandomRange(1, 5);
						pos = roadBlockToActiveScript.pathTargets[nextPowerUpSpawnPathTarget].TransformPoint	(
																													posX, 
																													2.5f, 
																													0
																												);
						break;
					case 17:
						powerUpToUse = randomNumPoolScript.GetRandomRange(12, 16);
						pos = roadBlockToActiveScript.pathTargets[nextPowerUpSpawnPathTarget].TransformPoint	(
																													posX, posX, 
																													-randomNumPoolScript.GetRandomRange(5, 9)
																												);
						break;
					default:
						powerUpToUse = randomNumPoolScript.GetRandomRange(0, 5);
						pos = roadBlockToActiveScript.pathTargets[nextPowerUpSpawnPathTarget].TransformPoint	(
																													posX, 
																													2.5f, 
																													0
																												);
						break;
				}
				
				
				// The same take-or-grow pool step, applied to the power-up pools; only the
				// position is set, so the rotation is whatever the instance already had.
				int numOfVacantPickup = commandCenterScript.powerUpTypeVancant[powerUpToUse].Count;
				if (numOfVacantPickup > 0) {
					objGO = commandCenterScript.powerUpTypeParent[powerUpToUse].GetChild(commandCenterScript.powerUpTypeVancant[powerUpToUse][numOfVacantPickup-1]).gameObject;
					commandCenterScript.powerUpTypeVancant[powerUpToUse].RemoveAt(numOfVacantPickup-1);
				}
				else {
					levelSettingsObjScript.SpawnPowerUpObjToPool(powerUpToUse);
					objGO = commandCenterScript.powerUpTypeParent[powerUpToUse].GetChild(commandCenterScript.powerUpTypeParent[powerUpToUse].childCount - 1).gameObject;
				}

				objGO.transform.position = pos;
				
				objGO.SetActive(true);
				// Renderer and collider are switched on every time an instance is placed.
				objGO.gameObject.renderer.enabled = true;
				objGO.gameObject.collider.enabled = true;

				switch (levelSettingsObjScript.levelNum) {
					case 1:
					case 7:
					case 8:
						// Levels 1, 7 and 8 lower the center of mass by 3 units; level 17 makes
						// the collider solid instead of a trigger.
						objGO.rigidbody.centerOfMass = Vector3.up * -3;
						break;

					case 17:
						objGO.collider.isTrigger = false;
						break;
				}
				
				// Each placed pickup is recorded in the block's powerUpSpawnedList.
				roadBlockToActiveScript.powerUpSpawnedList.Add(objGO.gameObject);
				
				
				nextPowerUpSpawnPathTarget ++;
				
				if (nextPowerUpSpawnPathTarget < powerUpTargetMax) {
					// Level 4 has no threshold update here. With the values NewActivateRoadBlock
					// sets for it, the target after the increment is already past
					// powerUpTargetMax, so this branch is not reached.
					switch (levelSettingsObjScript.levelNum) {
						case 1:
						case 2:
						case 3:
						case 6:
						case 7:
						case 9:
						case 10:
						case 11:
						case 13:
						case 14:
						case 15:
						case 16:
						case 17:
						case 18:
							nextPowerUpObjSpawnPercent = roadBlockToActiveScript.roadSpecsScript.markerPercentage[nextPowerUpSpawnPathTarget];
						break;
						case 4:
						
						break;
					}
				}
				else {
					nextPowerUpObjSpawnPercent = 999;
				}
				
			}
			else {
				// Targets without a pickup still advance and set the next marker as the threshold.
				nextPowerUpSpawnPathTarget++;
				
				if (nextPowerUpSpawnPathTarget < powerUpTargetMax) {
					nextPowerUpObjSpawnPercent = roadBlockToActiveScript.roadSpecsScript.markerPercentage[nextPowerUpSpawnPathTarget];
				}
				else {
					nextPowerUpObjSpawnPercent = 999;
				}
			}	

			if (percentageTravelled < nextPowerUpObjSpawnPercent || nextPowerUpSpawnPathTarget >= powerUpTargetMax) {
				stopRelocating = true;
			}
		}
	}
	
	/// <summary>
	/// Places crossing obstacles at the block's obsticleCrossingPoints according to
	/// crossingFormation. The type is drawn from crossingTypeToUse and the instance comes from the
	/// crossing pool. After the first object the threshold becomes 0.75, and after the last it
	/// becomes 999.
	/// </summary>
	public void RelocateCrossingObjs (float percentageTravelled) {
		
		bool stopRelocating = false;
		GameObject objGO = null;
		
		while (!stopRelocating) {
			
			
			int crossingToUse = levelSettingsObjScript.crossingTypeToUse[randomNumPoolScript.GetRandomRange(0, levelSettingsObjScript.crossingTypeToUse.Length - 1)];
			
			int numOfVacantCrossing = commandCenterScript.crossingTypeVancant[crossingToUse].Count;
			if (numOfVacantCrossing > 0) {
				objGO = commandCenterScript.crossingTypeParent[crossingToUse].GetChild(commandCenterScript.crossingTypeVancant[crossingToUse][numOfVacantCrossing-1]).gameObject;
				commandCenterScript.crossingTypeVancant[crossingToUse].RemoveAt(numOfVacantCrossing-1);
			}
			else {
				levelSettingsObjScript.SpawnCrossingToPool(crossingToUse);
				objGO = commandCenterScript.crossingTypeParent[crossingToUse].GetChild(commandCenterScript.crossingTypeParent[crossingToUse].childCount - 1).gameObject;
			}
			
			int posIndex = 999;


			switch (levelSettingsObjScript.levelNum) {
				// Level 7 only picks the point pair and moves the object along the point's forward
				// axis by a draw from -3 to 9. It records the object in crossingSpawnedList and
				// does no obsticleCrossing setup.
				case 7:
					objGO.SetActive(true);
					switch (crossingFormation) {
						case 0:
							if (numOfCrossingObjSpawned == 0) {
								posIndex = 0;
							}
							else {
								posIndex = 1;
							}
				
							break;
						case 1:
							if (numOfCrossingObjSpawned == 0) {
								posIndex = 2;
							}
							else {
								posIndex = 3;
							}
				
							break;
						case 2:
							if (numOfCrossingObjSpawned == 0) {
								posIndex = 0;
							}
							else {
								posIndex = 3;
							}
				
							break;
						default:
							break;
					}
				
					roadBlockToActiveScript.crossingSpawnedList.Add(objGO);

					if (Time.timeScale == 0) {
						objGO.transform.position = roadBlockToActiveScript.obsticleCrossingPoints[posIndex].TransformPoint(Vector3.forward * randomNumPoolScript.GetRandomRange(-3, 9));
						objGO.transform.rotation = roadBlockToActiveScript.obsticleCrossingPoints[posIndex].rotation;
						objGO.SetActive(true);
					}
					else {
						objGO.SetActive(true);
						objGO.rigidbody.position = roadBlockToActiveScript.obsticleCrossingPoints[posIndex].TransformPoint(Vector3.forward * randomNumPoolScript.GetRandomRange(-3, 9));
						objGO.rigidbody.rotation = roadBlockToActiveScript.obsticleCrossingPoints[posIndex].rotation;
					}

					numOfCrossingObjSpawned ++;
				
					if (numOfCrossingObjSpawned < crossingObjToSpawn) {
						nextCrossingObjSpawnPercent = 0.75f;
					}
					else {
						nextCrossingObjSpawnPercent = 999;
					}
				
					break;
				default:
					obsticleCrossing obsticleCrossingScript = objGO.GetComponent<obsticleCrossing>();

					// Other levels set isGoingToLeft: false for points 0 and 1, true for points 2
					// and 3, so formation 2 sends its two objects in opposite directions.
					switch (crossingFormation) {
						case 0:
							if (numOfCrossingObjSpawned == 0) {
								posIndex = 0;
							}
							else {
								posIndex = 1;
							}
							obsticleCrossingScript.isGoingToLeft = false;
							break;
						case 1:
							if (numOfCrossingObjSpawned == 0) {
								posIndex = 2;
							}
							else {
								posIndex = 3;
							}
							obsticleCrossingScript.isGoingToLeft = true;
							break;
						case 2:
							if (numOfCrossingObjSpawned == 0) {
								posIndex = 0;
								obsticleCrossingScript.isGoingToLeft = false;
							}
							else {
								posIndex = 3;
								obsticleCrossingScript.isGoingToLeft = true;
							}
							break;
					}

					// While paused the transform is set before activation; otherwise the object is
					// activated and its rigidbody pose is set.
					if (Time.timeScale == 0) {
						objGO.transform.position = roadBlockToActiveScript.obsticleCrossingPoints[posIndex].position;
						objGO.transform.rotation = roadBlockToActiveScript.obsticleCrossingPoints[posIndex].rotation;
						objGO.SetActive(true);
					}
					else {
						objGO.SetActive(true);
						objGO.rigidbody.position = roadBlockToActiveScript.obsticleCrossingPoints[posIndex].position;
						objGO.rigidbody.rotation = roadBlockToActiveScript.obsticleCrossingPoints[posIndex].rotation;
					}
					
					obsticleCrossingScript.shoppingCartScript = shoppingCartScript;
					obsticleCrossingScript.currentRoadBlock = roadBlockToActiveScript.gameObject;

					// Reboot runs only after the object has been placed, activated and given its
					// cart and block.
					obsticleCrossingScript.Reboot();
					
					numOfCrossingObjSpawned ++;
					
					if (numOfCrossingObjSpawned < crossingObjToSpawn) {
						nextCrossingObjSpawnPercent = 0.75f;
					}
					else {
						nextCrossingObjSpawnPercent = 999;
					}
					
					break;
			}


			if (percentageTravelled < nextCrossingObjSpawnPercent || numOfCrossingObjSpawned >= crossingObjToSpawn) {
				stopRelocating = true;
			}
		}
	}




	/// <summary>
	/// Makes a block the one the Relocate methods populate and resets each category. Counts go to
	/// zero, totals and first path targets are set by level, and each threshold gets its first
	/// value or a high stop value. Whatever the previous block still had left to spawn is dropped
	/// by these resets.
	/// </summary>
	public void NewActivateRoadBlock (road newRoadBockToActiveScript) {

		roadBlockToActiveScript = newRoadBockToActiveScript;
		
		numOfMovingObjSpawned = 0;
		if (roadBlockToActiveScript.hasMovingObj) {
			// An empty carOffset array keeps the previous offset index.
			if (levelSettingsObjScript.carOffset.Length != 0) {
				movingObjOffsetIndex = randomNumPoolScript.GetRandomRange(0, levelSettingsObjScript.carOffset.Length - 1);
			}
			// One moving-object slot per path target except one: 10 targets give 9.
			movingObjToSpawn = roadBlockToActiveScript.pathTargets.Length - 1;

			// The listed levels restart moving objects at path target 0.
			switch (levelSettingsObjScript.levelNum) {
				case 2:
				case 3:
				case 4:
				case 6:
					nextMovingObjSpawnPathTarget = 0;
					break;
				case 9:
				case 11:
					nextMovingObjSpawnPathTarget = 0;
					break;
				case 14:
					nextMovingObjSpawnPathTarget = 0;
					break;
			}

			// The first moving-object threshold is that target's marker.
			nextMovingObjSpawnPercent = roadBlockToActiveScript.roadSpecsScript.markerPercentage[nextMovingObjSpawnPathTarget];
		}
		else {
			movingObjToSpawn = 0;
		}

		
		numOfStaticObjSpawned = 0;
		nextStaticObjSpawnPercent = 0;
		if (roadBlockToActiveScript.hasStaticObjs) {
			// Static placement starts at target 1 on levels 1, 5, 12, 14 and 17, and at target 0
			// on levels 7, 8, 13 and 18.
			staticObjOffsetIndex = randomNumPoolScript.GetRandomRange(0, levelSettingsObjScript.staticOffset.Length - 1);
			staticObjToSpawn = roadBlockToActiveScript.maxStaticObjs;

			switch (levelSettingsObjScript.levelNum) {
				case 1:
				case 5:
				case 12:
				case 17:
					nextStaticObjSpawnPathTarget = 1;
					break;
				case 7:
				case 8:
				case 13:
				case 18:
					nextStaticObjSpawnPathTarget = 0;
					break;
				case 14:
					nextStaticObjSpawnPathTarget = 1;
					break;
			}
			nextStaticObjSpawnPercent = roadBlockToActiveScript.roadSpecsScript.markerPercentage[nextStaticObjSpawnPathTarget];
		}
		else {
			staticObjToSpawn = 0;

			// A level 12 fixed block without statics turns monkey spawning off, which also makes
			// the level 12 power-up chance wait for checkpoint 3.
			if (levelSettingsObjScript.levelNum == 12 && newRoadBockToActiveScript.isFixedRoad) {
				levelSettingsObjScript.canSpawnMonkey = false;
			}
		}
		


		numOfPeopleSpawned = 0;
		if (roadBlockToActiveScript.hasPeopleObjs) {
			// Counts and first thresholds per level: 7 people from 0.13, 2 from 0.25, 4 from 0.2,
			// one per child from 0.1, and 1 or 2 from 0.25.
			switch (levelSettingsObjScript.levelNum) {
				case 3:
					peopleToSpawn = 7;
				
					nextPeopleObjSpawnPercent = 0.13f;
					break;
				case 4:
					peopleToSpawn = 2;
				
					nextPeopleObjSpawnPercent = 0.25f;

					if (roadBlockToActiveScript.specialLevelGO != null) {
						usePeopleRandomSpawn = false;
					}
					else {
						usePeopleRandomSpawn = true;
					}
					break;
				case 6:
				case 7:
					peopleToSpawn = 4;
				
					nextPeopleObjSpawnPercent = 0.2f;
					break;
				case 10:
				case 12:
					// Levels 10 and 12 place one person per child of specialLevelGO and start on a
					// random side.
					peopleToSpawn = roadBlockToActiveScript.specialLevelGO.transform.childCount;
				
					peopleOffsetIndex = randomNumPoolScript.GetRandomRange(0, 1);
				
					nextPeopleObjSpawnPercent = 0.1f;
					break;
				case 16:
					if (newRoadBockToActiveScript.specialLevelGO == null) {
						peopleToSpawn = 2;
					}
					else {
						peopleToSpawn = 1;

					}
					nextPeopleObjSpawnPercent = 0.25f;
					break;
			}
		}
		else {
			peopleToSpawn = 0;
		}


		// 999 keeps power-ups off unless the block has them and its level sets a starting value
		// below.
		nextPowerUpObjSpawnPercent = 999;
		if (roadBlockToActiveScript.hasPowerUps) {
			
			switch (levelSettingsObjScript.levelNum) {
				case 1:
				case 2:
				case 3:
				case 5:
				case 6:
				case 7:
				case 8:
				case 9:
				case 11:
				case 12:
				case 13:
				case 14:
				case 15:
				case 17:
				case 18:
					powerUpTargetMax = roadBlockToActiveScript.pathTargets.Length - 2;
					nextPowerUpSpawnPathTarget = 0;
					nextPowerUpObjSpawnPercent = 0.1f;
				break;
				case 10:
				case 16:
					powerUpTargetMax = roadBlockToActiveScript.pathTargets.Length - 2;
					if (roadBlockToActiveScript.isFixedIntervalRoad) {
						nextPowerUpSpawnPathTarget = 1;
					}
					else {
						nextPowerUpSpawnPathTarget = 0;
					}
					nextPowerUpObjSpawnPercent = 0.1f;
				break;
				case 4:
					// Level 4 gets a single random target and sets powerUpTargetMax equal to it,
					// so RelocatePowerUp makes one attempt there.
					nextPowerUpSpawnPathTarget = randomNumPoolScript.GetRandomRange(0, roadBlockToActiveScript.pathTargets.Length - 2);
					powerUpTargetMax = nextPowerUpSpawnPathTarget;
					nextPowerUpObjSpawnPercent = roadBlockToActiveScript.roadSpecsScript.markerPercentage[nextPowerUpSpawnPathTarget];
				break;
			}
		}

		nextCrossingObjSpawnPercent = 999;
		numOfCrossingObjSpawned = 0;
		if (roadBlockToActiveScript.hasCrossingObjs) {
			switch (levelSettingsObjScript.levelNum) {
				case 6:
				case 7:
					// Levels 6 and 7 place two crossing objects in a random formation, the first
					// once the fraction reaches 0.6.
					crossingFormation = randomNumPoolScript.GetRandomRange(0, 2);
					crossingObjToSpawn = 2;
				
					nextCrossingObjSpawnPercent = 0.6f;
					break;
			}
		}
		else {
			crossingObjToSpawn = 0;
		}
	}

	/// <summary>
	/// Switches spawning to the level settings of the given block, resets the level's offset state
	/// and people spawn mode, then activates the block. The settings are assigned first because
	/// NewActivateRoadBlock reads them.
	/// </summary>
	public void NewLevelForActivation (road roadBlockScriptOfNewLevel) {

		levelSettingsObjScript = roadBlockScriptOfNewLevel.levelSettingsScript;

		// Clearing the vacancy lists makes their next refill use the new level's offset arrays.
		carOffsetVacant.Clear();
		if (levelSettingsObjScript.carOffset.Length != 0) {
			movingObjOffsetIndex = randomNumPoolScript.GetRandomRange(0, levelSettingsObjScript.carOffset.Length - 1);
		}


		staticOffsetVacant.Clear();


		// Random people spawning is on by default and is switched off below for levels 3, 6, 7 and
		// 12.
		usePeopleRandomSpawn = true;

		switch (levelSettingsObjScript.levelNum) {
			case 3:
			case 6:
			case 7:
			case 12:
				usePeopleRandomSpawn = false;
				break;

			case 16:
				// Level 16 starts people on a random offset with an empty vacancy list.
				peopleOffsetIndex = randomNumPoolScript.GetRandomRange(0, levelSettingsObjScript.peopleOffset.Length - 1);
				peopleOffsetVacant.Clear();
				break;
		}


		NewActivateRoadBlock(roadBlockScriptOfNewLevel);
	}

}
