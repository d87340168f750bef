/*
 * Drives the in-game pause panel as a state machine run from Update on real time. Status 1 drops
 * the panel in with a bounce and waits for a tap, status 2 pulses the tapped button, status 3
 * slides the panel off, and status 4 runs a countdown before play resumes. PausePanelIn must be
 * called first, since it resets every phase, timer and countdown object. PausePanelOut starts the
 * exit, and the button pulse also ends by calling it. When the exit ends, the pressed button
 * decides the next panel: settings, help or the end-game warning, or with no button, the
 * countdown.
 */
using UnityEngine;

public class info_pausePanel : MonoBehaviour {
public infoMenu infoMenuScript;
	public Transform offScreenHelper, lowPosHelper, highPosHelper, leftChain, rightChain, pausePanel, posHelper, settingsBtn, helpBtn, endBtn;
	public GameObject[] countDownNum;
	public Transform countDown;
	int activeCountDownNum;
	public Vector3 onScreenPos, offScreenPos, lowPos, highPos;
	float lastRealTime;
	/// <summary>
	/// status: 0 idle, 1 entering or waiting for a tap, 2 button pulse, 3 exiting, 4 countdown.
	/// transitionPhase is shared by status 2 and status 4.
	/// </summary>
	public int status=0, transitionPhase=1;
	int pauseMenuInPhase=1;
	Transform myTransform;
	float actionStartTime, lerpPercent;
	bool isSwayingLeft, isFlashingOn;
	float swayStartTime;
	Vector3 newPos;
	float swayPercent;
	float flashStartTime, flashPercent;
	public babyIK babyIKScript;
	Touch touch;
	Ray ray;
	RaycastHit hitInfo;
	Transform btnPressed;
	/// <summary>
	/// Raycasts only hit colliders on layer 12.
	/// </summary>
	int layerMask=1<<12;
    void Start() {
myTransform=transform;
}
void Update() {
if(status==1){//in progress
	switch(pauseMenuInPhase){
	case 1:
		// On levels 9 and 15 the ray gun ammo display plays out alongside the panel, by sampling
		// its clip at the real time since the panel started. Sampling stops once the child's x
		// scale is no longer positive or the display is inactive.
		switch(infoMenuScript.commandCenterScript.shoppingCartScript.currentRoadBlockScript.levelSettingsScript.levelNum){
		case 9:				
		case 15:
			if(babyIKScript.babyAmmoDisplay!=null){
				if(babyIKScript.babyAmmoDisplay.transform.GetChild(0).localScale.x>0 && babyIKScript.babyAmmoDisplay.activeSelf){
					babyIKScript.babyAmmoDisplay.SampleAnimation(babyIKScript.rayGunDisplayOutClip, (Time.realtimeSinceStartup-actionStartTime));
				}
			}
			break;
		}
		// Real time keeps these animations running whatever Time.timeScale is. ×3 makes this drop
		// take a third of a second; for example, 0.2 s elapsed gives 0.6.
		lerpPercent=(Time.realtimeSinceStartup-actionStartTime)*3;
		if(lerpPercent<=1){
			newPos=myTransform.position;
			// Phases 1 to 4 move only y: off screen to low, low up to high, high down to half of
			// low, then to the rest position. The whole bounce takes about 1.67 s (1/3 + 1/3 + 1/2
			// + 1/2).
			newPos.y=Mathf.SmoothStep(offScreenPos.y, lowPos.y, lerpPercent);
			myTransform.position=newPos;
		}else{
			pauseMenuInPhase=2;
			actionStartTime=Time.realtimeSinceStartup;
		}
		break;
	case 2:			
		lerpPercent=(Time.realtimeSinceStartup-actionStartTime)*3;
		if(lerpPercent<=1){
			newPos=myTransform.position;
			newPos.y=Mathf.SmoothStep(lowPos.y, highPos.y, lerpPercent);
			myTransform.position=newPos;
		}else{
			pauseMenuInPhase=3;
			actionStartTime=Time.realtimeSinceStartup;
		}
		break;
	case 3:			
		lerpPercent=(Time.realtimeSinceStartup-actionStartTime)*2;
		if(lerpPercent<=1){
			newPos=myTransform.position;
			newPos.y=Mathf.SmoothStep(highPos.y, lowPos.y*.5f, lerpPercent);
			myTransform.position=newPos;
		}else{
			pauseMenuInPhase=4;
			actionStartTime=Time.realtimeSinceStartup;
		}
		break;
	case 4:			
		lerpPercent=(Time.realtimeSinceStartup-actionStartTime)*2;
		if(lerpPercent<=1){
			newPos=myTransform.position;
			newPos.y=Mathf.SmoothStep(lowPos.y*.5f, onScreenPos.y, lerpPercent);
			myTransform.position=newPos;
		}else{
			pauseMenuInPhase=5;
		}
		break;
	}
	// Taps are checked throughout status 1, even while the panel is still dropping. Buttons are
	// told apart by their rigidbody drag cast to int: 0 settings, 1 help, 2 end, and 88 clears the
	// selection. Only the first touch that hits a button is used.
	if(Input.touchCount>0){
		for(int i=0, j=Input.touchCount;i<j;i++){
			touch=Input.GetTouch(i);
			if(touch.phase==TouchPhase.Began){
				ray=infoMenuScript.cameraUI.camera.ScreenPointToRay(touch.position);
				if(Physics.Raycast(ray, out hitInfo, 20, layerMask)){
					switch((int)hitInfo.collider.rigidbody.drag){
					case 0:
						btnPressed=settingsBtn;
						infoMenuScript.gameManagerScript.audio.Play();
						status=2;
						break;
					case 1:
						btnPressed=helpBtn;
						infoMenuScript.gameManagerScript.audio.Play();
						status=2;
						break;
					case 2:
						btnPressed=endBtn;
						infoMenuScript.gameManagerScript.audio.Play();
						status=2;
						break;
					case 88:
						btnPressed=null;
						break;
					}
				}
			}
			if(btnPressed!=null){
				break;
			}
		}
	}
}else if(status==2){//menu btn selected
	switch(transitionPhase){
	case 1:
		// Frame-rate independent ease: the step is frame time × 15, so at 60 fps each frame closes
		// about a quarter of the gap to 1.5. lastRealTime, set at the end of every Update,
		// supplies that frame time.
		btnPressed.localScale=Vector3.Lerp(btnPressed.localScale, Vector3.one*1.5f, (Time.realtimeSinceStartup-lastRealTime)*15.0f);
		if(btnPressed.localScale.x>1.49f){
			transitionPhase=2;
		}
		break;
	case 2:
		btnPressed.localScale=Vector3.Lerp(btnPressed.localScale, Vector3.one, (Time.realtimeSinceStartup-lastRealTime)*15.0f);
		// Near 1 the button is snapped to exactly 1, the in-game UI and left/right buttons are
		// sent out, and PausePanelOut switches to status 3, ending the pulse.
		if(btnPressed.localScale.x<1.01f){
			btnPressed.localScale=Vector3.one;
			infoMenuScript.commandCenterScript.shoppingCartScript.UI_ingameScript.UIOut();
			PausePanelOut();
			infoMenuScript.commandCenterScript.shoppingCartScript.UI_ingameScript.leftRightBtnsScript.leftRightBtnOut();
		}
		break;
	}
}else if(status==3){//out
	// The exit slide takes 0.2 s (×5), from the rest position to off screen.
	lerpPercent=(Time.realtimeSinceStartup-actionStartTime)*5;
	if(lerpPercent<=1){
		myTransform.position=Vector3.Lerp(onScreenPos, offScreenPos, lerpPercent);
	}else{
		// End opens the end-game warning, drag 0 or 1 opens settings or help, and no button
		// resumes play through the countdown.
		if(btnPressed!=endBtn){
			if(btnPressed!=null){
				switch((int)btnPressed.rigidbody.drag){
				case 0:
					gameObject.SetActive(false);
					status=0;
					infoMenuScript.settingsPanelScript.SettingsPanelIn();
					gameObject.SetActive(false);
					break;
				case 1:
					gameObject.SetActive(false);
					status=0;
					infoMenuScript.info_helpPanelScript.HelpPanelIn();
					gameObject.SetActive(false);
					break;
				}
			}else{
				// Resuming shows the countdown, starting at number index 3 with the traffic light
				// sound.
				status=4;
				infoMenuScript.commandCenterScript.PlaySoundEffects(infoMenuScript.commandCenterScript.trafficLightSound[0], 1);
				countDown.gameObject.SetActive(true);
				transitionPhase=1;
				countDownNum[3].SetActive(true);
				activeCountDownNum=3;
				actionStartTime=Time.realtimeSinceStartup;
			}
		}else{
			gameObject.SetActive(false);
			infoMenuScript.endGameWarningScript.EndGamePanelIn();
			status=0;
		}
	}
}else if(status==4){//countdown to start play
	switch(transitionPhase){
	case 1:
		// Each number grows from 0 to full size in a third of a second, then shrinks back in
		// another third.
		lerpPercent=(Time.realtimeSinceStartup-actionStartTime)*3;
		if(lerpPercent<1){
			countDown.localScale=Vector3.one*Mathf.SmoothStep(0, 1, lerpPercent);
		}else{
			transitionPhase=2;
			actionStartTime=Time.realtimeSinceStartup;
		}
		break;
	case 2:
		lerpPercent=(Time.realtimeSinceStartup-actionStartTime)*3;
		if(lerpPercent<1){
			countDown.localScale=Vector3.one*Mathf.SmoothStep(1, 0, lerpPercent);
		}else{
			// After a number shrinks it is hidden and the index steps down. Indices 3, 2 and 1 are
			// shown, each with the sound, so about 2 s pass before index 0 ends the countdown.
			countDownNum[activeCountDownNum].SetActive(false);
			activeCountDownNum--;
			if(activeCountDownNum>0){
				infoMenuScript.commandCenterScript.PlaySoundEffects(infoMenuScript.commandCenterScript.trafficLightSound[0], 1);
				countDownNum[activeCountDownNum].SetActive(true);
				transitionPhase=1;
				actionStartTime=Time.realtimeSinceStartup;
			}else{//countdown ended
                // Normal time and game sound return, touch input is reset and the emergency stop
                // button gets its off material back. On levels 9 and 15 the ray gun display is
                // enlarged again if it is active.
                Time.timeScale=1;
				infoMenuScript.commandCenterScript.shoppingCartScript.inputManagerScript.ToggleGameSound(true);
				shoppingCart shoppingCartScript=infoMenuScript.commandCenterScript.shoppingCartScript;
				shoppingCartScript.inputManagerScript.ResetTouch();
				shoppingCartScript.UI_ingameScript.emergencyStopBtn.renderer.material=shoppingCartScript.UI_ingameScript.emergencyStopMatOff;
				switch(shoppingCartScript.currentRoadBlockScript.levelSettingsScript.levelNum){
				case 9:				
				case 15:
					if(shoppingCartScript.babyIKScript.babyAmmoDisplay!=null && shoppingCartScript.babyIKScript.babyAmmoDisplay.activeSelf){
						shoppingCartScript.babyIKScript.babyAmmoDisplay.animation.Play("rayGunDisplayEnlarge");
					}
					break;
				}
                gameObject.SetActive(false);
				status=0;
			}
		}
		break;
	}
}
// Except during the countdown, the chains sway between +2 and -2 degrees about z, one swing per
// 1/0.3 ≈ 3.3 s. The right chain copies the left, and the panel follows posHelper.
if(status!=4){
	swayPercent=(Time.realtimeSinceStartup-swayStartTime)*.3f;
	if(isSwayingLeft){
		if(swayPercent<=1){
			leftChain.rotation=Quaternion.Euler(0, 0, Mathf.SmoothStep(2, -2, swayPercent));
		}else{
			isSwayingLeft=false;
			swayStartTime=Time.realtimeSinceStartup;
		}
	}else{
		if(swayPercent<=1){
			leftChain.rotation=Quaternion.Euler(0, 0, Mathf.SmoothStep(-2, 2, swayPercent));
		}else{
			isSwayingLeft=true;
			swayStartTime=Time.realtimeSinceStartup;
		}
	}
	rightChain.rotation=leftChain.rotation;
	pausePanel.position=posHelper.position;
}
// The emergency stop material's _Blend float ramps from 0 to 1 over 0.5 s and back, alternating
// while this component updates.
if(isFlashingOn){
	flashPercent=(Time.realtimeSinceStartup-flashStartTime)*2;
	if(flashPercent<=1){
		infoMenuScript.commandCenterScript.shoppingCartScript.UI_ingameScript.emergencyStopBtn.gameObject.renderer.material.SetFloat("_Blend", flashPercent);
	}else{
		isFlashingOn=false;
		flashStartTime=Time.realtimeSinceStartup;
	}
}else{
	flashPercent=(Time.realtimeSinceStartup-flashStartTime)*2;
	if(flashPercent<=1){
		infoMenuScript.commandCenterScript.shoppingCartScript.UI_ingameScript.emergencyStopBtn.gameObject.renderer.material.SetFloat("_Blend", 1-flashPercent);
	}else{
		isFlashingOn=true;
		flashStartTime=Time.realtimeSinceStartup;
	}
}
lastRealTime=Time.realtimeSinceStartup;
}
/// <summary>
/// Shows the panel and resets all state. Countdown numbers from index 1 up are hidden, and the
/// chains start tilted at +2 degrees, swinging left.
/// </summary>
public void PausePanelIn(){
gameObject.SetActive(true);
lastRealTime=Time.realtimeSinceStartup;
actionStartTime=Time.realtimeSinceStartup;
status=1;
btnPressed=null;
transitionPhase=1;
pauseMenuInPhase=1;
countDown.localScale=Vector3.zero;
countDown.gameObject.SetActive(false);
for(int i=1;i<countDownNum.Length;i++){
	countDownNum[i].gameObject.SetActive(false);
}
activeCountDownNum=0;
flashStartTime=Time.realtimeSinceStartup;
isFlashingOn=true;
swayStartTime=Time.realtimeSinceStartup;
isSwayingLeft=true;
leftChain.rotation=Quaternion.Euler(0, 0, 2);
}
/// <summary>
/// Starts the 0.2 s exit slide from now. When it ends, btnPressed picks what follows.
/// </summary>
public void PausePanelOut(){
status=3;
actionStartTime=Time.realtimeSinceStartup;
}
}
