/*
 * Runs the main menu from touches. While mainMenuStatus is 1, Update raycasts each new touch from
 * the UI camera against layer 12 and reads the hit rigidbody's drag as a button id. It then starts
 * that button's animations and moves mainMenuStatus to a waiting state. FixedUpdate polls those
 * animations, and when one stops it takes the next step. That step ends by opening a panel with
 * status 0, loading a scene, or returning to 1 after a share. ActivateMainMenuWobbler brings the
 * menu in and enables input; MenuItemsOut plays it out.
 */
using UnityEngine;

public class inputManager_mainMenu : MonoBehaviour 
{

	public GameObject cameraUI;
	public mainMenu mainMenuScript;

	public GameObject[] mainMenuIcons;
	private int layerMask = 1 << 12;

	public infoMenu infoMenuScript;
	public creditPanel creditPanelScript;
	public timePanel timePanelScript;
	public timePanel timePanelEndlessRunnerScript;

	public timePanelSwitch timePanelSwitchScript;

	public int mainMenuStatus = 0;
	// 0 = inactive
	// 1 = idle
	// 2 = play
	// 3 = play ok
	// 4 = settings
	// 5 = settings ok
	// 6 = info
	// 7 = info ok
	// 8 = credit
	// 9 = credit ok
	// 10 timer
	// 11: timer ok
	// 12: share btn ok


	void FixedUpdate () 
	{
		// Each case waits for one animation to stop before moving on, so a press plays as a chain:
		// first the icon's click animation, then the menu's out animation.
		switch(mainMenuStatus)
		{
			case 2:
				if(!mainMenuIcons[0].animation.isPlaying)
				{
					mainMenuScript.mainMenuBtns[0].animation.Play("btnPlayOut");
					infoMenuScript.bgPlaneScript.loading.gameObject.SetActive(true);
					infoMenuScript.bgPlaneScript.FadeIn();
					mainMenuStatus = 3;
				}
			break;

			case 3:
				// This waits for the background plane's status to return to 0 after FadeIn. If the
				// intro animation has not been played, player level 1 is set and "animation0" is
				// loaded. If level 1 has no completion time, the traffic light is shown instead.
				// Otherwise "map" is loaded.
				if(infoMenuScript.bgPlaneScript.status == 0)
				{
					mainMenuStatus = 0;

					if(mainMenuScript.gameManagerScript.introAnimationPlayed == 0)
					{
						mainMenuScript.gameManagerScript.SetPlayerLevel(1, true);
						Application.LoadLevel("animation0");
					}
					else
					{
						if(mainMenuScript.gameManagerScript.GetLevelCompleteTime(1) == 0)
						{
							infoMenuScript.trafficLightScript.TrafficLightIn(false);
						}
						else
						{
							Application.LoadLevel("map");
						}
					}
				}
			break;

			case 4:
				if(!mainMenuIcons[1].animation.isPlaying)
				{
					mainMenuScript.mainMenuBtns[1].animation.Play("btnSettingsOut");
					mainMenuStatus = 5;
				}
			break;

			case 5:
				// Settings, help, credit and timer each wait for the logo's out animation started
				// in MenuItemsOut, then open their panel. They end on status 0, which keeps
				// Update's touch handling off.
				if(!mainMenuScript.wobblerContainer.animation.isPlaying)
				{
					mainMenuScript.wobblerContainer.SetActive(false);

					// Play Settings
					infoMenuScript.settingsPanelScript.SettingsPanelIn();
					mainMenuStatus = 0;
				}
			break;

			case 6:
				if(!mainMenuIcons[2].animation.isPlaying)
				{
					mainMenuScript.mainMenuBtns[2].animation.Play("btnHelpOut");
					mainMenuStatus = 7;
				}
			break;

			case 7:
				if(!mainMenuScript.wobblerContainer.animation.isPlaying)
				{
					mainMenuScript.wobblerContainer.SetActive(false);

					// Play Help
					infoMenuScript.info_helpPanelScript.HelpPanelIn();
					mainMenuStatus = 0;
				}
			break;

			case 8:
				if(!mainMenuIcons[3].animation.isPlaying)
				{
					mainMenuScript.squareIconsScript.SquareBtnOut(false);
					mainMenuStatus = 9;
				}
			break;

			case 9:
				if(!mainMenuScript.wobblerContainer.animation.isPlaying)
				{
					mainMenuScript.wobblerContainer.SetActive(false);

					// Play Credit
					creditPanelScript.CreditPanelIn();
					mainMenuStatus = 0;
				}
			break;

			case 10:
				if(!mainMenuScript.mainMenuTimerScript.animation.isPlaying)
				{
					mainMenuScript.mainMenuTimerScript.TimerOut();
					mainMenuStatus = 11;
				}
			break;

			case 11:
				if(!mainMenuScript.wobblerContainer.animation.isPlaying)
				{
					mainMenuScript.wobblerContainer.SetActive(false);

					// gameMode 0 opens the normal time panel with the switch upright. Any other
					// mode opens the endless panel with the switch turned 180 degrees.
					if( mainMenuScript.gameManagerScript.gameMode == 0 )
					{
						timePanelScript.TimerPanelIn();
						timePanelSwitchScript.transform.rotation = Quaternion.identity;
					}
					else
					{
						timePanelEndlessRunnerScript.TimerPanelIn();
						timePanelSwitchScript.transform.rotation = Quaternion.Euler(0f, 0f, -180f);
					}

					mainMenuStatus = 0;
				}
			break;

			case 12:
				if(!mainMenuIcons[4].animation.isPlaying)
				{
					// Share returns to status 1, so the menu takes touches again at once.
					ShareGame();
					mainMenuStatus = 1;
				}
			break;
		}
	}

	private void ShareGame()
	{
		// Builds a plain-text ACTION_SEND intent and starts it from Unity's current activity.
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("setType", "text/plain");
		// Each link drops the first nine characters of the stored string and gets a fixed prefix.
		// Substring throws if the stored string is shorter than nine characters.
		string pro = "http://play.google.com/store/apps/" + mainMenuScript.gameManagerScript.linkToProPurchase.Substring(9, (mainMenuScript.gameManagerScript.linkToProPurchase.Length - 9));
		string free = "http://play.google.com/store/apps/" + mainMenuScript.gameManagerScript.linkToFree.Substring(9, (mainMenuScript.gameManagerScript.linkToFree.Length - 9));

		// The pro flag decides the subject and which link comes first in the text.
		if(mainMenuScript.gameManagerScript.isProVersion)
		{
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "I want to share this game, RUNAWAY BABY PRO, with you.");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Get it from Google Play Store. \n"+pro+"\n\n or ... Get the FREE version from Google Play Store. \n"+free);		
		}
		else
		{
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "I want to share this game, RUNAWAY BABY, with you.");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Get it from Google Play Store. \n"+free+"\n\n or ... Get the PRO version from Google Play Store. \n"+pro);		
		}
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("startActivity",intentObject);
	}


	void Update () 
	{
		// Touches are read only in idle status 1, so taps made during a transition are ignored.
		if(mainMenuStatus == 1 && Input.touchCount > 0)
		{
			int count = Input.touchCount;
			for(int f = 0; f < count; f ++)
			{
				Touch touch = Input.GetTouch(f);
				if(touch.phase == TouchPhase.Began)
				{
					Ray touchCameraUI= cameraUI.camera.ScreenPointToRay(touch.position);
					// We'll also store the hit back from the raycast as "hit", just in case we hit an object.
					RaycastHit hit;
					
					if (Physics.Raycast(touchCameraUI,out hit, 20f, layerMask))
					{
						// The ids are 0 play, 1 settings, 2 info, 3 credit, 4 share, 5 timer, 6
						// reset and 7 the pro or free link; any other value does nothing.
						switch((int)hit.collider.rigidbody.drag)
						{
							case 0:// play
								mainMenuStatus = 2;
								mainMenuScript.mainMenuBtns[1].animation.Play("btnSettingsOut");
								mainMenuScript.mainMenuBtns[2].animation.Play("btnHelpOut");
								mainMenuIcons[0].animation.Play("btnPlayClick");

								// stop rolling sound
								mainMenuScript.rollingSource.Stop();
								MenuItemsOut();

								// disable banner idle checker
								mainMenuScript.gameManagerScript.adNetworkManagerScript.bannerIdleCheckerScript.DisableBannerIdleChecker();

								// fade out music
								if(mainMenuScript.music.gameObject.activeSelf == true)
								{
									musicMainMenu scriptMusic = mainMenuScript.music.GetComponent<musicMainMenu>();

									scriptMusic.decreaseVolumnTime = Time.time;
									scriptMusic.decreaseVolumnSpeed = 1f;
								}
							break;

							case 1:// settings
								mainMenuStatus = 4;
								mainMenuScript.mainMenuBtns[0].animation.Play("btnPlayOut");
								mainMenuScript.mainMenuBtns[2].animation.Play("btnHelpOut");
								mainMenuIcons[1].animation.Play("btnSettingsClick");
								MenuItemsOut();
							break;

							case 2:// info
								mainMenuStatus = 6;
								mainMenuScript.mainMenuBtns[0].animation.Play("btnPlayOut");
								mainMenuScript.mainMenuBtns[1].animation.Play("btnSettingsOut");
								mainMenuIcons[2].animation.Play("btnHelpClick");
								MenuItemsOut();
							break;

							case 3:// credit
								mainMenuStatus = 8;
								mainMenuScript.mainMenuBtns[0].animation.Play("btnPlayOut");
								mainMenuScript.mainMenuBtns[1].animation.Play("btnSettingsOut");
								mainMenuScript.mainMenuBtns[2].animation.Play("btnHelpOut");
								mainMenuIcons[3].animation.Play();
								MenuItemsOut();
							break;

							// Share leaves the menu in place and plays only its icon, which
							// FixedUpdate case 12 waits for.
							case 4:// share
								mainMenuStatus = 12;
								mainMenuScript.gameManagerScript.audio.Play();
								mainMenuIcons[4].animation.Play();
							break;

							case 5:// timer
								mainMenuStatus = 10;
								mainMenuScript.mainMenuBtns[0].animation.Play("btnPlayOut");
								mainMenuScript.mainMenuBtns[1].animation.Play("btnSettingsOut");
								mainMenuScript.mainMenuBtns[2].animation.Play("btnHelpOut");
								mainMenuScript.mainMenuTimerScript.animation.Play();
								MenuItemsOut();
							break;

							case 6:// reset
								// Reset sets status 0 before MenuItemsOut, so the timer and square
								// buttons play out normally, and then opens the end game warning.
								mainMenuStatus = 0;
								mainMenuScript.gameManagerScript.audio.Play();
								mainMenuScript.mainMenuBtns[0].animation.Play("btnPlayOut");
								mainMenuScript.mainMenuBtns[1].animation.Play("btnSettingsOut");
								mainMenuScript.mainMenuBtns[2].animation.Play("btnHelpOut");
								MenuItemsOut();

								infoMenuScript.endGameWarningScript.EndGamePanelIn();
							break;

							case 7:// pro or free panel
								if(infoMenuScript.gameManagerScript.isProVersion)
									Application.OpenURL(mainMenuScript.gameManagerScript.linkToProPurchase);
								else
									Application.OpenURL(mainMenuScript.gameManagerScript.linkToFree);
							break;
						}

					}
					// The loop stops after the first touch that began, hit or not, so only one
					// press is handled per frame.
					break;
				}
			}
		}
	}

// main functions ===================================================================================
// main functions ===================================================================================
	public void ActivateMainMenuWobbler()
	{
		// main menu btn
		mainMenuScript.mainMenuBtns[1].SetActive(false);
		mainMenuScript.mainMenuBtns[2].SetActive(false);

		mainMenuScript.menuBtnContainer.SetActive(true);

		// wobbler logo
		mainMenuScript.wobblerContainer.SetActive(true);
		mainMenuScript.wobblerContainer.animation.Play("wobblerLogoIn");

		// btn
		mainMenuScript.mainMenuBtns[0].animation.Play("btnPlayIn");
		// Invoke finds these methods by name, so the names must match the method names. Settings
		// appears after 0.1 s, help after 0.2 s and the quit button after 1 s.
		Invoke("btnSettingsIn", 0.1f);
		Invoke("btnHelpIn", 0.2f);

		mainMenuScript.squareIconsScript.SquareBtnIn();
		mainMenuScript.mainMenuTimerScript.TimerIn();

		// Input opens at once, while the buttons are still animating in.
		mainMenuStatus = 1;

		// badge
		if(mainMenuScript.gameManagerScript.GetLevelCompleteTime(1) != 0)
		{
			mainMenuScript.badge.gameObject.animation.Play("badgeIn");
		}

		Invoke("ActivateQuitBtn", 1f);
	}

	private void btnSettingsIn()
	{
		mainMenuScript.mainMenuBtns[1].SetActive(true);
		mainMenuScript.mainMenuBtns[1].animation.Play("btnSettingsIn");
	}
	private void btnHelpIn()
	{
		mainMenuScript.mainMenuBtns[2].SetActive(true);
		mainMenuScript.mainMenuBtns[2].animation.Play("btnHelpIn");
	}

	private void MenuItemsOut()
	{
		// Cancels the delayed calls from ActivateMainMenuWobbler, so a quick tap cannot bring
		// buttons or the quit button back during the exit.
		CancelInvoke();
		mainMenuScript.quitBtn.gameObject.SetActive(false);
		mainMenuScript.gameManagerScript.audio.Play();
		// Callers set mainMenuStatus before calling this. Status 10 skips TimerOut here because
		// FixedUpdate case 10 calls it later. Status 8 passes true to SquareBtnOut.
		if(mainMenuStatus != 10)
		{
			mainMenuScript.mainMenuTimerScript.TimerOut();
		}

		if(mainMenuStatus != 8)
		{
			mainMenuScript.squareIconsScript.SquareBtnOut(false);
		}
		else
		{
			mainMenuScript.squareIconsScript.SquareBtnOut(true);
		}


		// badge
		if(mainMenuScript.gameManagerScript.GetLevelCompleteTime(1) != 0)
		{
			mainMenuScript.badge.gameObject.animation.Play("badgeOut");
		}

		// FixedUpdate cases 5, 7, 9 and 11 wait for this animation to stop.
		mainMenuScript.wobblerContainer.animation.Play("wobblerLogoOut");
	}

	private void ActivateQuitBtn()
	{
		mainMenuScript.quitBtn.gameObject.SetActive(true);
	}
}
