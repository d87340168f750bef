/*
 * Plays the ending scene as a state machine stepped in FixedUpdate. It fades in, spins the ufo,
 * then counts the sum of the level completion times up, one digit per TextMesh slot. A tap on the
 * continue button swaps the success panel for the time panel. A second tap plays the closing
 * animations and loads the main menu. Start must run first, because it finds or creates the shared
 * game manager and info menu that the later states use.
 */
using UnityEngine;
using System;

public class commandCenterEnding : MonoBehaviour
{
	public Camera CameraUI;
	public GameObject infoMenuPrefab, gameManagerPrefab;
	public Transform ufo;
	public GameObject swirlContainer, successPanel, continueBtn;
	public timePanel timePanelScript;
	public Transform timePanelContinueBtnPos;
	public TextMesh[] overallTimeTxt;
	public Transform overallTimeTxtContainer;
	public GameObject panel;
	public ParticleEmitter sparkles;
	public AudioClip swooshClip, beepClip, achievementClip;
	public musicEnding musicEndingScript;

	/// <summary>
	/// overallTime is the summed level time, and changingTime eases toward it. displayTime is the
	/// ceiling of changingTime. lastDisplayTime stops the digits being rewritten while that ceiling
	/// has not risen.
	/// </summary>
	private float  overallTime, changingTime, lastDisplayTime, displayTime;
	public float overallTimeStartTime;
	/// <summary>
	/// Raycasts for the continue button hit only layer 12.
	/// </summary>
	private int    layerMaskUI = 1 << 12;
	private Touch  touch;
	private Ray    ray;
	private RaycastHit  hitInfo;
	private gameManager gameManagerScript;

	[HideInInspector] public infoMenu infoMenuScript;

	/// <summary>
	/// The states are: 0 fade in, 1 ufo spin, 2 and 3 count-up, 4 and 999 idle while an Invoke of
	/// OpenContinueBtn is pending, 5 wait for a tap, 6 to 8 swap to the time panel, 9 and 10 leave
	/// for the main menu. Nothing here moves the scene out of state 1, so state 2 and
	/// overallTimeStartTime are set from outside.
	/// </summary>
	public int status;

	void Awake()
	{
		//Call the Garbage Collector Function to Collect Garbage of Unity Engine
		System.GC.Collect();
	}

	void Start()
	{
		// hide a bunch of stuffs at the start
		continueBtn.SetActive(false);
		successPanel.SetActive(false);
		// Slot 0 is the ones place. Higher places stay blank until the count reaches them.
		overallTimeTxt[0].text = "0";
		overallTimeTxt[1].text = null;
		overallTimeTxt[2].text = null;
		overallTimeTxt[3].text = null;
		overallTimeTxt[4].text = null;
		overallTimeTxt[5].text = null;
		overallTimeTxt[6].text = null;

		// create game manager if there is not one
		GameObject gameManager = GameObject.Find ("_gameManager");
		if(gameManager == null){
			gameManager = (GameObject)Instantiate(gameManagerPrefab);
			gameManager.name = "_gameManager";
		}
		gameManagerScript = gameManager.GetComponent<gameManager>();

		// Index 0 is skipped, so only entries 1 to Length-1 are summed.
		for(int i = 1; i < gameManagerScript.levelCompleteTime.Length; i++)
		{
			overallTime += gameManagerScript.GetLevelCompleteTime(i);
		}

		// create infoMenu if there is not one
		GameObject infoMenu = GameObject.Find ("infoMenu");
		if(infoMenu == null){
			infoMenu = (GameObject)Instantiate(infoMenuPrefab);
			infoMenu.name = "infoMenu";
			infoMenuScript = infoMenu.GetComponent<infoMenu>();
			gameManagerScript.infoMenuScript = infoMenuScript;
		}
		else{ infoMenuScript = infoMenu.GetComponent<infoMenu>(); }
		if(!infoMenuScript.bgPlaneScript.gameObject.activeSelf){ infoMenuScript.bgPlaneScript.gameObject.SetActive(true); }

		// adjust panel and circle positions accordingly
		if(infoMenuScript.gameManagerScript.isLargeScreen){
			if(infoMenuScript.gameManagerScript.isWideScreen){
				Camera.main.fieldOfView = 80f;
				panel.transform.localScale = Vector3.one * 1.38f;
				timePanelScript.transform.localScale = Vector3.one * 0.1f;
			}
			else
			{
				Camera.main.fieldOfView = 95f;
				panel.transform.localScale = Vector3.one * 1.16f;
				timePanelScript.transform.localScale = Vector3.one * 0.09f;
			}
		}
		else{
			if(infoMenuScript.gameManagerScript.isWideScreen){
				Camera.main.fieldOfView = 70f;
				panel.transform.localScale = Vector3.one * 1.433f;
				timePanelScript.transform.localScale = Vector3.one * 0.113f;
			}
			else
			{
				Camera.main.fieldOfView = 90f;
				panel.transform.localScale = Vector3.one * 1.38f;
				timePanelScript.transform.localScale = Vector3.one * 0.11f;
			}
		}
		// This moves the button halfway toward the bottom edge of the UI camera view at the
		// button's depth. For example, with the bottom at y -5 and the button at -1, distance is
		// -2 and the button ends at -3.
		float distance = CameraUI.ScreenToWorldPoint(new Vector3(0f, 0f, timePanelContinueBtnPos.position.z)).y;
		distance = (distance - timePanelContinueBtnPos.position.y) * 0.5f;
		timePanelContinueBtnPos.position = timePanelContinueBtnPos.position + Vector3.up * distance;

		// prepare the time panel for later
		timePanelScript.infoMenuScript = infoMenuScript;
		timePanelScript.UpdateTimeCard();

	}
	
	void FixedUpdate()
	{
		switch (status) {
		case 0: // fade-in the scene
			infoMenuScript.bgPlaneScript.FadeOut();
			status = 1;
			break;

		case 1: // ufo swiriling
			ufo.Rotate(0f, Time.deltaTime * 300f, 0f);
			break;
		
		case 2: // here comes the success panel, overlaying the top half of the ufo
			if(!panel.animation.isPlaying && Time.time > overallTimeStartTime){
				status = 3;
				audio.clip = beepClip;
				// Five-digit totals get a narrower container so the extra digit fits.
				if(overallTime >= 10000f){ overallTimeTxtContainer.localScale = new Vector3(0.82f, overallTimeTxtContainer.localScale.y, overallTimeTxtContainer.localScale.z); }
			}
			break;

		case 3: // revealing overall completion time
			// Lerp by deltaTime closes a fraction of the gap each step and never fully arrives.
			// Taking the ceiling lets displayTime reach a whole-number total once changingTime is
			// within 1 of it.
			changingTime = Mathf.Lerp(changingTime, overallTime, 1f * Time.deltaTime);
			displayTime = Mathf.Ceil(changingTime);
			// Totals above 999999 skip the count, show at once and use the narrowest width.
			if(overallTime > 999999){ 
				overallTimeTxtContainer.localScale = new Vector3(0.67f, overallTimeTxtContainer.localScale.y, overallTimeTxtContainer.localScale.z); 
				changingTime = overallTime; displayTime = overallTime;
			}
			// Digits are written right to left. For 345, str is "345", so slot 0 gets "5", slot 1
			// gets "4" and slot 2 gets "3".
			if(displayTime > lastDisplayTime){
				string str = displayTime.ToString();
				if(displayTime < 10){
					overallTimeTxt[0].text = str;
				}
				else if(displayTime < 100){
					overallTimeTxt[0].text = str.Substring(1,1);
					overallTimeTxt[1].text = str.Substring(0,1);
				}
				else if(displayTime < 1000){
					overallTimeTxt[0].text = str.Substring(2,1);
					overallTimeTxt[1].text = str.Substring(1,1);
					overallTimeTxt[2].text = str.Substring(0,1);
				}
				else if(displayTime < 10000){
					overallTimeTxt[0].text = str.Substring(3,1);
					overallTimeTxt[1].text = str.Substring(2,1);
					overallTimeTxt[2].text = str.Substring(1,1);
					overallTimeTxt[3].text = str.Substring(0,1);
				}
				else if(displayTime < 100000){
					overallTimeTxt[0].text = str.Substring(4,1);
					overallTimeTxt[1].text = str.Substring(3,1);
					overallTimeTxt[2].text = str.Substring(2,1);
					overallTimeTxt[3].text = str.Substring(1,1);
					overallTimeTxt[4].text = str.Substring(0,1);
				}
				else if(displayTime < 1000000){
					overallTimeTxt[0].text = str.Substring(5,1);
					overallTimeTxt[1].text = str.Substring(4,1);
					overallTimeTxt[2].text = str.Substring(3,1);
					overallTimeTxt[3].text = str.Substring(2,1);
					overallTimeTxt[4].text = str.Substring(1,1);
					overallTimeTxt[5].text = str.Substring(0,1);
				}
				else{
					overallTimeTxt[0].text = str.Substring(6,1);
					overallTimeTxt[1].text = str.Substring(5,1);
					overallTimeTxt[2].text = str.Substring(4,1);
					overallTimeTxt[3].text = str.Substring(3,1);
					overallTimeTxt[4].text = str.Substring(2,1);
					overallTimeTxt[5].text = str.Substring(1,1);
					overallTimeTxt[6].text = str.Substring(0,1);
				}
				lastDisplayTime = displayTime;
				if(!audio.isPlaying){ audio.Play(); }
			}
			// This waits for the last beep to finish before moving on. State 4 has no case, so
			// nothing runs until the Invoke sets state 5.
			if(displayTime >= overallTime && !audio.isPlaying){
				status = 4;
				Invoke("OpenContinueBtn", 1f);
			}
			break;

		case 5: // waiting for player to tap the button
			if(Input.touchCount > 0 && !panel.animation.isPlaying)
			{
				touch = Input.GetTouch(0);
				if (touch.phase == TouchPhase.Began)
				{
					ray = CameraUI.ScreenPointToRay(touch.position);
					if(Physics.Raycast(ray, out hitInfo, 20f, layerMaskUI))
					{
						// A drag of exactly 1 on the hit collider's rigidbody is what marks the
						// continue button.
						if(hitInfo.collider.rigidbody.drag == 1f){
							// The first tap, while the success panel shows, leads to the time
							// panel. A tap after the swap leaves the scene.
							if(successPanel.activeSelf){ status = 6; }
							else{ 
								status = 9;
								musicEndingScript.enabled = true;
							}
							panel.animation.Play("successContinueBtnClose");
							sparkles.emit = false;
							gameManagerScript.audio.Play();
						}
					}
				}
			}
			break;
		
		case 6: // success panel going down, timer panel going up
			if(!panel.animation.isPlaying){
				status = 7;
				panel.animation.Play("successPanelUp");
			}
			break;

		case 7: // timer panel going up
			if(!panel.animation.isPlaying){
				successPanel.SetActive(false);
				timePanelScript.TimerPanelIn();
				sparkles.emit = true;
				// Turning on autodestruct lets the sparkles object destroy itself after emitting
				// stops in state 5 and its particles are gone.
				ParticleAnimator PA = sparkles.GetComponent<ParticleAnimator>();
				PA.autodestruct = true;
				infoMenuScript.audio.Play();
				status = 8;
			}
			break;

		case 8: // waiting for timer panel animation to finish then re-enable continue button
			if(!timePanelScript.animation.isPlaying){
				status = 999;
				continueBtn.transform.position = timePanelContinueBtnPos.position;
				Invoke("OpenContinueBtn", 0.5f);
			}
			break;

		case 9: // panel going down
			if(!panel.animation.isPlaying){
				status = 10;
				timePanelScript.animation.Play("timePanelOut");
			}
			break;

		case 10:
			// A destroyed Unity object compares equal to null, so this waits until the sparkles
			// have destroyed themselves.
			if(!timePanelScript.animation.isPlaying && sparkles == null){
				gameManagerScript.mainMenuAnimationPlayed = true;
				Application.LoadLevel("mainMenu");
			}
			break;

		}
	}

	/// <summary>
	/// States 3 and 8 call this by name through Invoke, so renaming it breaks both delayed calls.
	/// It always sends the scene back to the tap wait in state 5.
	/// </summary>
	void OpenContinueBtn()
	{
		status = 5;
		continueBtn.SetActive(true);
		panel.animation.Play("successContinueBtnOpen");
		audio.clip = achievementClip;
		audio.Play();
	}

}
