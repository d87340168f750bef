/*
 * Runs the pre-race sequence as a state machine stepped once per Update by status, which
 * TrafficLightIn starts at 1. The sequence waits for the background plane, optionally plays a
 * video ad, loads the "play" level and fades the plane out. It then slides the traffic light and
 * control-mode panel in, lights the lamps one second apart, and on green lets the cart move and
 * hands over to the in-game UI. In every status while the object is active, began-touches on layer
 * 12 can switch between tilt and button control, and the button background keeps spinning.
 */
using UnityEngine;

public class info_trafficLight : MonoBehaviour {
	
	public GameObject[] theLights;
	private Transform myTransform;
	/// <summary>
	/// Start position of controlMode in TrafficLightIn and end position of the slide-out in status
	/// 11.
	/// </summary>
	private float controlModeOffScreenPosY = -7.0f;
	public Transform controlMode;
	public float controlModeOnScreenPosY = 0.0f;
	public Transform controlModeBtnBg;
	public Transform controlModeRedMark;
	public TextMesh controlModeTxt;
	
	public UI_ingame UI_ingameScript;
	public infoMenu infoMenuScript;
	
	private float nextLightTime = 0.0f;
	private float animationPercent = 0.0f;
	private float lastRealTime = 0.0f;
	private bool babyHeadIn = false;
	private bool showVideoAds = false;
	private float rotateLastRealTime = 0.0f;
	
	/// <summary>
	/// 0 means idle; 1 to 11 are the steps handled in Update, and status 11 ends by deactivating
	/// this object.
	/// </summary>
	public int status = 0;
	private Touch touch;
	private Ray ray;
	private RaycastHit hitInfo;
	/// <summary>
	/// Touch raycasts only hit colliders on layer 12.
	/// </summary>
	private int layerMask = 1 << 12;
	
	
	void Update () {
		switch (status){
			case 1: // traffic light pop-up animation
				// Nothing happens until the background plane reports status 0.
				if (infoMenuScript.bgPlaneScript.status == 0){
					
					if (showVideoAds){
						infoMenuScript.gameManagerScript.adNetworkManagerScript.PlayVideoAd();
					}
					
					status = 2;
					Application.LoadLevel("play");
				}
				break;
			// Statuses 2 and 3 each take one Update, so FadeOut is called two frames after
			// LoadLevel rather than in the same frame.
			case 2:
				status = 3;
				break;
			case 3:
				infoMenuScript.bgPlaneScript.FadeOut();
				status = 4;
				break;
			case 4:
				if (infoMenuScript.bgPlaneScript.topPanel.position.y > 0.7f){
					infoMenuScript.gameObject.audio.Play();
					status = 5;
					// nextLightTime is reused here as the start time of the pop-in animation.
					nextLightTime = Time.realtimeSinceStartup;
					UI_ingameScript = infoMenuScript.commandCenterScript.shoppingCartScript.UI_ingameScript; // shortcut!
					// The left/right buttons come in only in button mode (1) and never on level
					// 17.
					if (infoMenuScript.gameManagerScript.controlMode == 1 && infoMenuScript.gameManagerScript.playerLevel != 17){
						UI_ingameScript.leftRightBtnsScript.leftRightBtnsIn();
					}
				}
				break;
			case 5:
				// At 0.66 per second the pop-in lasts about 1.5 s; after 0.75 s the percent is
				// 0.495, so the clip is sampled at about half its length.
				animationPercent = (Time.realtimeSinceStartup - nextLightTime) * 0.66f;
				if (animationPercent <= 1.0f){
					gameObject.SampleAnimation(gameObject.animation["trafficLightIn"].clip, animationPercent * gameObject.animation["trafficLightIn"].length);
				}
				else{ // animation pop-up finish
					if (infoMenuScript.gameManagerScript.playerLevel != 17){
						if (controlMode.localPosition.y < controlModeOnScreenPosY -0.001f){
							// The lerp factor is the previous frame's real-time delta times 20: at
							// 60 fps that is about 0.33, so each frame covers a third of the
							// remaining distance, and Lerp clamps it to 1 once a frame lasts 0.05
							// s or more. The slide stops within 0.001 of the target.
							animationPercent = (Time.realtimeSinceStartup - lastRealTime) * 20.0f;
							controlMode.localPosition = Vector3.up * Mathf.Lerp(controlMode.localPosition.y, controlModeOnScreenPosY, animationPercent);
						}
						else{
							status = 6;
							nextLightTime = Time.realtimeSinceStartup + 0.2f;
						}
					}
					else{
						status = 6;
						nextLightTime = Time.realtimeSinceStartup + 0.2f;
					}
					
					// This else branch repeats every frame while the panel slides, so the flag
					// makes BabyHeadTimeCircleIn run once; status 6 clears it.
					if (!babyHeadIn){
						babyHeadIn = true;
						infoMenuScript.commandCenterScript.shoppingCartScript.UI_ingameScript.BabyHeadTimeCircleIn();
					}
				}
				lastRealTime = Time.realtimeSinceStartup;
				break;
			case 6:
				// Statuses 6 to 8 light lamps 0, 1 and 2 one second apart with sound 0; status 9
				// turns 0 and 1 off and 3 and 4 on with sound 1, while lamp 2 stays lit.
				if (Time.realtimeSinceStartup > nextLightTime){
					babyHeadIn = false;
					theLights[0].SetActive(true);
					infoMenuScript.commandCenterScript.PlaySoundEffects(infoMenuScript.commandCenterScript.trafficLightSound[0],1.0f);
					nextLightTime = Time.realtimeSinceStartup + 1.0f;
					status = 7;
				}
				break;
			case 7:
				if (Time.realtimeSinceStartup > nextLightTime){
					infoMenuScript.commandCenterScript.PlaySoundEffects(infoMenuScript.commandCenterScript.trafficLightSound[0],1.0f);
					theLights[1].SetActive(true);
					nextLightTime = Time.realtimeSinceStartup + 1.0f;
					status = 8;
				}
				break;
			case 8:
				if (Time.realtimeSinceStartup > nextLightTime){
					infoMenuScript.commandCenterScript.PlaySoundEffects(infoMenuScript.commandCenterScript.trafficLightSound[0],1.0f);
					theLights[2].SetActive(true);
					nextLightTime = Time.realtimeSinceStartup + 1.0f;
					status = 9;
				}
				break;
			case 9:
				if (Time.realtimeSinceStartup > nextLightTime){
					infoMenuScript.commandCenterScript.PlaySoundEffects(infoMenuScript.commandCenterScript.trafficLightSound[1],1.0f);
					theLights[0].gameObject.SetActive(false);
					theLights[1].gameObject.SetActive(false);
					theLights[3].gameObject.SetActive(true);
					theLights[4].gameObject.SetActive(true);
					nextLightTime = Time.realtimeSinceStartup + 0.4f;
					status = 10;
					
					// An attempt is counted only when the level's stored complete time is 0, all 3
					// lives remain and gameMode is 0.
					if (infoMenuScript.gameManagerScript.GetLevelCompleteTime(infoMenuScript.gameManagerScript.playerLevel) == 0 && infoMenuScript.gameManagerScript.remainingLives == 3 && infoMenuScript.gameManagerScript.gameMode == 0){
						infoMenuScript.gameManagerScript.SetLevelAttempts(infoMenuScript.gameManagerScript.GetPlayerLevel(), infoMenuScript.gameManagerScript.levelAttempts[infoMenuScript.gameManagerScript.playerLevel]+1, true);
					}
					
					PlayerPrefs.Save();
				}
				break;
			case 10:
				if (Time.realtimeSinceStartup > nextLightTime){ // traffic light turns green...start the game
					infoMenuScript.audio.Play();
					// Every earlier step is timed with realtimeSinceStartup, so the sequence
					// advances whatever timeScale was before this point.
					Time.timeScale = 1.0f;
					animation.enabled = true;
					animation.Play("trafficLightOut");
					infoMenuScript.commandCenterScript.shoppingCartScript.inputManagerScript.canStartMoving = true;
					// The cart starts with a random spin of 1000 about the up axis, in either
					// direction.
					if (infoMenuScript.randomNumPoolScript.GetRandomBool()){
						infoMenuScript.commandCenterScript.shoppingCartScript.shoppingCartMesh.rigidbody.AddTorque(Vector3.up*1000.0f);
					}
					else{
						infoMenuScript.commandCenterScript.shoppingCartScript.shoppingCartMesh.rigidbody.AddTorque(Vector3.up*-1000.0f);
					}
					
					// Values 0 and 1 both pass false, false; 1 also plays the rolling sound, and 2
					// passes true for the first argument. Any other value changes nothing.
					switch (infoMenuScript.gameManagerScript.playerSound){
						case 0: // sfx permanent on
							infoMenuScript.commandCenterScript.shoppingCartScript.musicPlayScript.ToogleOnOff(false,false); // no sfx & no music
							break;
						case 1: // sfx in-game on
							infoMenuScript.commandCenterScript.shoppingCartScript.musicPlayScript.ToogleOnOff(false,false); // no sfx & no music
							infoMenuScript.commandCenterScript.shoppingCartScript.shoppingCartRoll.Play();
							break;
						case 2:
							infoMenuScript.commandCenterScript.shoppingCartScript.musicPlayScript.ToogleOnOff(true,false); // sfx but no music
							break;
					}
					
					infoMenuScript.commandCenterScript.shoppingCartScript.UI_ingameScript.UIIn();
					infoMenuScript.commandCenterScript.shoppingCartScript.inputManagerScript.ResetTouch();
					nextLightTime = Time.realtimeSinceStartup;
					status = 11;
				}
				break;
			case 11: // traffic light out animation
				// At 6 per second the control panel leaves the screen in about 0.17 s. After that
				// the object stays active until trafficLightOut finishes, then disables itself,
				// which stops these updates.
				animationPercent = (Time.realtimeSinceStartup - nextLightTime) * 6.0f;
				if (animationPercent <= 1.0f){
					if (infoMenuScript.gameManagerScript.playerLevel != 17){
						controlMode.localPosition = Vector3.up * Mathf.Lerp(controlModeOnScreenPosY, controlModeOffScreenPosY, animationPercent);
					}
				}
				else if (!animation.isPlaying){
					animation.enabled = false;
					gameObject.SetActive(false);
				}
				break;
		}
		
		if (Input.touchCount > 0){
			for (int i = 0; i < Input.touchCount; i ++){
				touch = Input.GetTouch(i);
				if (touch.phase == TouchPhase.Began){
					ray = infoMenuScript.cameraUI.camera.ScreenPointToRay(touch.position);
					if (Physics.Raycast(ray, out hitInfo, 20.0f, layerMask)){
						// The hit collider's rigidbody drag, truncated to int, acts as a button
						// id. Id 0 selects tilt, 1 selects button and 2 toggles between them.
						// Pressing the mode that is already set only plays this object's own
						// audio.
						switch ((int)hitInfo.collider.rigidbody.drag){
							case 0:
								if (infoMenuScript.gameManagerScript.controlMode == 1){ // button to tilt
									infoMenuScript.gameManagerScript.audio.Play();
									infoMenuScript.commandCenterScript.shoppingCartScript.UI_ingameScript.leftRightBtnsScript.leftRightBtnOut();
									infoMenuScript.gameManagerScript.controlMode = 0;
									SetControlMode();
								}
								else{
									audio.Play();
								}
								break;
							case 1:
								if (infoMenuScript.gameManagerScript.controlMode == 0){
									infoMenuScript.gameManagerScript.audio.Play();
									infoMenuScript.commandCenterScript.shoppingCartScript.UI_ingameScript.leftRightBtnsScript.leftRightBtnsIn();
									infoMenuScript.gameManagerScript.controlMode = 1;
									SetControlMode();
								}
								else{
									audio.Play();
								}
								break;
							case 2:
								if (infoMenuScript.gameManagerScript.controlMode == 0){
									infoMenuScript.gameManagerScript.audio.Play();
									infoMenuScript.commandCenterScript.shoppingCartScript.UI_ingameScript.leftRightBtnsScript.leftRightBtnsIn();
									infoMenuScript.gameManagerScript.controlMode = 1;
									SetControlMode();
								}
								else{
									infoMenuScript.gameManagerScript.audio.Play();
									infoMenuScript.commandCenterScript.shoppingCartScript.UI_ingameScript.leftRightBtnsScript.leftRightBtnOut();
									infoMenuScript.gameManagerScript.controlMode = 0;
									SetControlMode();
								}
								break;
						}
					}
				}
			}
		}
		
		// Spins 300 degrees per real second. TrafficLightIn resets rotateLastRealTime so the first
		// frame does not add a large jump.
		controlModeBtnBg.Rotate(Vector3.back * (Time.realtimeSinceStartup - rotateLastRealTime) * 300.0f);
		rotateLastRealTime = Time.realtimeSinceStartup;
	}
	
	/// <summary>
	/// Resets the lamps and the pop-in pose and arms status 1. The flag decides whether a video ad
	/// plays once the background plane is ready. On level 17 the control-mode panel is hidden and
	/// never slides.
	/// </summary>
	public void TrafficLightIn(bool triggerVideoAd){
		
		if (triggerVideoAd){ // for the first 3 levels that does not trigger ads yet - For helping the player to get familiar with the game
			showVideoAds = true;
		}
		else{
			showVideoAds = false;
		}
		
		status = 1;
		theLights[0].gameObject.SetActive(false);
		theLights[1].gameObject.SetActive(false);
		theLights[2].gameObject.SetActive(false);
		theLights[3].gameObject.SetActive(false);
		theLights[4].gameObject.SetActive(false);
		
		if (infoMenuScript.gameManagerScript.playerLevel == 17){
			controlMode.gameObject.SetActive(false);
		}
		else{
			SetControlMode();
			controlMode.gameObject.SetActive(true);
		}
		
		gameObject.SampleAnimation(gameObject.animation["trafficLightIn"].clip, 0.0f);
		// The panel always starts off-screen so status 5 can slide it in from here.
		controlMode.localPosition = Vector3.up * controlModeOffScreenPosY;
		rotateLastRealTime = Time.realtimeSinceStartup;
		gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Changes only the sign of the x positions, negative for tilt (0) and positive otherwise.
	/// Because Abs is taken first, repeated calls give the same result: an x of 1.2 becomes -1.2 in
	/// tilt and 1.2 again in button mode.
	/// </summary>
	public void SetControlMode(){
		
		// Keeps infoMenu's control-mode display in step before this panel's own markers and text
		// are updated.
		infoMenuScript.UpdateSoundSensitivityControlMode();
		
		Vector3 btnBgPos = controlModeBtnBg.localPosition;
		Vector3 redMarkPos = controlModeRedMark.localPosition;
		
		if (infoMenuScript.gameManagerScript.controlMode == 0){ // tilt
			btnBgPos.x = -Mathf.Abs(btnBgPos.x);
			redMarkPos.x = -Mathf.Abs(redMarkPos.x);
			controlModeTxt.text = "TILT";
		}
		else{ // button
			btnBgPos.x = Mathf.Abs(btnBgPos.x);
			redMarkPos.x = Mathf.Abs(redMarkPos.x);
			controlModeTxt.text = "BUTTON";
		}
		
		controlModeBtnBg.localPosition = btnBgPos;
		controlModeRedMark.localPosition = redMarkPos;
	}
}
