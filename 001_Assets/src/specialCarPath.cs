/*
 * Advances a car along this road block's waypoints each time it reaches its current target. It
 * updates the car's targetPoint, recomputes the world target, distance and direction from the
 * car's rigidbody position, and reports the turn between the old and new waypoint headings.
 * Forward cars climb forwardTarget and backward cars descend backwardTarget. On roundabouts a car
 * may randomly switch at a decide point into the opposite enter loop, tracked with negative
 * targetPoint values until it rejoins the main list. At either end the car moves to the next or
 * previous road block, or is disabled.
 */
using UnityEngine;

public class specialCarPath : MonoBehaviour 
{
	/// <summary>
	/// The main lists are walked by non-negative targetPoint; the two enter-loop lists are walked
	/// by negative targetPoint values, with a separate mapping per direction traced in
	/// GoToNextTarget.
	/// </summary>
	public Transform[] forwardTarget, backwardTarget, forwardEnterLoop, backwardEnterLoop;
	public int carSpawnDirection;
	public bool isRoundAbout;
	/// <summary>
	/// Indices into forwardTarget and backwardTarget at which a car gets its random chance to leave
	/// for the opposite enter loop.
	/// </summary>
	public int roundAboutFwdDecidePoint, roundAboutBwdDecidePoint;
	
	public void GoToNextTarget (car carScript)
	{
		if (carScript.directionIsForward)
		{
			if (carScript.targetPoint < forwardTarget.Length-1)
			{
				carScript.targetPoint = carScript.targetPoint + 1;
			
				if (isRoundAbout)
				{
					// Only cars whose box collider depth is under 10 can switch, and only when the
					// random pool returns true at the exact decide index.
					if (carScript.myBoxCollider.size.z < 10 && carScript.targetPoint == roundAboutFwdDecidePoint && carScript.shoppingCartScript.randomNumPoolScript.GetRandomBool())
					{
						// -1 marks backwardEnterLoop[0], which is aimed at directly here; later
						// backward steps decrement to -2, -3 and so on, read as index
						// -targetPoint-1.
						carScript.targetPoint = -1;
						carScript.directionIsForward = false;
						// Backward points apply -carOffset, so after this negation the first loop
						// point uses the same local x shift the car had before switching.
						carScript.carOffset = -carScript.carOffset;
						carScript.pathTargetWorldPos = backwardEnterLoop[0].TransformPoint(-carScript.carOffset,0,0);
						carScript.moveDistance = Vector3.Distance(carScript.pathTargetWorldPos, carScript.myRigidbody.position);
						carScript.moveDirection = (carScript.pathTargetWorldPos - carScript.myRigidbody.position).normalized;
						// The turn is measured from the decide waypoint's heading to the loop
						// entry's heading.
						carScript.CheckTurnAngle(forwardTarget[roundAboutFwdDecidePoint].eulerAngles.y, backwardEnterLoop[0].eulerAngles.y);
						return;
					}
				}
			
				if (carScript.targetPoint >= 0)
				{
					carScript.pathTargetWorldPos = forwardTarget[carScript.targetPoint].TransformPoint(carScript.carOffset,0,0);
					carScript.moveDistance = Vector3.Distance(carScript.pathTargetWorldPos, carScript.myRigidbody.position);
					carScript.moveDirection = (carScript.pathTargetWorldPos - carScript.myRigidbody.position).normalized;
					carScript.CheckTurnAngle(forwardTarget[carScript.targetPoint-1].eulerAngles.y, forwardTarget[carScript.targetPoint].eulerAngles.y);
				}
				else if (carScript.targetPoint < -1)
				{
					carScript.pathTargetWorldPos = forwardEnterLoop[forwardEnterLoop.Length+1 - -carScript.targetPoint].TransformPoint(carScript.carOffset,0,0);
					carScript.moveDistance = Vector3.Distance(carScript.pathTargetWorldPos, carScript.myRigidbody.position);
					carScript.moveDirection = (carScript.pathTargetWorldPos - carScript.myRigidbody.position).normalized;
					carScript.CheckTurnAngle(forwardEnterLoop[forwardEnterLoop.Length+1 - -carScript.targetPoint - 1].eulerAngles.y, forwardEnterLoop[forwardEnterLoop.Length+1 - -carScript.targetPoint].eulerAngles.y);
				}
				else
				{
					// Reaching -1 here means the forward loop is finished; the level number picks
					// where the car rejoins forwardTarget, 3 in level 2 and 7 in level 11.
					switch (carScript.currentRoadBlockScript.levelSettingsScript.levelNum)
					{
						case 2:
							carScript.targetPoint = 3;
							break;
						case 11:
							carScript.targetPoint = 7;
							break;
					}
					carScript.pathTargetWorldPos = forwardTarget[carScript.targetPoint].TransformPoint(carScript.carOffset, 0, 0);
					carScript.moveDistance = Vector3.Distance(carScript.pathTargetWorldPos, carScript.myRigidbody.position);
					carScript.moveDirection = (carScript.pathTargetWorldPos - carScript.myRigidbody.position).normalized;
					// The turn reference is the last forward-loop point, not the previous main
					// waypoint.
					carScript.CheckTurnAngle(forwardEnterLoop[forwardEnterLoop.Length-1].eulerAngles.y, forwardTarget[carScript.targetPoint].eulerAngles.y);
				}
			}
			else //NEXT ROAD
			{
				// Past the last forward index the car hands over to the next road block, or is
				// disabled when there is none.
				if (carScript.currentRoadBlockScript.nextRoadScript != null)
				{
					carScript.currentRoadBlock = carScript.currentRoadBlockScript.nextRoadScript.gameObject;
					carScript.currentRoadBlockScript = carScript.currentRoadBlockScript.nextRoadScript;
					// The car starts at index 1 on the new block; index 0 serves only as the
					// heading reference for CheckTurnAngle.
					carScript.targetPoint = 1;
					
					if (carScript.currentRoadBlockScript.specialCarPathScript == null)
					{
						carScript.pathTargetWorldPos = carScript.currentRoadBlockScript.pathTargets[carScript.targetPoint].TransformPoint(carScript.carOffset, 0, 0);
						carScript.moveDistance = Vector3.Distance(carScript.pathTargetWorldPos, carScript.myRigidbody.position);
						carScript.moveDirection = (carScript.pathTargetWorldPos - carScript.myRigidbody.position).normalized;
						carScript.CheckTurnAngle(carScript.currentRoadBlockScript.pathTargets[0].eulerAngles.y, carScript.currentRoadBlockScript.pathTargets[1].eulerAngles.y);
						
						// On plain road blocks a bike's collider and radar are moved to the left
						// by bikeOffset in local space.
						if (carScript.isBike)
						{
							carScript.bikeCollider.transform.localPosition = Vector3.left * carScript.bikeOffset;
							carScript.radar.transform.localPosition = Vector3.left * carScript.bikeOffset;
						}
					}
					else
					{	
						carScript.pathTargetWorldPos = carScript.currentRoadBlockScript.specialCarPathScript.forwardTarget[1].TransformPoint(carScript.carOffset,0,0);
						carScript.moveDistance = Vector3.Distance(carScript.pathTargetWorldPos, carScript.myRigidbody.position);
						carScript.moveDirection = (carScript.pathTargetWorldPos - carScript.myRigidbody.position).normalized;
						carScript.CheckTurnAngle(carScript.currentRoadBlockScript.specialCarPathScript.forwardTarget[0].eulerAngles.y, carScript.currentRoadBlockScript.specialCarPathScript.forwardTarget[1].eulerAngles.y);
					}
				}
				else
				{
					carScript.DisableCar();
				}
			}
		}
		else
		{
			// Backward cars count down; index 0 triggers the hand-over to the previous block
			// below.
			if (carScript.targetPoint != 0)
			{
				carScript.targetPoint = carScript.targetPoint - 1;
			
				if (isRoundAbout)
				{
					if (carScript.myBoxCollider.size.z < 10 && carScript.targetPoint == roundAboutBwdDecidePoint && carScript.shoppingCartScript.randomNumPoolScript.GetRandomBool())
					{
						// -(L+1) lies one below the forward loop's range; the first point is aimed
						// at here, and the next forward step increments to -L, which maps to
						// forwardEnterLoop[1].
						carScript.targetPoint = -(forwardEnterLoop.Length+1);
						carScript.directionIsForward = true;
						carScript.carOffset = -carScript.carOffset;
						carScript.pathTargetWorldPos = forwardEnterLoop[0].TransformPoint(carScript.carOffset,0,0);
						carScript.moveDistance = Vector3.Distance(carScript.pathTargetWorldPos, carScript.myRigidbody.position);
						carScript.moveDirection = (carScript.pathTargetWorldPos - carScript.myRigidbody.position).normalized;
						carScript.CheckTurnAngle(backwardTarget[roundAboutBwdDecidePoint].eulerAngles.y, forwardEnterLoop[0].eulerAngles.y);
						return;
					}
				}
				
				if (carScript.targetPoint >= 0)
				{
					// Backward points are shifted by -carOffset along the waypoint's local x,
					// mirroring the forward side.
					carScript.pathTargetWorldPos = backwardTarget[carScript.targetPoint].TransformPoint(-carScript.carOffset,0,0);
					carScript.moveDistance = Vector3.Distance(carScript.pathTargetWorldPos, carScript.myRigidbody.position);
					carScript.moveDirection = (carScript.pathTargetWorldPos - carScript.myRigidbody.position).normalized;
					carScript.CheckTurnAngle(backwardTarget[carScript.targetPoint+1].eulerAngles.y, backwardTarget[carScript.targetPoint].eulerAngles.y);
				}
				else if (carScript.targetPoint >= -backwardEnterLoop.Length)
				{
					carScript.pathTargetWorldPos = backwardEnterLoop[-carScript.targetPoint - 1].TransformPoint(-carScript.carOffset,0,0);
					carScript.moveDistance = Vector3.Distance(carScript.pathTargetWorldPos, carScript.myRigidbody.position);
					carScript.moveDirection = (carScript.pathTargetWorldPos - carScript.myRigidbody.position).normalized;
					carScript.CheckTurnAngle(backwardEnterLoop[-carScript.targetPoint - 1 - 1].eulerAngles.y, backwardEnterLoop[-carScript.targetPoint - 1].eulerAngles.y);
				}
				else
				{
					// One step past the backward loop, the level number picks the backwardTarget
					// index to rejoin, 7 in level 2 and 8 in level 11.
					switch (carScript.currentRoadBlockScript.levelSettingsScript.levelNum)
					{
						case 2:
							carScript.targetPoint = 7;
							break;
						case 11:
							carScript.targetPoint = 8;
							break;
					}

					carScript.pathTargetWorldPos = backwardTarget[carScript.targetPoint].TransformPoint(-carScript.carOffset, 0, 0);
					carScript.moveDistance = Vector3.Distance(carScript.pathTargetWorldPos, carScript.myRigidbody.position);
					carScript.moveDirection = (carScript.pathTargetWorldPos - carScript.myRigidbody.position).normalized;
					carScript.CheckTurnAngle(backwardEnterLoop[backwardEnterLoop.Length-1].eulerAngles.y, backwardTarget[carScript.targetPoint].eulerAngles.y);
				}
			}
			else //PREVIOUS ROAD
			{
				// Blocks with auto-destruct, and the first block in the command center's road
				// list, have no previous block to enter.
				if (carScript.currentRoadBlockScript.hasAutoDestruct || carScript.currentRoadBlock == carScript.shoppingCartScript.commandCenterScript.roadList[0])
				{
					if (!carScript.renderer.isVisible)
					{
						carScript.DisableCar();
					}
					else
					{
						// Aims at local point (0,0,10) of backwardTarget[0] and leaves targetPoint
						// at 0, so each later call repeats this until the car is off-screen and
						// disabled.
						carScript.pathTargetWorldPos = backwardTarget[0].TransformPoint((Vector3.forward*10));
						carScript.moveDistance = Vector3.Distance(carScript.pathTargetWorldPos, carScript.myRigidbody.position);
						carScript.moveDirection = (carScript.pathTargetWorldPos - carScript.myRigidbody.position).normalized;
					}
				}
				else
				{				
					// When the previous block is inactive but the car is still visible, nothing
					// changes and the car keeps its current target.
					if (carScript.currentRoadBlockScript.previousRoadScript.gameObject.activeSelf)
					{
						carScript.currentRoadBlock = carScript.currentRoadBlockScript.previousRoadScript.gameObject;
						carScript.currentRoadBlockScript = carScript.currentRoadBlockScript.previousRoadScript;
						
						if (carScript.currentRoadBlockScript.specialCarPathScript == null)
						{
							// The car starts at the second-to-last waypoint of the previous block,
							// and the last waypoint serves as the heading reference.
							carScript.targetPoint = carScript.currentRoadBlockScript.pathTargets.Length-2;
							carScript.pathTargetWorldPos = carScript.currentRoadBlockScript.pathTargets[carScript.targetPoint].TransformPoint(carScript.carOffset, 0, 0);
							carScript.moveDistance = Vector3.Distance(carScript.pathTargetWorldPos, carScript.myRigidbody.position);
							carScript.moveDirection = (carScript.pathTargetWorldPos - carScript.myRigidbody.position).normalized;
							carScript.CheckTurnAngle(carScript.currentRoadBlockScript.pathTargets[carScript.targetPoint+1].eulerAngles.y, carScript.currentRoadBlockScript.pathTargets[carScript.targetPoint].eulerAngles.y);
						
							if (carScript.isBike)
							{
								carScript.bikeCollider.transform.localPosition = Vector3.left * carScript.bikeOffset;
								carScript.radar.transform.localPosition = Vector3.left * carScript.bikeOffset;
							}
						}
						else
						{
							carScript.targetPoint = carScript.currentRoadBlockScript.specialCarPathScript.backwardTarget.Length-2;
							// Special paths shift backward points by -carOffset, while plain
							// blocks use carOffset in both directions.
							carScript.pathTargetWorldPos = carScript.currentRoadBlockScript.specialCarPathScript.backwardTarget[carScript.targetPoint].TransformPoint(-carScript.carOffset,0,0);
							carScript.moveDistance = Vector3.Distance(carScript.pathTargetWorldPos, carScript.myRigidbody.position);
							carScript.moveDirection = (carScript.pathTargetWorldPos - carScript.myRigidbody.position).normalized;
							carScript.CheckTurnAngle(carScript.currentRoadBlockScript.specialCarPathScript.backwardTarget[carScript.targetPoint+1].eulerAngles.y, carScript.currentRoadBlockScript.specialCarPathScript.backwardTarget[carScript.targetPoint].eulerAngles.y);
						}
					}
					else if (!carScript.renderer.isVisible)
					{
						carScript.DisableCar();
					}
				}
			}
		}
	}
}
