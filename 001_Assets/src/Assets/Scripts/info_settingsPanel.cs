/*
 * Drives a scrollable settings panel that slides onto the screen, lets the player drag three
 * snapping sliders (sound, sensitivity, control mode) and tap buttons, and slides back off.
 * SettingsPanelIn must be called first: it activates the object, caches the parent infoMenu and
 * sets status to 1, because Update does nothing while status is 0. Update then runs a state
 * machine on status. Touches are sorted into button drags, taps and panel scrolling by raycasting
 * against the button layer. Chosen settings go to the game manager and PlayerPrefs, and a disk
 * save happens only when the close button is hit.
 */
using UnityEngine;

public class info_settingsPanel : MonoBehaviour
{
	private Transform myTransform;
	private infoMenu infoMenuScript; 

	/// <summary>
	/// Slider stop positions: each array holds the local x of every stop, and the index of the
	/// nearest stop becomes the stored setting value.
	/// </summary>
	public Transform offScreenHelper;
	
	public Transform soundBtn;
	/// <summary>
	/// Clamping reads indices 0 and 2, so this needs at least three entries.
	/// </summary>
	public float[] soundBtnPos;
	public GameObject noSoundIcon;
	public GameObject musicIcon;

	public Transform sensitivityBtn;
	/// <summary>
	/// Clamping reads index 6, so this needs at least seven entries.
	/// </summary>
	public float[] sensitivityBtnPos;
	
	public Transform controlModeBtn;
	/// <summary>
	/// Clamping reads indices 0 and 1; index 1 matches controlMode 1, which the code treats as
	/// button mode.
	/// </summary>
	public float[] controlModeBtnPos;
	public GameObject divOverrideBtn;
	public GameObject txtModeTilt;
	public GameObject txtModeBtn;

	public Renderer resetBtnRenderer;
	
	public Transform topLimit;
	public Transform bottomLimit;
	
	public GameObject getProBtn;
	
	public Transform versionLight;
	private int status; // 0 = off, 1 = going on screen, 2 = on screen, 3 = going off screen, 4 = leaving after interaction
	private float lastRealTime;
	
	public Vector3 onScreenPos;
	public Vector3 offScreenPos;
	/// <summary>
	/// Scroll bounds: the panel is out of bounds when its y is below snapToTopPos.y or above
	/// snapToBottomPos.y.
	/// </summary>
	public Vector3 snapToTopPos;
	public Vector3 snapToBottomPos;
	
	/// <summary>
	/// Set whenever a PlayerPrefs value changes, so PlayerPrefs.Save runs on close only if
	/// something was edited.
	/// </summary>
	private bool needToSaveData;
	
	private Touch touch;
	private Ray ray;
	private RaycastHit hitInfo;
	private int layerMask = 1 << 12; // button layer
	
	/// <summary>
	/// Per-finger touch data indexed by fingerId. For sliders, NewPos keeps the touch-down position
	/// as the drag origin; for scrolling, LastPos and NewPos give the vertical move in each frame.
	/// </summary>
	private Vector2[] fingerIDNewPos = new Vector2[10];
	private Vector2[] fingerIDLastPos = new Vector2[10];
	private bool[] fingerIDIsScroll = new bool[10];
	/// <summary>
	/// Roughly the panel's velocity in world y per frame, left from the last scroll frame and used
	/// for coasting once all fingers lift.
	/// </summary>
	private float lastScrollChange;
	
	/// <summary>
	/// Where free scrolling wants the panel to be; each frame's drag is added to its y.
	/// </summary>
	private Vector3 scrollPanelTargetPos;
	private bool scrollFingerLifted; // when true, track TargetPos
	
	/// <summary>
	/// 0 means inside the bounds, 1 means below snapToTopPos, 2 means above snapToBottomPos.
	/// </summary>
	private int scrollStatus;
	private Vector3 newTouchedPos;
	
	private bool soundBtnTouched;
	private int soundBtnFingerId;
	private float soundBtnObjStartPos;
	
	private bool sensitivityBtnTouched;
	private int sensitivityBtnFingerId;
	private float sensitivityBtnObjStarPos;
	
	/// <summary>
	/// Real-time deadline for the short pause in status 4.
	/// </summary>
	private float nextActionTime;
	
	private bool controlModeTouched;
	private int controlModeBtnFingerId;
	private float controlModeBtnStartPos;
	
	void Update () 
	{
		switch (status) // 0 = off, 1 = going on screen, 2 = on screen, 3 = going off screen, 4 = button pressed on screen
		{ 
			case 1: // going on screen
				// Real time is used, so the slide still moves if game time is scaled or stopped. A
				// factor of delta*10 closes about 10% of the gap per frame at 100 fps.
				myTransform.position = Vector3.Lerp(myTransform.position, onScreenPos, 
				 (Time.realtimeSinceStartup - lastRealTime) * 10);
				// The panel comes down from above, so arriving means y within 0.01 of the target.
				if (myTransform.position.y < onScreenPos.y + 0.01f)
				{
					status = 2;
					scrollPanelTargetPos = onScreenPos;
					infoMenuScript.backBtnScript.BackBtnIn();
				}
				lastRealTime = Time.realtimeSinceStartup;
				break;
			
			case 2: // on screen
			
				// Touch Panel Buttons
			
				if (Input.touchCount > 0)
				{
					int touchCount = Input.touchCount;
					for (int i = 0; i < touchCount; i++)
					{
						touch = Input.GetTouch (i);
						if (touch.phase == TouchPhase.Began)
						{
							ray = infoMenuScript.cameraUI.ScreenPointToRay (touch.position);
							if (Physics.Raycast (ray, out hitInfo, 20, layerMask))
							{
								// The integer part of the hit rigidbody's drag picks the action:
								// 0, 1 and 5 start a slider drag, 77 closes, 4 starts the reset
								// exit, and 6 opens the purchase link.
								switch ((int)hitInfo.collider.rigidbody.drag) 
								{
									case 0:
										soundBtnTouched = true;
										soundBtnFingerId = touch.fingerId;
										// The knob's start x and the touch-down position are
										// stored so the move phase can offset the knob from them.
										soundBtnObjStartPos = soundBtn.localPosition.x;
										fingerIDNewPos[touch.fingerId] = touch.position;
										break;
									case 1:
										sensitivityBtnTouched = true;
										sensitivityBtnFingerId = touch.fingerId;
										sensitivityBtnObjStarPos = sensitivityBtn.localPosition.x;
										fingerIDNewPos[touch.fingerId] = touch.position;
										break;
									case 77:
										if (needToSaveData) PlayerPrefs.Save ();
										SettingsPanelOut ();
										break;
									case 5:
										controlModeTouched = true;
										controlModeBtnFingerId = touch.fingerId;
										controlModeBtnStartPos = controlModeBtn.localPosition.x;
										fingerIDNewPos[touch.fingerId] = touch.position;
										break;
									case 4:
										resetBtnRenderer.enabled = true;
										// Shows the reset button's renderer, which later tells
										// status 3 to open the reset panel instead of the usual
										// return path.
										status = 4;
										nextActionTime = Time.realtimeSinceStartup + 0.3f;
										infoMenuScript.gameManagerScript.audio.Play ();
										break;
									case 6:
										Application.OpenURL (infoMenuScript.gameManagerScript.linkToProPurchase);
										break;
								}
							}
							else // Scrolling
							{
								// A touch that misses every button starts a scroll. Target sync
								// and zeroed coasting stop any leftover motion from fighting the
								// new drag.
								fingerIDIsScroll[touch.fingerId] = true;
								fingerIDLastPos[touch.fingerId] = touch.position;
								fingerIDNewPos[touch.fingerId] = touch.position;
								lastScrollChange = 0;
								scrollPanelTargetPos = myTransform.position;
								scrollStatus = 0; // not snapping - free move
							}
						}
						else if (touch.phase == TouchPhase.Moved)
						{
							if (soundBtnTouched && touch.fingerId == soundBtnFingerId)
							{
								// Knob x = finger travel in pixels * touchWorldUnits / panel x
								// scale + start x. For example, 100 px * 0.01 / 2 + start gives
								// start + 0.5 local units, clamped between the first and last
								// stop.
								newTouchedPos = new Vector3(
								(touch.position.x - fingerIDNewPos[soundBtnFingerId].x) * 
								 infoMenuScript.touchWorldUnits / myTransform.localScale.x + soundBtnObjStartPos,
								soundBtn.localPosition.y, soundBtn.localPosition.z);	
									if (newTouchedPos.x < soundBtnPos[0]) newTouchedPos.x = soundBtnPos[0]; 
									else if (newTouchedPos.x > soundBtnPos[2]) newTouchedPos.x = soundBtnPos[2];
								soundBtn.localPosition = newTouchedPos;
							}
							else if (sensitivityBtnTouched && touch.fingerId == sensitivityBtnFingerId)
							{
								newTouchedPos = new Vector3(
								(touch.position.x - fingerIDNewPos[sensitivityBtnFingerId].x) * 
								 infoMenuScript.touchWorldUnits / myTransform.localScale.x + sensitivityBtnObjStarPos,
								sensitivityBtn.localPosition.y, sensitivityBtn.localPosition.z);	
									if (newTouchedPos.x < sensitivityBtnPos[0]) newTouchedPos.x = sensitivityBtnPos[0]; 
									else if (newTouchedPos.x > sensitivityBtnPos[6]) newTouchedPos.x = sensitivityBtnPos[6];
								sensitivityBtn.localPosition = newTouchedPos;
							}
							else if (controlModeTouched && touch.fingerId == controlModeBtnFingerId)
							{
								newTouchedPos = new Vector3(
								(touch.position.x - fingerIDNewPos[controlModeBtnFingerId].x) * 
								 infoMenuScript.touchWorldUnits / myTransform.localScale.x + controlModeBtnStartPos,
								controlModeBtn.localPosition.y, controlModeBtn.localPosition.z);	
									if (newTouchedPos.x < controlModeBtnPos[0]) newTouchedPos.x = controlModeBtnPos[0]; 
									else if (newTouchedPos.x > controlModeBtnPos[1]) newTouchedPos.x = controlModeBtnPos[1];
								controlModeBtn.localPosition = newTouchedPos;
							}
							else
							{
								// Only fingers that are not dragging a slider record new
								// positions, and the scroll pass reads them.
								fingerIDNewPos[touch.fingerId] = touch.position;
							}
						}
						else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
						{
							if (soundBtnTouched && touch.fingerId == soundBtnFingerId)
							{
								// On release the knob snaps to the nearest stop, and that stop's
								// index becomes the new sound setting.
								int closestPos = FindClosestBtnPos(soundBtnPos, soundBtn);
								soundBtn.localPosition = new Vector3(soundBtnPos[closestPos], 
								 soundBtn.localPosition.y, soundBtn.localPosition.z);
								if (closestPos != infoMenuScript.gameManagerScript.playerSound)
								{
									infoMenuScript.gameManagerScript.playerSound = closestPos;
									PlayerPrefs.SetInt ("playerSound", closestPos);
									needToSaveData = true;
									// Stop 0 mutes (volume 0); stops 1 and 2 both give full
									// volume, and only stop 2 turns music on.
									if (closestPos > 1) AudioListener.volume = 1; else AudioListener.volume = closestPos;
									audio.Play ();
									switch (closestPos)
									{
										case 0:
											noSoundIcon.SetActive (true);
											musicIcon.SetActive (false);
											if (infoMenuScript.commandCenterScript != null)
											 infoMenuScript.commandCenterScript.shoppingCartScript.musicPlayScript.ToogleOnOff (false, true);
											break;
										case 1:
											noSoundIcon.SetActive (false);
											musicIcon.SetActive (false);
											if (infoMenuScript.commandCenterScript != null)
											infoMenuScript.commandCenterScript.shoppingCartScript.musicPlayScript.ToogleOnOff (false, true);
											break;
										case 2:
											noSoundIcon.SetActive (false);
											musicIcon.SetActive (true);
											if (infoMenuScript.commandCenterScript != null)
											infoMenuScript.commandCenterScript.shoppingCartScript.musicPlayScript.ToogleOnOff (true, true);
											break;
									}
								}
								soundBtnTouched = false;
							}
							else if (sensitivityBtnTouched && touch.fingerId == sensitivityBtnFingerId)
							{
								// The same slider edits button sensitivity when controlMode is 1
								// and tilt sensitivity otherwise.
								int closestPos = FindClosestBtnPos(sensitivityBtnPos, sensitivityBtn);
								sensitivityBtn.localPosition = new Vector3(sensitivityBtnPos[closestPos], 
								 sensitivityBtn.localPosition.y, sensitivityBtn.localPosition.z);
								if (infoMenuScript.gameManagerScript.controlMode == 1)
								{
									if (closestPos != infoMenuScript.gameManagerScript.btnSensitivity)
									{
										infoMenuScript.gameManagerScript.btnSensitivity = closestPos;
										PlayerPrefs.SetInt ("btnSensitivity", closestPos);
										needToSaveData = true;
										audio.Play ();
									}
								}
								else
								{
									if (closestPos != infoMenuScript.gameManagerScript.tiltSensitivity)
									{
										infoMenuScript.gameManagerScript.tiltSensitivity = closestPos;
										PlayerPrefs.SetInt ("tiltSensitivity", closestPos);
										needToSaveData = true;
										audio.Play ();
									}
								}
								// Inside the play scene the input manager is told to pick up the
								// new sensitivity at once.
								if (Application.loadedLevelName == "play")
								{
									infoMenuScript.commandCenterScript.shoppingCartScript.inputManagerScript.changePlayerSensitivity ();
								}
								sensitivityBtnTouched = false;
							}
							else if (controlModeTouched && touch.fingerId == controlModeBtnFingerId)
							{
								int closestPos = FindClosestBtnPos (controlModeBtnPos, controlModeBtn);
								
								controlModeBtn.localPosition = new Vector3(controlModeBtnPos[closestPos], 
								 controlModeBtn.localPosition.y, controlModeBtn.localPosition.z);
								
								// Changing mode swaps the mode label and the on-screen left/right
								// buttons, and moves the sensitivity knob to the stored value for
								// the new mode.
								if (closestPos != infoMenuScript.gameManagerScript.controlMode)
								{
									infoMenuScript.gameManagerScript.controlMode = closestPos;
									PlayerPrefs.SetInt ("controlMode", closestPos);
									needToSaveData = true;
									audio.Play ();
									if (closestPos == 0)
									{
										txtModeTilt.SetActive (true);
										txtModeBtn.SetActive (false);
										if (Application.loadedLevelName == "play")
										{
											infoMenuScript.audio.Play ();
											infoMenuScript.commandCenterScript.shoppingCartScript.UI_ingameScript.
											 leftRightBtnsScript.leftRightBtnOut ();
										}
										sensitivityBtn.localPosition = new Vector3
										 (sensitivityBtnPos[infoMenuScript.gameManagerScript.tiltSensitivity], 
										 sensitivityBtn.localPosition.y, sensitivityBtn.localPosition.z);	
									}
									else
									{
										txtModeBtn.SetActive (true);
										txtModeTilt.SetActive (false);
										if (Application.loadedLevelName == "play")
										{
											infoMenuScript.audio.Play ();
											infoMenuScript.commandCenterScript.shoppingCartScript.UI_ingameScript.
											 leftRightBtnsScript.leftRightBtnsIn ();
										}
										sensitivityBtn.localPosition = new Vector3
										 (sensitivityBtnPos[infoMenuScript.gameManagerScript.btnSensitivity], 
										 sensitivityBtn.localPosition.y, sensitivityBtn.localPosition.z);	
									}
								}
								controlModeTouched = false;
							}
							else // Scroll finished
							{
								fingerIDIsScroll[touch.fingerId] = false;
								// Marks that a scrolling finger lifted, so the snapback below can
								// pull an out-of-bounds panel back.
								scrollFingerLifted = true;
							}
						}
					}
				
					// check if panel is out of bounds during scroll
					
					float availableDragLength = 0;
					if (myTransform.position.y < snapToTopPos.y)
					{
						scrollStatus = 1;
						// Resistance factor for dragging further out of bounds. For example, a 0.5
						// overshoot with topOfScreenWorldPos.y = 5 gives 1 - 0.1 = 0.9.
						availableDragLength = 1 - (snapToTopPos.y - myTransform.position.y) / infoMenuScript.topOfScreenWorldPos.y;
					}
					else if (myTransform.position.y > snapToBottomPos.y)
					{
						scrollStatus = 2;
						availableDragLength = 1 - (myTransform.position.y - snapToBottomPos.y) / infoMenuScript.topOfScreenWorldPos.y;
					}
					else
					{
						scrollStatus = 0;
					}
				
					// Find biggest drag and where it happens
				
					float freeScrollLengthMax = 0f;
					float freeScrollLength = 0f;
					
					// Of all scrolling fingers, only the largest vertical move this frame is used,
					// so two fingers do not add up. LastPos is then caught up so each move counts
					// once.
					for (int i = 0; i < touchCount; i++)
					{
						touch = Input.GetTouch(i);
						int touchFingerId = touch.fingerId;
						if (fingerIDIsScroll[touchFingerId])
						{
							float freeScrollMove = fingerIDNewPos[touchFingerId].y - fingerIDLastPos[touchFingerId].y;
							if (Mathf.Abs (freeScrollMove) > freeScrollLengthMax)
							{
								freeScrollLength = freeScrollMove;
								freeScrollLengthMax = Mathf.Abs (freeScrollMove);
							}
							fingerIDLastPos[touchFingerId] = fingerIDNewPos[touchFingerId];
						}
					}
					
					// When a scrolling finger has lifted and the panel is out of bounds, it eases
					// back to the bound. It ends within 0.01 of it, where the flag clears and the
					// target is synced.
					if (scrollFingerLifted && scrollStatus != 0) // Snapback
					{
						if (scrollStatus == 1)
						{
							myTransform.position = Vector3.Lerp(myTransform.position, snapToTopPos, 
							 (Time.realtimeSinceStartup - lastRealTime) * 10);
							if (myTransform.position.y > snapToTopPos.y - 0.01f)
							{
								scrollFingerLifted = false;
								scrollPanelTargetPos = snapToTopPos;
							}
						}
						else
						{
							myTransform.position = Vector3.Lerp(myTransform.position, snapToBottomPos, 
							 (Time.realtimeSinceStartup - lastRealTime) * 10);
							if (myTransform.position.y < snapToBottomPos.y + 0.01f)
							{
								scrollFingerLifted = false;
								scrollPanelTargetPos = snapToBottomPos;
							}
						}
					}
					else // Free scroll
					{
						scrollFingerLifted = false;
					
						// limit scrolling away from the bounds
					
						switch (scrollStatus)
						{
							case 1:
								// Only motion pushing further past the bound is damped; motion
								// back toward the bounds is left at full strength.
								if (freeScrollLength < 0) freeScrollLength *= availableDragLength;
								break;
							case 2:
								if (freeScrollLength > 0) freeScrollLength *= availableDragLength;
								break;
						}
	
						// The drag in pixels becomes world units by the panel's y scale and
						// touchWorldUnits.
						scrollPanelTargetPos = new Vector3(myTransform.position.x, 
						 (freeScrollLength * myTransform.localScale.y * infoMenuScript.touchWorldUnits) + 
						 scrollPanelTargetPos.y, myTransform.position.z);
						// 40% of the remaining gap is kept as coasting speed for when the fingers
						// lift.
						lastScrollChange = (scrollPanelTargetPos.y - myTransform.position.y) * 0.4f;
						
						myTransform.position = Vector3.Lerp(myTransform.position, scrollPanelTargetPos,
						 (Time.realtimeSinceStartup - lastRealTime) * 20);
					}
				}
				else // No Touches. Free Roll/Slide
				{
					// With no touches an in-bounds panel coasts, and an out-of-bounds one eases to
					// the nearest bound.
					switch (scrollStatus)
					{
						case 0: // No snapping
							// Coasting further out of bounds reverses the speed at half size, a
							// small bounce.
							if (myTransform.position.y < snapToTopPos.y && lastScrollChange < 0)
							{
								lastScrollChange = -lastScrollChange * 0.5f;
							}
							else if (myTransform.position.y > snapToBottomPos.y && lastScrollChange > 0)
							{
								lastScrollChange = -lastScrollChange * 0.5f;
							}
							else
							{
								myTransform.Translate (0, lastScrollChange, 0);
								scrollPanelTargetPos = myTransform.position;
								// Coasting decays by 10% per frame, for example 0.1, 0.09, 0.081.
								lastScrollChange *= 0.9f;
							}
							break;
						case 1: // snap to top
							myTransform.position = Vector3.Lerp(myTransform.position, snapToTopPos,
							 (Time.realtimeSinceStartup - lastRealTime) * 10);
							break;
							
						case 2:	// snap to bottom
							myTransform.position = Vector3.Lerp(myTransform.position, snapToBottomPos, 
							 (Time.realtimeSinceStartup - lastRealTime) * 10);
							break;
					}
				}
				lastRealTime = Time.realtimeSinceStartup;
				break;
				
			case 3: // Going off screen
				// MoveTowards at 80 units per real second gives a steady slide up, unlike the
				// eased entry.
				myTransform.position = Vector3.MoveTowards(myTransform.position, offScreenPos,
				 (Time.realtimeSinceStartup - lastRealTime) * 80);
				// The exit also ends once the renderer is no longer visible, even if the target is
				// not reached.
				if (!renderer.isVisible || myTransform.position.y > offScreenPos.y - 0.01f)
				{
					status = 0;
					// After a reset tap the renderer flag hands off to the reset panel and is
					// cleared for next time.
					if (resetBtnRenderer.enabled)
					{
						resetBtnRenderer.enabled = false;
						infoMenuScript.info_resetPanelScript.ResetPanelIn ();
					}
					else
					{
						// In the play scene the pause panel and in-game UI return, and the
						// left/right buttons come back only in mode 1. Elsewhere the main-menu
						// wobbler restarts.
						if (Application.loadedLevelName == "play")
						{
							infoMenuScript.pausePanelScript.PausePanelIn ();
							infoMenuScript.commandCenterScript.shoppingCartScript.UI_ingameScript.UIIn ();
							if (infoMenuScript.gameManagerScript.controlMode == 1)
							{
								infoMenuScript.commandCenterScript.shoppingCartScript.UI_ingameScript.
								 leftRightBtnsScript.leftRightBtnsIn ();
							}
						}
						else
						{
							infoMenuScript.inputManager_mainMenuScript.ActivateMainMenuWobbler ();
						}
					}
					gameObject.SetActive (false);
				}
				lastRealTime = Time.realtimeSinceStartup;
				break;
				
			case 4: // Waiting before leaving
				// Waits 0.3 s after a reset tap before starting the exit.
				if (Time.realtimeSinceStartup > nextActionTime)
				{
					SettingsPanelOut ();
				}
				break;
		}
	}
	
	/// <summary>
	/// Clears all touch and scroll state from any earlier opening, and caches the transform and
	/// parent infoMenu on first use. Status 1 starts the slide in.
	/// </summary>
	public void SettingsPanelIn ()
	{
		gameObject.SetActive (true);
		status = 1;
		scrollStatus = 0;
		lastScrollChange = 0;
		soundBtnTouched = false;
		sensitivityBtnTouched = false;
		controlModeTouched = false;
		needToSaveData = false;
		if (infoMenuScript == null)
		{
			myTransform = transform;
			infoMenuScript = transform.parent.GetComponent <infoMenu>();
		}
		if (infoMenuScript.gameManagerScript.controlMode == 1)
		{
			txtModeBtn.SetActive (true);
			txtModeTilt.SetActive (false);
		}
		else
		{
			txtModeTilt.SetActive (true);
			txtModeBtn.SetActive (false);
		}
		// In the play scene at player level 17, the control mode slider is hidden and
		// divOverrideBtn is shown instead.
		if (Application.loadedLevelName == "play" && 
		 infoMenuScript.gameManagerScript.GetPlayerLevel () == 17)
		{
			divOverrideBtn.SetActive (true);
			controlModeBtn.gameObject.SetActive (false);
		}
		else
		{
			divOverrideBtn.SetActive (false);
			controlModeBtn.gameObject.SetActive (true);
		}
		// Resets the timestamp so the first slide frame does not use time that passed while
		// inactive.
		lastRealTime = Time.realtimeSinceStartup;
	}
	
	private void SettingsPanelOut ()
	{
		// The reset path has already played the game manager's sound, so the menu sound plays only
		// on a normal close.
		if (!resetBtnRenderer.enabled)
		{
			infoMenuScript.audio.Play ();
		}
		infoMenuScript.backBtnScript.BackBtnOut ();
		lastRealTime = Time.realtimeSinceStartup;
		status = 3;
	}
	
	/// <summary>
	/// Returns the index of the stop whose x is closest to the knob's local x; on a tie the lower
	/// index wins. An empty array returns 999.
	/// </summary>
	private int FindClosestBtnPos (float[] posArray, Transform theBtn)
	{
		int closestPos = 999;
		float closestPosDistance = 999;
		float checkedPosDistance = 999;
		for (int i = 0; i < posArray.Length; i++)
		{
			checkedPosDistance = Mathf.Abs (posArray[i] - theBtn.localPosition.x);
			if (checkedPosDistance < closestPosDistance)
			{
				closestPosDistance = checkedPosDistance;
				closestPos = i;
			}
		}
		return closestPos;
	}
}
