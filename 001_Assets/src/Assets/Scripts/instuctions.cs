/*
 * Shows tutorial panels while the game is paused. SetupInstruction picks a panel, sets
 * Time.timeScale to 0 and sets status 1. Update then grows the panel, waits for a tap on the
 * continue button, and shrinks the panel away. A second state, continueBtnPhase, animates the
 * continue button alongside status. All timing uses Time.realtimeSinceStartup because scaled time
 * is frozen. After the last panel closes, the container and this component are destroyed;
 * otherwise the component disables itself until the next SetupInstruction.
 */
using UnityEngine;

public class instuctions : MonoBehaviour 
{
	public Transform[] instructionPanel;
	public Transform continueBtn;

	public GameObject instructionPanelContainer;

	private Transform theActiveInstuctionPanel; // need to make this variable so that the pause still can scale ok during pause
	private int status = 0;

	/// <summary>
	/// This is the full size of a shown panel, and every panel and button scale is a multiple of
	/// it. Start lowers it for some screens.
	/// </summary>
	Vector3 onScreenSize = Vector3.one;

	private int activeIndexNum = 0;
	private Camera CameraUI;
	private int layerMaskUI = 1 << 12;

	/// <summary>
	/// Holds the wall-clock time of the previous Update, so currentDeltaTime stays real while
	/// timeScale is 0.
	/// </summary>
	private float lastFrameTime = 0f;
	private float currentDeltaTime = 0f;

	private int continueBtnPhase = 0;
	/*
	 0 not activated
	 1 in
	 2 shrink
	 3 pressed
	 4 shrink and hide
	 */

	private float shrinkStartTime = 0f;
	private float continueBtnEnableTime = 0f;
	private Touch touch;
	private Ray ray;
	private RaycastHit hitInfo;

	public commandCenter commandCenterScript;
	private levelSettings levelSettingsScript;

	public babyIK babyIKScript;
	public float rayGunDisplayClipLength;
	private float animationPercent = 0f;

	//-----------------------------------------------------------------------------------
	// main flow
	//-----------------------------------------------------------------------------------
	void Start () 
	{
		enabled = false;
		levelSettingsScript = transform.GetComponent<levelSettings>();
		commandCenterScript = levelSettingsScript.commandCenterScript;

		// set scale for differet kind of screen
		if(commandCenterScript.gameManagerScript.isLargeScreen)
		{
			if(commandCenterScript.gameManagerScript.isWideScreen)
			{
				onScreenSize = Vector3.one * 0.9f;
			}
			else
			{
				onScreenSize = Vector3.one * 0.85f;
			}
		}
		else
		{
			if(!commandCenterScript.gameManagerScript.isWideScreen)
			{
				onScreenSize = Vector3.one * 0.9f;
			}
		}

		// Panels start hidden at a tenth of full size, so status 1 grows them from small.
		for(int f=0; f<instructionPanel.Length; f++)
		{
			instructionPanel[f].localScale = onScreenSize * 0.1f;
			instructionPanel[f].gameObject.SetActive(false);
		}

		continueBtn.gameObject.SetActive(false);

		CameraUI = commandCenterScript.CameraUI;
	}

	//-----------------------------------------------------------------------------------
	void Update () 
	{
		// SetupInstruction also resets lastFrameTime, so the first frame after a pause does not
		// see a large gap.
		currentDeltaTime=(Time.realtimeSinceStartup - lastFrameTime);

		switch(status)
		{
			case 1: // popup instruction panel
				// The panel closes in exponentially. At 60 frames per second the factor is 10 ×
				// 0.0167 ≈ 0.17, so each frame closes about a sixth of the remaining gap.
				theActiveInstuctionPanel.localScale = Vector3.Lerp(theActiveInstuctionPanel.localScale, onScreenSize, 10f * currentDeltaTime);

				// On level 9 the ray gun display's out clip is sampled by hand at a position that
				// approaches the clip's length on real time.
				if(commandCenterScript.shoppingCartScript.currentRoadBlockScript.levelSettingsScript.levelNum == 9)
				{
					if(babyIKScript.babyAmmoDisplay != null && babyIKScript.babyAmmoDisplay.activeSelf)
					{
						animationPercent = Mathf.Lerp(animationPercent, rayGunDisplayClipLength, 20f * currentDeltaTime);

						babyIKScript.babyAmmoDisplay.SampleAnimation(babyIKScript.rayGunDisplayOutClip, animationPercent);	
					}
				}

				// The lerp never lands exactly on the target, so being within 0.01 counts as
				// arrived. Touch input then starts in status 2.
				if(theActiveInstuctionPanel.localScale.x > onScreenSize.x - 0.01f)
				{
					RebootContinueBtn();
					status = 2;
				}
			break;

			case 2: // time control is enable
				// Every touch that begins this frame is raycast from the UI camera against layer
				// 12. A collider named "continue" closes the panel.
				int count = Input.touchCount;
				if(count > 0)
				{
					for(int f = 0; f < count; f ++)
					{
						touch = Input.GetTouch(f);
						if(touch.phase == TouchPhase.Began)
						{
							ray = CameraUI.ScreenPointToRay(touch.position);

							if (Physics.Raycast(ray,out hitInfo, 20f, layerMaskUI))
							{
								if( hitInfo.collider.name == "continue")
								{
									ContinuePressed();
								}
								else
								{
									if(levelSettingsScript.levelNum == 1)
									{
										if(activeIndexNum == 0)
										{
											// left right btn selection
											switch((int)hitInfo.rigidbody.drag)
											{
												// On panel 0 of level 1, the rigidbody drag of the
												// hit object is a button id. 20 selects control mode
												// 0 and 30 selects control mode 1, and the first
												// child moves to that side. Tapping the mode that is
												// already active does nothing.
												case 20:
													if(commandCenterScript.gameManagerScript.controlMode != 0)
													{
														// btn
														commandCenterScript.infoMenuScript.gameManagerScript.audio.Play();
														theActiveInstuctionPanel.GetChild(0).transform.localPosition = new Vector3(0.391f, 0f, 0f);

														commandCenterScript.shoppingCartScript.UI_ingameScript.leftRightBtnsScript.leftRightBtnOut();
														commandCenterScript.gameManagerScript.controlMode = 0;
														commandCenterScript.infoMenuScript.UpdateSoundSensitivityControlMode();
													}
												break;

												case 30:
													if(commandCenterScript.gameManagerScript.controlMode != 1)
													{
														commandCenterScript.infoMenuScript.gameManagerScript.audio.Play();
														theActiveInstuctionPanel.GetChild(0).transform.localPosition = new Vector3(-0.371f, 0f, 0f);

														commandCenterScript.shoppingCartScript.UI_ingameScript.leftRightBtnsScript.leftRightBtnsIn();
														commandCenterScript.gameManagerScript.controlMode = 1;
														commandCenterScript.infoMenuScript.UpdateSoundSensitivityControlMode();
													}
												break;
											}
										}
									}
								}
							}
						}
					}
				}
			break;

			case 3: // pop it out this instruction panel
				theActiveInstuctionPanel.localScale = Vector3.Lerp(theActiveInstuctionPanel.localScale, onScreenSize * 0.01f, 20f * currentDeltaTime);					
				// The panel counts as gone below 0.02, and the continue button must also be nearly
				// gone. Phase 4 shrinks it toward onScreenSize × 0.01, which is at most 0.01, so
				// 0.015 is reachable.
				if(theActiveInstuctionPanel.localScale.x < 0.02f)
				{
					if(continueBtn.localScale.x < 0.015f)
					{
						// On the last panel, level 15 first spawns dynamite, and then the
						// container and this component are destroyed.
						if(activeIndexNum == instructionPanel.Length-1)
						{
							if(commandCenterScript.shoppingCartScript.currentRoadBlockScript.levelSettingsScript.levelNum == 15)
							{
								level_abm levelScript = levelSettingsScript.GetComponent<level_abm>();
								levelScript.SpawnDynamiteInCartContainer();
							}

							Destroy(instructionPanelContainer);
							Destroy(this);
						}
						else
						{
							// Otherwise everything is reset so that the next SetupInstruction
							// starts cleanly from status 1 and phase 0.
							status = 0;
							theActiveInstuctionPanel.gameObject.SetActive(false);
							continueBtn.gameObject.SetActive(false);
							continueBtnPhase = 0;
							enabled = false;
						}
					}
				}
			break;
		}

		// continue btn
		switch(continueBtnPhase)
		{
			case 1: // in
				if(!continueBtn.gameObject.activeSelf)
				{
					// The button stays hidden until the 0.5 s delay set in RebootContinueBtn has
					// passed.
					if(Time.realtimeSinceStartup > continueBtnEnableTime)
					{
						continueBtn.gameObject.SetActive(true);
						commandCenterScript.gameManagerScript.audio.Play();
					}
				}
				else
				{
					continueBtn.localScale = Vector3.Lerp(continueBtn.localScale, onScreenSize * 1.5f, 20f * currentDeltaTime);					
					if(continueBtn.localScale.x > onScreenSize.x * 1.4f)
					{
						continueBtnPhase = 2;
						shrinkStartTime = Time.realtimeSinceStartup;
					}
				}
			break;

			case 2: // shrink
				// The factor grows with the time since shrinkStartTime. It reaches 1 after 1/3 s,
				// leaving the button exactly at onScreenSize.
				continueBtn.localScale = Vector3.Lerp(continueBtn.localScale, onScreenSize, (Time.realtimeSinceStartup - shrinkStartTime) * 3f);				
				break;

			case 3: // pressed
				continueBtn.localScale = Vector3.Lerp(continueBtn.localScale, onScreenSize * 1.5f, 10f * currentDeltaTime);					
				if(continueBtn.localScale.x > onScreenSize.x * 1.4f)
				{
					continueBtnPhase = 4;
					shrinkStartTime = Time.realtimeSinceStartup;
				}
			break;

			case 4: // shrink and hide
				// The factor is 4 × elapsed time, which reaches 1 after 0.25 s.
				continueBtn.localScale = Vector3.Lerp(continueBtn.localScale, onScreenSize * 0.01f, (Time.realtimeSinceStartup - shrinkStartTime) * 4f);
			break;
		}

		lastFrameTime = Time.realtimeSinceStartup;
	}




	//-----------------------------------------------------------------------------------
	// activate this instruction
	//-----------------------------------------------------------------------------------
	public void SetupInstruction(int indexNum)
	{
		// make sure animated icons dissapeared
		commandCenterScript.DisableAllAnimatedIcons();

		// activate this instruction panel
		theActiveInstuctionPanel = instructionPanel[indexNum];
		theActiveInstuctionPanel.gameObject.SetActive(true);
		status = 1;

		activeIndexNum = indexNum;
		
		// enable pause
		Time.timeScale = 0f;

		// turn off the background music
		commandCenterScript.shoppingCartScript.inputManagerScript.ToggleGameSound(false);
		// Game sound stays off until ContinuePressed turns it back on and restores timeScale.
		commandCenterScript.shoppingCartScript.inputManagerScript.pausePressed = true;

		animationPercent = 0f;

		// if this is 1st level, instruction 0 => move the cart to the current state
		if(levelSettingsScript.levelNum == 1 && activeIndexNum == 0)
		{
			// The first child is placed on the side of the current control mode, using the same
			// positions as the touch handler.
			if(commandCenterScript.gameManagerScript.controlMode == 0)
			{
				theActiveInstuctionPanel.GetChild(0).transform.localPosition = new Vector3(0.391f, 0f, 0f);
			}
			else
			{
				theActiveInstuctionPanel.GetChild(0).transform.localPosition = new Vector3(-0.371f, 0f, 0f);
			}
		}

		lastFrameTime = Time.realtimeSinceStartup;
	}

	//-----------------------------------------------------------------------------------
	// have some delay before activate continue btn
	//-----------------------------------------------------------------------------------
	private void RebootContinueBtn()
	{
		// Phase 1 reveals the button half a second of real time later and pops it up to 1.5×
		// before it settles.
		continueBtn.localScale = onScreenSize * 0.1f;
		continueBtnPhase = 1;
		continueBtnEnableTime = Time.realtimeSinceStartup + 0.5f;
	}

	//-----------------------------------------------------------------------------------
	// continue is pressed
	//-----------------------------------------------------------------------------------
	private void ContinuePressed()
	{
		status = 3;
		continueBtnPhase = 3;

		// Play resumes immediately, while the panel and button finish shrinking on real time in
		// status 3 and phase 4.
		Time.timeScale = 1f;

		// pop out pause btn first in case the touch are not enalbed
		if(commandCenterScript.shoppingCartScript.enabled)
		{
			commandCenterScript.shoppingCartScript.UI_ingameScript.UIIn();
		}

		commandCenterScript.infoMenuScript.gameManagerScript.audio.Play();
		commandCenterScript.shoppingCartScript.inputManagerScript.ResetTouch();

		// turn on the background music
		commandCenterScript.shoppingCartScript.inputManagerScript.ToggleGameSound(true);

		// On level 9 this starts the enlarge animation that follows the out clip sampled during
		// status 1.
		if(commandCenterScript.shoppingCartScript.currentRoadBlockScript.levelSettingsScript.levelNum == 9)
		{
			if(commandCenterScript.shoppingCartScript.babyIKScript.babyAmmoDisplay != null && commandCenterScript.shoppingCartScript.babyIKScript.babyAmmoDisplay.activeSelf)
			{
				commandCenterScript.shoppingCartScript.babyIKScript.babyAmmoDisplay.animation.Play("rayGunDisplayEnlarge");
			}
		}
	}
}
