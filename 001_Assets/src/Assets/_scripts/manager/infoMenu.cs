/*
 * Lays out the persistent UI once on Awake. It finds the game manager and UI camera, applies saved
 * settings, and measures the screen in world units at panel depth. From that it computes the
 * positions each sliding panel moves between. It then picks panel scales from the game manager's
 * large and wide screen flags, pins corner elements to the screen corners, and removes the upgrade
 * panel in pro builds. UpdateSoundSensitivityControlMode is public and can be called again to
 * resync the settings knobs and audio volume.
 */
using UnityEngine;

public class infoMenu : MonoBehaviour {
	public info_backBtn backBtnScript;

	public GameObject preloadPlane;
	public gameManager gameManagerScript;
	public commandCenter commandCenterScript;
	public commandCenterMap commandCenterMapScript;
	public inputManager_mainMenu inputManager_mainMenuScript;
	public randomNumPool randomNumPoolScript;

	public float touchWorldUnits;
	
	/// <summary>
	/// This is the depth in front of the UI camera where touchable panels sit, and screen points
	/// are turned into world points at this depth.
	/// </summary>
	float touchablePanelDistanceFromCamera = 9f;


	public Vector3 topOfScreenWorldPos;
	public Camera cameraUI;

	public info_bgPlane bgPlaneScript;
	public info_settingsPanel settingsPanelScript;
	public info_resetPanel info_resetPanelScript;
	public info_helpPanel info_helpPanelScript;
	public info_trafficLight trafficLightScript;
	public info_crashPanel crashPanelScript;
	public info_deathPanel deathPanelScript;
	public info_pausePanel pausePanelScript;
	public info_roadSelect roadSelectScript;
	public info_endGameWarning endGameWarningScript;
	public info_animating animatingScript;
	public info_extraLifeBaby extraLifeBabyScript;
	public info_replay replayScript;
	public proVersionPanel proVersionPanelScript;

	void Awake () {
		// The object persists across scene loads, so this layout runs once for its whole life.
		DontDestroyOnLoad (gameObject);

		// The name lookups need objects called _gameManager and CameraUI to exist.
		GameObject gameManagerObj = GameObject.Find("_gameManager");
		gameManagerScript = gameManagerObj.GetComponent<gameManager>();
		randomNumPoolScript = gameManagerScript.randomNumPoolScript;

		cameraUI = GameObject.Find ("CameraUI").camera;

		// This runs before the layout and reads the game manager's saved sound, sensitivity and
		// control mode.
		UpdateSoundSensitivityControlMode ();

		// This is the world height of one pixel at panel depth: the bottom edge's y, doubled,
		// gives the full height when the camera is centred on y 0. A bottom edge at −5 on a 1000
		// pixel tall screen gives 0.01.
		touchWorldUnits = Mathf.Abs(cameraUI.ScreenToWorldPoint (new Vector3 (0f, 0f, touchablePanelDistanceFromCamera)).y*2f /Screen.height);
		// The top-centre of the screen at panel depth: its y is the top edge, and its z is the
		// depth used by the settings and help panels.
		topOfScreenWorldPos = cameraUI.ScreenToWorldPoint (new Vector3 (Screen.width * 0.5f, Screen.height, touchablePanelDistanceFromCamera));

		// The off-screen position puts offScreenHelper on the top edge so the panel hides above
		// the view. The snap positions put the top or bottom limit marker at world y 0. All of
		// them use the panel's scale as it is now, before the screen-size branches change it.
		settingsPanelScript.offScreenPos = new Vector3 (0f, topOfScreenWorldPos.y - settingsPanelScript.offScreenHelper.localPosition.y * settingsPanelScript.transform.localScale.y, topOfScreenWorldPos.z);
		settingsPanelScript.onScreenPos = new Vector3 (0f, 0f, topOfScreenWorldPos.z);
	
		settingsPanelScript.snapToTopPos = new Vector3 (0f, -settingsPanelScript.topLimit.localPosition.y * settingsPanelScript.transform.localScale.y, topOfScreenWorldPos.z);
		settingsPanelScript.snapToBottomPos = new Vector3 (0f, -settingsPanelScript.bottomLimit.localPosition.y * settingsPanelScript.transform.localScale.y, topOfScreenWorldPos.z);

		settingsPanelScript.transform.position = settingsPanelScript.offScreenPos;
		// Pro builds hide the upgrade button and move the version light to x 0.166.
		if(gameManagerScript.isProVersion){
			settingsPanelScript.getProBtn.SetActive(false);
			settingsPanelScript.versionLight.localPosition =new Vector3(
				0.166f, settingsPanelScript.versionLight.localPosition.y,settingsPanelScript.versionLight.localPosition.z);
		}

		//onScreenscale of reset panel
		info_resetPanelScript.onScreenScale = info_resetPanelScript.transform.localScale;
		// The authored scale is kept as the shown size and the panel starts collapsed; the
		// large-screen branches overwrite that size.
		info_resetPanelScript.transform.localScale = Vector3.zero;
		//onScreen scale of endGameWarningScript
		endGameWarningScript.onScreenScale = endGameWarningScript.transform.localScale;
		endGameWarningScript.transform.localScale = Vector3.zero;
		//replayScript scale
		replayScript.myTransform.localScale = Vector3.zero;

		// The help panel gets the same four positions as the settings panel.
		info_helpPanelScript.offScreenPos = new Vector3 (0f, topOfScreenWorldPos.y - info_helpPanelScript.offScreenHelper.localPosition.y * info_helpPanelScript.transform.localScale.y, topOfScreenWorldPos.z);
		info_helpPanelScript.onScreenPos = new Vector3 (0f, 0f, topOfScreenWorldPos.z);
		
		info_helpPanelScript.snapToTopPos = new Vector3 (0f, -info_helpPanelScript.topLimit.localPosition.y * info_helpPanelScript.transform.localScale.y, topOfScreenWorldPos.z);
		info_helpPanelScript.snapToBottomPos = new Vector3 (0f, -info_helpPanelScript.bottomLimit.localPosition.y * info_helpPanelScript.transform.localScale.y, topOfScreenWorldPos.z);

		info_helpPanelScript.transform.position = info_helpPanelScript.offScreenPos;


		// The pause panel's z is the fixed panel depth, not the top-of-screen z. Its low and high
		// positions are offsets from the centre, read from helper markers at the current scale.
		pausePanelScript.offScreenPos = new Vector3 (0f, topOfScreenWorldPos.y - pausePanelScript.offScreenHelper.localPosition.y * pausePanelScript.transform.localScale.y, touchablePanelDistanceFromCamera);
		pausePanelScript.onScreenPos = new Vector3 (0f, 0f, touchablePanelDistanceFromCamera);
		pausePanelScript.lowPos = new Vector3 (0f, pausePanelScript.onScreenPos.y + pausePanelScript.lowPosHelper.localPosition.y * pausePanelScript.transform.localScale.y, touchablePanelDistanceFromCamera);
		pausePanelScript.highPos = new Vector3 (0f, pausePanelScript.onScreenPos.y + pausePanelScript.highPosHelper.localPosition.y * pausePanelScript.transform.localScale.y, touchablePanelDistanceFromCamera);

		pausePanelScript.transform.position = pausePanelScript.offScreenPos;

		// The loading indicator goes to the bottom-left corner and keeps its own depth. The back
		// button goes to the top-right corner at panel depth, and its page button starts hidden.
		animatingScript.transform.position = cameraUI.ScreenToWorldPoint (new Vector3 (0f, 0f, animatingScript.transform.position.z));
		backBtnScript.transform.position = cameraUI.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height, touchablePanelDistanceFromCamera));
		backBtnScript.pageBtn.localScale = Vector3.zero;

		// These panels are centred on the camera axis at panel depth.
		trafficLightScript.transform.position =new Vector3 (0f, 0f, touchablePanelDistanceFromCamera);
		crashPanelScript.transform.position = new Vector3 (0f, 0f, touchablePanelDistanceFromCamera);
		deathPanelScript.transform.position = new Vector3 (0f, 0f, touchablePanelDistanceFromCamera);
		roadSelectScript.transform.position = new Vector3 (0f, 0f, touchablePanelDistanceFromCamera);

		// This gives the game manager's service script a reference back to this menu.
		gameManagerScript.myGooglePlayGamesScript.infoMenuScript = this;

		// Four layouts follow, one for each combination of the large and wide flags. Each sets
		// panel scales, the traffic light's control-mode y and popup sizes. Any panel a branch
		// leaves out keeps its authored scale; the small wide layout, for example, only sets the
		// back button, background, pro panel and popups.
		if(gameManagerScript.isLargeScreen){
			if(gameManagerScript.isWideScreen){				
				//panel scaling
				crashPanelScript.transform.localScale = Vector3.one;
				trafficLightScript.transform.localScale = Vector3.one*1.1f;

				trafficLightScript.controlModeOnScreenPosY = -2.95f;
				
				settingsPanelScript.transform.localScale = Vector3.one*1.2f;
				
				info_resetPanelScript.onScreenScale = Vector3.one*1.5f;
				
				info_helpPanelScript.transform.localScale = Vector3.one*1.2f;
				
				pausePanelScript.transform.localScale = Vector3.one*0.85f;
				
				roadSelectScript.transform.localScale = Vector3.one*0.9f;
				
				backBtnScript.transform.localScale = Vector3.one*0.7f;

				bgPlaneScript.transform.localScale = Vector3.one;

				deathPanelScript.transform.localScale = Vector3.one;
				
				endGameWarningScript.onScreenScale = Vector3.one*1.5f;

				animatingScript.transform.localScale = Vector3.one;

				extraLifeBabyScript.transform.localScale = Vector3.one;

				replayScript.transform.localScale = Vector3.one*1.5f;

				proVersionPanelScript.transform.localScale = Vector3.one * 0.16f;
				//googlePlayGames
				gameManagerScript.myGooglePlayGamesScript.signInPanelScript.onScreenSize = Vector3.one*1.5f;
				gameManagerScript.myGooglePlayGamesScript.leaderBoardSelectScript.transform.localScale = Vector3.one * 1f;//leaderBoardPopUp
				gameManagerScript.myGooglePlayGamesScript.wanningMessagePanelScript.onScreenSize = Vector3.one*1.8f;


			}else{
				//panel scaling
				crashPanelScript.transform.localScale = Vector3.one * 0.9f;
				trafficLightScript.transform.localScale = Vector3.one * 0.9f;

				trafficLightScript.controlModeOnScreenPosY = -3.36f;
				
				settingsPanelScript.transform.localScale = Vector3.one * 1f;
				
				info_resetPanelScript.onScreenScale = Vector3.one*1.5f;
				
				info_helpPanelScript.transform.localScale = Vector3.one * 1f;
				
				pausePanelScript.transform.localScale = Vector3.one * 0.7f;
				
				roadSelectScript.transform.localScale = Vector3.one * 0.8f;
				
				backBtnScript.transform.localScale = Vector3.one * 0.55f;

				bgPlaneScript.transform.localScale = Vector3.one*0.85f;

				deathPanelScript.transform.localScale = Vector3.one * 0.9f;
				
				endGameWarningScript.onScreenScale = Vector3.one*1.3f;

				animatingScript.transform.localScale = Vector3.one*0.8f;

				extraLifeBabyScript.transform.localScale = Vector3.one*0.9f;

				replayScript.transform.localScale = Vector3.one*1.3f;

				proVersionPanelScript.transform.localScale= Vector3.one * 0.16f;

				//googlePlayGames
				gameManagerScript.myGooglePlayGamesScript.signInPanelScript.onScreenSize = Vector3.one * 1.3f;
				gameManagerScript.myGooglePlayGamesScript.leaderBoardSelectScript.transform.localScale = Vector3.one * 0.89f;
				gameManagerScript.myGooglePlayGamesScript.wanningMessagePanelScript.onScreenSize = Vector3.one*1.5f;

			}
		}else{
			if(gameManagerScript.isWideScreen){
				trafficLightScript.controlModeOnScreenPosY = -2.69f;

				backBtnScript.transform.localScale = Vector3.one*0.65f;

				bgPlaneScript.transform.localScale = Vector3.one*1.16f;

				proVersionPanelScript.transform.localScale = Vector3.one * 0.17f;
				//googlePlayGames
				gameManagerScript.myGooglePlayGamesScript.signInPanelScript.onScreenSize = Vector3.one*1.8f;
				gameManagerScript.myGooglePlayGamesScript.leaderBoardSelectScript.transform.localScale = Vector3.one * 1.08f;
				gameManagerScript.myGooglePlayGamesScript.wanningMessagePanelScript.onScreenSize = Vector3.one*2.1f;

			}else{
				//panel scaling
				crashPanelScript.transform.localScale = Vector3.one * 1f;
				trafficLightScript.transform.localScale = Vector3.one * 0.99f;

				trafficLightScript.controlModeOnScreenPosY = -3.06f;

				settingsPanelScript.transform.localScale = Vector3.one * 1.25f;

				info_helpPanelScript.transform.localScale = Vector3.one * 1.25f;

				pausePanelScript.transform.localScale = Vector3.one * 0.9f;

				roadSelectScript.transform.localScale = Vector3.one * 1f;

				backBtnScript.transform.localScale = Vector3.one * 0.52f;


				bgPlaneScript.transform.localScale = Vector3.one*1.07f;

				deathPanelScript.transform.localScale = Vector3.one * 1f;

				extraLifeBabyScript.transform.localScale = Vector3.one * 1f;

				proVersionPanelScript.transform.localScale = Vector3.one * 0.17f;
				//googlePlayGames
				gameManagerScript.myGooglePlayGamesScript.signInPanelScript.onScreenSize = Vector3.one*1.8f;
				gameManagerScript.myGooglePlayGamesScript.leaderBoardSelectScript.transform.localScale = Vector3.one * 0.93f;//leaderBoardPopUp
				gameManagerScript.myGooglePlayGamesScript.wanningMessagePanelScript.onScreenSize = Vector3.one*2.1f;
			}
		}

		// The logo goes to the top-left corner and the loading graphic to the bottom-right, both
		// at the background plane's depth.
		bgPlaneScript.norrotoLogo.transform.position = cameraUI.ScreenToWorldPoint(
			new Vector3(0f, Screen.height, bgPlaneScript.transform.position.z));
		bgPlaneScript.loading.transform.position = cameraUI.ScreenToWorldPoint(
			new Vector3(Screen.width, 0f, bgPlaneScript.transform.position.z));

		if(gameManagerScript.isProVersion){
			// The upgrade panel is destroyed after the branches above have already scaled it.
			Destroy(proVersionPanelScript.gameObject);
		}

	}
	
	/// <summary>
	/// Moves each settings knob to the x stored for the current value. playerSound indexes
	/// soundBtnPos: 0 mutes all audio through AudioListener.volume, 1 plays with the music icon
	/// hidden, and 2 shows it. Any other value leaves the volume and icons as they were.
	/// </summary>
	public void UpdateSoundSensitivityControlMode () {
		settingsPanelScript.soundBtn.localPosition = new Vector3 (
			settingsPanelScript.soundBtnPos [gameManagerScript.playerSound], settingsPanelScript.soundBtn.localPosition.y, settingsPanelScript.soundBtn.localPosition.z);
		switch (gameManagerScript.playerSound) {
		case 0:
			AudioListener.volume = 0f;
			settingsPanelScript.noSoundIcon.SetActive (true);
			settingsPanelScript.musicIcon.SetActive (false);
			break;
		case 1:
			AudioListener.volume = 1f;
			settingsPanelScript.noSoundIcon.SetActive (false);
			settingsPanelScript.musicIcon.SetActive (false);
			break;
		case 2:
			AudioListener.volume = 1f;
			settingsPanelScript.noSoundIcon.SetActive (false);
			settingsPanelScript.musicIcon.SetActive (true);
			break;
		}
		// Button control, mode 1, and tilt control share one knob and position table but read
		// separate saved sensitivities.
		if (gameManagerScript.controlMode == 1) {
			settingsPanelScript.sensitivityBtn.localPosition = new Vector3 (
				settingsPanelScript.sensitivityBtnPos [gameManagerScript.btnSensitivity], settingsPanelScript.sensitivityBtn.localPosition.y, settingsPanelScript.sensitivityBtn.localPosition.z);
		} else {
			settingsPanelScript.sensitivityBtn.localPosition = new Vector3 (
				settingsPanelScript.sensitivityBtnPos [gameManagerScript.tiltSensitivity], settingsPanelScript.sensitivityBtn.localPosition.y, settingsPanelScript.sensitivityBtn.localPosition.z);
		}
		settingsPanelScript.controlModeBtn.localPosition = new Vector3 (
			settingsPanelScript.controlModeBtnPos [gameManagerScript.controlMode], settingsPanelScript.controlModeBtn.localPosition.y, settingsPanelScript.controlModeBtn.localPosition.z);
	}
	
}
