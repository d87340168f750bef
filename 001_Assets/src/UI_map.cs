/*
 * Drives the level-select panel on the map screen. It slides the panel in and out, pans the map
 * camera between level tiles, fills the panel with the selected level's name, stats, lock state
 * and mode, and turns raycast touches into actions. Update runs the status state machine first,
 * then the camera pan, then touch input. The pan re-opens the panel once the camera nears the new
 * level. Touch handling mostly sets status and flags, and the sliding, fading and scene loads
 * happen on later frames in the state machine.
 */
using UnityEngine;

public class UI_map : MonoBehaviour {
	
	public TextMesh levelNum;
	public TextMesh levelName;
	public TextMesh levelTime;
	public TextMesh levelTimeEndlessRunner;
	public TextMesh levelAttempts;
	
	public GameObject attemptsCheck;
	
	public commandCenterMap commandCenterMapScript;
	/// <summary>
	/// Indexed by the destination level when moving right and by the level being left when moving
	/// left, so entry k scales the pan speed over the stretch between level k-1 and level k.
	/// </summary>
	public float[] levelDistanceCompensator;
	
	public GameObject goBtn;
	public GameObject replayBtn;
	public GameObject endlessRunnerOff;
	public GameObject endlessRunnerOn;
	public GameObject bgSaveTheBaby;
	public GameObject bgEndlessRunner;
	public GameObject lockBtn;
	public GameObject lockProBtn;
	
	public GameObject animationPlane;
	public Animation animationBtn;
	
	public GameObject[] arrowOn;
	public GameObject[] arrowOff;
	public GameObject[] arrowCollider;
	
	public proVersionPanel proVersionPanelScript;
	
	public GameObject lockedLevelPic;
	public GameObject proVersionPic;
	
	public LensFlare homeComingFlare;
	public ParticleEmitter diaFlames;
	public ParticleEmitter diaSmoke;
	public Animation diaSign;
	public Animation diaBrokenRoad;
	public Animation briWobble;
	public ParticleEmitter briSmoke;
	public Animation trainEngine;
	public Animation trainLastTrain;
	public Animation ufoAnimatior;
	
	private Rigidbody myRigidbody;
	
	/// <summary>
	/// The sign of offScreenPos.x picks which side the panel leaves or enters from; at runtime only
	/// the sign is changed, and the magnitude set in the inspector is kept.
	/// </summary>
	public Vector3 offScreenPos;
	public Vector3 onScreenPos;
	private int status;
						/// 0 idle
						/// 1 moving in
						/// 2 moving out
						/// 3 moving out went backbtn is touched
						/// 4 going to animation btn is pressed
						/// 5 moving out animation btn is touched
	
	public int currentLevel;
	/// <summary>
	/// Multiplies the camera pan rate in Update; copied from levelDistanceCompensator on each arrow
	/// touch.
	/// </summary>
	public float distanceCompensator;
	/// <summary>
	/// Set by the arrow handlers while the camera pans to currentLevel; cleared once the camera is
	/// within 0.01 of it or when go or replay is pressed.
	/// </summary>
	private bool isMovingToAnotherLevel;
	private bool uiIsIn;
	bool goPressed;
	
	/// <summary>
	/// Only colliders on layer 12 are hit by the touch raycast.
	/// </summary>
	private int layerMask= 1 << 12;
	
	private Touch touch;
	private Ray ray;
	private RaycastHit hitInfo;
	
	void Awake () {
		// Cached once; all panel movement goes through this rigidbody's position.
		myRigidbody= rigidbody;
	}
	
	void Update () {
		
		switch (status) {
			case 1:		// moving in
				// Lerp eases in and never lands exactly, so arrival is judged by x being within
				// 0.1, and the panel can rest slightly short of onScreenPos.
				myRigidbody.position= Vector3.Lerp(myRigidbody.position, onScreenPos, 8.0f*Time.deltaTime);
				if ( Mathf.Abs(myRigidbody.position.x - onScreenPos.x)<0.1f ) {
					status= 0;
				}
				break;
			case 2:		// moving out clicked on the level tile
				// MoveTowards at 60 units per second lands exactly on offScreenPos, so the
				// equality test below can become true.
				myRigidbody.position= Vector3.MoveTowards(myRigidbody.position, offScreenPos, 60.0f*Time.deltaTime);
				if ( myRigidbody.position==offScreenPos ) {
					
					if ( lockedLevelPic.activeSelf ) {
						lockedLevelPic.SetActive(false);
					}
					if ( proVersionPic.activeSelf ) {
						proVersionPic.SetActive(false);
					}
					
					// After go or replay, status stays 2 until the background plane's status reads
					// 0, and then a traffic light is shown; once videoDeniedCount reaches 3 (6 on
					// pro) it is passed true and the count resets.
					if ( goPressed ) {
						
						if ( !commandCenterMapScript.gameManagerScript.isProVersion ) {
							if ( commandCenterMapScript.gameManagerScript.proReminderCount<3 ) {
								if ( commandCenterMapScript.infoMenuScript.bgPlaneScript.status==0 ) {
									status= 0;
									commandCenterMapScript.gameManagerScript.proReminderCount++;
									if ( commandCenterMapScript.gameManagerScript.videoDeniedCount>=3 ) {
										commandCenterMapScript.gameManagerScript.videoDeniedCount= 0;
										commandCenterMapScript.infoMenuScript.trafficLightScript.TrafficLightIn(true);
									}
									else {
										commandCenterMapScript.infoMenuScript.trafficLightScript.TrafficLightIn(false);
									}
								}
							}
							else {
								// Once proReminderCount reaches 3, the pro panel opens instead and
								// the go handler started no fade; resetting the count to 1 means
								// two normal presses come before the next panel.
								commandCenterMapScript.infoMenuScript.proVersionPanelScript.ProVersionPanelIn(1);
								status= 0;
								commandCenterMapScript.gameManagerScript.proReminderCount= 1;
							}
						}
						else if ( commandCenterMapScript.infoMenuScript.bgPlaneScript.status==0 ) {
							status= 0;
							if ( commandCenterMapScript.gameManagerScript.videoDeniedCount>=6 ) {
								commandCenterMapScript.gameManagerScript.videoDeniedCount= 0;
								commandCenterMapScript.infoMenuScript.trafficLightScript.TrafficLightIn(true);
							}
							else {
								commandCenterMapScript.infoMenuScript.trafficLightScript.TrafficLightIn(false);
							}
						}
					}
					else {
						status= 0;
					}
				}
				break;
			case 3:		// moving out the clicked on the back btn
				myRigidbody.position= Vector3.MoveTowards(myRigidbody.position, offScreenPos, 60.0f*Time.deltaTime);
				// The back path does not wait for the slide to finish; the main menu loads as soon
				// as the background plane's status reads 0.
				if ( commandCenterMapScript.infoMenuScript.bgPlaneScript.status==0 ) {
					commandCenterMapScript.gameManagerScript.mainMenuAnimationPlayed= true;
					Application.LoadLevel("mainMenu");
				}
				break;
			case 4:		// moving out going to animationbtn is pressed
				// The panel stays in place until the animation button's clip ends, then fades and
				// slides out in status 5.
				if ( !animationBtn.isPlaying ) {
					commandCenterMapScript.infoMenuScript.bgPlaneScript.FadeIn();
					status= 5;
				}
				break;
			case 5:		// moving out animation btn is touched
				myRigidbody.position= Vector3.MoveTowards(myRigidbody.position, offScreenPos, 60.0f*Time.deltaTime);
				if ( commandCenterMapScript.infoMenuScript.bgPlaneScript.status==0 ) {
					commandCenterMapScript.gameManagerScript.mainMenuAnimationPlayed= true;
					status= 0;
					Application.LoadLevel("animation0");
				}
				break;
			default:
				break;
		}
		
		if ( isMovingToAnotherLevel ) {
			// Pan rate is 5*dt*compensator; with compensator 2 at 60 fps, this covers about a
			// sixth of the remaining distance each frame.
			commandCenterMapScript.currentCameraAniPos= Mathf.Lerp( commandCenterMapScript.currentCameraAniPos, currentLevel, 5.0f*Time.deltaTime*distanceCompensator );
			float distanceLeft= Mathf.Abs( currentLevel -commandCenterMapScript.currentCameraAniPos );
			// Re-opens the panel from the side opposite the one it left by, so after a right arrow
			// (exit with negative x) it enters from the right.
			if ( distanceLeft<0.2f && status==0 && !uiIsIn ) {
				if ( offScreenPos.x>0 ) {
					UIMapIn(false);
				}
				else {
					UIMapIn(true);
				}
			}
			if ( distanceLeft>0.01f ) {
				// The camera's clip is sampled at currentCameraAniPos, so clip time in seconds
				// doubles as the level index along the map.
				commandCenterMapScript.cameraMain.SampleAnimation( commandCenterMapScript.cameraMain.gameObject.animation.clip,
																   commandCenterMapScript.currentCameraAniPos );
			}
			else {
				isMovingToAnotherLevel= false;
			}
		}
		
		// Touches count only while uiIsIn is set, which covers the panel being in or entering, and
		// only when mapPhase is 0.
		if ( uiIsIn && commandCenterMapScript.mapPhase==0 && Input.touchCount>0 ) {
			int touchCount= Input.touchCount;
			bool toBreak= false;
			for ( int i=0; i<touchCount; i++ ) {
				touch= Input.GetTouch(i);
				if ( touch.phase==TouchPhase.Began ) {
					ray= commandCenterMapScript.cameraUI.camera.ScreenPointToRay(touch.position);
					if ( Physics.Raycast(ray, out hitInfo, 20.0f, layerMask) ) {
						// Which button was hit is read from its rigidbody's drag value, truncated
						// to int.
						switch ( (int)hitInfo.collider.rigidbody.drag ) {
							case 0:		// go btn is touched
							case 1:		// replay btn is touched
								// Go forces gameMode 0, while replay keeps whichever mode the
								// switch left.
								if ( (int)hitInfo.collider.rigidbody.drag==0 ) {		// if it is the go btn
									commandCenterMapScript.gameManagerScript.gameMode= 0;
								}
								commandCenterMapScript.gameManagerScript.SetPlayerLevel( currentLevel, true );
								commandCenterMapScript.gameManagerScript.audio.Play();
								commandCenterMapScript.infoMenuScript.backBtnScript.BackBtnOut();
								toBreak= true;
								
								goPressed= true;
								// The fade starts only on the paths where status 2 will wait for
								// it; a non-pro player who is due for the pro panel gets no fade.
								if ( commandCenterMapScript.gameManagerScript.isProVersion ) {
									commandCenterMapScript.infoMenuScript.bgPlaneScript.FadeIn();
								}
								else if ( commandCenterMapScript.gameManagerScript.proReminderCount<3 ) {
									commandCenterMapScript.infoMenuScript.bgPlaneScript.FadeIn();
								}
								commandCenterMapScript.gameManagerScript.adNetworkManagerScript.bannerIdleCheckerScript.DisableBannerIdleChecker();
								
								// Stops any pan in progress, so the camera logic cannot re-open
								// the panel; the panel exits to the left.
								isMovingToAnotherLevel= false;
								UIMapOut(false);
								break;
							case 2:		// level tile is touched
								// Tapping the tile while idle toggles the locked-level picture: it
								// plays the rotate clip when the picture is hidden and the out
								// clip when it is shown.
								if ( status==0 ) {
									if ( !lockedLevelPic.activeSelf ) {
										audio.Play();
										myRigidbody.animation.Play("lockedLevelRotate");
									}
									else {
										commandCenterMapScript.infoMenuScript.audio.Play();
										myRigidbody.animation.Play("lockedLevelOut");
									}
								}
								toBreak= true;
								break;
							case 77:	// back btn is touched
								commandCenterMapScript.infoMenuScript.audio.Play();
								commandCenterMapScript.infoMenuScript.backBtnScript.BackBtnOut();
								commandCenterMapScript.infoMenuScript.bgPlaneScript.FadeIn();
								if ( myRigidbody.animation.isPlaying ) {
									myRigidbody.animation.Stop();
								}
								uiIsIn= false;
								// Forcing a negative x sends the panel left; status 3 then waits
								// on the background fade before loading the main menu.
								offScreenPos.x= -Mathf.Abs(offScreenPos.x);
								arrowOn[0].animation.Stop();
								arrowOn[1].animation.Stop();
								status= 3;
								break;
							case 4:		// left arrow is touched
								LeftArrowTouch();
								toBreak= true;
								break;
							case 5:		// right arrow is touched
								RightArrowTouch();
								toBreak= true;
								break;
							case 6:		// animation btn is touched
								commandCenterMapScript.infoMenuScript.audio.Play();
								commandCenterMapScript.infoMenuScript.backBtnScript.BackBtnOut();
								commandCenterMapScript.gameManagerScript.adNetworkManagerScript.bannerIdleCheckerScript.DisableBannerIdleChecker();
								if ( myRigidbody.animation.isPlaying ) {
									myRigidbody.animation.Stop();
								}
								uiIsIn= false;
								offScreenPos.x= -Mathf.Abs(offScreenPos.x);
								arrowOn[0].animation.Stop();
								arrowOn[1].animation.Stop();
								animationBtn.Play();
								toBreak= true;
								status= 4;
								break;
							case 7:		// baby picture is touched
								if ( status==0 ) {
									if ( !proVersionPic.activeSelf ) {
										audio.Play();
										myRigidbody.animation.Play("proVersionBabyRotate");
									}
									else {
										commandCenterMapScript.infoMenuScript.audio.Play();
										myRigidbody.animation.Play("proVersionBabyOut");
									}
								}
								toBreak= true;
								break;
							case 8:		// pro purchase btn is touched
								Application.OpenURL(commandCenterMapScript.infoMenuScript.gameManagerScript.linkToProPurchase);
								break;
							case 9:		// swith btn is touched
								replayBtn.audio.Play();
								
								// Flips gameMode between 0 and 1 and swaps the panel background to
								// match.
								if ( commandCenterMapScript.gameManagerScript.gameMode==0 ) {				// switching to endless runner
									commandCenterMapScript.gameManagerScript.gameMode= 1;
									EndlessRunnerBgToggle(true);
								}
								else {																		// switching to save the baby
									commandCenterMapScript.gameManagerScript.gameMode= 0;
									EndlessRunnerBgToggle(false);
								}
								
								break;
							default:
								break;
						}
					}
				}
				
				// Most buttons set toBreak to skip the remaining touches this frame; the back, pro
				// purchase and switch cases leave it false, so further touches are still tested.
				if ( toBreak ) {
					break;
				}
			}
		}
	}

	/// <summary>
	/// Activates the panel, refreshes its content, then snaps it to the chosen off-screen side with
	/// no rotation so that status 1 can slide it in.
	/// </summary>
	public void UIMapIn( bool isFromRight ) {
		if ( !gameObject.activeSelf ) {
			gameObject.SetActive(true);
		}
		uiIsIn= true;
		
		UpdateContent();
		
		if ( isFromRight ) {
			offScreenPos.x= Mathf.Abs(offScreenPos.x);
		}
		else {
			offScreenPos.x= -Mathf.Abs(offScreenPos.x);
		}
		status= 1;
		myRigidbody.position= offScreenPos;
		myRigidbody.rotation= Quaternion.identity;
		
		ActivateDeactivateLevelElements();
	}
	/// <summary>
	/// Stops any tile or baby-picture clip, sets the exit side and starts status 2; called by go
	/// and replay and by both arrow handlers.
	/// </summary>
	private void UIMapOut( bool goToRight ) {
		if ( myRigidbody.animation.isPlaying ) {
			myRigidbody.animation.Stop();
		}
		uiIsIn= false;
		
		if ( goToRight ) {
			offScreenPos.x= Mathf.Abs(offScreenPos.x);
		}
		else {
			offScreenPos.x= -Mathf.Abs(offScreenPos.x);
		}
		
		arrowOn[0].animation.Stop();
		arrowOn[1].animation.Stop();
		
		status= 2;
		
		ActivateDeactivateLevelElements();
	}
	
	
	/// <summary>
	/// Runs the map effects of the selected level only, switching emitters and clips for levels 7,
	/// 8, 9, 12 and 18.
	/// </summary>
	private void ActivateDeactivateLevelElements() {
		
		if ( currentLevel==7 ) {
			diaFlames.emit= true;
			diaSmoke.emit= true;
			diaSign.Play();
			diaBrokenRoad.Play();
		}
		else {
			diaFlames.emit= false;
			diaSmoke.emit= false;
			diaSign.Stop();
			diaBrokenRoad.Stop();
		}
		if ( currentLevel==8 ) {
			briWobble.Play();
			briSmoke.emit= true;
		}
		else {
			briWobble.Stop();
			briSmoke.emit= false;
		}
		if ( currentLevel==9 ) {
			ufoAnimatior.wrapMode= WrapMode.Loop;
			if ( !ufoAnimatior.isPlaying ) {
				ufoAnimatior.Play();
			}
		}
		else {
			// Setting Once instead of calling Stop lets the UFO clip end its current pass rather
			// than being cut off.
			ufoAnimatior.wrapMode= WrapMode.Once;
		}
		
		// The train starts only on level 12 when playerLevel is not 12 and neither train clip is
		// already playing; nothing here stops it on other levels.
		if ( currentLevel==12 && commandCenterMapScript.gameManagerScript.playerLevel!=12 && !trainEngine.isPlaying && !trainLastTrain.isPlaying ) {
			trainEngine.Play();
		}
		
		if ( currentLevel==18 ) {
			// Brightness 0 marks the flare as not running, so the intro plays once with the repeat
			// clip queued after it; on any other level, brightness is reset to 0.
			if ( homeComingFlare.brightness==0 ) {
				homeComingFlare.animation.Play();
				homeComingFlare.animation.PlayQueued("end_flareRepeat", QueueMode.CompleteOthers);
			}
		}
		else {
			homeComingFlare.animation.Stop();
			homeComingFlare.brightness= 0;
		}
		
	}
	
	private void LeftArrowTouch() {
		commandCenterMapScript.gameManagerScript.audio.Play();
		commandCenterMapScript.mapPhase= 0;
		
		// Moving left from level n reads entry n, so going from 5 to 4 reads entry 5; the panel
		// exits to the right.
		currentLevel--;
		distanceCompensator= levelDistanceCompensator[currentLevel+1];
		isMovingToAnotherLevel= true;
		UIMapOut(true);
	}
	private void RightArrowTouch() {
		commandCenterMapScript.gameManagerScript.audio.Play();
		commandCenterMapScript.mapPhase= 0;
		
		// Moving right from n reads entry n+1, the same entry that moving left from n+1 uses; the
		// panel exits to the left.
		currentLevel++;
		distanceCompensator= levelDistanceCompensator[currentLevel];
		isMovingToAnotherLevel= true;
		UIMapOut(false);
	}

	
	/// <summary>
	/// Fills the panel for currentLevel. Level 0 is the map view tile: it shows no time, no
	/// attempts and no play or lock buttons, and shows the animation plane instead.
	/// </summary>
	private void UpdateContent() {
		
		if ( currentLevel==0 ) {
			levelNum.text= "VIEW =)";
		}
		else {
			levelNum.text= "level  "+currentLevel;
		}
		
		levelName.text= commandCenterMapScript.gameManagerScript.GetLevelName(currentLevel);
		// Longer names get a smaller font size per level, and 0.14 is the default.
		switch ( currentLevel ) {
			case 6:
				levelName.characterSize= 0.115f;
				break;
			case 7:
				levelName.characterSize= 0.13f;
				break;
			case 10:
				levelName.characterSize= 0.12f;
				break;
			case 13:
			case 14:
			case 15:
			case 18:
				levelName.characterSize= 0.13f;
				break;
			default:
				levelName.characterSize= 0.14f;
				break;
		}
		
		if ( currentLevel==0 ) {
			levelTime.text= string.Empty;
			levelTimeEndlessRunner.text= string.Empty;
			levelAttempts.text= string.Empty;
		}
		else {
			
			if ( commandCenterMapScript.gameManagerScript.GetLevelCompleteTime(currentLevel)==0 ) {
				levelTime.text= string.Empty;
			}
			else {
				int completeTime= commandCenterMapScript.gameManagerScript.levelCompleteTime[currentLevel];
				// Font size shrinks with the digit count: up to 3 digits gives 0.16, 4 digits
				// 0.12, and 5 or more 0.1, so 1234 gets 0.12.
				if ( completeTime<=999 ) {
					levelTime.characterSize= 0.16f;
				}
				else if ( completeTime<=9999 ) {
					levelTime.characterSize= 0.12f;
				}
				else {
					levelTime.characterSize= 0.1f;
				}
				levelTime.text= completeTime.ToString();
			}
		}
		
		if ( commandCenterMapScript.gameManagerScript.GetLevelAttempts(currentLevel)==0 ) {
			levelAttempts.text= string.Empty;
		}
		else {
			levelAttempts.text= commandCenterMapScript.gameManagerScript.levelAttempts[currentLevel].ToString();
		}
		
		if ( currentLevel==0 ) {
			lockBtn.SetActive(false);
			lockProBtn.SetActive(false);
			goBtn.SetActive(false);
			replayBtn.SetActive(false);
			animationPlane.SetActive(true);
		}
		else {
			animationPlane.SetActive(false);
			
			// Beyond highestLevel, the pro lock shows only for non-pro players at level 8 or
			// above; for example, non-pro with highest 5 viewing level 9 sees the pro lock, and
			// viewing level 6 sees the plain lock.
			if ( currentLevel>commandCenterMapScript.gameManagerScript.highestLevel ) {
				if ( commandCenterMapScript.gameManagerScript.isProVersion ) {
					lockBtn.SetActive(true);
					lockProBtn.SetActive(false);
				}
				else if ( currentLevel>=8 ) {
					lockProBtn.SetActive(true);
					lockBtn.SetActive(false);
				}
				else {
					lockProBtn.SetActive(false);
					lockBtn.SetActive(true);
				}
				goBtn.SetActive(false);
				replayBtn.SetActive(false);
				EndlessRunnerBgToggle(false);
			}
			else if ( currentLevel==commandCenterMapScript.gameManagerScript.highestLevel ) {
				if ( commandCenterMapScript.gameManagerScript.highestLevel>=8 && !commandCenterMapScript.gameManagerScript.isProVersion ) {
					lockProBtn.SetActive(true);
					lockBtn.SetActive(false);
					goBtn.SetActive(false);
					replayBtn.SetActive(false);
					EndlessRunnerBgToggle(false);
				}
				else {
					goBtn.SetActive(true);
					lockBtn.SetActive(false);
					lockProBtn.SetActive(false);
					replayBtn.SetActive(false);
					EndlessRunnerBgToggle(false);
				}
			}
			else {
				// Levels already passed offer replay and keep the background of the current game
				// mode.
				replayBtn.SetActive(true);
				goBtn.SetActive(false);
				lockBtn.SetActive(false);
				lockProBtn.SetActive(false);
				if ( commandCenterMapScript.gameManagerScript.gameMode==0 ) {
					EndlessRunnerBgToggle(false);
				}
				else {
					EndlessRunnerBgToggle(true);
				}
			}
		}
		
		// Levels 0 and 18 are the ends of the map: level 0 disables arrowCollider[0], level 18
		// disables arrowCollider[1], and other levels show both arrows animated.
		switch ( currentLevel ) {
			case 0:
				arrowOff[0].SetActive(true);
				arrowOn[0].SetActive(false);
				arrowOff[1].SetActive(false);
				arrowOn[1].SetActive(true);
				
				arrowOn[1].animation.Play();
				
				arrowCollider[0].SetActive(false);
				arrowCollider[1].SetActive(true);
				break;
			case 18:
				arrowOff[0].SetActive(false);
				arrowOn[0].SetActive(true);
				
				arrowOn[0].animation.Play();
				
				arrowOff[1].SetActive(true);
				arrowOn[1].SetActive(false);
				
				arrowCollider[0].SetActive(true);
				arrowCollider[1].SetActive(false);
				break;
			default:
				arrowOff[0].SetActive(false);
				arrowOn[0].SetActive(true);
				arrowOff[1].SetActive(false);
				arrowOn[1].SetActive(true);
				
				arrowOn[0].animation.Play();
				arrowOn[1].animation.Play();
				
				arrowCollider[0].SetActive(true);
				arrowCollider[1].SetActive(true);
				break;
		}
	}
	
	/// <summary>
	/// Swaps the mode switch, background and stat texts between the endless-runner and
	/// save-the-baby views; it reads the arrays at currentLevel, so currentLevel must already be
	/// set.
	/// </summary>
	private void EndlessRunnerBgToggle( bool turnItOn ) {
		
		if ( turnItOn ) {
			endlessRunnerOn.SetActive(true);
			endlessRunnerOff.SetActive(false);
			
			bgEndlessRunner.SetActive(true);
			bgSaveTheBaby.SetActive(false);
			
			levelTime.gameObject.SetActive(false);
			levelAttempts.gameObject.SetActive(false);
			
			// Longest times above 99999, which have six or more digits, use the smaller 0.14 font.
			if ( commandCenterMapScript.gameManagerScript.levelLongestTime[currentLevel]>99999 ) {
				levelTimeEndlessRunner.characterSize= 0.14f;
			}
			else {
				levelTimeEndlessRunner.characterSize= 0.16f;
			}
			levelTimeEndlessRunner.text= commandCenterMapScript.gameManagerScript.levelLongestTime[currentLevel].ToString();
			levelTimeEndlessRunner.gameObject.SetActive(true);
			
		}
		else {
			endlessRunnerOff.SetActive(true);
			endlessRunnerOn.SetActive(false);
			
			bgEndlessRunner.SetActive(false);
			bgSaveTheBaby.SetActive(true);
			
			levelTime.gameObject.SetActive(true);
			levelAttempts.gameObject.SetActive(true);
			
			levelTimeEndlessRunner.gameObject.SetActive(false);
			
			// The attempts check mark shows only when the level's complete time is nonzero.
			if ( commandCenterMapScript.gameManagerScript.levelCompleteTime[currentLevel]==0 ) {
				attemptsCheck.SetActive(false);
			}
			else {
				attemptsCheck.SetActive(true);
			}
		}
	}
}
