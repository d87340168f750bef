/*
 * Runs a yes/no panel for ending the game, on real time. EndGamePanelIn resets both buttons and
 * scales the panel in. Touches are then raycast on layer 12, where a hit rigidbody's drag of 0
 * means yes and 1 means no. The chosen button bounces to 1.3, down to 0.7 and back to 1. "No"
 * shrinks the panel away. In the "play" scene it then restores the pause panel and in-game UI; in
 * other scenes it reactivates the main menu wobbler. "Yes" covers the screen first. From "play" it
 * then saves records and loads the main menu; from any other scene it quits.
 */
using UnityEngine;

public class info_endGameWarning : MonoBehaviour
{
	public Transform yesBtn;
	public Transform noBtn;
	Transform myTransform;
	
	int status; //0 idle, 1 on
	float lastRealTime;
	public Vector3 onScreenScale;
	
	infoMenu infoMenuScript;
	
	Transform btnToShrink;
	
	int bouncePhase;
	
	void Awake()
	{
		myTransform = transform;
		// infoMenu is read from the parent, so this object must sit under an object that carries
		// an infoMenu.
		infoMenuScript = transform.parent.GetComponent<infoMenu>();
	}
	
	Touch touch;
	Ray ray;
	RaycastHit hitInfo;
	int layerMask = 1 << 12;
	void Update()
	{
		switch (status)
		{
		case 1: //进场
			// The factor is ten times the last real frame delta, which is why lastRealTime is
			// refreshed every frame.
			myTransform.localScale = Vector3.Lerp(myTransform.localScale, onScreenScale, (Time.realtimeSinceStartup - lastRealTime) * 10);
			if (myTransform.localScale.x > onScreenScale.x - .01f)
			{
				status = 2;
			}
			lastRealTime = Time.realtimeSinceStartup;
			break;
		case 2: //检查用户输入
			if (Input.touchCount > 0)
			{
				int iTouch = Input.touchCount;
				bool stopLoop = false;
				for (int i = 0; i < iTouch; i++)
				{
					touch = Input.GetTouch(i);
					if (touch.phase == TouchPhase.Began)
					{
						ray = infoMenuScript.cameraUI.camera.ScreenPointToRay(touch.position);
						if (Physics.Raycast(ray, out hitInfo, 20, layerMask))
						{
							switch ((int)hitInfo.collider.rigidbody.drag)
							{
							case 0: //yes
								// Only a yes hit ends the loop; after a no hit, the remaining
								// touches this frame are still examined.
								stopLoop = true;
								infoMenuScript.gameManagerScript.audio.Play();
								lastRealTime = Time.realtimeSinceStartup;
								btnToShrink = yesBtn;
								status = 3;
								infoMenuScript.gameManagerScript.adNetworkManagerScript.bannerIdleCheckerScript.DisableBannerIdleChecker();
								break;
							case 1: //no
								infoMenuScript.gameManagerScript.audio.Play();
								lastRealTime = Time.realtimeSinceStartup;
								btnToShrink = noBtn;
								status = 3;
								break;
							}
						}
					}
					if (stopLoop) break;
				}
			}
			break;
		case 3: //panel 消失步骤
			switch (bouncePhase)
			{
			case 0: //被点击的物体的缩放
				// The factor is 25 times the frame delta. The thresholds 1.29, 0.71 and 0.99 sit
				// just short of their targets because a lerp only approaches its target.
				btnToShrink.localScale = Vector3.Lerp(btnToShrink.localScale, Vector3.one * 1.3f, (Time.realtimeSinceStartup - lastRealTime) * 25);
				if (btnToShrink.localScale.y > 1.29f)
				{
					bouncePhase = 1;
				}
				break;
			case 1:
				btnToShrink.localScale = Vector3.Lerp(btnToShrink.localScale, Vector3.one * .7f, (Time.realtimeSinceStartup - lastRealTime) * 25);
				if (btnToShrink.localScale.y < .71f)
				{
					bouncePhase = 2;
				}
				break;
			case 2:
				btnToShrink.localScale = Vector3.Lerp(btnToShrink.localScale, Vector3.one, (Time.realtimeSinceStartup - lastRealTime) * 25);
				if (btnToShrink.localScale.y > .99f)
				{
					if (btnToShrink == yesBtn)
					{ //进过场
						bouncePhase = 4;
						// In mainMenu the cover's loading graphic is hidden; in other scenes the
						// music player object is hidden instead.
						if (Application.loadedLevelName == "mainMenu")
						{
							infoMenuScript.bgPlaneScript.loading.gameObject.SetActive(false);
						}
						else
						{
							infoMenuScript.commandCenterScript.shoppingCartScript.musicPlayScript.gameObject.SetActive(false);
						}
						infoMenuScript.bgPlaneScript.FadeIn();
					}
					else
					{
						bouncePhase = 3;
					}
				}
				break;
			case 3: //no按键后的消除 回到off状态
				myTransform.localScale = Vector3.Lerp(myTransform.localScale, Vector3.zero, (Time.realtimeSinceStartup - lastRealTime) * 20);
				if (myTransform.localScale.x < .1f)
				{
					if (Application.loadedLevelName == "play")
					{
						infoMenuScript.pausePanelScript.PausePanelIn();
						infoMenuScript.commandCenterScript.shoppingCartScript.UI_ingameScript.UIIn();
						myTransform.localScale = Vector3.zero;
						if (infoMenuScript.gameManagerScript.controlMode == 1)
						{ //显示方向按键
							infoMenuScript.commandCenterScript.shoppingCartScript.UI_ingameScript.leftRightBtnsScript.leftRightBtnsIn();
						}
					}
					else
					{
						infoMenuScript.inputManager_mainMenuScript.ActivateMainMenuWobbler();
					}
					gameObject.SetActive(false);
				}
				break;
			case 4: //yes按界面后的消除
				myTransform.localScale = Vector3.Lerp(myTransform.localScale, Vector3.zero, (Time.realtimeSinceStartup - lastRealTime) * 20);
				// Waits both for the panel to vanish and for bgPlane to finish covering the
				// screen.
				if (myTransform.localScale.x < .001f && infoMenuScript.bgPlaneScript.status == 0)
				{
					if (Application.loadedLevelName == "play")
					{
						bool saveRecord = false; //save data if new longest
						// The level time is captured before SetupNewGame runs.
						int playTime = infoMenuScript.gameManagerScript.GetCurrentLevelTime();
						infoMenuScript.gameManagerScript.SetupNewGame();
						shoppingCart shoppingCartScript = infoMenuScript.commandCenterScript.shoppingCartScript;
						// At level 7 and above without the pro version, no longest time is
						// recorded.
						if (infoMenuScript.gameManagerScript.GetLevelNum(shoppingCartScript.currentRoadBlockScript.levelSettingsScript) >= 7
						    && !infoMenuScript.gameManagerScript.isProVersion)
						{ //trial version
							
						}
						else
						{ //pro version
							if (playTime > infoMenuScript.gameManagerScript.GetLevelLongestTime(
						infoMenuScript.gameManagerScript.GetLevelNum(shoppingCartScript.currentRoadBlockScript.levelSettingsScript)))
							{
								infoMenuScript.gameManagerScript.SetLevelLongestTime(shoppingCartScript.currentRoadBlockScript.levelSettingsScript.levelNum, playTime, true, true);
								saveRecord = true;
							}
						}
						if (infoMenuScript.gameManagerScript.playerSound != PlayerPrefs.GetInt("playerSound"))
						{
							PlayerPrefs.SetInt("playerSound", infoMenuScript.gameManagerScript.playerSound);
							saveRecord = true;
						}
						if (saveRecord)
						{
							PlayerPrefs.Save();
						}
						// timeScale is set back to 1 before the scene changes or the application
						// quits.
						Time.timeScale = 1;
						myTransform.localScale = Vector3.zero;
						gameObject.SetActive(false);
						Application.LoadLevel("mainMenu");
					}
					else
					{
						infoMenuScript.gameManagerScript.SetupNewGame();
						Time.timeScale = 1;
						myTransform.localScale = Vector3.zero;
						gameObject.SetActive(false);
						Application.Quit();
					}
				}
				break;
			}
			// Refreshing lastRealTime after every bounce phase keeps each factor tied to the last
			// frame's delta only.
			lastRealTime = Time.realtimeSinceStartup;
			break;
		}
	}
	
	public void EndGamePanelIn()
	{
		status = 1;
		lastRealTime = Time.realtimeSinceStartup;
		bouncePhase = 0;
		btnToShrink = null;
		yesBtn.localScale = Vector3.one;
		noBtn.localScale = Vector3.one;
		gameObject.SetActive(true);
	}
}
