/*
 * Runs an end-of-trial sequence as a state machine stepped in FixedUpdate on scaled game time.
 * InitializePanel sizes the panel for the screen type, records the main camera's pose and sets the
 * clock for state 1. State 1 eases the camera toward cameraTargetObj, narrows its field of view
 * from 60 to 40 and pushes a dummy cart forward over ten seconds. The panel then drops, and a
 * continue button opens. A tap on the button closes it, raises the panel and opens the pro-version
 * panel. Nothing in this class sets states 6 or 8. From those states it places the time panel's
 * continue button, or covers the screen and loads the main menu.
 */
using UnityEngine;

public class info_endTrialPanel : MonoBehaviour
{
	public int status = 2; //0 idle, 1 camera turning, 2 returnBtnWaitTime, 3 showReturnBtn, 4 getoutBtn Clicked
	
	public infoMenu infoMenuScript;
	public Transform continueBtn;
	public Transform timePanelContinueBtnPos;
	
	float cameraAnimationDuration = 10;
	public float nextStartTime;
	
	public Camera CameraUI;
	
	bool btnPressed;
	public timePanel timePanelScript;
	
	// 相机动画
	Transform cameraMain;
	public Transform cameraTargetObj;
	Vector3 cameraStartPos;
	Quaternion cameraStartRot;
	public Transform dummyShoppingCart;
	Vector3 dummyShoppingCartTargetPos;
	Vector3 dummyShoppingCartStartPos;
	
	/// <summary>
	/// Only colliders on layer 12 are hit by the UI raycast.
	/// </summary>
	int layerMaskUI = 1 << 12;
	
	Touch touch;
	Ray ray;
	RaycastHit hitInfo;
	
	void FixedUpdate()
	{
		float animationPercent;
		switch (status)
		{
		case 1: //相机动画摆至最终位置
			// nextStartTime holds the end time, so this gives the fraction elapsed. For example,
			// with 4 of 10 seconds left it is (10-4)/10 = 0.6, which SmoothStep eases to 0.648.
			animationPercent = (cameraAnimationDuration - (nextStartTime - Time.time)) / cameraAnimationDuration;
			if (animationPercent <= 1)
			{
				animationPercent = Mathf.SmoothStep(0, 1, animationPercent);
				cameraMain.position = Vector3.Lerp(cameraStartPos, cameraTargetObj.position, animationPercent);
				cameraMain.rotation = Quaternion.Lerp(cameraStartRot, cameraTargetObj.rotation, animationPercent);
				cameraMain.camera.fieldOfView = Mathf.Lerp(60, 40, animationPercent);
				dummyShoppingCart.position = Vector3.Lerp(dummyShoppingCartStartPos, dummyShoppingCartTargetPos, animationPercent);
			}
			else
			{ //相机已到最终位置
				animation.Play("trialPanelDown");
				// nextStartTime is reused as a two-second wait before the continue button opens.
				nextStartTime = Time.time + 2;
				status = 2;
				infoMenuScript.audio.Play();
				infoMenuScript.commandCenterScript.shoppingCartScript.musicPlayScript.PlayMusicWithoutIcon();
			}
			break;
		case 2: //continue按钮等候落幕
			if (Time.time > nextStartTime)
			{
				status = 3;
				animation.Play("trialContinueBtnOpen");
				infoMenuScript.commandCenterScript.PlaySoundEffects(infoMenuScript.commandCenterScript.levelChangeClip, 1);
			}
			break;
		case 3: //检查按钮是否被点击
			// Touches are ignored while any clip is playing, so a tap during the opening animation
			// does nothing.
			if (!animation.isPlaying && Input.touchCount > 0)
			{
				int iTouch = Input.touchCount;
				for (int i = 0; i < iTouch; i++)
				{
					touch = Input.GetTouch(i);
					if (touch.phase == TouchPhase.Began)
					{
						ray = infoMenuScript.cameraUI.camera.ScreenPointToRay(touch.position);
						if (Physics.Raycast(ray, out hitInfo, 20, layerMaskUI))
						{
							// Buttons are told apart by their rigidbody's drag cast to int, so the
							// hit collider must have a rigidbody that carries the value 99.
							if ((int)hitInfo.collider.rigidbody.drag == 99)
							{
								btnPressed = true;
								infoMenuScript.gameManagerScript.audio.Play();
								animation.Play("trialContinueBtnClose");
								status = 4;
							}
						}
					}
					// Once the button is pressed, the remaining touches are not examined.
					if (btnPressed) break;
				}
			}
			break;
		case 4: //continue按钮退场
			if (!animation.isPlaying)
			{
				animation.Play("trialPanelUP");
				status = 5;
			}
			break;
		case 5: //巨幅界面落幕
			if (!animation.isPlaying)
			{
				// The pro-version panel gets a reference to this panel before it is opened with
				// mode 3.
				infoMenuScript.proVersionPanelScript.endTrialPanelScript = this;
				infoMenuScript.proVersionPanelScript.ProVersionPanelIn(3);
				infoMenuScript.commandCenterScript.PlaySoundEffects(infoMenuScript.commandCenterScript.levelChangeClip, 1);
				status = 0;
			}
			break;
		case 6: //wait for the time panel animation to finish
			if (!timePanelScript.animation.isPlaying)
			{
				status = 7;
			}
			break;
		case 7: //continue按钮落下和透视适应
			// Half the vertical gap between the UI camera's bottom screen edge, at the button's
			// depth, and the saved button position. Adding it moves the position halfway toward
			// that edge.
			animationPercent = (CameraUI.ScreenToWorldPoint(new Vector3(0, 0, timePanelContinueBtnPos.position.z)).y - timePanelContinueBtnPos.position.y) * .5f;
			timePanelContinueBtnPos.position = timePanelContinueBtnPos.position + Vector3.up * animationPercent;
			continueBtn.position = timePanelContinueBtnPos.position;
			animation.Play("trialContinueBtnOpen");
			infoMenuScript.commandCenterScript.PlaySoundEffects(infoMenuScript.commandCenterScript.levelChangeClip, 1);
			status = 0;
			break;
		case 8: //wait, then cover the screen
			if (!timePanelScript.animation.isPlaying && Time.time > nextStartTime)
			{
				status = 9;
				infoMenuScript.bgPlaneScript.FadeIn();
			}
			break;
		case 9: //等待停止过场动画
			// bgPlane's status is back at 0 only after FadeIn has finished covering, so the new
			// game is set up and the menu loads behind the cover.
			if (infoMenuScript.bgPlaneScript.status == 0)
			{
				infoMenuScript.gameManagerScript.SetupNewGame();
				gameObject.SetActive(false);
				status = 0;
				Application.LoadLevel("mainMenu");
			}
			break;
		}
	}
	
	public void ShowTimePanel()
	{
		timePanelScript.cameraUI = CameraUI;
		timePanelScript.infoMenuScript = infoMenuScript;
		timePanelScript.UpdateTimeCard();
		timePanelScript.endTriaPanelScript = this;
		// The time panel's world position takes the numeric values of its localPosition, and its
		// rotation is reset.
		timePanelScript.transform.position = timePanelScript.transform.localPosition;
		timePanelScript.transform.rotation = Quaternion.identity;
		timePanelScript.TimerPanelIn();
	}
	
	public void InitializePanel()
	{ //变换界面本体和排行榜图形维数和位置
		// The scales are: large wide, panel 0.8 and time panel 0.1; large narrow, 0.7 and 0.09;
		// small wide, time panel 0.113 with the panel unchanged; small narrow, 0.9 and 0.1. On
		// small screens the time panel also moves up 0.057 in its own space.
		if (infoMenuScript.gameManagerScript.isLargeScreen)
		{
			if (infoMenuScript.gameManagerScript.isWideScreen)
			{
				transform.localScale = Vector3.one * .8f;
				timePanelScript.transform.localScale = Vector3.one * .1f;
			}
			else
			{
				transform.localScale = Vector3.one * .7f;
				timePanelScript.transform.localScale = Vector3.one * .09f;
			}
		}
		else
		{
			if (infoMenuScript.gameManagerScript.isWideScreen)
			{
				timePanelScript.transform.localScale = Vector3.one * .113f;
				timePanelScript.transform.Translate(Vector3.up * .057f);
			}
			else
			{
				transform.localScale = Vector3.one * .9f;
				timePanelScript.transform.localScale = Vector3.one * .1f;
				timePanelScript.transform.Translate(Vector3.up * .057f);
			}
		}
		
		cameraMain = Camera.main.transform;
		cameraStartPos = cameraMain.position;
		cameraStartRot = cameraMain.rotation;
		// The ten-second clock for state 1 starts here on Time.time, so it pauses while timeScale
		// is 0.
		nextStartTime = Time.time + cameraAnimationDuration;
		transform.position = transform.localPosition;
		transform.rotation = Quaternion.Euler(0, 180, 0);
		dummyShoppingCart.gameObject.SetActive(true);
		dummyShoppingCartStartPos = dummyShoppingCart.position;
		// The cart's target is 200 units along its own forward axis, measured from where it
		// starts.
		dummyShoppingCartTargetPos = dummyShoppingCart.TransformPoint(0, 0, 200);
		gameObject.SetActive(true);
	}
}
