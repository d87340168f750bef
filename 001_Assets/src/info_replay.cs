/*
 * Runs the replay prompt: it plays the panel's own animation clip by hand on real time, waits for
 * a yes or no tap, bounces the chosen button, shrinks the panel and calls SetupNewGame. Yes then
 * goes to the traffic light or the pro version panel, depending on pro status and two counters on
 * the game manager. No fades the background in and loads the main menu once the fade reports
 * status 0. ReplayPanelIn must be called before use, since it finds infoMenu on the parent.
 */
using UnityEngine;

public class info_replay : MonoBehaviour {
	public Transform yesBtn, noBtn, myTransform;
	int status;
	float lastRealTime;
	infoMenu infoMenuScript;
	Transform btnToShrink;
	int bouncePhase;
	float bgFadeInTime;
	float animationLength, animationTime;
	Touch touch;
	Ray ray;
	RaycastHit hitInfo;
	int layerMask=1<<12;
	void Update () {
		switch(status){
		case 1:
			// Accumulated real time drives SampleAnimation, so the clip plays whatever
			// Time.timeScale is. Once the time passes the clip length, taps are accepted.
			animationTime+=Time.realtimeSinceStartup-lastRealTime;
			if(animationTime>animationLength){
				status=2;
			}else{
				gameObject.SampleAnimation(animation.clip, animationTime);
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
							// Drag 0 is yes and 1 is no. Yes also turns off the banner idle
							// checker.
							switch((int)hitInfo.collider.rigidbody.drag){
							case 0:
								breakForloop=true;
								infoMenuScript.gameManagerScript.audio.Play();
								lastRealTime=Time.realtimeSinceStartup;
								btnToShrink=yesBtn;
								status=3;
								infoMenuScript.gameManagerScript.adNetworkManagerScript.bannerIdleCheckerScript.DisableBannerIdleChecker();
								break;
							case 1:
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
				// Bounce: ease to 1.3, then 0.7, then back to 1, each step using frame time × 25,
				// before the whole panel shrinks.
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
				btnToShrink.localScale=Vector3.Lerp(btnToShrink.localScale,Vector3.one, (Time.realtimeSinceStartup-lastRealTime)*25);
				if(btnToShrink.localScale.y>.99f){
					bouncePhase=3;
				}
				break;
			case 3:
				myTransform.localScale=Vector3.Lerp(myTransform.localScale, Vector3.zero, (Time.realtimeSinceStartup-lastRealTime)*20);
				// Both choices call SetupNewGame as soon as the panel drops below 0.01 scale.
				if(myTransform.localScale.x<.01f){
					myTransform.localScale=Vector3.zero;
					infoMenuScript.gameManagerScript.SetupNewGame();
					if(btnToShrink==yesBtn){//for video
						// Free version: after three or more denied videos, the denied count is
						// cleared, a reminder is counted and TrafficLightIn(true) is used.
						// Otherwise up to three reminders go to TrafficLightIn(false); after that
						// the pro panel opens and the count restarts at 1. For example, count 2
						// becomes 3 with the traffic light, and the next replay at 3 shows the pro
						// panel.
						if(!infoMenuScript.gameManagerScript.isProVersion){
							if(infoMenuScript.gameManagerScript.videoDeniedCount>=3){
								infoMenuScript.gameManagerScript.adNetworkManagerScript.ToggleBanner(false);
								infoMenuScript.bgPlaneScript.FadeIn();
								infoMenuScript.gameManagerScript.proReminderCount++;
								infoMenuScript.gameManagerScript.videoDeniedCount=0;
								infoMenuScript.trafficLightScript.TrafficLightIn(true);
							}else if(infoMenuScript.gameManagerScript.proReminderCount<3){
								infoMenuScript.gameManagerScript.adNetworkManagerScript.ToggleBanner(false);
								infoMenuScript.bgPlaneScript.FadeIn();
								infoMenuScript.gameManagerScript.proReminderCount++;
								infoMenuScript.trafficLightScript.TrafficLightIn(false);
							}else{
								infoMenuScript.proVersionPanelScript.ProVersionPanelIn(4);
								infoMenuScript.gameManagerScript.proReminderCount=1;
							}
						}else{
							// The pro version skips reminders but still clears the denied count at
							// three or more.
							infoMenuScript.bgPlaneScript.FadeIn();
							infoMenuScript.gameManagerScript.adNetworkManagerScript.ToggleBanner(false);
							if(infoMenuScript.gameManagerScript.videoDeniedCount>=3){
								infoMenuScript.gameManagerScript.videoDeniedCount=0;
								infoMenuScript.trafficLightScript.TrafficLightIn(true);
							}else{
								infoMenuScript.trafficLightScript.TrafficLightIn(false);
							}
						}
						status=0;
						bouncePhase=0;
						gameObject.SetActive(false);
					}else{
						infoMenuScript.gameManagerScript.adNetworkManagerScript.ToggleBanner(false);
						infoMenuScript.bgPlaneScript.FadeIn();
						bouncePhase=4;
					}
				}
				break;
			case 4:
				// Waits for the background fade to report status 0 before restoring the time scale
				// and loading mainMenu.
				if(infoMenuScript.bgPlaneScript.status==0){
					Time.timeScale=1;
					status=0;
					bouncePhase=0;
					gameObject.SetActive(false);
					Application.LoadLevel("mainMenu");
				}
				break;
			}
			lastRealTime=Time.realtimeSinceStartup;
			break;
		}
	}
	public void ReplayPanelIn(){
		// infoMenu and the clip length are cached on the first call only. Every call resets the
		// scales, phases and clip time to 0.
		if(infoMenuScript==null){
			infoMenuScript=transform.parent.GetComponent<infoMenu>();
			animationLength=animation.clip.length;
		}
		status=1;
		bouncePhase=0;
		btnToShrink=null;
		yesBtn.localScale=Vector3.one;
		noBtn.localScale=Vector3.one;
		gameObject.SampleAnimation(animation.clip, 0);
		gameObject.SetActive(true);
		animationTime=0;
		lastRealTime=Time.realtimeSinceStartup;
	}
}
