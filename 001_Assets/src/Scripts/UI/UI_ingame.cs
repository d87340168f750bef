/*
 * Drives the in-game overlay: a time circle, a level timeline with a push pin and a red progress
 * line (or, in game mode 1, a best-time panel), a stack of life heads and an emergency stop
 * button. InitialSetup must run first, because it sizes the elements for the screen type, works
 * out every on- and off-screen position from UICamera and spawns the heads. UIIn, UIOut,
 * EmergencyStopOut and BabyHeadTimeCircleIn only record a start time and set timelineStatus.
 * Update then eases the elements each frame using unscaled real time, so the slides still move
 * when Time.timeScale is zero. FixedUpdate advances the pin along the segment lengths that
 * SetupTimeline derives.
 */
using UnityEngine;

public class UI_ingame : MonoBehaviour {
	
	public commandCenter commandCenterScript;
	public shoppingCart shoppingCartScript;
	public Transform timelineContainer;
	public Transform origin;
	public Transform line;
	public Transform lineRed;
	public Transform destination;
	public Transform pushPin;
	public Transform endlessRunnerContainer;
	public TextMesh endlessRunnerTimeToBeatTxt;
	public GameObject endlessRunnderCheck;
	public Transform timeCircle;
	public Transform timeCirclePosHelper;
	public Transform[] babyHead;
	public Transform musicIcon;
	public Camera UICamera;
	public GameObject babyHeadPrefab;
	public TextMesh timeDisplay;
	public Transform emergencyStopBtn;
	public Material emergencyStopMatOff;
	public Material emergencyStopMatOn;
	public Transform leftRightBtnContainer;
	public leftRightBtns leftRightBtnsScript;
	/// <summary>
	/// Overwritten in InitialSetup with this object's world z, then used as the depth for every
	/// ScreenToWorldPoint call, so all computed positions lie in the overlay's plane.
	/// </summary>
	public float distanceFromCamera;
	public Vector3 timelineContainerOnScreenPos;
	public Vector3 timelineContainerOffScreenPos;
	Vector3 timeCircleOnScreenPos;
	Vector3 timeCirlceOffScreenpos;
	Vector3 babyHeadOnScreenPos;
	Vector3 babyHeadOffScreenPos;
	public Vector3 emergencyStopBtnOnScreenPos;
	public Vector3 emergencyStopBtnOffScreenPos;
	/// <summary>
	/// Uniform size factor picked in InitialSetup: 0.9 for large wide screens, 0.75 for other large
	/// screens, 0.85 for normal non-wide screens, and 1 otherwise. It also scales helper offsets
	/// and the 0.15 head spacing.
	/// </summary>
	float newScale;
	/// <summary>
	/// Unscaled time of the last animation step. Twelve times the time elapsed since then becomes
	/// the Lerp factor. At 60 fps that is 12/60 = 0.2, so each frame closes 20% of the remaining
	/// gap. Vector3.Lerp clamps t to 1, so a pause of 1/12 s or longer snaps straight to the
	/// target.
	/// </summary>
	float lastRealTime;
	float speedCalculated;
	/// <summary>
	/// False until the first slide-in finishes. That first pass only moves the last head and then
	/// hides it. Later slide-ins bring the remaining heads onto the screen instead.
	/// </summary>
	bool currentHeadRemoved;
	int currentTimelineLevel;
	float timelineTotalLength;
	int totalRoadBlock;
	float distancePerRoadBlock;
	/// <summary>
	/// Added to the pin's local position so the red line's x scale equals the pin's x while y and z
	/// stay 1. This works because the pin is only ever placed along the x axis.
	/// </summary>
	Vector3 lineRedScaleHelper = new Vector3(0, 1, 1);
	Vector3 targetPushPinPos;
	/// <summary>
	/// Set by SetupTimeline. True means the pin follows targetPushPinPos, built from the
	/// checkpoint. False means the pin follows the road number plus the share of the current road
	/// block already covered.
	/// </summary>
	bool usingCheckPoint;
	public bool usePercentageToCheckPoint;

	/// <summary>
	/// 0 means idle, 1 slide in, 2 slide out, 3 emergency button out, and 4 heads and time circle
	/// back in. Update resets it to 0 once the tracked element reaches its target.
	/// </summary>
	int timelineStatus;

	public void InitialSetup() {
		distanceFromCamera = transform.position.z;
		// Screen points (0,0), (width,0) and (width,height) are projected to world space. The on
		// and off positions below are offsets from these corners, so they follow the screen size.
		Vector3 screenUpperLeft = UICamera.ScreenToWorldPoint(new Vector3 (0, 0, distanceFromCamera));
		Vector3 screenUpperRight = UICamera.ScreenToWorldPoint(new Vector3 (Screen.width, 0, distanceFromCamera));
		Vector3 screenLowerRight = UICamera.ScreenToWorldPoint(new Vector3 (Screen.width, Screen.height, distanceFromCamera));
		
		newScale = 1.0f;

		if (commandCenterScript.gameManagerScript.isLargeScreen) {

			// On large screens both side buttons get a collider radius of 0.1, besides the smaller
			// element scales below.
			SphereCollider btnCollider = leftRightBtnContainer.GetChild(0).GetComponent<SphereCollider>();
			btnCollider.radius = 0.1f;
			btnCollider = leftRightBtnContainer.GetChild(1).GetComponent<SphereCollider>();
			btnCollider.radius = 0.1f;

			if (commandCenterScript.gameManagerScript.isWideScreen) {
				shoppingCartScript.timeReportContainerScript.fullSize = 0.9f;
				timeCircle.localScale = Vector3.one * 0.9f;
				timelineContainer.localScale = Vector3.one * 0.9f;
				endlessRunnerContainer.localScale = Vector3.one * 0.1f;
				destination.localScale = Vector3.one * 0.9f;
				emergencyStopBtn.localScale = Vector3.one * 0.9f;
				musicIcon.localScale = Vector3.one * 1.3f;
				newScale = 0.9f;
			} else {
				shoppingCartScript.timeReportContainerScript.fullSize = 0.8f;
				timeCircle.localScale = Vector3.one * 0.75f;
				timelineContainer.localScale = Vector3.one * 0.75f;
				endlessRunnerContainer.localScale = Vector3.one * 0.09f;
				destination.localScale = Vector3.one * 0.75f;
				emergencyStopBtn.localScale = Vector3.one * 0.75f;
				musicIcon.localScale = Vector3.one;
				newScale = 0.75f;
			}
		} else if (commandCenterScript.gameManagerScript.isWideScreen) {
			endlessRunnerContainer.localScale = Vector3.one * 0.1f;
			musicIcon.localScale = Vector3.one * 1.5f;
		} else {
			timeCircle.localScale = Vector3.one * 0.85f;
			timelineContainer.localScale = Vector3.one * 0.85f;
			endlessRunnerContainer.localScale = Vector3.one * 0.095f;
			destination.localScale = Vector3.one * 0.85f;
			emergencyStopBtn.localScale = Vector3.one * 0.85f;
			musicIcon.localScale = Vector3.one * 1.4f;
			newScale = 0.85f;
		}

		timeCircleOnScreenPos = screenUpperLeft;
		// The off-screen spot is the corner minus the helper's scaled local offset. With a helper
		// at (0.5, -0.3) and newScale 0.75, the circle hides at the corner minus (0.375, -0.225).
		timeCirlceOffScreenpos = new Vector3(timeCircleOnScreenPos.x - timeCirclePosHelper.localPosition.x * newScale, timeCircleOnScreenPos.y - timeCirclePosHelper.localPosition.y * newScale, distanceFromCamera);
		timeCircle.position = timeCirlceOffScreenpos;
		// The timeline sits on the opposite side of the same corner, offset by the same scaled
		// helper vector.
		timelineContainerOnScreenPos = timeCircleOnScreenPos + new Vector3(timeCirclePosHelper.localPosition.x * newScale, timeCirclePosHelper.localPosition.y * newScale, 0);
		// Its off-screen y is the on-screen y mirrored across the corner. With the corner at y 5
		// and the timeline at 4.7, it hides at 5.3.
		timelineContainerOffScreenPos = new Vector3(timelineContainerOnScreenPos.x, screenUpperLeft.y + (screenUpperLeft.y - timelineContainerOnScreenPos.y), distanceFromCamera);
		timelineContainer.position = timelineContainerOffScreenPos;

		musicIcon.position = UICamera.ScreenToWorldPoint(new Vector3(0, Screen.height, distanceFromCamera));

		if (commandCenterScript.gameManagerScript.gameMode == 0) {
			endlessRunnerContainer.gameObject.SetActive(false);
		} else {
			timelineContainer.gameObject.SetActive(false);
			// In mode 1 the timeline is hidden and the best-time panel takes its slot. The panel
			// is stored as a local y of four times the timeline's off-screen world y, which the
			// slide-out in Update also targets.
			endlessRunnerContainer.localPosition = Vector3.up * timelineContainerOffScreenPos.y * 4.0f;
			endlessRunnerTimeToBeatTxt.text = commandCenterScript.gameManagerScript.GetLevelLongestTime(commandCenterScript.gameManagerScript.GetPlayerLevel()) + "";

			// A best time above 9999 has at least five digits, so it gets a smaller character
			// size.
			if (commandCenterScript.gameManagerScript.levelLongestTime[commandCenterScript.gameManagerScript.playerLevel] > 9999) {
				endlessRunnerTimeToBeatTxt.characterSize = 0.015f;
			} else {
				endlessRunnerTimeToBeatTxt.characterSize = 0.017f;
			}

			// If the current run already matches or beats the best time, a check mark replaces the
			// number to beat.
			if (commandCenterScript.gameManagerScript.GetCurrentLevelTime() >= commandCenterScript.gameManagerScript.GetLevelLongestTime(commandCenterScript.gameManagerScript.playerLevel)) {
				endlessRunnderCheck.SetActive(true);
				endlessRunnerTimeToBeatTxt.gameObject.SetActive(false);
			} else {
				endlessRunnderCheck.SetActive(false);
			}

			endlessRunnerContainer.gameObject.SetActive(true);
		}

		emergencyStopBtnOnScreenPos = screenLowerRight;
		// The button hides by shifting away from its corner by its first child's local offset.
		emergencyStopBtnOffScreenPos = screenLowerRight - emergencyStopBtn.GetChild(0).localPosition;
		emergencyStopBtn.position = emergencyStopBtnOffScreenPos;

		//Prepare head setup
		babyHead = new Transform[commandCenterScript.gameManagerScript.GetRemainingLifes()];
		
		// Each head starts in the off-screen stack, 0.15 × newScale above the one before it.
		for (int i = 0; i < commandCenterScript.gameManagerScript.remainingLives; i++) {
			GameObject spawnedHead = (GameObject)Instantiate(babyHeadPrefab);
			
			// Only the first head is measured. Child 1 sets the on-screen anchor below the corner,
			// and child 0 adds the extra horizontal distance. The on and off positions share y and
			// differ only in x.
			if (i == 0) {
				babyHeadOnScreenPos = screenUpperRight + new Vector3(-spawnedHead.transform.GetChild(1).transform.localPosition.x * newScale, -spawnedHead.transform.GetChild(1).transform.localPosition.y * newScale, 0);
				babyHeadOffScreenPos = screenUpperRight + new Vector3(-spawnedHead.transform.GetChild(0).transform.localPosition.x * newScale
				                                            + spawnedHead.transform.GetChild(1).transform.localPosition.x * newScale, -spawnedHead.transform.GetChild(1).transform.localPosition.y * newScale, 0);
			}
			
			babyHead[i] = spawnedHead.transform;
			babyHead[i].localScale = Vector3.one * newScale;
			babyHead[i].parent = transform;
			babyHead[i].position = new Vector3(babyHeadOffScreenPos.x, babyHeadOffScreenPos.y + i * newScale * 0.15f, babyHeadOffScreenPos.z);
		}

		//LeftRight btn
		leftRightBtnContainer.gameObject.SetActive(true);
		// The two side buttons are pinned to the middle of the left and right screen edges.
		leftRightBtnContainer.GetChild(0).position = UICamera.ScreenToWorldPoint(new Vector3(0, Screen.height * 0.5f, distanceFromCamera));
		leftRightBtnContainer.GetChild(1).position = UICamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height * 0.5f, distanceFromCamera));

		// Each button's authored local x counts as on screen, and the negated x counts as off
		// screen. Both start off screen with their colliders disabled, and the container and
		// script are switched off.
		leftRightBtnsScript.onScreenPosLeft = Vector3.right * leftRightBtnsScript.leftBtn.localPosition.x;
		leftRightBtnsScript.onScreenPosRight = Vector3.right * leftRightBtnsScript.rightBtn.localPosition.x;
		leftRightBtnsScript.offScreenPosLeft = Vector3.left * leftRightBtnsScript.leftBtn.localPosition.x;
		leftRightBtnsScript.offScreenPosRight = Vector3.left * leftRightBtnsScript.rightBtn.localPosition.x;

		leftRightBtnsScript.leftBtn.localPosition = leftRightBtnsScript.offScreenPosLeft;
		leftRightBtnsScript.rightBtn.localPosition = leftRightBtnsScript.offScreenPosRight;

		leftRightBtnContainer.GetChild(0).collider.enabled = false;
		leftRightBtnContainer.GetChild(1).collider.enabled = false;

		//Off screen pin and line
		leftRightBtnsScript.enabled = false;
		leftRightBtnContainer.gameObject.SetActive(false);
		// The destination marker lines up with the first head's child 0 at the timeline's height.
		// After it is reparented into the timeline, its local x is the full timeline length that
		// the line's x scale copies.
		destination.position = new Vector3(babyHeadOnScreenPos.x + babyHead[0].GetChild(0).transform.localPosition.x * newScale, timelineContainerOffScreenPos.y, timelineContainerOffScreenPos.z);
		destination.transform.parent = timelineContainer;
		line.localScale = new Vector3(destination.localPosition.x, 1, 1);
		timelineTotalLength = line.localScale.x;

		//Setup timeline
		SetupTimeline(false);
		
		//Setup initial pos and scale
		if (usingCheckPoint) {
			pushPin.localPosition = targetPushPinPos;
		} else {
			// Pin x = (road number − 1 + share of the block covered) × segment length. Road 3, 40%
			// covered and 0.5 per block gives (2 + 0.4) × 0.5 = 1.2.
			pushPin.localPosition = Vector3.right * ((shoppingCartScript.currentRoadBlockScript.levelRoadNum - 1) * distancePerRoadBlock
			                                         + distancePerRoadBlock * shoppingCartScript.percentOnRoadBlock);
		}
		
		lineRed.localScale = lineRedScaleHelper + pushPin.localPosition;
	}

	void Update()
	{
		// Only one slide runs at a time. A new call to UIIn, UIOut and the like replaces the
		// running one.
		if (timelineStatus != 0) 
		{
			switch(timelineStatus)
			{
			case 1:
				//In
				speedCalculated = (Time.realtimeSinceStartup - lastRealTime) * 12;
				timeCircle.position = Vector3.Lerp(timeCircle.position, timeCircleOnScreenPos, speedCalculated);

				if (commandCenterScript.gameManagerScript.gameMode == 1) {
					endlessRunnerContainer.localPosition = Vector3.up * Mathf.Lerp(endlessRunnerContainer.localPosition.y, timelineContainerOnScreenPos.y, speedCalculated);
				} else {
					timelineContainer.position = Vector3.Lerp(timelineContainer.position, timelineContainerOnScreenPos, speedCalculated);
				}

				// The first slide-in moves only the last head, the life being lost, toward its
				// slot in the off-screen stack.
				if (!currentHeadRemoved) {
					int remainingListNum = commandCenterScript.gameManagerScript.remainingLives - 1;
					babyHead[remainingListNum].position = Vector3.Lerp(babyHead[remainingListNum].position, babyHeadOffScreenPos + Vector3.up * remainingListNum * newScale * 0.15f, speedCalculated);

				} else {
					// Later slide-ins bring every head except the last index onto the screen.
					for (int i = 0; i < commandCenterScript.gameManagerScript.remainingLives - 1; i++) {
						babyHead[i].position = Vector3.Lerp(babyHead[i].position, babyHeadOnScreenPos + Vector3.up * i * newScale * 0.15f, speedCalculated);
					}
				}
				
				emergencyStopBtn.position = Vector3.Lerp(emergencyStopBtn.position, emergencyStopBtnOnScreenPos, speedCalculated);

				// Completion is judged by the emergency button's x alone. Once it is within 0.001,
				// every element snaps exactly to its target.
				if (emergencyStopBtn.position.x < emergencyStopBtnOnScreenPos.x + 0.001f) {
					timeCircle.position = timeCircleOnScreenPos;
                    
					if (commandCenterScript.gameManagerScript.gameMode == 1) {
						endlessRunnerContainer.localPosition = Vector3.up * timelineContainerOnScreenPos.y;
					} else {
						timelineContainer.position = timelineContainerOnScreenPos;
					}

					// The lost-life head is hidden here and the flag flips, so later slide-ins
					// show the other heads.
					if (!currentHeadRemoved) {
						babyHead[commandCenterScript.gameManagerScript.remainingLives - 1].gameObject.SetActive(false);
						currentHeadRemoved = true;
					} else {
						for (int i = 0; i < commandCenterScript.gameManagerScript.remainingLives - 1; i++) {
							babyHead[i].position = babyHeadOnScreenPos + Vector3.up * i * newScale * 0.15f;
						}
					}

					timelineStatus = 0;
				} else {

					// Updated only while the slide is still running. The next frame's factor
					// therefore covers just the time since this frame.
					lastRealTime = Time.realtimeSinceStartup;
				}
				break;
			case 2:
				//Out
				speedCalculated = (Time.realtimeSinceStartup - lastRealTime) * 12;
				timeCircle.position = Vector3.Lerp(timeCircle.position, timeCirlceOffScreenpos, speedCalculated);

				if (commandCenterScript.gameManagerScript.gameMode == 1) {
					// The panel retreats to the same four-times-off-screen local y it was given in
					// InitialSetup.
					endlessRunnerContainer.localPosition = Vector3.up * Mathf.Lerp(endlessRunnerContainer.localPosition.y, timelineContainerOffScreenPos.y * 4.0f, speedCalculated);
				} else {
					timelineContainer.position = Vector3.Lerp(timelineContainer.position, timelineContainerOffScreenPos, speedCalculated);
				}
				
				for (int i = 0; i < commandCenterScript.gameManagerScript.remainingLives; i++) {
					babyHead[i].position = Vector3.Lerp(babyHead[i].position, babyHeadOffScreenPos + Vector3.up * i * newScale * 0.15f, speedCalculated);
				}
				
				emergencyStopBtn.position = Vector3.Lerp(emergencyStopBtn.position, emergencyStopBtnOffScreenPos, speedCalculated);
				
				// The slide-out is judged by the time circle's x, which ends its move within 0.01
				// of the off position.
				if (timeCircle.position.x < timeCirlceOffScreenpos.x + 0.01f) {
					timeCircle.position = timeCirlceOffScreenpos;
					timelineContainer.position = timelineContainerOffScreenPos;
					
					for (int i = 0; i < commandCenterScript.gameManagerScript.remainingLives; i++) {
						babyHead[i].position = babyHeadOffScreenPos + Vector3.up * i * newScale * 0.15f;
					}
					
					timelineStatus = 0;
				} else {
					
					lastRealTime = Time.realtimeSinceStartup;
				}
				break;
			case 3:
				//Emergency stop out
				speedCalculated = (Time.realtimeSinceStartup - lastRealTime) * 12;
				emergencyStopBtn.position = Vector3.Lerp(emergencyStopBtn.position, emergencyStopBtnOffScreenPos, speedCalculated);
				
				// Only the button moves here. The slide ends when its x gets within 0.01 of the
				// off position.
				if (emergencyStopBtn.position.x > emergencyStopBtnOffScreenPos.x - 0.01f) {
					timelineStatus = 0;
				} else {
					lastRealTime = Time.realtimeSinceStartup;
				}
				break;
			case 4:
				//BabyHead back to timer
				speedCalculated = (Time.realtimeSinceStartup - lastRealTime) * 12;
				timeCircle.position = Vector3.Lerp(timeCircle.position, timeCircleOnScreenPos, speedCalculated);
				
				for (int i = 0; i < commandCenterScript.gameManagerScript.remainingLives; i++) {
					babyHead[i].position = Vector3.Lerp(babyHead[i].position, babyHeadOnScreenPos + Vector3.up * i * newScale * 0.15f, speedCalculated);
				}
				
				
				// The time circle and all heads slide back in, and both snap once the circle's x
				// is within 0.001.
				if (timeCircle.position.x > timeCircleOnScreenPos.x - 0.001f) {
					timelineStatus = 0;
					
					for (int i = 0; i < commandCenterScript.gameManagerScript.remainingLives; i++) {
						babyHead[i].position = babyHeadOnScreenPos + Vector3.up * i * newScale * 0.15f;
					}
				} else {
					lastRealTime = Time.realtimeSinceStartup;
				}
				break;
			}
		}
	}

	void FixedUpdate() {
		// The pin moves only in game mode 0. In FixedUpdate, Time.deltaTime is the fixed step, so
		// 0.02 s gives a Lerp factor of 0.04 per step.
		if (commandCenterScript.gameManagerScript.gameMode == 0) {
			// When the level number changes, the first step only records the new number, and the
			// pin resumes moving on the next step.
			if (shoppingCartScript.currentRoadBlockScript.levelSettingsScript.levelNum == currentTimelineLevel) {
				if (usingCheckPoint) {

					if (usePercentageToCheckPoint) {
						// With percentage mode on, the target itself eases at five times deltaTime
						// toward (checkpoint + share covered) × segment length, and the pin
						// follows it more slowly.
						targetPushPinPos = Vector3.Lerp(pushPin.localPosition, Vector3.right * (commandCenterScript.gameManagerScript.checkpoint * distancePerRoadBlock 
						                                                                        + shoppingCartScript.percentOnRoadBlock * distancePerRoadBlock), 5 * Time.deltaTime);
					}

					pushPin.localPosition = Vector3.Lerp(pushPin.localPosition, targetPushPinPos, 2 * Time.deltaTime);
				} else {
					pushPin.localPosition = Vector3.Lerp(pushPin.localPosition, Vector3.right * ((shoppingCartScript.currentRoadBlockScript.levelRoadNum - 1) * distancePerRoadBlock
					                                                                              + distancePerRoadBlock * shoppingCartScript.percentOnRoadBlock), 2 * Time.deltaTime);
				}

				lineRed.localScale = lineRedScaleHelper + pushPin.localPosition;
			} else {
				currentTimelineLevel = shoppingCartScript.currentRoadBlockScript.levelSettingsScript.levelNum;
			}
		}
	}

	/// <summary>
	/// Splits timelineTotalLength into equal segments and picks how the pin is driven for the
	/// current level. InitialSetup must have set timelineTotalLength before this runs.
	/// </summary>
	public void SetupTimeline(bool endingFromTrans) {
		if (commandCenterScript.gameManagerScript.gameMode == 0) {
			switch (shoppingCartScript.currentRoadBlockScript.levelSettingsScript.levelNum) {
				case 9:
					usingCheckPoint = true;
					usePercentageToCheckPoint = false;
					level_a51 levelA51Script = shoppingCartScript.currentRoadBlockScript.levelSettingsScript.GetComponent<level_a51>();
					// Segments = checkpoint value + start health + 1. For example, 3 and 5 give 9
					// segments.
					totalRoadBlock = levelA51Script.motherUFOCheckpoint + levelA51Script.motherUFOStartHealth + 1;
					distancePerRoadBlock = timelineTotalLength / totalRoadBlock;
					targetPushPinPos = Vector3.right * commandCenterScript.gameManagerScript.GetCheckpoint() * distancePerRoadBlock;
					break;
				case 12:
					usingCheckPoint = true;
					usePercentageToCheckPoint = false;
					totalRoadBlock = 5; // 0: start, 1: inside black hole, 2: after inside black hole, 3: star wars, 4: space station
					distancePerRoadBlock = timelineTotalLength / totalRoadBlock;

					targetPushPinPos = Vector3.right * commandCenterScript.gameManagerScript.GetCheckpoint() * distancePerRoadBlock;

					// On road block 1 of this level the pin and red line jump straight to the
					// checkpoint instead of easing there.
					if (shoppingCartScript.currentRoadBlockScript.roadBlock == 1) {
						pushPin.localPosition = targetPushPinPos;
						lineRed.localScale = lineRedScaleHelper + pushPin.localPosition;
						return;
					}
					break;
				case 15:
					usingCheckPoint = true;
					// usePercentageToCheckPoint is left as it is here, so its current value
					// decides whether FixedUpdate adds progress within the block.
					totalRoadBlock = 21; // River 7 segments, Green Island 14 segments.
					distancePerRoadBlock = timelineTotalLength / totalRoadBlock;
					targetPushPinPos = Vector3.right * commandCenterScript.gameManagerScript.GetCheckpoint() * distancePerRoadBlock;
					break;
				default: //Normal setup for using Level Settings script fixed road activation number
					usingCheckPoint = false;
					// Most levels use the last entry of roadFixedActivationNum as the block count.
					// Level 18 uses the second-to-last entry plus one.
					if (shoppingCartScript.currentRoadBlockScript.levelSettingsScript.levelNum != 18) {
						totalRoadBlock = commandCenterScript.shoppingCartScript.currentRoadBlockScript.levelSettingsScript.roadFixedActivationNum[commandCenterScript.shoppingCartScript.currentRoadBlockScript.levelSettingsScript.roadFixedActivationNum.Length - 1];
					} else {
						totalRoadBlock = commandCenterScript.shoppingCartScript.currentRoadBlockScript.levelSettingsScript.roadFixedActivationNum[commandCenterScript.shoppingCartScript.currentRoadBlockScript.levelSettingsScript.roadFixedActivationNum.Length - 2] + 1;
					}
					if (endingFromTrans) {
						// An ending reached through a transition adds one block, which shortens
						// every segment.
						totalRoadBlock++;
					}
					distancePerRoadBlock = timelineTotalLength / totalRoadBlock;
					break;
			}
		}
	}
	
	public void UIIn()
	{
		lastRealTime = Time.realtimeSinceStartup;
		timelineStatus = 1;
		// In control mode 1 the side buttons slide in too, unless the player is on level 17 with
		// the input manager in control mode 2.
		if (commandCenterScript.gameManagerScript.controlMode == 1) {
			if (commandCenterScript.gameManagerScript.playerLevel == 17 && commandCenterScript.shoppingCartScript.inputManagerScript.controlMode == 2) {
			} else {
				leftRightBtnsScript.leftRightBtnsIn();
			}
		}
	}
	
	public void UIOut()
	{
		lastRealTime = Time.realtimeSinceStartup;
		timelineStatus = 2;
	}
	
	public void BabyHeadTimeCircleIn()
	{
		lastRealTime = Time.realtimeSinceStartup;
		timelineStatus = 4;
	}
	
	public void EmergencyStopOut(bool turnOffLeftRightBtns)
	{
		lastRealTime = Time.realtimeSinceStartup;
		timelineStatus = 3;
		
		// The side buttons also leave, but only in control mode 1 and only when the caller asks
		// for it.
		if (commandCenterScript.gameManagerScript.controlMode == 1 && turnOffLeftRightBtns) {
			leftRightBtnsScript.leftRightBtnOut();
		}
	}
}
