/*
 * Runs the reset confirmation: it scales the panel up to onScreenScale, waits for a yes or no tap
 * and bounces the chosen button. Yes resets the game at the moment of the tap, then fades the
 * background and shrinks the panel. Once both are done it sets up a new game and loads the main
 * menu. No shrinks the panel and reopens the settings panel.
 */
using UnityEngine;

public class info_resetPanel : MonoBehaviour {
public Transform yesBtn, noBtn;
	Transform myTransform;
	int status;
	float lastRealTime;
	public Vector3 onScreenScale;
	infoMenu infoMenuScript;
	Transform btnToShrink;
	int bouncePhase;
	Touch touch;
	Ray ray;
	RaycastHit hitInfo;
	int layerMask=1<<12;
	void Awake () {
		myTransform=transform;
		infoMenuScript=transform.parent.GetComponent<infoMenu>();
	}
	void Update () {
		switch(status){
		case 1:
			// Eases toward onScreenScale by real frame time × 10. Taps are accepted once x is
			// within 0.01 of the target.
			myTransform.localScale=Vector3.Lerp(myTransform.localScale,onScreenScale, (Time.realtimeSinceStartup-lastRealTime)*10);
			if(myTransform.localScale.x>(onScreenScale.x-.01f)){
				status=2;
			}
			lastRealTime=Time.realtimeSinceStartup;
			break;
		case 2:
			if(Input.touchCount>0){
				int touchCount=Input.touchCount;
				bool breakForloop=false;
				for(int i=0;i<touchCount;i++){
					touch=Input.GetTouch(i);
					if(touch.phase==TouchPhase.Began){
						ray=infoMenuScript.cameraUI.camera.ScreenPointToRay(touch.position);
						if(Physics.Raycast(ray, out hitInfo, 20, layerMask)){
							// Drag 0 is yes and 1 is no. Yes calls ResetGame and updates the sound
							// sensitivity control mode right away, before the bounce runs.
							switch((int)hitInfo.collider.rigidbody.drag){
							case 0:
								breakForloop=true;
								infoMenuScript.gameManagerScript.audio.Play();
								lastRealTime=Time.realtimeSinceStartup;
								btnToShrink=yesBtn;
								status=3;
								infoMenuScript.gameManagerScript.ResetGame();
								infoMenuScript.UpdateSoundSensitivityControlMode();
								break;
							case 1:
								breakForloop=true;
								infoMenuScript.gameManagerScript.audio.Play();
								lastRealTime=Time.realtimeSinceStartup;
								btnToShrink=noBtn;
								status=3;
								break;
							}
						}
					}
					if(breakForloop){
						break;
					}
				}
			}
			break;
		case 3:
			switch(bouncePhase){
			case 0:
				btnToShrink.localScale=Vector3.Lerp(btnToShrink.localScale,Vector3.one*1.3f, (Time.realtimeSinceStartup-lastRealTime)*25);
				if(btnToShrink.localScale.y>1.29f){
					bouncePhase=1;
				}
				break;
			case 1:
				btnToShrink.localScale=Vector3.Lerp(btnToShrink.localScale,Vector3.one*.7f, (Time.realtimeSinceStartup-lastRealTime)*25);
				if(btnToShrink.localScale.y<.71f){
					bouncePhase=2;
				}
				break;
			case 2:
				// After the 1.3 → 0.7 → 1 bounce, yes starts the background fade and takes phase
				// 4, while no takes phase 3.
				btnToShrink.localScale=Vector3.Lerp(btnToShrink.localScale,Vector3.one, (Time.realtimeSinceStartup-lastRealTime)*25);
				if(btnToShrink.localScale.y>.99f){
					if(btnToShrink==yesBtn){
						bouncePhase=4;
						infoMenuScript.bgPlaneScript.FadeIn();
					}else{
						bouncePhase=3;
					}
				}
				break;
			case 3:
				myTransform.localScale=Vector3.Lerp(myTransform.localScale, Vector3.zero, (Time.realtimeSinceStartup-lastRealTime)*20);
				// Phase 3 stops at 0.1 scale, snaps to zero and reopens settings.
				if(myTransform.localScale.x<.1f){
					infoMenuScript.settingsPanelScript.SettingsPanelIn();
					myTransform.localScale=Vector3.zero;
					gameObject.SetActive(false);
				}
				break;
			case 4:
				myTransform.localScale=Vector3.Lerp(myTransform.localScale, Vector3.zero, (Time.realtimeSinceStartup-lastRealTime)*20);
				// The shrink and the background fade (status 0) must both finish before the new
				// game is set up, the time scale restored and mainMenu loaded.
				if(myTransform.localScale.x<.001f && infoMenuScript.bgPlaneScript.status==0){
					infoMenuScript.gameManagerScript.SetupNewGame();
					Time.timeScale=1;
					myTransform.localScale=Vector3.zero;
					gameObject.SetActive(false);
					Application.LoadLevel("mainMenu");
				}
				break;
			}
			lastRealTime=Time.realtimeSinceStartup;
			break;
		}
	}
	/// <summary>
	/// Resets the phases and button scales and shows the panel. The scale-in starts from the
	/// panel's current scale.
	/// </summary>
	public void ResetPanelIn(){
		status=1;
		lastRealTime=Time.realtimeSinceStartup;
		bouncePhase=0;
		btnToShrink=null;
		yesBtn.localScale=Vector3.one;
		noBtn.localScale=Vector3.one;
		gameObject.SetActive(true);
	}
}
