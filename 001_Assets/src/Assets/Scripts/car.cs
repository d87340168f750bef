/*
 * Drives one pooled car or bike along the marker transforms of a chain of road blocks. Setup
 * leaves the vehicle hidden and frozen, aims it at its first marker, and sets how many markers
 * ahead of the shopping cart it may be before it is shown. FixedUpdate then reveals it, steps it
 * kinematically toward pathTargetWorldPos and calls GoToNextTarget on arrival. GoToNextTarget
 * advances the marker index, crosses into the next or previous block, or retires the vehicle.
 * DisableCar hides it and returns its slot to the command center's vacancy list, CarDeath hands it
 * to physics, and CheckTurnAngle with SetBrakeLights sets the turn speed and the brake lights.
 */
using UnityEngine;

public class car : MonoBehaviour
{
	public float carSpeedOriginal = 0; // Speed of the car
	public GameObject[] brakelights = null; // Array of brakelights
	public GameObject wheelCollider = null;
	public preActiveDetector preActiveDetectorScript = null;
	public BoxCollider myBoxCollider = null;
	public Renderer[] myRenderers = null;
	public Transform lookHelper = null;
	
	public bool isBike = false;
	public GameObject bikeCollider = null;
	public Animation manOnBikeAnimation = null;
	public GameObject manOnBikeMesh = null;
	public GameObject manOnBikeBones = null;
	public AudioClip hornClip = null;
	
	public GameObject myShadowNormal = null;
	public GameObject myShadow2 = null;
	public GameObject radar = null;
	
	public Transform deadCarShadowPoint = null;
	
	
	/// <summary>
	/// Cached on the first Setup; while it is null, Setup still has its one-time initialisation to
	/// do.
	/// </summary>
	[HideInInspector]
	public Rigidbody myRigidbody = null;
	float carSpeed = 0; // Current speed
	public float carSpeedNormal = 0; // Normal speed of the car
	Vector3 roadDirection;
	public GameObject currentRoadBlock = null;
	public road currentRoadBlockScript = null;
	public int targetPoint = 0; // The target from the data set that this car is moving to
	public bool directionIsForward = false;
	public float carOffset = 0;
	public float bikeOffset = 0;
	float startMovingTime = 0;
	public bool carIsInFront = false;
	public bool isDead = false;
	Vector3 bikeCenterOfMass = new Vector3 (0, -0.2f, 1);
	Vector3 bikeDeathCenterOfMass = new Vector3 (0, 1, -1);
	public Vector3 bikeDieDirection;
	public shoppingCart shoppingCartScript = null;
	Vector3 targetPos;
	Quaternion targetRot;
	public Vector3 moveDirection = Vector3.zero;
	public float moveDistance = 0;
	float moveStep = 0;
	public Vector3 pathTargetWorldPos = Vector3.zero;
	int count = 0;
	Vector3 lastLookHelpPos;
	/// <summary>
	/// False after each Setup; the first FixedUpdate only sets it, so movement and culling start
	/// one physics step later.
	/// </summary>
	bool canStartMoving = false;
	/// <summary>
	/// While true, the rider-animation trigger in FixedUpdate is skipped; Setup sets it true for
	/// bikes without a rider animation, so for them the trigger never fires.
	/// </summary>
	public bool isAnimating = false;
	public int movingObjectType = 0;
	/// <summary>
	/// Guards DisableCar so that its one-time work, including adding the pool slot to the vacancy
	/// list, happens once per Setup.
	/// </summary>
	bool isDisabled = false;
	public bool stopForever = false;
	public float turnAngle = 0;
	bool sharpTurning = false;
	/// <summary>
	/// Speed a sharp turn slows to, set in SetBrakeLights as a fraction of carSpeedNormal.
	/// </summary>
	float sharpTurnSpeed = 0;
	bool carIsVisible = false;
	/// <summary>
	/// How many markers ahead of the cart the car may be before it is shown; 0 means it is shown on
	/// its first enabled step.
	/// </summary>
	int carVisibilityDistance = 0;
	/// <summary>
	/// Marker count from the cart's current marker forward to this car's targetPoint along the road
	/// chain.
	/// </summary>
	int distanceFromBaby = 0;
	/// <summary>
	/// Road block index of this car minus that of the cart.
	/// </summary>
	int wholeRoadBlock = 0;
	
	public bool carIsEnabled = false;
	
	/// <summary>
	/// Reads currentRoadBlockScript, targetPoint, directionIsForward, the offsets and
	/// shoppingCartScript, so the caller must set these first. It runs each time the vehicle is
	/// taken from the pool.
	/// </summary>
	public void Setup (Vector3 startPos)
	{
		// One-time initialisation: everything visible or collidable starts off, and the rider
		// animation is rewound to its first frame.
		if (myRigidbody == null) {
			myRigidbody = rigidbody;
			
			if (manOnBikeAnimation != null) {
				manOnBikeAnimation.gameObject.SampleAnimation (manOnBikeAnimation.clip, 0);
				manOnBikeAnimation.enabled = false;
				manOnBikeBones.SetActive (false);
			}
			
			for (int i = 0; i < myRenderers.Length; i++) {
				myRenderers [i].enabled = false;
			}
			
			if (myShadowNormal != null) {
				myShadowNormal.SetActive (false);
			}
			
			if (isBike) {
				myShadow2.SetActive (false);
				bikeCollider.SetActive (false);
			}
			
			wheelCollider.SetActive (false);
			myBoxCollider.enabled = false;
			preActiveDetectorScript.colliderActivated = false;
			preActiveDetectorScript.myCollider = preActiveDetectorScript.GetComponent<BoxCollider> ();
			preActiveDetectorScript.myCollider.enabled = false;
		}
		
		isDisabled = false;
		carIsVisible = false;
		carIsEnabled = false;
		canStartMoving = false;
		
		carSpeedNormal = carSpeedOriginal;
		carSpeed = carSpeedNormal;
		
		sharpTurning = false;
		
		// Frozen and kinematic, the car is moved by setting the rigidbody position directly until
		// CarDeath releases it.
		myRigidbody.constraints = RigidbodyConstraints.FreezeAll;
		myRigidbody.isKinematic = true;
		
		// The first target sits carOffset units to the side of the marker along its local x axis.
		// On normal roads, bikes add bikeOffset when moving forward and subtract it when moving
		// backward, and shift their collider and radar by that amount. Special paths use their own
		// forward or backward target lists, mirror the offset going backward, and keep the bike
		// collider centred.
		if (currentRoadBlockScript.specialCarPathScript == null) {
			if (directionIsForward) {
				if (!isBike) {
					pathTargetWorldPos = currentRoadBlockScript.pathTargets [targetPoint].TransformPoint (carOffset, 0, 0);
					// moveDistance is the length left to the target and moveDirection a unit
					// vector; FixedUpdate uses up moveDistance step by step.
					moveDistance = Vector3.Distance (pathTargetWorldPos, startPos);
					moveDirection = (pathTargetWorldPos - startPos).normalized;
				} else {
					bikeCollider.transform.localPosition = Vector3.left * bikeOffset;
					radar.transform.localPosition = Vector3.left * bikeOffset;
					pathTargetWorldPos = currentRoadBlockScript.pathTargets [targetPoint].TransformPoint (carOffset + bikeOffset, 0, 0);
					moveDistance = Vector3.Distance (pathTargetWorldPos, startPos);
					moveDirection = (pathTargetWorldPos - startPos).normalized;
				}
			} else {
				if (!isBike) {
					pathTargetWorldPos = currentRoadBlockScript.pathTargets [targetPoint].TransformPoint (carOffset, 0, 0);
					moveDistance = Vector3.Distance (pathTargetWorldPos, startPos);
					moveDirection = (pathTargetWorldPos - startPos).normalized;
				} else {
					bikeCollider.transform.localPosition = Vector3.left * bikeOffset;
					radar.transform.localPosition = Vector3.left * bikeOffset;
					pathTargetWorldPos = currentRoadBlockScript.pathTargets [targetPoint].TransformPoint (carOffset + -bikeOffset, 0, 0);
					moveDistance = Vector3.Distance (pathTargetWorldPos, startPos);
					moveDirection = (pathTargetWorldPos - startPos).normalized;
				}
			}
		} else {
			if (directionIsForward) {
				if (!isBike) {
					pathTargetWorldPos = currentRoadBlockScript.specialCarPathScript.forwardTarget [targetPoint].TransformPoint (carOffset, 0, 0);
					moveDistance = Vector3.Distance (pathTargetWorldPos, startPos);
					moveDirection = (pathTargetWorldPos - startPos).normalized;
				} else {
					bikeCollider.transform.localPosition = Vector3.zero;
					pathTargetWorldPos = currentRoadBlockScript.specialCarPathScript.forwardTarget [targetPoint].TransformPoint (carOffset + bikeOffset, 0, 0);
					moveDistance = Vector3.Distance (pathTargetWorldPos, startPos);
					moveDirection = (pathTargetWorldPos - startPos).normalized;
				}
			} else {
				if (!isBike) {
					pathTargetWorldPos = currentRoadBlockScript.specialCarPathScript.backwardTarget [targetPoint].TransformPoint (-carOffset, 0, 0);
					moveDistance = Vector3.Distance (pathTargetWorldPos, startPos);
					moveDirection = (pathTargetWorldPos - startPos).normalized;
				} else {
					bikeCollider.transform.localPosition = Vector3.zero;
					pathTargetWorldPos = currentRoadBlockScript.specialCarPathScript.backwardTarget [targetPoint].TransformPoint (-(carOffset + bikeOffset), 0, 0);
					moveDistance = Vector3.Distance (pathTargetWorldPos, startPos);
					moveDirection = (pathTargetWorldPos - startPos).normalized;
				}
			}
		}
		
		isDead = false;
		carIsInFront = false;
		stopForever = false;
		
		if (brakelights.Length > 0) {
			for (count = 0; count < brakelights.Length; count++) {
				brakelights [count].SetActive (false);
			}
		}

		// Bikes with a rider animation have it re-armed and the script re-enabled, because
		// DisableCar turns the script off for them instead of deactivating the object.
		if (isBike) {
			myRigidbody.centerOfMass = bikeCenterOfMass;
			myRigidbody.constraints = RigidbodyConstraints.FreezeAll;
			
			if (manOnBikeAnimation != null) {
				manOnBikeMesh.SetActive (true);
				isAnimating = false;
				radar.SetActive (true);
				this.enabled = true;
			} else {
				isAnimating = true;
			}
		}
		
		// Drag set here is cleared to 0 by CarDeath.
		if (isBike) {
			myRigidbody.drag = 2;
		} else {
			myRigidbody.drag = 5;
		}
		
		// Restores the driving layer; CarDeath moves dead vehicles to layer 16 or 19.
		if (gameObject.layer != 13) {
			gameObject.layer = 13;
		}
		
		// Visibility distance in markers is 0 on road block 1 and on unlisted levels. Otherwise it
		// is a per-level value, one marker larger for forward-moving vehicles.
		if (currentRoadBlockScript.roadBlock == 1) {
			carVisibilityDistance = 0;
		} else {
			switch (currentRoadBlockScript.levelSettingsScript.levelNum) {
			case 2:
				if (directionIsForward) {
					carVisibilityDistance = 9;
				} else {
					carVisibilityDistance = 8;
				}
				break;
			case 3:
				if (directionIsForward) {
					carVisibilityDistance = 7;
				} else {
					carVisibilityDistance = 6;
				}
				break;
			case 4:
				if (directionIsForward) {
					carVisibilityDistance = 12;
				} else {
					carVisibilityDistance = 11;
				}
				break;
			case 6:
				if (directionIsForward) {
					carVisibilityDistance = 7;
				} else {
					carVisibilityDistance = 6;
				}
				break;
			case 11:
				if (directionIsForward) {
					carVisibilityDistance = 15;
				} else {
					carVisibilityDistance = 14;
				}
				break;
			default:
				carVisibilityDistance = 0;
				break;
			}
		}
		
		// The detector is switched back on with an activation time 0.1 s ahead.
		preActiveDetectorScript.activateTime = Time.time + 0.1f;
		preActiveDetectorScript.hitSomething = false;
		preActiveDetectorScript.gameObject.SetActive (true);
	}
	
	/// <summary>
	/// The steps run in this order: reveal check, culling, then (while alive) the rider-animation
	/// trigger, speed update and one kinematic step. Dead bikes slide instead.
	/// </summary>
	void FixedUpdate ()
	{
		if (!carIsVisible && carIsEnabled) {
			// makeCarsVisible on the cart reveals every enabled car at once.
			if (carVisibilityDistance == 0 || shoppingCartScript.makeCarsVisible) {
				EnableVisibility ();
			} else {
				wholeRoadBlock = currentRoadBlockScript.roadBlock - shoppingCartScript.currentRoadBlockScript.roadBlock;
				
				switch (wholeRoadBlock) {
				// Same block: the difference of the marker indices, negative when the cart is
				// already past the car.
				case 0:
					distanceFromBaby = targetPoint - shoppingCartScript.targetMarkerNum;
					break;
				// One block ahead: the markers left on the cart's block plus the car's index.
				// Example: a cart block with 10 markers, cart at marker 7 and car at targetPoint 3
				// gives 10 - 7 - 1 + 3 = 5.
				case 1:
					distanceFromBaby = shoppingCartScript.currentRoadBlockScript.pathTargets.Length - shoppingCartScript.targetMarkerNum - 1 + targetPoint;
					break;
				// Further ahead: the markers left on the cart's block, plus Length - 1 for each
				// block in between (reached by following nextRoadScript i times, up to the fifth),
				// plus targetPoint. When the car's block is behind the cart's, the loop does not
				// run and distanceFromBaby keeps its previous value.
				default:
					for (int i = 0; i <= wholeRoadBlock; i++) {
						if (i == 0) {
							distanceFromBaby = shoppingCartScript.currentRoadBlockScript.pathTargets.Length - shoppingCartScript.targetMarkerNum - 1;
						} else if (i == wholeRoadBlock) {
							distanceFromBaby += targetPoint;
						} else {
							switch (i) {
							case 1:
								distanceFromBaby += shoppingCartScript.currentRoadBlockScript.nextRoadScript.pathTargets.Length - 1;
								break;
							case 2:
								distanceFromBaby += shoppingCartScript.currentRoadBlockScript.nextRoadScript.nextRoadScript.pathTargets.Length - 1;
								break;
							case 3:
								distanceFromBaby += shoppingCartScript.currentRoadBlockScript.nextRoadScript.nextRoadScript.nextRoadScript.pathTargets.Length - 1;
								break;
							case 4:
								distanceFromBaby += shoppingCartScript.currentRoadBlockScript.nextRoadScript.nextRoadScript.nextRoadScript.nextRoadScript.pathTargets.Length - 1;
								break;
							case 5:
								distanceFromBaby += shoppingCartScript.currentRoadBlockScript.nextRoadScript.nextRoadScript.nextRoadScript.nextRoadScript.nextRoadScript.pathTargets.Length - 1;
								break;
							}
						}
					}
					break;
				}
				
				// Example: with carVisibilityDistance 7, a car 5 markers ahead is shown, while one
				// 8 markers ahead stays hidden.
				if (distanceFromBaby <= carVisibilityDistance) {
					EnableVisibility ();
				}
			}
		}
		
		// Culling: once the cart has reached this car's block, the car is disabled as soon as its
		// first renderer is off-screen. On the same block, this also requires the cart's marker to
		// be past targetPoint.
		if (canStartMoving) {
			if (currentRoadBlock != null) {
				if (shoppingCartScript.currentRoadBlockScript.roadBlock >= currentRoadBlockScript.roadBlock) {
					if (shoppingCartScript.currentRoadBlock == currentRoadBlock) {
						if (shoppingCartScript.targetMarkerNum > targetPoint) {
							if (!myRenderers [0].isVisible) {
								DisableCar ();
							}
						}
					} else {
						if (!myRenderers [0].isVisible) {
							DisableCar ();
						}
					}
				}
				
				// The rider animation starts once the cart, on this block or the one before, is
				// less than 15 units short of the car's marker distance.
				if (!isDead) {
					if (manOnBikeAnimation != null && !isAnimating && !stopForever) {
						if (shoppingCartScript.currentRoadBlockScript.roadBlock >= (currentRoadBlockScript.roadBlock - 1)) {
							if (shoppingCartScript.currentRoadBlockScript.roadBlock == currentRoadBlockScript.roadBlock) {
								
								if ((currentRoadBlockScript.roadSpecsScript.markerToMarkerDist [targetPoint] - shoppingCartScript.distanceOnRoadBlock) < 15) {
									isAnimating = true;
									if (manOnBikeAnimation != null) {
										manOnBikeMesh.SetActive (false);
										manOnBikeBones.SetActive (true);
										manOnBikeAnimation.enabled = true;
										manOnBikeAnimation.Play ();
									}
								}
							} else {
								// Example: a cart block 100 long, cart at 90 and car marker at 4
								// gives 10 + 4 = 14, so the animation starts.
								if (shoppingCartScript.currentRoadBlockScript.roadSpecsScript.roadBlockTotalLength - shoppingCartScript.distanceOnRoadBlock + currentRoadBlockScript.roadSpecsScript.markerToMarkerDist [targetPoint] < 15) {
									isAnimating = true;
									if (manOnBikeAnimation != null) {
										manOnBikeMesh.SetActive (false);
										manOnBikeBones.SetActive (true);
										manOnBikeAnimation.enabled = true;
										manOnBikeAnimation.Play ();
									}
								}
							}
						}
					}
				
					// Sampled before moving, so the heading below looks from the helper's old
					// position to the new target position.
					lastLookHelpPos = lookHelper.position;
				
					// Speed changes each step; with a 0.02 s step, below 30% of normal speed it
					// grows by 60 × 0.02 = 1.2, clamped to 0.1..carSpeedNormal, and otherwise by
					// 52 × 0.02 = 1.04 with no clamp. In a sharp turn it shrinks by 0.96 per step
					// until it reaches sharpTurnSpeed. With a car in front it shrinks by 0.9 per
					// step.
					if (!carIsInFront) {
						if (!sharpTurning) {
							if (carSpeed < carSpeedNormal) {
								if (carSpeed < (carSpeedNormal * 0.3f)) {
									carSpeed = Mathf.Clamp (carSpeed * 60f * Time.deltaTime, 0.1f, carSpeedNormal);
								} else {
									carSpeed *= 52 * Time.deltaTime;
								}
							}
						} else {
							if (carSpeed > sharpTurnSpeed) {
								carSpeed *= 48 * Time.deltaTime;
							} else {
								carSpeed = sharpTurnSpeed;
							}
						}
					} else {
						carSpeed *= 45 * Time.deltaTime;
					}
				
					moveStep = carSpeed * Time.deltaTime;
				
					// When the step would overshoot, the target position is used exactly, and the
					// arrival check below relies on that equality.
					moveDistance -= moveStep;
				
					if (moveDistance > 0) {
						targetPos = myRigidbody.position + (moveDirection * moveStep);
					} else {
						targetPos = pathTargetWorldPos;
					}
				
					if (!stopForever) {
						// On arrival, the next target is chosen and targetPos is recomputed from
						// the rigidbody's current position. The rest of this step therefore heads
						// toward the new target instead of snapping onto the one reached. For a
						// special path the step is recomputed here after its GoToNextTarget call.
						if (targetPos == pathTargetWorldPos) {
							if (currentRoadBlockScript.specialCarPathScript == null) {
								GoToNextTarget ();
							} else {
								currentRoadBlockScript.specialCarPathScript.GoToNextTarget (this);
								moveStep = carSpeed * Time.deltaTime;
					
								moveDistance -= moveStep;
					
								if (moveDistance > 0) {
									targetPos = myRigidbody.position + (moveDirection * moveStep);
								} else {
									targetPos = pathTargetWorldPos;
								}
							}
					
							// DisableCar may have deactivated the object during retargeting; in
							// that case the position is left alone.
							if (!gameObject.activeSelf) {
								return;
							}
						}
					
						myRigidbody.position = targetPos;
					
						targetRot = Quaternion.LookRotation (targetPos - lastLookHelpPos, Vector3.up);
					
						myRigidbody.rotation = targetRot;
					}
				} else if (isBike) {
					if (!shoppingCartScript.isDead) {
						if (carSpeed != 0) {
							myRigidbody.MovePosition (myRigidbody.position + bikeDieDirection * carSpeed * 4 * Time.deltaTime);
							carSpeed -= 10 * Time.deltaTime;
							if (carSpeed < 0) {
								carSpeed = 0;
							}
						}
					}
				}
			} else {
				// With no road block, the car is kept only until it leaves the view.
				if (!myRenderers [0].isVisible) {
					DisableCar ();
				}
			}
		} else {
			canStartMoving = true;
		}
	}

	/// <summary>
	/// Picks the next marker in the travel direction and resets moveDistance and moveDirection from
	/// the rigidbody's current position. It then recomputes targetPos for the current step.
	/// CheckTurnAngle gets the yaw of the marker just left and of the marker now aimed at.
	/// </summary>
	void GoToNextTarget ()
	{
		if (directionIsForward) {
			if (targetPoint < currentRoadBlockScript.pathTargets.Length - 1) {
				targetPoint++;
				
				if (!isBike) {
					pathTargetWorldPos = currentRoadBlockScript.pathTargets [targetPoint].TransformPoint (carOffset, 0, 0);
					moveDistance = Vector3.Distance (pathTargetWorldPos, myRigidbody.position);
					moveDirection = (pathTargetWorldPos - myRigidbody.position).normalized;
				} else {
					pathTargetWorldPos = currentRoadBlockScript.pathTargets [targetPoint].TransformPoint (carOffset + bikeOffset, 0, 0);
					moveDistance = Vector3.Distance (pathTargetWorldPos, myRigidbody.position);
					moveDirection = (pathTargetWorldPos - myRigidbody.position).normalized;
				}
				CheckTurnAngle (currentRoadBlockScript.pathTargets [targetPoint - 1].eulerAngles.y, currentRoadBlockScript.pathTargets [targetPoint].eulerAngles.y);
			} else {
				// At the end of a block going forward, the car switches to the next road. On a
				// special path the index starts at 0 and its script sets the target; otherwise the
				// index starts at 1, not 0, and the turn is measured between markers 0 and 1. With
				// no next road the car is disabled.
				if (currentRoadBlockScript.nextRoadScript != null) {
					currentRoadBlock = currentRoadBlockScript.nextRoadScript.gameObject;
					currentRoadBlockScript = currentRoadBlockScript.nextRoadScript;
					if (currentRoadBlockScript.specialCarPathScript != null) {
						targetPoint = 0;
						currentRoadBlockScript.specialCarPathScript.GoToNextTarget (this);
						//For bikes
						if (isBike) {
							bikeCollider.transform.localPosition = Vector3.zero;
							radar.transform.localPosition = Vector3.zero;
						}
					} else {
						targetPoint = 1;
						if (!isBike) {
							pathTargetWorldPos = currentRoadBlockScript.pathTargets [targetPoint].TransformPoint (carOffset, 0, 0);
							moveDistance = Vector3.Distance (pathTargetWorldPos, myRigidbody.position);
							moveDirection = (pathTargetWorldPos - myRigidbody.position).normalized;
						} else {
							pathTargetWorldPos = currentRoadBlockScript.pathTargets [targetPoint].TransformPoint (carOffset + bikeOffset, 0, 0);
							moveDistance = Vector3.Distance (pathTargetWorldPos, myRigidbody.position);
							moveDirection = (pathTargetWorldPos - myRigidbody.position).normalized;
						}
						CheckTurnAngle (currentRoadBlockScript.pathTargets [0].eulerAngles.y, currentRoadBlockScript.pathTargets [1].eulerAngles.y);
					}
				} else {
					DisableCar ();
				}
			}
		} else {
			if (targetPoint > 0) {
				targetPoint--;
				
				if (!isBike) {
					pathTargetWorldPos = currentRoadBlockScript.pathTargets [targetPoint].TransformPoint (carOffset, 0, 0);
					moveDistance = Vector3.Distance (pathTargetWorldPos, myRigidbody.position);
					moveDirection = (pathTargetWorldPos - myRigidbody.position).normalized;
				} else {
					pathTargetWorldPos = currentRoadBlockScript.pathTargets [targetPoint].TransformPoint (carOffset + -bikeOffset, 0, 0);
					moveDistance = Vector3.Distance (pathTargetWorldPos, myRigidbody.position);
					moveDirection = (pathTargetWorldPos - myRigidbody.position).normalized;
				}
				CheckTurnAngle (currentRoadBlockScript.pathTargets [targetPoint + 1].eulerAngles.y, currentRoadBlockScript.pathTargets [targetPoint].eulerAngles.y);
			} else {
				// At marker 0 going backward, on an auto-destruct road or the first road in the
				// command center's list, off-screen cars are disabled. Visible ones are aimed at a
				// point 10 units behind marker 0 in its local space, so they keep driving out of
				// view.
				if (currentRoadBlockScript.hasAutoDestruct || currentRoadBlock == shoppingCartScript.commandCenterScript.roadList [0]) {
					if (!myRenderers [0].isVisible) {
						DisableCar ();
					} else {
						pathTargetWorldPos = currentRoadBlockScript.pathTargets [0].TransformPoint (Vector3.back * 10);
						moveDistance = Vector3.Distance (pathTargetWorldPos, myRigidbody.position);
						moveDirection = (pathTargetWorldPos - myRigidbody.position).normalized;
					}
				} else if (currentRoadBlockScript.previousRoadScript.gameObject.activeSelf) {
					currentRoadBlock = currentRoadBlockScript.previousRoadScript.gameObject;
					currentRoadBlockScript = currentRoadBlockScript.previousRoadScript;
					if (currentRoadBlockScript.specialCarPathScript != null) {
						targetPoint = currentRoadBlockScript.specialCarPathScript.backwardTarget.Length - 1;
						currentRoadBlockScript.specialCarPathScript.GoToNextTarget (this);
						//For bikes
						if (isBike) {
							bikeCollider.transform.localPosition = Vector3.zero;
							radar.transform.localPosition = Vector3.zero;
						}
					} else {
						targetPoint = currentRoadBlockScript.pathTargets.Length - 2;
						if (!isBike) {
							pathTargetWorldPos = currentRoadBlockScript.pathTargets [targetPoint].TransformPoint (carOffset, 0, 0);
							moveDistance = Vector3.Distance (pathTargetWorldPos, myRigidbody.position);
							moveDirection = (pathTargetWorldPos - myRigidbody.position).normalized;
						} else {
							pathTargetWorldPos = currentRoadBlockScript.pathTargets [targetPoint].TransformPoint (carOffset + -bikeOffset, 0, 0);
							moveDistance = Vector3.Distance (pathTargetWorldPos, myRigidbody.position);
							moveDirection = (pathTargetWorldPos - myRigidbody.position).normalized;
						}
						CheckTurnAngle (currentRoadBlockScript.pathTargets [targetPoint + 1].eulerAngles.y, currentRoadBlockScript.pathTargets [targetPoint].eulerAngles.y);
					}
				} else {
					// While the car is still visible nothing is retargeted. moveDistance stays at
					// or below zero, so targetPos stays on the reached target and the arrival
					// check calls this again next step until the car is off-screen.
					if (!myRenderers [0].isVisible) {
						DisableCar ();
					}
				}
			}
		}
		
		// Spends this step's distance against the new target, the same way FixedUpdate does.
		moveStep = carSpeed * Time.deltaTime;
		
		moveDistance -= moveStep;
		
		if (moveDistance > 0) {
			targetPos = myRigidbody.position + (moveDirection * moveStep);
		} else {
			targetPos = pathTargetWorldPos;
		}
	}
	
	/// <summary>
	/// The detector is switched off on every call; the rest runs once per Setup because of
	/// isDisabled.
	/// </summary>
	public void DisableCar ()
	{
		preActiveDetectorScript.myCollider.enabled = false;
		preActiveDetectorScript.colliderActivated = false;
		preActiveDetectorScript.gameObject.SetActive (false);
	
		if (!isDisabled) {
			isDisabled = true;
	
			isDead = true;
			myRigidbody.constraints = RigidbodyConstraints.FreezeAll;
			myRigidbody.isKinematic = true;
			
			// Returns this slot to the pool: the vacancy list chosen by the parent's sibling index
			// receives this object's sibling index.
			shoppingCartScript.commandCenterScript.movingObjTypeVancant[transform.parent.GetSiblingIndex()].Add(transform.GetSiblingIndex());
			
			for (int i = 0; i < myRenderers.Length; i++) {
				myRenderers [i].enabled = false;
			}
			
			if (myShadowNormal != null) {
				myShadowNormal.SetActive (false);
			}
			
			if (isBike) {
				myShadow2.SetActive (false);
				bikeCollider.SetActive (false);
			}
			
			wheelCollider.SetActive (false);
			myBoxCollider.enabled = false;
			
			// Bikes with a rider animation stay active with the script disabled and the rider
			// rewound; every other vehicle has its GameObject deactivated.
			if (manOnBikeAnimation != null) {
				manOnBikeAnimation.Stop ();
				manOnBikeAnimation.gameObject.SampleAnimation (manOnBikeAnimation.clip, 0);
				manOnBikeAnimation.enabled = false;
				manOnBikeBones.SetActive (false);
				manOnBikeMesh.SetActive (false);
				radar.SetActive (false);
				this.enabled = false;
			} else {
				gameObject.SetActive (false);
			}
		}
	}
	
	/// <summary>
	/// Hands the vehicle to physics: no drag, not kinematic, unconstrained, with its wheel collider
	/// on, and isDead stops the kinematic driving in FixedUpdate. Bikes move to layer 16 with a
	/// higher, rearward centre of mass and lose the shadow EnableVisibility showed for their
	/// direction. Cars move to layer 19.
	/// </summary>
	public void CarDeath ()
	{
		isDead = true;
		
		currentRoadBlockScript.EnableRoadColliders();

		myRigidbody.drag = 0;
		
		myRigidbody.isKinematic = false;
		myRigidbody.constraints = RigidbodyConstraints.None;
		
		wheelCollider.SetActive (true);
		
		if (isBike) {
			gameObject.layer = 16;
			myRigidbody.centerOfMass = bikeDeathCenterOfMass;
			if (directionIsForward) {
				myShadowNormal.SetActive (false);
			} else {
				myShadow2.SetActive (false);
			}
			
			if (manOnBikeAnimation != null) {
				manOnBikeAnimation.Stop ();
			}
				
			bikeCollider.SetActive (false);
		} else {
			gameObject.layer = 19;
			if (myShadowNormal != null) {
				myShadowNormal.SetActive (false);
			}
		}
	}
	
	/// <summary>
	/// Called with true for turns of 10° or more; carIsInFront alone also lights the brakes. The
	/// lights change only for visible, forward-moving vehicles.
	/// </summary>
	public void SetBrakeLights (bool isSharpTurn)
	{
		if (isSharpTurn || carIsInFront) {
			if (isSharpTurn) {
				sharpTurning = true;

				// Turns over 30° whose sign matches carOffset's drop to half speed when moving
				// forward. Other turns over 30° keep full speed, and turns from 10° to 30° drop to
				// 0.8. Example: turnAngle 45, carOffset 1.5, forward gives sharpTurnSpeed = 0.5 ×
				// carSpeedNormal.
				if ((turnAngle > 30 || turnAngle < -30)) {
					if (turnAngle > 0) {
						if (carOffset > 0) {
							if (directionIsForward) {
								sharpTurnSpeed = carSpeedNormal * 0.5f;
							} else {
								sharpTurnSpeed = carSpeedNormal * 1;
							}
						} else {
							sharpTurnSpeed = carSpeedNormal * 1f;
						}
					} else {
						if (carOffset < 0) {
							if (directionIsForward) {
								sharpTurnSpeed = carSpeedNormal * 0.5f;
							} else {
								sharpTurnSpeed = carSpeedNormal * 1;
							}
						} else {
							sharpTurnSpeed = carSpeedNormal * 1f;
						}
					}
				} else {
					sharpTurnSpeed = carSpeedNormal * 0.8f;
				}
			} 
			if (carIsVisible && directionIsForward) {
				for (count = 0; count < brakelights.Length; count++) {
					brakelights [count].SetActive (true);
				}
			}
		} else {
			// Clears the sharp-turn slowdown, so FixedUpdate accelerates back toward
			// carSpeedNormal.
			if (sharpTurning) {
				sharpTurning = false;
			}
			if (carIsVisible && directionIsForward) {
				for (count = 0; count < brakelights.Length; count++) {
					brakelights [count].SetActive (false);
				}
			}
		}
	}
	
	/// <summary>
	/// Turns on every renderer and one shadow: shadow2 for backward-moving bikes, otherwise the
	/// normal shadow if there is one.
	/// </summary>
	public void EnableVisibility ()
	{
		carIsVisible = true;
		
		for (int i = 0; i < myRenderers.Length; i++) {
			myRenderers [i].enabled = true;
		}
		
		if (isBike && !directionIsForward) {
			myShadow2.SetActive (true);
		} else if (myShadowNormal != null) {
			myShadowNormal.SetActive (true);
		}
	}
	
	/// <summary>
	/// Mathf.DeltaAngle returns the signed shortest difference, so a marker yaw going from 350° to
	/// 20° gives 30°, which counts as a sharp turn; differences under 10° either way clear it.
	/// </summary>
	public void CheckTurnAngle (float fromAngle, float toAngle)
	{
		turnAngle = Mathf.DeltaAngle (fromAngle, toAngle);
		
		if (turnAngle >= 10 || turnAngle <= -10) {
			SetBrakeLights (true);
		} else {
			SetBrakeLights (false);
		}
	}
}
