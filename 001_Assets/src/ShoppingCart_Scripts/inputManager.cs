/*
 * Reads touch and accelerometer input and turns it into movement, jumps, shots and pause actions
 * for the player's cart. Update handles touches: taps seen by the UI camera hit buttons told apart
 * by their rigidbody drag, swipes past a dpi-scaled distance call Jump, and releases fire the ray
 * gun or throw dynamite on level numbers 9 and 15. FixedUpdate moves the cart with turn buttons or
 * tilt according to controlMode, then clamps its heading with CheckTurnLimit, decays the sideways
 * collision bounce, leans the camera and measures how far the cart runs ahead of a smoothed
 * follower. SetForwardSpeed should run before changePlayerSensitivity, because the slide speeds
 * are scaled from normalCartForwardSpeed. ToggleGameSound(false) records which sounds it stopped,
 * so a later ToggleGameSound(true) restarts only those.
 */
using UnityEngine;
using System.Collections;

public class inputManager : MonoBehaviour {
	
	/// <summary>
	/// The cart transform that all steering, forward motion and jump forces act on.
	/// </summary>
	public Transform shoppingCartTrans;
	public commandCenter commandCenterScript;
	public shoppingCart shoppingCartScript;
	/// <summary>
	/// follower trails the cart each physics step and is the reference for positionChange;
	/// cameraMain is the transform whose local z roll is set for the steering lean.
	/// </summary>
	public Transform follower, cameraMain;

	/// <summary>
	/// cartPushDownSpeed is later set to the negative of the forward speed by SetForwardSpeed. Both
	/// are multiplied by Time.deltaTime in every Translate call, so they are units per second.
	/// </summary>
	public float cartForwardSpeed=20, cartPushDownSpeed=-17, normalCartForwardSpeed, normalCartPushDownSpeed;
	/// <summary>
	/// cartSlideSpeed and cartSlideSpeedBtn have no initializer and stay 0 until
	/// changePlayerSensitivity runs, so slide mode does not move sideways before then.
	/// collisionXBounceReductionRate sets how fast the sideways bounce decays each physics step.
	/// </summary>
	float cartTurnSpeed=200, cartTurnSpeedBtn=100, cartSlideSpeed, cartSlideSpeedBtn, collisionXBounceReductionRate=40;
	public float cartDivSpeed;
	public int jumpHeightOverrideAmount;
	
	/// <summary>
	/// Bit masks for Physics.Raycast. The ray gun tests layers 13 and 19, UI buttons layer 12, and
	/// the dynamite level layers 12 and 20.
	/// </summary>
	int layerMaskRayGun = 1<<13 | 1<<19, layerMaskUI = 1<<12, layerMaskAbm = 1<<12 | 1<<20;
	Ray ray;
	RaycastHit hitInfo;
	
	/// <summary>
	/// Gate for all input handling in Update and for all movement in FixedUpdate. While it is false
	/// the follower still trails the cart and the game time still advances.
	/// </summary>
	public bool canStartMoving;
	public gameManager gameManagerScript;
	
	/// <summary>
	/// isJumping is set by Jump and blocks further swipe jumps until it is cleared. jumpDisabled
	/// blocks swipe jumps on its own.
	/// </summary>
	public bool isJumping, jumpDisabled;
	/// <summary>
	/// justFired allows at most one shot per Update, even when several fingers lift in the same
	/// frame. needSteeringTilt marks that the camera has been leaned and must be eased back to
	/// level.
	/// </summary>
	bool justFired, needSteeringTilt;
	public string collidingDirection;
	
	/// <summary>
	/// Per-finger state indexed by Touch.fingerId, so finger IDs must be below 10 or the indexing
	/// throws. A start position is the point a swipe is measured from, Jumped marks a finger that
	/// already swiped, and Down marks a touch that began while input was handled.
	/// </summary>
	Vector2[] fingerIDStartPos=new Vector2[10];
	bool[] fingerIDJumped=new bool[10], fingerIDDown=new bool[10];
	/// <summary>
	/// 99 means no finger is holding that turn button. A button is freed by resetting its ID to 99
	/// when its finger lifts or swipes.
	/// </summary>
	int leftTurnBtnId=99, RightTurnBtnId=99;
	/// <summary>
	/// Largest angle, in degrees, allowed in divide mode between the cart's down axis and the
	/// current path target's forward axis before the cart's rotation is held back.
	/// </summary>
	public float divTurnLimit=20;
	
	/// <summary>
	/// Minimum screen distance, in pixels, a finger must travel from its start position to count as
	/// a swipe jump.
	/// </summary>
	float swipeDistance, activateJumpLandingSensorTime;
	/// <summary>
	/// Set when a touch hits the pause or music button, so that the same touch does not also jump
	/// or fire. It is cleared when a finger lifts with time running, or by ResetTouch.
	/// </summary>
	public bool pausePressed;
	/// <summary>
	/// Sideways offset added to the cart's local x each physics step. It is set from outside this
	/// class and decays to zero in FixedUpdate.
	/// </summary>
	public float collisionXBounceAmount;
	bool isTurningLeft, isTurningRight;
	
	Touch touch;
	
	/// <summary>
	/// Last accelerometer reading. It is only refreshed in the tilt branch of FixedUpdate, so in
	/// button mode the camera lean uses whatever value it last held.
	/// </summary>
	Vector3 accelerometerPos;
	/// <summary>
	/// divLastRot is the cart rotation captured before this step's input in divide mode, and it is
	/// restored when the turn limit is exceeded. divLastDirection is the cart's down axis from the
	/// previous over-limit step, or zero when the cart is within the limit.
	/// </summary>
	Quaternion divLastRot;
	Vector3 divLastDirection;

	/// <summary>
	/// Flags filled by ToggleGameSound(false) to record which sounds it stopped, and read by
	/// ToggleGameSound(true) to decide which ones to restart.
	/// </summary>
	bool shoppingCartWasRolling, trainSoundWasPlaying, diaSirenWasPlaying, trainCrossingBellWasPlaying, egyDoorWasPlaying, butterflyWasPlaying, bigFootWasPlaying;
	float lastFacingDirection;
	/// <summary>
	/// rotationChange.y is the cart's yaw change over the last physics step, and it is only updated
	/// in rotate mode. positionChange is the cart's position in the follower's local space, which
	/// is how far the cart leads the lagging follower.
	/// </summary>
	public Vector2 rotationChange;
	public Vector3 positionChange, lastPositionChange;
	/// <summary>
	/// Selects how input moves the cart: 0 rotates its yaw, 1 slides it sideways, and 2 rolls and
	/// pitches it while it moves along its local down axis. This is separate from
	/// gameManagerScript.controlMode, where the value 1 selects the on-screen turn buttons.
	/// </summary>
	public int controlMode;
	public level_abm level_abmScript;
	public level_a51 level_a51Script;

	// Use this for initialization
	void Start () {
		// The game manager is taken from the command center here, so commandCenterScript must be
		// assigned before Start runs.
		gameManagerScript=commandCenterScript.gameManagerScript;
		// The swipe threshold scales with screen density. For example, 320 dpi with a reduce
		// percentage of 1 gives 320*1*0.3 = 96 pixels. A dpi of 0 would make any finger movement
		// count as a swipe.
		swipeDistance=Screen.dpi*commandCenterScript.gameManagerScript.screenReducePercentage*.3f;
		
		// The cart starts with its normal collider active and its sphere collider off.
		shoppingCartScript.normalCollider.enabled=true;
		shoppingCartScript.sphereCollider.enabled=false;
	}
	
	// Update is called once per frame
	void Update () {
	
		//if user can start moving
		if (canStartMoving==true && shoppingCartScript.isDead==false)  {
		
			//check number of touches
			int fingers=Input.touchCount;
			// Clearing justFired once per frame lets one shot happen each frame that has touches.
			if(fingers>0) {
				justFired=false;
				for (int i = 0; i < fingers; i++)
				{
					touch=Input.GetTouch(i);
					
					if (touch.phase == TouchPhase.Began) {
						// Recording the start position on Began is what lets the Moved check below
						// measure swipe distance. Resetting Jumped lets this finger fire when it
						// lifts, unless it swipes first.
						fingerIDStartPos[touch.fingerId]=touch.position;
						fingerIDDown[touch.fingerId]=true;
						fingerIDJumped[touch.fingerId]=false;
						
						//check turn buttons and start menu button
						ray = commandCenterScript.CameraUI.ScreenPointToRay(touch.position);
						// Only UI layer colliders within 20 units of the UI camera count as button
						// hits.
						if (Physics.Raycast(ray, out hitInfo, 20, layerMaskUI)) {
							// Buttons are told apart by the drag value of their rigidbody, cast to
							// int. The values 55 and 66 claim the left and right turn buttons for
							// this finger, 88 toggles pause, and 111 toggles music. Any other
							// value does nothing.
							switch((int)hitInfo.collider.rigidbody.drag) {
								case 55:
									// Storing the finger ID lets the button be released only by
									// this same finger lifting or swiping. Pressing one turn
									// button cancels the other direction.
									leftTurnBtnId=touch.fingerId;
									isTurningLeft=true; isTurningRight=false;
									break;
								case 66:
									RightTurnBtnId=touch.fingerId;
									isTurningRight=true; isTurningLeft=false;
									break;
								case 88:
									// Pauses when time is running or when the pause panel status
									// is 4. Otherwise the panel is already up and a second tap
									// closes it.
									if (Time.timeScale==1.0f || commandCenterScript.infoMenuScript.pausePanelScript.status==4) {
										if (hitInfo.collider.rigidbody.drag==88) {
											pausePressed=true;
											// pausePressed is set before the pause so that this
											// touch's release is not treated as a shot. It stays
											// set while paused, because it is only cleared with
											// timeScale at 1.
											PauseGame();
										}
									} else {
										gameManagerScript.adNetworkManagerScript.bannerIdleCheckerScript.DisableBannerIdleChecker();
										commandCenterScript.infoMenuScript.pausePanelScript.PausePanelOut();
									}
									break;
								case 111:
									// The music button also sets pausePressed, so tapping it never
									// fires or jumps. With playerSound 2 the toggle is called with
									// false as its first argument, and otherwise with true.
									pausePressed=true;
									if (shoppingCartScript.commandCenterScript.gameManagerScript.playerSound==2) {
										shoppingCartScript.musicPlayScript.ToogleOnOff(false, false);
									} else {
										shoppingCartScript.musicPlayScript.ToogleOnOff(true, false);
									}
									break;
							}
						}
						
					}
					
					if (touch.phase == TouchPhase.Moved) {
						//swipe up to jump
						if (pausePressed==false && jumpDisabled==false && isJumping==false && Vector2.Distance(touch.position, fingerIDStartPos[touch.fingerId])>=swipeDistance) {
							// Marking the finger as jumped stops its release from also firing.
							fingerIDJumped[touch.fingerId]=true;
							Jump();
							// In button mode, if the finger that swiped was holding a turn button
							// and the other button is also held, steering switches to the other
							// button and this finger's button is freed. If the other button is not
							// held, the finger keeps its button and turning continues.
							if (gameManagerScript.controlMode==1) {
								if (touch.fingerId==leftTurnBtnId) {
									//if is turning left
									if (RightTurnBtnId!=99) {
										isTurningRight=true;
										isTurningLeft=false;
										leftTurnBtnId=99;
									} 
								} else if (touch.fingerId==RightTurnBtnId) {
									//if is turning right
									if (leftTurnBtnId!=99) {
										isTurningRight=false;
										isTurningLeft=true;
										RightTurnBtnId=99;
									} 
								}
							}
						}
					}

					// A cancelled touch is handled the same way as a lifted finger: it can fire,
					// it releases its turn button, and it clears its per-finger state.
					if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
						if (pausePressed==false) {
							//ray gun and a51 UFO dynamites
							if (shoppingCartScript.currentRoadBlockScript.levelSettingsScript.levelNum==9 || shoppingCartScript.currentRoadBlockScript.levelSettingsScript.levelNum==15) {
								// A release fires only while time runs, when the finger is not
								// holding a turn button, has not swiped, began while input was
								// handled, and no other finger fired this frame.
								if (Time.timeScale==1.0f && touch.fingerId!=leftTurnBtnId && touch.fingerId!=RightTurnBtnId && fingerIDJumped[touch.fingerId]==false && justFired==false && fingerIDDown[touch.fingerId]==true) {
									switch(shoppingCartScript.currentRoadBlockScript.levelSettingsScript.levelNum) {
										case 9:
											// justFired is set even when the gun is inactive or
											// out of ammo, so a second finger in the same frame
											// does nothing.
											justFired=true;
											if (shoppingCartScript.rayGun.activeSelf) {
												if (shoppingCartScript.babyIKScript.rayGunAmmo>0) {
													shoppingCartScript.rayGun.audio.Play();
													shoppingCartScript.babyIKScript.justFired=true;
													
													// Ammo is spent before the raycast, so a miss still
													// costs a shot. The bar and text then show the ratio
													// of remaining ammo to full ammo.
													shoppingCartScript.babyIKScript.rayGunAmmo-=1;
													float length=shoppingCartScript.babyIKScript.rayGunAmmo/shoppingCartScript.babyIKScript.rayGunAmmoFull;
													shoppingCartScript.babyIKScript.rayGunDisplayBar.localScale=new Vector3(length, 1, 1);
													shoppingCartScript.babyIKScript.rayGunDisplayTxt.text=Mathf.RoundToInt(length*100)+"%";
													
													ray = Camera.main.camera.ScreenPointToRay(touch.position);
													// The ray from the main camera through the touch
													// point reaches up to 500 units and only hits the
													// ray gun layers.
													if (Physics.Raycast(ray, out hitInfo, 500, layerMaskRayGun)) {
														// Targets are told apart by the integer part of
														// their rigidbody drag. Values 0, 2 and 5 are
														// vehicles, 7 is a UFO or mother UFO, 8 is a drone,
														// and 9 is an object on the road. Any other value
														// only aims the arm.
														switch((int)hitInfo.rigidbody.drag) {
															case 0:
															case 2:
															case 5:
																car enemy=hitInfo.collider.gameObject.GetComponent<car>();
																// A target without a car component is treated as one
																// whose first child has a press component. It is
																// unfrozen, spun, thrown upward and ragdolled. A car
																// is killed instead, and a bike gets half the upward
																// force of other cars.
																if (enemy==null) {
																	hitInfo.collider.rigidbody.isKinematic=false;
																	//create explosion
																	hitInfo.collider.rigidbody.constraints=RigidbodyConstraints.None;
																	hitInfo.collider.rigidbody.AddTorque(0, 7000, 0);
																	hitInfo.collider.rigidbody.AddForce(Vector3.up*4000);
																	press pressScriptComponent=hitInfo.collider.transform.GetChild(0).GetComponent<press>();
																	pressScriptComponent.ToRagdoll();
																	level_a51Script.SpawnExplosion(true, hitInfo.collider.transform.position, false, pressScriptComponent.currentRoadBlockScript);
																} else {
																	enemy.CarDeath();
																	hitInfo.collider.rigidbody.AddTorque(0, 7000, 0);
																	if (enemy.isBike) {
																		hitInfo.collider.rigidbody.AddForce(Vector3.up*2000);
																	} else {
																		hitInfo.collider.rigidbody.AddForce(Vector3.up*4000);
																	}
																	//create explosion
																	level_a51Script.SpawnExplosion(true, hitInfo.collider.transform.position, false, enemy.currentRoadBlockScript);
																}
																commandCenterScript.PlaySoundEffects(commandCenterScript.explosionClip[commandCenterScript.randomNumPoolScript.GetRandomRange(0, 1)], 1);
																shoppingCartScript.babyIKScript.raiseArmDone=false;
																shoppingCartScript.babyIKScript.enabled=true;
																shoppingCartScript.babyIKScript.aimToTarget=true;
																shoppingCartScript.babyIKScript.armTarget=hitInfo.transform;
																break;
															case 7:
																// Hits before the mother UFO checkpoint go to
																// ordinary UFOs, and hits after it go to the mother
																// UFO.
																if (gameManagerScript.GetCheckpoint() < level_a51Script.motherUFOCheckpoint) {
																	ufo ufoComponent=hitInfo.transform.gameObject.GetComponent<ufo>();
																	// A health of 1 means this hit destroys the UFO.
																	// Otherwise the UFO is only damaged and a metal hit
																	// plays at a random pitch.
																	if (ufoComponent.health==1) { //final hit
																		ufoComponent.DisableUFO();
																		if (gameManagerScript.gameMode==0) {
																			gameManagerScript.SetCheckpoint(gameManagerScript.checkpoint+1, true);
																			shoppingCartScript.UI_ingameScript.SetupTimeline(false);
																			
																			// The checkpoint has just been incremented. With
																			// motherUFOCheckpoint 6, reaching checkpoint 3
																			// spawns another UFO, checkpoints 4 and 5 spawn
																			// nothing, and 6 spawns the mother UFO.
																			if (gameManagerScript.checkpoint<level_a51Script.motherUFOCheckpoint-2) {
																				level_a51Script.SpawnUFO();
																			} else if (gameManagerScript.checkpoint==level_a51Script.motherUFOCheckpoint) {
																				level_a51Script.SpawnMotherUFO();
																			}
																		} else {
																			//is endless
																			level_a51Script.SpawnUFO();
																		}
																	} else {
																		ufoComponent.Damaged();
																		commandCenterScript.PlaySoundEffects(commandCenterScript.metalHitClip[5], commandCenterScript.randomNumPoolScript.GetRandomNormalized(0.8f, 1));
																	}
																} else {
																	//ended mode
																	motherUFO motherUFOComponent=hitInfo.transform.gameObject.GetComponent<motherUFO>();
																	// While the mother UFO is alive, every hit advances
																	// the checkpoint and the timeline. The hit made at
																	// health 1 kills it.
																	if (!motherUFOComponent.isDead) {
																		gameManagerScript.SetCheckpoint(gameManagerScript.checkpoint+1, true);
																		shoppingCartScript.UI_ingameScript.SetupTimeline(false);
																		if (motherUFOComponent.health==1) {
																			motherUFOComponent.Death();
																		} else {
																			motherUFOComponent.Damaged();
																			commandCenterScript.PlaySoundEffects(commandCenterScript.metalHitClip[5], commandCenterScript.randomNumPoolScript.GetRandomNormalized(0.8f, 1));
																		}
																	}
																}
																break;
															case 8:
																drone droneScript=hitInfo.collider.GetComponent<drone>();
																droneScript.DisableDrone(true);
																break;
															case 9:
																// This target's road script sits on the parent of
																// the hit rigidbody. The explosion is placed at the
																// exact hit point, and the hit object is
																// deactivated.
																road roadScript=hitInfo.rigidbody.transform.parent.GetComponent<road>();
																level_a51Script.SpawnExplosion(false, hitInfo.point, false, roadScript);
																commandCenterScript.PlaySoundEffects(commandCenterScript.explosionClip[commandCenterScript.randomNumPoolScript.GetRandomRange(0, 1)], 1);
																hitInfo.rigidbody.gameObject.SetActive(false);
																break;
														}
														//aim ray gun
														shoppingCartScript.babyIKScript.raiseArmDone=false;
														shoppingCartScript.babyIKScript.enabled=true;
														shoppingCartScript.babyIKScript.aimToTarget=true;
														shoppingCartScript.babyIKScript.armTarget=hitInfo.transform;
													} else {
														//aimed a random pos
														shoppingCartScript.babyIKScript.raiseArmDone=false;
														shoppingCartScript.babyIKScript.armTarget=null;
														// On a miss, the arm aims at the world point 500
														// units along the touch ray.
														shoppingCartScript.babyIKScript.missedPos=Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 500));
														shoppingCartScript.babyIKScript.enabled=true;
														shoppingCartScript.babyIKScript.aimToTarget=true;
													}
												} else {
													shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.rayGunOutOfAmmoClip, 1);
												}
											}
											break;
										case 15:
											ray = Camera.main.camera.ScreenPointToRay(touch.position);
											// On the dynamite level, a hit with rigidbody mass
											// above 0.5 throws dynamite. A lighter hit is treated
											// as a power-up box.
											if (Physics.Raycast(ray, out hitInfo, 500, layerMaskAbm)) {
												if (hitInfo.rigidbody.mass>.5f) {
													justFired=true;
													ThrowDynamite();
													if (!level_abmScript.abominableIsDead) {
														// Multiplying by 1.00f forces float division. For
														// example, 2 of 4 dynamite left gives a bar scale of
														// 0.5 and the text "x2". The display is not updated
														// once abominableIsDead is set.
														shoppingCartScript.babyIKScript.rayGunDisplayBar.localScale=new Vector3((level_abmScript.dynamiteLeft*1.00f)/level_abmScript.dynamiteMax, 1, 1);
														shoppingCartScript.babyIKScript.rayGunDisplayTxt.text="x"+level_abmScript.dynamiteLeft.ToString();
													}
													
												} else {
													powerUpBox powerUpBoxScript=hitInfo.transform.GetComponent<powerUpBox>();
													// Boxes with a local x scale below 0.7 give a random
													// health amount drawn from the range 1 to 5. Larger
													// boxes put dynamite in the cart. Both kinds are
													// marked touched.
													if (hitInfo.transform.localScale.x<0.7f) {
														commandCenterScript.AddHealth(hitInfo.transform.position, commandCenterScript.randomNumPoolScript.GetRandomRange(1, 5), true);
														powerUpBoxScript.IsTouched();
													} else {
														level_abmScript.SpawnDynamiteInCart(hitInfo.transform);
														powerUpBoxScript.IsTouched();
													}
												}
											}
											break;
									}
								}
							}
						}
						// Lifting the finger that holds a turn button stops that turn and frees
						// the button. This runs even while paused.
						if (touch.fingerId==leftTurnBtnId) {
							isTurningLeft=false;
							leftTurnBtnId=99;
						} else if (touch.fingerId==RightTurnBtnId) {
							isTurningRight=false;
							RightTurnBtnId=99;
						}
						// While the game is paused, pausePressed stays set through releases, so
						// taps on the pause panel cannot fire.
						if (pausePressed==true && Time.timeScale==1.0f) {pausePressed=false;}
						fingerIDDown[touch.fingerId]=false;
						fingerIDJumped[touch.fingerId]=false;
					}
				}
			}
		}
		
	}
	
	void FixedUpdate() {
		
		// The heading is captured before any steering this step, so rotationChange below measures
		// only this step's turn.
		lastFacingDirection=shoppingCartTrans.eulerAngles.y;
		
		// The follower moves 30% of the remaining gap each physics step, so it lags behind a
		// moving cart. Its rotation is copied exactly.
		follower.position=Vector3.Lerp(follower.position, shoppingCartTrans.position, 0.3f);
		follower.rotation=shoppingCartTrans.rotation;
		
		//if user can start moving
		if (canStartMoving==true && shoppingCartScript.isDead==false) {
		
			if (controlMode==2) {
				// Saved before tilt or buttons rotate the cart, so CheckTurnLimit can undo this
				// step's rotation in divide mode.
				divLastRot=shoppingCartTrans.rotation;
			}
			
			//for hover board
			if (gameManagerScript.controlMode==1 && controlMode!=2) {
				if (isTurningLeft) {
					KeyTurnLeft();
				} else if (isTurningRight) {
					KeyTurnRight();
				}
				// Moves in the cart's local space: the bounce offset on x, a small downward push
				// on y, and forward on z. For example, with forward 20, push down -20 and a 0.02 s
				// step, y moves -0.08 and z moves 0.4.
				shoppingCartTrans.Translate(collisionXBounceAmount, Time.deltaTime*cartPushDownSpeed*.2f, Time.deltaTime*cartForwardSpeed);
			} else {
				//for normal control move shopping cart
				accelerometerPos=Input.acceleration;
				switch(controlMode) {
					case 0:
						// Tilt values between -0.1 and 0.1 are ignored. A tilt toward a wall the
						// cart is touching is dropped, using sideOfWallHit's sign for the side.
						if (accelerometerPos.x<-0.1f) {
							if (shoppingCartScript.isTouchingWall==true && shoppingCartScript.sideOfWallHit<0) {
							} else {
								// The turn rate scales with tilt. For example, a turn speed of
								// 200, a tilt of -0.5 and a 0.02 s step rotate -2 degrees.
								shoppingCartTrans.Rotate(0, cartTurnSpeed*accelerometerPos.x*Time.deltaTime, 0);
							}
						} else if (accelerometerPos.x>0.1f) {
							if (shoppingCartScript.isTouchingWall==true && shoppingCartScript.sideOfWallHit>0) {
							} else {
								shoppingCartTrans.Rotate(0, cartTurnSpeed*accelerometerPos.x*Time.deltaTime, 0);
							}
						}
						shoppingCartTrans.Translate(collisionXBounceAmount, Time.deltaTime*cartPushDownSpeed*.2f, Time.deltaTime*cartForwardSpeed);
						break;
					case 1:
						if (accelerometerPos.x<-0.1f) {
							// The slide is the negative of the tilt, so a left tilt moves toward
							// +x. That is why the wall side signs here are the reverse of rotate
							// mode.
							if (shoppingCartScript.isTouchingWall==true && shoppingCartScript.sideOfWallHit>0) {
							} else {
								shoppingCartTrans.Translate(-cartSlideSpeed*accelerometerPos.x*Time.deltaTime, 0, 0);
							}
						} else if (accelerometerPos.x>0.1f) {
							if (shoppingCartScript.isTouchingWall==true && shoppingCartScript.sideOfWallHit<0) {
							} else {
								shoppingCartTrans.Translate(-cartSlideSpeed*accelerometerPos.x*Time.deltaTime, 0, 0);
							}
						}
						shoppingCartTrans.Translate(collisionXBounceAmount, Time.deltaTime*cartPushDownSpeed*.2f, Time.deltaTime*cartForwardSpeed);
						break;
					case 2:
						if (accelerometerPos.x<-0.1f) {
							// In divide mode, x tilt rolls the cart around its local z axis and y
							// tilt pitches it around x, each at 70% of the turn speed. The cart
							// then moves along its local down axis at cartDivSpeed.
							shoppingCartTrans.Rotate(0, 0, cartTurnSpeed*accelerometerPos.x*Time.deltaTime*.7f);
						} else if (accelerometerPos.x>0.1f) {
							shoppingCartTrans.Rotate(0, 0, cartTurnSpeed*accelerometerPos.x*Time.deltaTime*.7f);
						}
						if (accelerometerPos.y<-0.1f) {
							shoppingCartTrans.Rotate(-cartTurnSpeed*accelerometerPos.y*Time.deltaTime*.7f, 0, 0);
						} else if (accelerometerPos.y>0.1f) {
							shoppingCartTrans.Rotate(-cartTurnSpeed*accelerometerPos.y*Time.deltaTime*.7f, 0, 0);
						}
						shoppingCartTrans.Translate(0, -Time.deltaTime*cartDivSpeed, 0);
						break;
				}
			}
			//control direction limit
			CheckTurnLimit();

			if (collisionXBounceAmount!=0) {
				// Each step multiplies the bounce by deltaTime*40. With a 0.02 s step that factor
				// is 0.8, so 1 becomes 0.8, 0.64 and so on. Values below 0.01 snap to zero so the
				// decay ends.
				collisionXBounceAmount=collisionXBounceAmount*(Time.deltaTime*collisionXBounceReductionRate);
				if (Mathf.Abs(collisionXBounceAmount)<0.01f) {collisionXBounceAmount=0;}
			}

			//control camera lean left right when accelerometer moved
			if (accelerometerPos.z<-0.7f || controlMode==2) {
				if (needSteeringTilt==true) {
					float targetLean=Mathf.LerpAngle(cameraMain.localEulerAngles.z, 0, Time.deltaTime*7);
					// Near zero the roll is set exactly to 0 and the reset stops. Rotating by
					// minus the current z plus the target sets the local roll directly to the
					// target.
					if (targetLean<0.01f && targetLean>-0.01f) {
						needSteeringTilt=false;
						cameraMain.Rotate(0, 0, -cameraMain.localEulerAngles.z);
					} else {
						cameraMain.Rotate(0, 0, -cameraMain.localEulerAngles.z+targetLean);
					}
				}
			} else {
				needSteeringTilt=true;
				// The camera leans against the tilt. For example, x = 0.5 gives a target roll of
				// -18 degrees, which is approached at deltaTime*7 per step.
				float targetLean=Mathf.LerpAngle(cameraMain.localEulerAngles.z, -accelerometerPos.x*36, Time.deltaTime*7);
				cameraMain.Rotate(0, 0, -cameraMain.localEulerAngles.z+targetLean);
			}
			
			if (controlMode==0) {
				// DeltaAngle handles the wraparound, so a heading change from 350 to 5 degrees
				// gives 15.
				rotationChange.y=Mathf.DeltaAngle(lastFacingDirection, shoppingCartTrans.eulerAngles.y);
			}

			lastPositionChange=positionChange;
			// The cart's position in the follower's local space is the lag between them. The
			// previous value is kept in lastPositionChange.
			positionChange=follower.InverseTransformPoint(shoppingCartTrans.position);
			
		}

		//update time
		if (shoppingCartScript.isDead==false) {
			// The game time advances every physics step while the cart is alive, including before
			// movement starts.
			commandCenterScript.UpdateTime();
		}
		
	}
	
	void PauseGame() {
		// When the pause panel status is 4, time, sounds, icons and the stop button are left
		// alone, but the panel is still shown and the banner idle checker is still enabled.
		if (commandCenterScript.infoMenuScript.pausePanelScript.status!=4) {
			// Setting timeScale to 0 is what the touch handlers test to know the game is paused.
			Time.timeScale=0.0f;
			commandCenterScript.DisableAllAnimatedIcons();
			//play pause effect
			ToggleGameSound(false);
			switch(shoppingCartScript.currentRoadBlockScript.levelSettingsScript.levelNum) {
				case 9://ray gun level
				case 15://a51 level
					//fill ray gun info
					commandCenterScript.infoMenuScript.pausePanelScript.babyIKScript=commandCenterScript.shoppingCartScript.babyIKScript;
					break;
			}
			commandCenterScript.shoppingCartScript.UI_ingameScript.emergencyStopBtn.renderer.material=commandCenterScript.shoppingCartScript.UI_ingameScript.emergencyStopMatOn;
		}
		commandCenterScript.infoMenuScript.pausePanelScript.PausePanelIn();
		gameManagerScript.adNetworkManagerScript.bannerIdleCheckerScript.EnableBannerIdleChecker();
	}
	
	public void changePlayerSensitivity() {
		// Values 0 to 6 set the turn speed to 162.5 + 37.5 * n. For example, 3 gives 275. The
		// slide speed is a multiple of normalCartForwardSpeed. Any other value leaves the previous
		// speeds unchanged.
		switch(gameManagerScript.tiltSensitivity) {
			case 0:
				cartTurnSpeed=162.5f;
				cartSlideSpeed=normalCartForwardSpeed*.6f;
				break;
			case 1:
				cartTurnSpeed=200;
				cartSlideSpeed=normalCartForwardSpeed*.8f;
				break;
			case 2:
				cartTurnSpeed=237.5f;
				cartSlideSpeed=normalCartForwardSpeed;
				break;
			case 3:
				cartTurnSpeed=275;
				cartSlideSpeed=normalCartForwardSpeed*1.2f;
				break;
			case 4:
				cartTurnSpeed=312.5f;
				cartSlideSpeed=normalCartForwardSpeed*1.3f;
				break;
			case 5:
				cartTurnSpeed=350;
				cartSlideSpeed=normalCartForwardSpeed*1.4f;
				break;
			case 6:
				cartTurnSpeed=387.5f;
				cartSlideSpeed=normalCartForwardSpeed*1.8f;
				break;
		}
		
		// Button turn speed is 80 + 10 * n for values 0 to 6. The slide speed runs from 0.8 to 2
		// times normalCartForwardSpeed.
		switch(gameManagerScript.btnSensitivity) {
			case 0:
				cartTurnSpeedBtn=80;
				cartSlideSpeedBtn=normalCartForwardSpeed*.8f;
				break;
			case 1:
				cartTurnSpeedBtn=90;
				cartSlideSpeedBtn=normalCartForwardSpeed;
				break;
			case 2:
				cartTurnSpeedBtn=100;
				cartSlideSpeedBtn=normalCartForwardSpeed*1.2f;
				break;
			case 3:
				cartTurnSpeedBtn=110;
				cartSlideSpeedBtn=normalCartForwardSpeed*1.4f;
				break;
			case 4:
				cartTurnSpeedBtn=120;
				cartSlideSpeedBtn=normalCartForwardSpeed*1.6f;
				break;
			case 5:
				cartTurnSpeedBtn=130;
				cartSlideSpeedBtn=normalCartForwardSpeed*1.8f;
				break;
			case 6:
				cartTurnSpeedBtn=140;
				cartSlideSpeedBtn=normalCartForwardSpeed*2;
				break;
		}
	}

	void Jump() {
		// With health above zero, a jump costs health through DeductHealth. With no health left,
		// the cart only gets a small hop at 15% of the on-top height and isJumping is not set.
		if (isJumping==false && shoppingCartScript.isDead==false) {
			if (gameManagerScript.GetHealth()>0) {
				// The landing sensor is switched on 0.5 s later in scaled time. This waits longer
				// when time is slowed, and it does not finish while timeScale is 0.
				StartCoroutine(ActivateJumpLandingSensor());
				// Clearing both velocities first makes every jump start from rest, so the impulse
				// gives the same height each time.
				StopAllForces();

				// The landing sensor's state picks the force. When it is inactive, the normal
				// height is used and the mesh gets a spin. When it is active,
				// jumpHeightOverrideAmount is used if it is nonzero, and otherwise the road
				// block's on-top height.
				if (shoppingCartScript.jumpLandingSensor.activeSelf==false) {
					shoppingCartTrans.rigidbody.AddForce(Vector3.up*shoppingCartScript.currentRoadBlockScript.jumpHeightNormal*GenerateJumpReductionPercent());
					shoppingCartScript.shoppingCartMesh.rigidbody.AddTorque(Vector3.up*300);
				} else {
					if (jumpHeightOverrideAmount!=0) {
						shoppingCartTrans.rigidbody.AddForce(Vector3.up*jumpHeightOverrideAmount*GenerateJumpReductionPercent());
					} else {
						shoppingCartTrans.rigidbody.AddForce(Vector3.up*shoppingCartScript.currentRoadBlockScript.jumpHeightOnTop*GenerateJumpReductionPercent());
					}
				}
				
				commandCenterScript.DeductHealth(Vector3.zero, false, false);
				shoppingCartScript.ChangeSpecialAction(1);
	
				commandCenterScript.cameraScript.justJumped=true;
				commandCenterScript.cameraScript.jumpCounter=0;
				// Setting isJumping blocks further swipe jumps until it is cleared.
				isJumping=true;
				commandCenterScript.PlaySoundEffects(commandCenterScript.jumpSoundClip, commandCenterScript.randomNumPoolScript.GetRandomNormalized(.5f, 1));
			} else {
				commandCenterScript.PlaySoundEffects(commandCenterScript.cannotDoClip, 1);
				StopAllForces();
				shoppingCartTrans.rigidbody.AddForce(Vector3.up*shoppingCartScript.currentRoadBlockScript.jumpHeightOnTop*GenerateJumpReductionPercent()*0.15f);
			}
		}
	}
	
	public void StopAllForces() {
		// Zeroes linear and angular velocity on both the cart body and its mesh body.
		shoppingCartTrans.rigidbody.velocity=Vector3.zero;
		shoppingCartTrans.rigidbody.angularVelocity=Vector3.zero;
		shoppingCartScript.shoppingCartMesh.rigidbody.velocity=Vector3.zero;
		shoppingCartScript.shoppingCartMesh.rigidbody.angularVelocity=Vector3.zero;
	}
	
	public IEnumerator ActivateJumpLandingSensor() {
		// The delay keeps the landing sensor off during the first part of the jump.
		yield return new WaitForSeconds(0.5f);
		//activate jump landing sensor
		shoppingCartScript.jumpLandingSensor.SetActive(true);
	}
	
	void CheckTurnLimit() {
		
		//NOT Divide
		if (controlMode!=2) {
			//if levle is UFO invasion, don't need turn limit
			//if jump boost, don't need turn limit
			if (shoppingCartScript.currentRoadBlockScript.overrideTurnLimit==false) {
				float angleDiff;
				//for levels that does not zig zig
				if (shoppingCartScript.currentRoadBlockScript.pathTargetsCart.Length==0) {
					angleDiff=Mathf.DeltaAngle(shoppingCartScript.currentRoadBlockScript.pathTargets[shoppingCartScript.targetMarkerNum].eulerAngles.y, shoppingCartTrans.eulerAngles.y);
				} else {
					angleDiff=Mathf.DeltaAngle(shoppingCartScript.currentRoadBlockScript.pathTargetsCart[shoppingCartScript.targetMarkerNum].eulerAngles.y, shoppingCartTrans.eulerAngles.y);
				}
				
				//if turning too much
				if (angleDiff>shoppingCartScript.turnLimit || angleDiff<-shoppingCartScript.turnLimit) {
					//if going too fast and do sharp u turn, death
					if (angleDiff<0) { //turn left
						// Going up to 5 degrees past the limit snaps the cart back to the limit.
						// Going further kills the cart. For example, with a limit of 40, an angle
						// of -43 rotates by +3 to reach -40, while -46 is 6 degrees over and
						// causes death.
						if (((-shoppingCartScript.turnLimit)-angleDiff)>5) {
							if (!shoppingCartScript.isDead) {
								shoppingCartScript.SpawnDeathIcon(Camera.main.transform.InverseTransformPoint(shoppingCartTrans.position.x, shoppingCartTrans.position.y+1, shoppingCartTrans.position.z));
								shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.inputManagerScript.commandCenterScript.metalHitClip[0], 1);
								shoppingCartScript.Death("hitWall");
							}
						} else {
							//turn to the right amount
							shoppingCartTrans.Rotate(0, -shoppingCartScript.turnLimit-angleDiff, 0);
						}
					} else { //turn right
						// The right side works the same way. With a limit of 40, an angle of 44
						// rotates by -4 back to 40, and 46 causes death. This side does not check
						// isDead before Death.
						if ((angleDiff-shoppingCartScript.turnLimit)>5) {
							shoppingCartScript.SpawnDeathIcon(Camera.main.transform.InverseTransformPoint(shoppingCartTrans.position.x, shoppingCartTrans.position.y+1, shoppingCartTrans.position.z));
							shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.inputManagerScript.commandCenterScript.metalHitClip[0], 1);
							shoppingCartScript.Death("hitWall");
						} else {
							//turn to the right amount
							shoppingCartTrans.Rotate(0, shoppingCartScript.turnLimit-angleDiff, 0);
						}
					}
				}
			}
		} else {
			//Divide
			//deviding level do not turn after finger is already up, cannot turn
			float jumpAngleDiff=Vector3.Angle(shoppingCartTrans.TransformDirection(Vector3.down), shoppingCartScript.currentRoadBlockScript.pathTargets[shoppingCartScript.targetMarkerNum].TransformDirection(Vector3.forward));
			float currentAngleDiff=Vector3.Angle(divLastDirection, shoppingCartScript.currentRoadBlockScript.pathTargets[shoppingCartScript.targetMarkerNum].TransformDirection(Vector3.forward));
			
			if (jumpAngleDiff>divTurnLimit) {
				//is jumping
				if (jumpAngleDiff>currentAngleDiff || divLastDirection==Vector3.zero) {
					//moving more away or still in the air
					shoppingCartTrans.rotation=divLastRot;
				} else {
					
				}
				
				// The stored direction lets the next over-limit step tell whether the cart has
				// turned further away. Within the limit the stored direction is cleared.
				divLastDirection=shoppingCartTrans.TransformDirection(Vector3.down);
			} else {
				//landed
				divLastDirection=Vector3.zero;
			}
			
		}
		
	}
	
	float GenerateJumpReductionPercent() {
		float jumpReductionPercentRate;
		if (shoppingCartScript.currentRoadBlockScript.pathTargetsCart.Length==0) {
			// Steeper slopes reduce the jump. For example, a slope of 10 gives 1 - 0.23 = 0.77 of
			// the full force. A slope above about 43.5 gives a negative factor.
			jumpReductionPercentRate=1-(shoppingCartScript.currentRoadBlockScript.roadSpecsScript.pathTargetSlope[shoppingCartScript.targetMarkerNum]*0.023f);
		} else {
			jumpReductionPercentRate=1-(shoppingCartScript.currentRoadBlockScript.roadSpecsScript.pathTargetCartSlope[shoppingCartScript.targetMarkerNum]*0.023f);
		}
		return jumpReductionPercentRate;
	}
	
	void ThrowDynamite() {
		if (level_abmScript!=null) {
			// With no dynamite left, only the out-of-ammo sound plays. The method reads the touch
			// field, so it must be called while Update's loop holds the current touch.
			if (level_abmScript.dynamiteLeft!=0) {
				//for hand to aim
				shoppingCartScript.babyIKScript.raiseArmDone=false;
				shoppingCartScript.babyIKScript.armTarget=null;
				// The arm aims at the world point 500 units along the touch ray, without a target
				// transform.
				shoppingCartScript.babyIKScript.missedPos=Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 500));
				shoppingCartScript.babyIKScript.justFired=true;
				
				int recycleTypeVancant;
				GameObject spawnedObj=null;
				int levelRecycleIndex=11;

				// Pool slot 11 holds the dynamite. A vacant child index is taken from the end of
				// its list and removed. When the list is empty, a new object is spawned into the
				// pool and the last child is used, so SpawnMiscObjToPool must add its object as
				// the last child.
				recycleTypeVancant=commandCenterScript.miscObjTypeVancant[levelRecycleIndex].Count;
				if (recycleTypeVancant>0) {
					spawnedObj=commandCenterScript.miscTypeParent[levelRecycleIndex].GetChild(shoppingCartScript.commandCenterScript.miscObjTypeVancant[levelRecycleIndex][recycleTypeVancant-1]).gameObject;
					//remove from vacant list
					commandCenterScript.miscObjTypeVancant[levelRecycleIndex].RemoveAt(recycleTypeVancant-1);
				} else {
					shoppingCartScript.currentRoadBlockScript.levelSettingsScript.SpawnMiscObjToPool(levelRecycleIndex);
					spawnedObj=commandCenterScript.miscTypeParent[levelRecycleIndex].GetChild(commandCenterScript.miscTypeParent[levelRecycleIndex].childCount-1).gameObject;
				}
				spawnedObj.transform.position=shoppingCartScript.dynamite.transform.position;
				spawnedObj.transform.rotation=shoppingCartScript.dynamite.transform.rotation;
				spawnedObj.SetActive(true);
				
				// The dynamite is thrown along the cart's local up-and-forward direction,
				// normalized, with strength 200. Random torque up to about 2000 is added on each
				// axis.
				spawnedObj.transform.rigidbody.AddForce(shoppingCartTrans.TransformDirection(0, 1, 1).normalized*200);
				spawnedObj.rigidbody.AddTorque(commandCenterScript.randomNumPoolScript.GetRandomNormalized(-.5f,.5f)*4000, commandCenterScript.randomNumPoolScript.GetRandomNormalized(-.5f,.5f)*4000, commandCenterScript.randomNumPoolScript.GetRandomNormalized(-.5f,.5f)*4000);
				
				dynamite dynamiteScript=spawnedObj.GetComponent<dynamite>();
				// The command center reference is filled in only once, on first use of each pooled
				// object, before Reboot.
				if (dynamiteScript.commandCenterScript==null) {
					dynamiteScript.commandCenterScript=commandCenterScript;
				}
				dynamiteScript.Reboot();
				
				// After the count drops, the spawn point at the new count hides its dynamite
				// model. For example, going from 3 to 2 hides spawn point 2. Reaching zero
				// disables the dynamite arm instead.
				level_abmScript.dynamiteLeft-=1;
				if (level_abmScript.dynamiteLeft>0) {
					level_abmScript.dynamiteSpawnPoint[level_abmScript.dynamiteLeft].transform.GetChild(0).gameObject.SetActive(false);
				} else {
					level_abmScript.DisableDynamiteArm();
				}
				
				commandCenterScript.infoMenuScript.audio.Play();
			} else {
				shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.rayGunOutOfAmmoClip, 1);
			}
		}
	}
	
	public void ResetTouch() {
		// Each current touch's start point is moved to where the finger is now, so a finger
		// already down must travel a full swipeDistance again before it can jump. Its jumped flag
		// is cleared, so it can fire when it lifts.
		int fingers=Input.touchCount;
		if(fingers>0) {
			for (int i = 0; i < fingers; i++) {
				touch=Input.GetTouch(i);
				
				fingerIDStartPos[touch.fingerId]=touch.position;
				fingerIDJumped[touch.fingerId]=false;
			}
		}
		pausePressed=false;
	}
	
	//called from other sources , such as App Lovin and commandCenter
	public void ToggleGameSound(bool turnSoundOn) {
		//turn on
		if (turnSoundOn==true) {
			// Turning sound on restarts only what the last turn-off recorded. With playerSound 1
			// the cart roll replays if it was recorded as rolling. With playerSound 2 the music
			// plays.
			switch(gameManagerScript.playerSound) {
				case 1:
					//cart Roll
					if (shoppingCartWasRolling==true) {
						shoppingCartScript.shoppingCartRoll.Play();
					}
					break;
				case 2:
					//play music
					shoppingCartScript.musicPlayScript.musicClip.Play();
					break;
			}
			
			switch(shoppingCartScript.currentRoadBlockScript.levelSettingsScript.levelNum) {
				case 4:
					// Each level's flags are the ones set on the same level by the turn-off branch
					// below, so both calls must happen on the same level.
					level_res level_resScript=shoppingCartScript.currentRoadBlockScript.levelSettingsScript.GetComponent<level_res>();
					if (trainCrossingBellWasPlaying==true) {
						level_resScript.bellSound.Play();
					}
					if (trainSoundWasPlaying==true) {
						level_resScript.trainSound.Play();
					}
					break;
				case 5:
					//Ordinary World
					if (butterflyWasPlaying==true) {
						level_fun level_funScript=shoppingCartScript.currentRoadBlockScript.levelSettingsScript.GetComponent<level_fun>();
						level_funScript.butterflyFlapping.Play();
					}
					if (bigFootWasPlaying==true) {
						level_fun level_funScript=shoppingCartScript.currentRoadBlockScript.levelSettingsScript.GetComponent<level_fun>();
						level_funScript.bigFootSound.Play();
					}
					break;
				case 7: //cyber road
					if (diaSirenWasPlaying==true) {
						shoppingCartScript.currentRoadBlockScript.levelSettingsScript.audio.Play();
					}
					break;
				case 8:
					// Level 8 controls the previous level's audio and reuses diaSirenWasPlaying.
					// With no previous level, nothing plays and the flag keeps its old value.
					if (shoppingCartScript.currentRoadBlockScript.levelSettingsScript.previousLevelScript!=null) {
						if (diaSirenWasPlaying==true) {
							shoppingCartScript.currentRoadBlockScript.levelSettingsScript.previousLevelScript.audio.Play();
						}
					}
					break;
				case 9:
					//isTurnOffExplosion
					int miscTypeIndex=13;
					// On level 9 there are no flags. A volume of 0 marks sounds that turn-off
					// stopped, so only those get their volume back to 1 and are replayed. The same
					// is done for the first child of pool 14.
					for (int i=0; i<commandCenterScript.miscTypeParent[miscTypeIndex].childCount; i++) {
						if (commandCenterScript.miscTypeParent[miscTypeIndex].GetChild(i).gameObject.activeSelf==true && commandCenterScript.miscTypeParent[miscTypeIndex].GetChild(i).audio.volume==0) {
							commandCenterScript.miscTypeParent[miscTypeIndex].GetChild(i).audio.volume=1;
							commandCenterScript.miscTypeParent[miscTypeIndex].GetChild(i).audio.Play();
						}
					}
					
					//ray gun fire
					if (commandCenterScript.miscTypeParent[14].GetChild(0).gameObject.activeSelf==true && commandCenterScript.miscTypeParent[14].GetChild(0).audio.volume==0) {
						commandCenterScript.miscTypeParent[14].GetChild(0).audio.volume=1;
						commandCenterScript.miscTypeParent[14].GetChild(0).audio.Play();
					}
					
					break;
				case 10:
					if (egyDoorWasPlaying==true) {
						shoppingCartScript.currentRoadBlockScript.levelSettingsScript.audio.Play();
					}
					break;
				case 12:
					if (trainSoundWasPlaying==true) {
						shoppingCartScript.currentRoadBlockScript.levelSettingsScript.audio.Play();
					}
					level_trn level_trnScript=shoppingCartScript.currentRoadBlockScript.levelSettingsScript.GetComponent<level_trn>();
					if (level_trnScript.handCarScript!=null) {
						// The hand car's wheel squeak restarts only if the hand car exists and is
						// not dead.
						if (!level_trnScript.handCarScript.isDead) {
							level_trnScript.handCarScript.squeakyWheels.Play();
						}
					}
					break;
			}
			
		} else {
			//turn off
			if (!shoppingCartScript.isAirborne) {
				// Rolling is recorded as true whenever the cart is on the ground, whether or not
				// the roll sound was playing.
				shoppingCartWasRolling=true;
				shoppingCartScript.shoppingCartRoll.Stop();
			} else {
				shoppingCartWasRolling=false;
			}
			
			// Music is paused, not stopped, so it resumes from the same point when turned back on.
			if (gameManagerScript.playerSound==2) {
				shoppingCartScript.musicPlayScript.musicClip.Pause();
			}
			
			switch(shoppingCartScript.currentRoadBlockScript.levelSettingsScript.levelNum) {
				case 4:
					//Res Tunnels
					level_res level_resScript=shoppingCartScript.currentRoadBlockScript.levelSettingsScript.GetComponent<level_res>();
					if (level_resScript.bellSound.isPlaying==true) {
						trainCrossingBellWasPlaying=true;
						level_resScript.bellSound.Stop();
					} else {
						trainCrossingBellWasPlaying=false;
					}
					if (level_resScript.trainSound.isPlaying==true) {
						trainSoundWasPlaying=true;
						level_resScript.trainSound.Stop();
					} else {
						trainSoundWasPlaying=false;
					}
					break;
				case 5:
					//Ordinary World
					level_fun level_funScript=shoppingCartScript.currentRoadBlockScript.levelSettingsScript.GetComponent<level_fun>();
					// The butterfly flag follows whether the butterfly object is active, not
					// whether its flapping sound is playing.
					if (level_funScript.butterFly.gameObject.activeSelf==true) {
						butterflyWasPlaying=true;
						level_funScript.butterflyFlapping.Stop();
					} else {
						butterflyWasPlaying=false;
					}
					if (level_funScript.bigFootSound.isPlaying==true) {
						bigFootWasPlaying=true;
						level_funScript.bigFootSound.Stop();
					} else {
						bigFootWasPlaying=false;
					}
					break;
				case 7: //cyber road
					if (shoppingCartScript.currentRoadBlockScript.levelSettingsScript.audio.isPlaying==true) {
						diaSirenWasPlaying=true;
						shoppingCartScript.currentRoadBlockScript.levelSettingsScript.audio.Stop();
					} else {
						diaSirenWasPlaying=false;
					}
					break;
				case 8:
					if (shoppingCartScript.currentRoadBlockScript.levelSettingsScript.previousLevelScript!=null) {
						if (shoppingCartScript.currentRoadBlockScript.levelSettingsScript.previousLevelScript.audio.isPlaying==true) {
							diaSirenWasPlaying=true;
							shoppingCartScript.currentRoadBlockScript.levelSettingsScript.previousLevelScript.audio.Stop();
						} else {
							diaSirenWasPlaying=false;
						}
					}
					break;
				case 9:
					//isTurnOffExplosion
					int miscTypeIndex=13;
					for (int i=0; i<commandCenterScript.miscTypeParent[miscTypeIndex].childCount; i++) {
						if (commandCenterScript.miscTypeParent[miscTypeIndex].GetChild(i).gameObject.activeSelf==true && commandCenterScript.miscTypeParent[miscTypeIndex].GetChild(i).audio.isPlaying==true) {
							// The volume is set to 0 as the marker that turn-on looks for when
							// choosing which sounds to restore.
							commandCenterScript.miscTypeParent[miscTypeIndex].GetChild(i).audio.volume=0;
							commandCenterScript.miscTypeParent[miscTypeIndex].GetChild(i).audio.Stop();
						}
					}
					
					//ray gun fire
					if (commandCenterScript.miscTypeParent[14].GetChild(0).gameObject.activeSelf==true && commandCenterScript.miscTypeParent[14].GetChild(0).audio.isPlaying==true) {
						commandCenterScript.miscTypeParent[14].GetChild(0).audio.volume=0;
						commandCenterScript.miscTypeParent[14].GetChild(0).audio.Stop();
					}
					
					break;
				case 10:
					if (shoppingCartScript.currentRoadBlockScript.levelSettingsScript.audio.isPlaying==true) {
						egyDoorWasPlaying=true;
						// This level's audio is paused rather than stopped, so it resumes from the
						// same point.
						shoppingCartScript.currentRoadBlockScript.levelSettingsScript.audio.Pause();
					} else {
						egyDoorWasPlaying=false;
					}
					break;
				case 12:
					if (shoppingCartScript.currentRoadBlockScript.levelSettingsScript.audio.isPlaying==true) {
						trainSoundWasPlaying=true;
						shoppingCartScript.currentRoadBlockScript.levelSettingsScript.audio.Stop();
					} else {
						trainSoundWasPlaying=false;
					}
					
					level_trn level_trnScript=shoppingCartScript.currentRoadBlockScript.levelSettingsScript.GetComponent<level_trn>();
					if (level_trnScript.handCarScript!=null) {
						// The hand car squeak is stopped whenever the hand car exists. Turn-on
						// restarts it only if the hand car is not dead.
						level_trnScript.handCarScript.squeakyWheels.Stop();
					}
					
					break;
			}
			
		}
	}
	
	void KeyTurnLeft() {
		// Button steering for the held left button, per controlMode. Rotate mode yaws left, slide
		// mode moves toward +x at 60% of the button slide speed, and divide mode rolls. Moves
		// toward a touched wall are dropped.
		switch(controlMode) {
			case 0:
				if (shoppingCartScript.isTouchingWall==true && shoppingCartScript.sideOfWallHit<0) {
				} else {
					shoppingCartTrans.Rotate(0, -cartTurnSpeedBtn*Time.deltaTime, 0);
				}
				break;
			case 1:
				if (shoppingCartScript.isTouchingWall==true && shoppingCartScript.sideOfWallHit>0) {
				} else {
					shoppingCartTrans.Translate(Time.deltaTime*cartSlideSpeedBtn*.6f, 0, 0);
				}
				break;
			case 2:
				shoppingCartTrans.Rotate(0, 0, -cartTurnSpeedBtn*Time.deltaTime);
				break;
		}
	}
	
	void KeyTurnRight() {
		// The mirror of KeyTurnLeft, with every sign reversed, including the wall side checks.
		switch(controlMode) {
			case 0:
				if (shoppingCartScript.isTouchingWall==true && shoppingCartScript.sideOfWallHit>0) {
				} else {
					shoppingCartTrans.Rotate(0, cartTurnSpeedBtn*Time.deltaTime, 0);
				}
				break;
			case 1:
				if (shoppingCartScript.isTouchingWall==true && shoppingCartScript.sideOfWallHit<0) {
				} else {
					shoppingCartTrans.Translate(-Time.deltaTime*cartSlideSpeedBtn*.6f, 0, 0);
				}
				break;
			case 2:
				shoppingCartTrans.Rotate(0, 0, cartTurnSpeedBtn*Time.deltaTime);
				break;
		}
	}
	
	public void SetForwardSpeed() {
		//just in case something fast happens later
		switch (shoppingCartScript.currentRoadBlockScript.levelSettingsScript.levelNum) {
			case 3:
				cartForwardSpeed=23;
				break;
			default:
				cartForwardSpeed=20;
				break;
		}
		// normalCartForwardSpeed keeps the base value that changePlayerSensitivity scales slide
		// speeds from.
		normalCartForwardSpeed=cartForwardSpeed;
		normalCartPushDownSpeed=-cartForwardSpeed;
		cartPushDownSpeed=normalCartPushDownSpeed;
		// Divide mode moves 20% faster than forward speed. For example, 20 gives 24.
		cartDivSpeed=cartForwardSpeed*1.2f;
	}
	
}
