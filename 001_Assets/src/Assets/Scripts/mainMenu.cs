/*
 * Drives the main menu's opening sequence as a numbered step counter that Update advances at most
 * one step per frame. On the first visit, Start freezes the "mainMenu" animation and places the
 * camera at its start point. Update then fades the background box in from black, plays the logo,
 * fades the box out while easing the camera to its loop position, and starts the animation, which
 * hands off to "mainMenuRepeat". When the shared gameManager records the intro as already played,
 * Start jumps to step 8, which shows and fades the info menu's background plane instead. Animation
 * events call the public Event methods to drive the rolling and impact sounds, particles and the
 * road object.
 */
using UnityEngine;
using System.Collections;

public class mainMenu : MonoBehaviour 
{
	public GameObject bgBox;
	public Color[] bgBoxColor;
	public GameObject galteRixLogo;
	public Color bgBoxTransparent; 
	public Color bgBoxBlack; 
	public TextMesh copyrightTxt; 
	public Color copyrightTxtColorOff; 
	public inputManager_mainMenu inputManager_mainMenuScript; 
	public GameObject infoMenuPrefab;
	public GameObject disappearingRoad;
	public AudioSource music;
	public mainMenu_squareIcons squareIconsScript;
	public mainMenuTimer mainMenuTimerScript;
	public Transform badge;
	public Material[] badgeMat;
	public TextMesh badgeLevel;
	public TextMesh badgeName;
	public TextMesh badgeTime;
	public Transform quitBtn;
	public GameObject rateBtn;
	public Transform cameraGO;
	public Vignetting vignettingScript;
	public GameObject menuBtnContainer;
	public GameObject[] mainMenuBtns;
	public GameObject wobblerContainer;
	public Transform wobblerSizePivot;
	public Transform blogShadow, shoppingCart; 
	public GameObject cameraUI;
	
	/// <summary>
	/// The camera starts at cameraStartPos during the intro and is eased to cameraLoopPos in steps
	/// 5 to 7; the short path never moves it from its scene position.
	/// </summary>
	Vector3 cameraStartPos = new Vector3(-7.4f, -0.4f, -0.1f);
	Vector3 cameraLoopPos = new Vector3(0.0f, -0.5f, 1.0f);

	/// <summary>
	/// Step counter for Update: 1 starts the full intro, 8 starts the short path, and 0 matches no
	/// case, so Update only keeps the shadow following the cart.
	/// </summary>
	int currentProcess = 1;
	float processStartTime;

	public gameManager gameManagerScript; 
	infoMenu infoMenuScript; 
	
	public GameObject gameManagerPrefab;
	
	void  Awake (){

	//Don't Sleep
	Screen.sleepTimeout = SleepTimeout.NeverSleep;
	// Try to clean up memory
	System.GC.Collect ();
	}
	
	void  Start ()
	{
		//Find gameManager
		GameObject gameManager =  GameObject.Find("_gameManager");
		// Finds the shared manager by name and creates it from the prefab only when none exists;
		// the name is set so that a later Find locates this instance instead of creating another.
		if (gameManager == null)
		{
			gameManager =(GameObject)Instantiate(gameManagerPrefab);
			gameManager.name = "_gameManager";
		}
		gameManagerScript = gameManager.transform.GetComponent<gameManager>();

		//Create Info Menu 
		GameObject infoMenu =  GameObject.Find("infoMenu");
		if (infoMenu == null)
		{
			infoMenu =(GameObject)Instantiate(infoMenuPrefab);
			infoMenu.name = "infoMenu";
		}
		infoMenuScript = infoMenu.GetComponent<infoMenu>();
		// Cross-links the info menu, the input manager and the game manager so each can reach the
		// others without searching.
		infoMenuScript.inputManager_mainMenuScript = inputManager_mainMenuScript;
		infoMenuScript.cameraUI = cameraUI.camera;
		inputManager_mainMenuScript.infoMenuScript = infoMenuScript;
		gameManagerScript.infoMenuScript = infoMenuScript;

		//Animation スピードを０にしのページのレンダリングがした後リストートする
		if (gameManagerScript.mainMenuAnimationPlayed == false)
		{
			// With speed 0 the clip holds its first pose until StartAnimation1 sets the speed to 1
			// at the end of step 5.
			animation["mainMenu"].speed = 0;
			cameraGO.localPosition= cameraStartPos;
			// Shows the logo's first frame now; the clip itself starts playing in step 3.
			galteRixLogo.SampleAnimation( galteRixLogo.animation["galteRixLogo"].clip,  0);
			if (infoMenuScript.bgPlaneScript.gameObject.activeSelf)
			{
				infoMenuScript.bgPlaneScript.gameObject.SetActive(false);
			}
			rateBtn.SetActive(true);
		}
		else
		{
			bgBox.gameObject.SetActive(false);
			// Skips the intro; Update begins at the step that opens the background plane.
			currentProcess = 8;
			//Setup GameManager
			gameManagerScript = gameManager.transform.GetComponent<gameManager>();
			galteRixLogo.SetActive(false);
			animation.Play("mainMenuRepeat");

			if (gameManagerScript.playerSound == 2)
			{
				music.gameObject.SetActive(true);
			}
			rateBtn.SetActive(false);
		}
		
		// Runs on both paths, after mainMenuAnimationPlayed has been read to choose the path.
		gameManagerScript.SetupNewGame();

		// Three layouts: large and wide, large and not wide, or neither large nor wide. A wide
		// screen that isn't large keeps the values set in the scene.
		if (gameManagerScript.isLargeScreen)
		{
			copyrightTxt.characterSize = 0.02f;
			mainMenuTimerScript.transform.localScale = Vector3.one * 0.6f;

			if (gameManagerScript.isWideScreen)
			{
				galteRixLogo.transform.localScale = Vector3.one*0.8f;
				wobblerSizePivot.localScale = Vector3.one*0.8f;
				squareIconsScript.transform.localScale = Vector3.one*0.8f;
                wobblerSizePivot.localPosition = new Vector3(wobblerSizePivot.localPosition.x, -0.9f, wobblerSizePivot.localPosition.z);
				menuBtnContainer.transform.localScale = Vector3.one * 0.3f;
				menuBtnContainer.transform.localPosition = new Vector3(0.69f, -0.22f, menuBtnContainer.transform.localPosition.z);
				inputManager_mainMenuScript.timePanelScript.transform.localScale = Vector3.one; 
				inputManager_mainMenuScript.timePanelEndlessRunnerScript.transform.localScale = Vector3.one; 
				inputManager_mainMenuScript.creditPanelScript.transform.localScale = Vector3.one; 
			}
			else
			{
				galteRixLogo.transform.localScale = Vector3.one*0.7f;
				wobblerSizePivot.localScale = Vector3.one*0.7f;
				squareIconsScript.transform.localScale = Vector3.one*0.7f;
				menuBtnContainer.transform.localScale = Vector3.one * 0.26f;
				menuBtnContainer.transform.localPosition = new Vector3(0.51f, -0.25f, menuBtnContainer.transform.localPosition.z);
				Camera.main.fieldOfView = 70;
				badge.localScale = Vector3.one *0.9f;
				inputManager_mainMenuScript.timePanelScript.transform.localScale = Vector3.one*0.9f; 
				inputManager_mainMenuScript.timePanelEndlessRunnerScript.transform.localScale = Vector3.one*0.9f; 
				inputManager_mainMenuScript.creditPanelScript.transform.localScale = Vector3.one*0.9f; 
			}
		}
		else
		if (!gameManagerScript.isWideScreen)
		{

			mainMenuTimerScript.transform.localScale = Vector3.one*0.65f;
			galteRixLogo.transform.localScale = Vector3.one*0.87f;
			wobblerSizePivot.localScale = Vector3.one*0.7f;
            wobblerSizePivot.localPosition = new Vector3(-0.11f, -1.06f, wobblerSizePivot.localPosition.z);
			squareIconsScript.transform.localScale = Vector3.one*0.82f;
			menuBtnContainer.transform.localScale = Vector3.one * 0.281f;
			menuBtnContainer.transform.localPosition = new Vector3(0.42f, -0.35f, menuBtnContainer.transform.localPosition.z);
			Camera.main.fieldOfView = 70;
			badge.localScale = Vector3.one *0.9f;
			inputManager_mainMenuScript.timePanelScript.transform.localScale = Vector3.one; 
			inputManager_mainMenuScript.timePanelEndlessRunnerScript.transform.localScale = Vector3.one; 
			inputManager_mainMenuScript.creditPanelScript.transform.localScale = Vector3.one * 0.95f; 
		}
		//Adjust 2D elements
		//squareIconsScript
		squareIconsScript.transform.position = cameraUI.camera.ScreenToWorldPoint(new Vector3(0, 0, squareIconsScript.transform.position.z));
		//timerScript
		mainMenuTimerScript.transform.position = cameraUI.camera.ScreenToWorldPoint(new Vector3(Screen.width, 0, mainMenuTimerScript.transform.position.z));
		//badge
		badge.position = cameraUI.camera.ScreenToWorldPoint(new Vector3(Screen.width*0.16f, Screen.height - Screen.width*0.16f, badge.position.z));
		//TimePanel
		inputManager_mainMenuScript.timePanelScript.infoMenuScript = infoMenuScript;
		inputManager_mainMenuScript.timePanelScript.UpdateTimeCard();
		inputManager_mainMenuScript.timePanelEndlessRunnerScript.infoMenuScript = infoMenuScript;
		inputManager_mainMenuScript.timePanelEndlessRunnerScript.UpdateTimeCard();
		inputManager_mainMenuScript.timePanelSwitchScript.gameObject.SetActive(false);
		inputManager_mainMenuScript.timePanelSwitchScript.transform.position = inputManager_mainMenuScript.timePanelSwitchScript.myTarget.position;
		// Gives the switch panel the same scale as the info menu.
		inputManager_mainMenuScript.timePanelSwitchScript.transform.localScale = inputManager_mainMenuScript.timePanelScript.infoMenuScript.transform.localScale;

		//quit
		quitBtn.position = cameraUI.camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, quitBtn.position.z));

		//Badge
		gameManagerScript.FindHighestLevel();
		// Shows a badge only once highestLevel exceeds 1. Level 19 gets the third material and the
		// cumulative time, and hides the level number and name. Any other value shows the previous
		// level; for example, highestLevel 5 shows level 4's name and completion time.
		if (gameManagerScript.highestLevel > 1)
		{
			if (gameManagerScript.highestLevel == 19)
			{
				badge.GetChild(0).gameObject.renderer.material = badgeMat[2];
				badgeLevel.gameObject.SetActive(false);
				badgeName.gameObject.SetActive(false);
				badgeTime.text = inputManager_mainMenuScript.timePanelScript.commulativeTime.text;
			}
			else
			{
				int level = gameManagerScript.highestLevel-1;
				badgeLevel.text = level.ToString();
				badgeName.text = gameManagerScript.GetLevelName(level);
				badgeTime.text = gameManagerScript.GetLevelCompleteTime(level).ToString();
				if (gameManagerScript.isProVersion)
				{
					// The pro version uses the second material; otherwise the material set in the
					// scene stays.
					badge.GetChild(0).gameObject.renderer.material = badgeMat[1];
				}
			}
		}

		//MainMenu FishEyeLerp
		mainMenuFishEyeLerpScript = (Behaviour)Camera.main.GetComponent("mainMenuFishEyeLerp");
		
		// Resets the time scale, since the sequence below relies on Time.time and Time.deltaTime
		// advancing.
		Time.timeScale = 1f;

		gameManagerScript.adNetworkManagerScript.bannerIdleCheckerScript.EnableBannerIdleChecker(); 

	}
	
	void  Update (){
		// The shadow copies the cart's position and only its yaw, so it stays flat while the cart
		// tilts.
		blogShadow.position = this.shoppingCart.position; 
		this.blogShadow.eulerAngles = Vector3.up * this.shoppingCart.eulerAngles.y; 

		switch (currentProcess)
		{
		case 1:
			// Step 1 marks the real-time start; step 2 waits one real second, which timeScale does
			// not affect, before removing the preload plane.
			mainMenuStartTime = Time.realtimeSinceStartup;
			currentProcess = 2;
			break;
		case 2: 
			if (Time.realtimeSinceStartup > mainMenuStartTime+1.0f)
			{
				if(infoMenuScript.preloadPlane != null)
				{
					Destroy(infoMenuScript.preloadPlane);
				}
				currentProcess = 3;
				lerpStartTime = Time.time;
			}
			break;
		case 3:
			// The interpolation factor is the number of seconds elapsed, so the fade from black
			// completes after one second. The step advances once red passes 0.99, so it needs
			// bgBoxColor[1] to have a red channel above 0.99.
			Color newColor =  Color.Lerp(bgBoxBlack, bgBoxColor[1], Time.time-lerpStartTime);
			bgBox.renderer.material.color = newColor;
			if (newColor.r > 0.99f)
			{
				galteRixLogo.animation.Play();
				copyrightTxt.gameObject.SetActive(true);
				currentProcess = 4;
			}
			break; 
		case 4: 
			if(!galteRixLogo.animation.isPlaying)
			{
				galteRixLogo.SetActive(false);
				currentProcess = 5;
			}
			break;
		case 5: //FadeOut Black Box
			// Lerping from the current value by a fraction of deltaTime approaches the target
			// exponentially and never lands on it exactly. The distance and alpha thresholds below
			// end the step, and the snap that follows sets the exact values.
			Color newColor2 =  Color.Lerp(bgBox.renderer.material.color, bgBoxTransparent, Time.deltaTime*2.0f);
			bgBox.renderer.material.color = newColor2;

			cameraGO.localPosition = Vector3.Lerp(cameraGO.localPosition, cameraLoopPos, Time.deltaTime*10.0f);
			copyrightTxt.color = Color.Lerp(copyrightTxt.color, copyrightTxtColorOff, Time.deltaTime*10.0f);
			if (Vector3.Distance(cameraGO.localPosition, cameraLoopPos)<0.05f)
			{
				if (bgBox.renderer.material.color.a < 0.02f)
				{
					currentProcess = 6; 
					cameraGO.localPosition= cameraLoopPos;
					// The animation is started through a coroutine, so step 6 begins while
					// "mainMenu" is still frozen for 0.1 s.
					StartCoroutine(StartAnimation1());
					bgBox.renderer.material.color = new Vector4(1,1,1,0);
					bgBox.SetActive(false);
					copyrightTxt.gameObject.SetActive(false);
				}
			}
			break;
		case 6: //play animation and add rolling sound
			if(rollingSource.isPlaying && animation.IsPlaying("mainMenu"))
			{
				// lerpStartTime holds the clip time recorded by EventRollingPlay, so this gives
				// the fraction of the clip left after the rolling began. With the event at 2 s and
				// a 6 s clip, a clip time of 4 gives (4−2)/(6−2) = 0.5 volume. The isPlaying check
				// keeps this from running before the event sets lerpStartTime.
				float timeposition = (animation["mainMenu"].time-lerpStartTime) / (animation["mainMenu"].length-lerpStartTime);
				rollingSource.volume = Mathf.Lerp (0f, 1f, timeposition);
				cameraGO.localPosition= Vector3.Lerp (cameraGO.localPosition, cameraLoopPos, timeposition);

			}
			// "mainMenuRepeat" starts only after "mainMenu" finishes because it was queued with
			// CompleteOthers. Music starts here only on the first visit and only when playerSound
			// is 2.
			if (animation.IsPlaying("mainMenuRepeat"))
			{
				currentProcess = 7;
				inputManager_mainMenuScript.ActivateMainMenuWobbler();
				
				if (!gameManagerScript.mainMenuAnimationPlayed)
				{	
					if (gameManagerScript.playerSound == 2)
					{
						music.gameObject.SetActive(true);
					}
				}
			}
			break;
		case 7:
			// Step 7 ends the intro. It marks the intro as played in the shared manager, so later
			// visits take the short path, and disables this component so Update stops.
			if (Vector3.Distance(cameraGO.localPosition, cameraLoopPos)<0.05f)
			{
				//End Script
				currentProcess = 0;
				gameManagerScript.mainMenuAnimationPlayed = true;
				this.enabled = false;
			}
			break;
		case 8: 
			// Step 8 shows the background plane; step 9 fades it out after half a second; step 10
			// activates the wobbler once the plane's top panel has risen above y 0.7.
			doorOpenTime = Time.time + 0.5f;
			if (!infoMenuScript.bgPlaneScript.gameObject.activeSelf)
			{
				infoMenuScript.bgPlaneScript.gameObject.SetActive(true);
			}
			currentProcess = 9;
			break;
		case 9: 
			if (Time.time > doorOpenTime)
			{
				infoMenuScript.bgPlaneScript.FadeOut();
				currentProcess = 10;
			}
			break;  
		case 10: 
			if (infoMenuScript.bgPlaneScript.topPanel.position.y > 0.7f)
			{
				inputManager_mainMenuScript.ActivateMainMenuWobbler();
				currentProcess = 0;
			}
			break;
		}
				
	}

	IEnumerator StartAnimation1()
	{
		// The 0.1 s wait happens before the speed change; after it, "mainMenu" plays and
		// "mainMenuRepeat" is queued to follow.
		yield return new WaitForSeconds(0.1f);
		animation["mainMenu"].speed = 1;
		animation.PlayQueued("mainMenuRepeat", QueueMode.CompleteOthers);
	}
	public AudioSource rollingSource;
	public AudioSource metalHitSource;
	float lerpStartTime;
	float mainMenuStartTime;
	//EventsForAnimation
	public void EventRollingPlay()
	{
		// Records the clip time so that step 6 can fade in the volume and ease the camera over the
		// rest of the clip. The volume starts at 0 for the same fade.
		lerpStartTime = animation["mainMenu"].time;
		rollingSource.volume = 0;
		rollingSource.Play();
		mainMenuFishEyeLerpScript.enabled = true;
	}
	public ParticleEmitter sparksEmitter;
	public ParticleEmitter smokeEmitter;
	int rollingSoundCount = 0;
	public void EventMetalHit()
	{
		// Sparks are emitted on every hit. The sounds always play while music is playing; without
		// music they play only during the first two rolling cycles, and not while the input
		// manager's mainMenuStatus is 2 or 3.
		sparksEmitter.Emit(20);
		metalHitSource.pitch = Random.Range(0.8f, 1.0f);
		if (music.isPlaying )
		{
			metalHitSource.Play ();
			rollingSource.Play ();
		}else if (rollingSoundCount< 2){
			if (inputManager_mainMenuScript.mainMenuStatus != 2 && inputManager_mainMenuScript.mainMenuStatus != 3)
			{
				metalHitSource.Play();
				rollingSource.Play();
			}
		}
		// Smoke keeps emitting continuously until EventRollingSoundOff switches it off.
		smokeEmitter.emit = true;
		//Smoke
		smokeEmitter.Emit(10);
	}

	public void EventRollingSoundOff()
	{
		rollingSource.Stop ();
		// Counts finished rolling cycles up to 2; EventMetalHit compares the count against 2, so
		// counting higher would change nothing.
		if (rollingSoundCount < 2)
		{
		rollingSoundCount++;
		}
		//Smoke
		smokeEmitter.emit = false;

	}

	public void EventTurnOnDisapperingRoad()
	{
		disappearingRoad.SetActive(true);
	}
	public void EventTurnOffDisapperingRoad()
	{
		disappearingRoad.SetActive(false);
	}
	Behaviour mainMenuFishEyeLerpScript;

	float doorOpenTime;
}
