/*
 * Runs a menu panel of per-level times through the status state machine in Update. While open
 * (status 1), it raycasts new touches against layer 12 and, by the hit rigidbody's drag, closes
 * toward the main menu, swaps to the sibling panel, opens a leaderboard selector or first closes
 * the trial panel. While closing, it waits for its out animation and then deactivates itself.
 * TimerPanelIn shows the panel, but only EventBackBtnIn sets status 1, so touches are read only
 * after it runs. UpdateTimeCard fills the texts from the game manager.
 */
using UnityEngine;

public class timePanel : MonoBehaviour 
{
	public inputManager_mainMenu inputManager_mainMenuScript;
	public infoMenu infoMenuScript;
	public Camera cameraUI;
	private int status;
	/// <summary>
	/// Selects layer 12 alone: 1 &lt;&lt; 12 equals 4096.
	/// </summary>
	private int layerMask = 1 << 12;
	
	public TextMesh[] levelTime;
	
	public TextMesh commulativeTime;
	
	public bool isForEndlessRunner;
	
	public Transform rankStar;
	public Animation rankAni;
	
	public info_endTrialPanel endTriaPanelScript;
	
	//
	// status:
	// 0 - close
	// 1 - open
	// 2 - close (closing)
	// 3 - close (for ending trial)
	
	void Update () 
	{
		switch (status)
		{
			case 1:
				if (Input.touchCount > 0)
				{
					int touchCount = Input.touchCount;
					for (int ii=0; ii<touchCount; ii++)
					{
						Touch touch = Input.GetTouch(ii);
						if (touch.phase == TouchPhase.Began)
						{
							Ray ray = cameraUI.camera.ScreenPointToRay(touch.position);
							RaycastHit hit;
							
							// Rays reach 20 units. The hit collider's rigidbody is dereferenced,
							// so each layer-12 button needs a rigidbody whose drag holds its code.
							if (Physics.Raycast(ray, out hit, 20, layerMask))
							{
								switch ((int)hit.collider.rigidbody.drag)
								{
									case 77: //select globe
									
										animation.Play("timePanelOut");
										infoMenuScript.audio.Play();
										infoMenuScript.backBtnScript.BackBtnOut();
										inputManager_mainMenuScript.ActivateMainMenuWobbler();
										inputManager_mainMenuScript.timePanelSwitchScript.switchOut();
										status = 2;
										break;
										
									case 65: //switch
										animation.Play("timePanelOut");
										infoMenuScript.audio.Play();
										// The flag makes the closing state open the other panel
										// once this one's out animation ends.
										switchIsPress = true;
										infoMenuScript.backBtnScript.BackBtnOut();										
										inputManager_mainMenuScript.timePanelSwitchScript.SwitchTimePanel(this);
										status = 2;
										break;
									case 5: //google play
										animation.Play("timePanelOut");
										infoMenuScript.audio.Play();
										infoMenuScript.backBtnScript.BackBtnOut();
										infoMenuScript.gameManagerScript.myGooglePlayGamesScript.leaderBoardSelectScript.LeaderBoardSelectIn(this);
										inputManager_mainMenuScript.timePanelSwitchScript.switchOut();
										status = 2;
										break;
									case 99: //continue button
										endTriaPanelScript.animation.Play("trialContinueBtnClose");
										infoMenuScript.commandCenterScript.shoppingCartScript.musicPlayScript.TurnOffMusicAndIcon();
										// Status 3 waits for the trial panel's close animation
										// before this panel plays its own out animation.
										status = 3;
										break;
								}
							}
						}
					}
				}
				
				// The rank animation replays every 3 seconds after a first 2-second delay set by
				// TimerPanelIn; RotateGooglePlay plays it only while status is 1.
				if (Time.time > googlePlayNextRotTime && rankAni != null)
				{
					RotateGooglePlay();
				}
				
				if (rankStar != null)
				{
					rankStar.Rotate(Vector3.forward* Time.deltaTime * 40);
				}
				break;
				
			case 2:
				if (!animation.isPlaying)
				{
					if (switchIsPress)
					{
						// An endless-runner panel opens timePanelScript, and the other opens
						// timePanelEndlessRunnerScript, so the switch always shows the opposite
						// panel.
						if (isForEndlessRunner)
						{
							inputManager_mainMenuScript.timePanelScript.TimerPanelIn();
						}
						else
						{
							inputManager_mainMenuScript.timePanelEndlessRunnerScript.TimerPanelIn();
						}
						
						switchIsPress = false;
					}
					
					gameObject.SetActive(false);
					status = 0;
				}
				break;
				
				case 3:
					if (!endTriaPanelScript.animation.isPlaying)
					{
						animation.Play("timePanelOut");
						endTriaPanelScript.infoMenuScript.audio.Play();
						// Hands control to the trial panel's state 8, scheduled one second ahead,
						// then closes through status 2.
						endTriaPanelScript.status = 8;
						endTriaPanelScript.nextStartTime = Time.time + 1;
						status = 2;
					}
					break;
		}
	}
	
	bool switchIsPress;
	
	/// <summary>
	/// Activates the panel and plays its in animation but leaves status as it is.
	/// </summary>
	public void TimerPanelIn ()
	{
		gameObject.SetActive(true);
		
		animation.Play("timePanelIn");
		
		googlePlayNextRotTime = Time.time + 2;
		
		if (rankStar != null)
		{
			rankStar.localRotation = Quaternion.identity;
		}
	}
	
	public void EventBackBtnIn ()
	{
		if (Application.loadedLevelName == "mainMenu")
		{
			infoMenuScript.backBtnScript.BackBtnIn();
			
			if (!inputManager_mainMenuScript.timePanelSwitchScript.gameObject.activeSelf)
			{
				inputManager_mainMenuScript.timePanelSwitchScript.switchIn();
			}
		}
		
		// In the animation3 scene the panel stays in status 0 and ignores touches.
		if (Application.loadedLevelName != "animation3")
		{
			status = 1;
		}
		else
		{
			status = 0;
		}
	}
	
	public void UpdateTimeCard ()
	{
		// The total starts at 13 and 13 is subtracted before display, so the text changes only
		// when a level has a nonzero time. For example, times 40 and 25 give 78 and show 65.
		float totalTimer = 13;
		
		// Six levels are listed, or eighteen for the pro version; levelTime is indexed from 1, so
		// it needs at least max+1 entries.
		int max = 6;
		
		if (infoMenuScript.gameManagerScript.isProVersion)
		{
			max = 18;
		}
		
		if (!isForEndlessRunner)
		{
			for (int ii=1; ii<=max; ii++)
			{
				int time = infoMenuScript.gameManagerScript.GetLevelCompleteTime(ii);
				totalTimer += time;
				// A level with time 0 leaves its text untouched.
				if (time != 0)
				{
					levelTime[ii].text = infoMenuScript.gameManagerScript.levelCompleteTime[ii].ToString();
				}
			}
			
			if (totalTimer > 13)
			{
				// Totals of 999999 or more use character size 0.117 instead of 0.13.
				if ((totalTimer-13) < 999999)
				{
					commulativeTime.characterSize = 0.13f;
				}
				else
				{
					commulativeTime.characterSize = 0.117f;
				}
				commulativeTime.text = (totalTimer-13).ToString();
			}
		}
		else
		{
			// The endless-runner panel repeats the same summing with each level's longest time.
			for (int ii=1; ii<=max; ii++)
			{
				int time = infoMenuScript.gameManagerScript.GetLevelLongestTime(ii);
				totalTimer += time;
				if (time != 0)
				{
					levelTime[ii].text = infoMenuScript.gameManagerScript.levelLongestTime[ii].ToString();
				}
			}
			
			if (totalTimer > 13)
			{
				if ((totalTimer-13) < 999999)
				{
					commulativeTime.characterSize = 0.13f;
				}
				else
				{
					commulativeTime.characterSize = 0.117f;
				}
				commulativeTime.text = (totalTimer-13).ToString();
			}
		}
	}
	
	private float googlePlayNextRotTime;
	
	private void RotateGooglePlay ()
	{
		if (status == 1)
		{
			rankAni.Play();
			googlePlayNextRotTime = Time.time+3;
		}
	}
}
