using UnityEngine;

/// <summary>
/// Panel offering a video ad in exchange for an extra life. Update runs as a state machine on
/// `status`. All timing uses Time.realtimeSinceStartup and animations are sampled by hand, so
/// everything still advances when Time.timeScale is zero.
/// </summary>
public class info_extraLifeBaby : MonoBehaviour {
	
	public Transform yesBtn, noBtn, extraLifeBabyReward;
	public AnimationClip extraBabyOutClip;
	
	
	private Transform btnToShrink;		// used to hold the button I need to manipulate
	
	private int status = 0;  /*
								0 = off screen
								1 = wait after showing
								2 = panel dropping
								3 = buttons wait till a touch
								4 = touched a button
								5 = ads in progress
								6 = success
								7 = fading out
								*/
	
	private infoMenu infoMenuScript;
	private int bouncePhase;
	private Transform myTransform;
	private float lastRealTime;
	private float animationLength;
	private float animationTime;
	private float lastScale;
	
	// for touches
	private Touch touch;
    private Ray ray;
    private RaycastHit hitInfo;
    private int layerMask = 1 << 12;
	

	void Update () {
		
		switch (status) {
		
		case 1:
			// Holds 0.7 s of real time after ExtraBabyLifeIn before the panel is shown and starts
			// to drop.
			if ((Time.realtimeSinceStartup - lastRealTime)  > 0.7f) {
				// time to move down
				infoMenuScript.commandCenterScript.PlaySoundEffects(infoMenuScript.commandCenterScript.jumpSoundClip, 1f);
				ToggleRendererVisibility(true);
				status = 2;
				lastRealTime = Time.realtimeSinceStartup;
			}
			break;
		
		case 2:
			// Time is accumulated from lastRealTime. lastRealTime is only reset while the clip is
			// still playing.
			animationTime += (Time.realtimeSinceStartup - lastRealTime);
			if (animationTime > animationLength) {
				// animation finished
				status = 3;
				
			} else {
				gameObject.SampleAnimation(animation.clip, animationTime);
				lastRealTime = Time.realtimeSinceStartup;
			}
			
			break;
		
		
		case 3:
			if (Input.touchCount > 0) {
	           	int touchCount = Input.touchCount;
				bool stop = false;
	        	for (int x = 0; x < touchCount; x++) {
	        		touch = Input.GetTouch(x);
	        		if (touch.phase == TouchPhase.Began) {
	                	// if CameraUI cast ray
	                	
	            		ray = infoMenuScript.cameraUI.camera.ScreenPointToRay(touch.position);
	        			if (Physics.Raycast(ray,out hitInfo,20f,layerMask)) {
							// Buttons are told apart by the rigidbody drag value: 0 is yes, 1 is
							// no. Every collider on layer 12 needs a rigidbody. A hit with any
							// other drag is ignored, and the next touch is checked.
							switch ((int)hitInfo.collider.rigidbody.drag) {
								case 0: // yes button
									// stop looking at touches
									stop = true;
									infoMenuScript.gameManagerScript.audio.Play();
									btnToShrink = yesBtn;
									status = 4;
									// Yes clears the denied count; no adds one to it.
									infoMenuScript.gameManagerScript.videoDeniedCount = 0;
									lastRealTime = Time.realtimeSinceStartup;
									break;
									
								case 1:
									// stop looking at touches
									stop = true;
									infoMenuScript.gameManagerScript.audio.Play();
									btnToShrink = noBtn;
									status = 4;
									infoMenuScript.gameManagerScript.videoDeniedCount += 1;
									lastRealTime = Time.realtimeSinceStartup;
									break;
								
							}
						}
	        		}
					// Stops at the first button hit, so a second touch in the same frame cannot
					// also pick the other button.
					if (stop) break;
				}
			}
			break;
		
		case 4:
			// button bounces then gameObject moves down as it fades out
			switch (bouncePhase) {
			case 0: // grow
				
				// With t = frame time * 20, a 60 fps frame gives t ≈ 0.33, closing about a third
				// of the gap per frame. A frame longer than 0.05 s clamps t to 1 and snaps. Lerp
				// only approaches 1.3, so the test below uses 1.29.
				btnToShrink.localScale = Vector3.Lerp(btnToShrink.localScale, Vector3.one * 1.3f, (Time.realtimeSinceStartup - lastRealTime) * 20f);
				
				if (btnToShrink.localScale.y > 1.29f) {
					bouncePhase = 1;
				}
				break;
				
			case 1:
				btnToShrink.localScale = Vector3.Lerp(btnToShrink.localScale, Vector3.one * 0.7f, (Time.realtimeSinceStartup - lastRealTime) * 20f);
				
				if (btnToShrink.localScale.y < 0.71f) {
					bouncePhase = 2;
				}
				break;
				
			case 2:
				
				btnToShrink.localScale = Vector3.Lerp(btnToShrink.localScale, Vector3.one, (Time.realtimeSinceStartup - lastRealTime) * 20f);
				// Yes goes to phase 4 (ad), no goes to phase 3 (death panel). Both phases play
				// extraBabyOutClip from zero.
				if (btnToShrink.localScale.y > 0.99f) {
					
					// now 'gulp' down and away if it was the no button that was pressed
					if (btnToShrink == yesBtn) {
						bouncePhase = 4;
					} else {
						bouncePhase = 3;
					}
					
					// set the animation for either gulp or grateful...
					animationTime = 0f;
					animationLength = extraBabyOutClip.length;
					
				}
				break;
			
			case 3: // gulp down and away - then the death panel comes in
				
				animationTime += (Time.realtimeSinceStartup - lastRealTime);
				
				if (animationTime > animationLength) {
					// animation finished
					infoMenuScript.deathPanelScript.DeathPanelIn();
					// `status` is left as it is here; ExtraBabyLifeIn sets it back to 1 on the
					// next showing.
					myTransform.localScale = Vector3.zero;
					gameObject.SetActive(false);
					
				} else {
					gameObject.SampleAnimation(extraBabyOutClip, animationTime);
				}
				break;
			
			
			case 4: // play ad - means the yes button was pressed
				
				animationTime += (Time.realtimeSinceStartup - lastRealTime);
				
				if (animationTime > animationLength) {
					// animation finished - now show video ad
					ToggleRendererVisibility(false);
					status = 5;
					infoMenuScript.gameManagerScript.adNetworkManagerScript.ToggleBanner(false);
					infoMenuScript.gameManagerScript.adNetworkManagerScript.PlayVideoAd();
					
				} else {
					gameObject.SampleAnimation(extraBabyOutClip, animationTime);
				}
				break;
			}
			
			// One refresh covers every bounce phase above. Phases 3 and 4 depend on it to
			// accumulate animationTime.
			lastRealTime = Time.realtimeSinceStartup;
			break;
			
			
		
		case 5: // ads playing 
			// Polled every frame; 0 means no result yet.
			switch (infoMenuScript.gameManagerScript.adNetworkManagerScript.videoAdCallBack ) {
			
			case 1: // success reward!
				infoMenuScript.gameManagerScript.SetRemainingLifes(1, true);	// 1 is one secondary life
				infoMenuScript.gameManagerScript.SetVideoAdStatus(1, true);
				status = 6;
				// bouncePhase is reused from 0 for the reward sequence.
				bouncePhase = 0;
				extraLifeBabyReward.gameObject.SetActive(true);
				lastRealTime = Time.realtimeSinceStartup;
				break;
				
			case 2: // not available - no reward
			case 3: // not finished - no reward - death panel back
				infoMenuScript.deathPanelScript.DeathPanelIn();
				myTransform.localScale = Vector3.zero;
				gameObject.SetActive(false);
				break;
						
			}
			
			
			// The result is cleared once handled, so the next frame does not act on it again.
			if (infoMenuScript.gameManagerScript.adNetworkManagerScript.videoAdCallBack != 0) {
				infoMenuScript.gameManagerScript.adNetworkManagerScript.videoAdCallBack = 0;
			}
			break;
		
		case 6: // success; show extra life reward
		
			switch (bouncePhase) {
			case 0:
				// wait a tick then roll up screen and grow reward
				if ((Time.realtimeSinceStartup - lastRealTime) > 0.5f) {
					bouncePhase = 1;
					lastRealTime = Time.realtimeSinceStartup;
					infoMenuScript.commandCenterScript.PlaySoundEffects(infoMenuScript.commandCenterScript.levelChangeClip, 1f);
				}
				break;
			
			case 1: // grow star
				extraLifeBabyReward.localScale = Vector3.Lerp(extraLifeBabyReward.localScale, Vector3.one * 1.3f, (Time.realtimeSinceStartup - lastRealTime) * 15f);
				
				// if got there, do hiccup with star and shrink back to 1
				if (extraLifeBabyReward.localScale.y > 1.29f) {
					bouncePhase = 2;
					// lastScale is the start value for SmoothStep. lastRealTime was last set on
					// this frame, so the elapsed time below counts from the start of the shrink.
					lastScale = extraLifeBabyReward.localScale.x;
				}
				lastRealTime = Time.realtimeSinceStartup;
				break;
				
			case 2: // shrink star
				// SmoothStep clamps t, so t = elapsed * 3 reaches 0.7 after about 0.33 s; the test
				// uses 0.71.
				extraLifeBabyReward.localScale = Vector3.one * Mathf.SmoothStep(lastScale, 0.7f, (Time.realtimeSinceStartup - lastRealTime) * 3f);
				
				if (extraLifeBabyReward.localScale.y < 0.71f) {
					bouncePhase = 3;
					lastScale = extraLifeBabyReward.localScale.x;
					lastRealTime = Time.realtimeSinceStartup;
				}
				break;
				
			case 3: // grow to 1
				extraLifeBabyReward.localScale = Vector3.one * Mathf.SmoothStep(lastScale, 1f, (Time.realtimeSinceStartup - lastRealTime) * 3f);
				if (extraLifeBabyReward.localScale.y > 0.99f) {
					bouncePhase = 4;
					lastRealTime = Time.realtimeSinceStartup;
				}
				break;
				
			case 4: // wait 3 seconds then fade out
				if ((Time.realtimeSinceStartup - lastRealTime) > 3f) {
					status = 7;
					infoMenuScript.bgPlaneScript.FadeIn();
				}
				break;
			}
			break;
		
		
		case 7: // wait till faded out then go back to main menu
			if (infoMenuScript.bgPlaneScript.status == 0) {
				status = 0;
				gameObject.SetActive(false);
				infoMenuScript.trafficLightScript.TrafficLightIn(false);
			}
			break;
		}
	}
	
	public void ExtraBabyLifeIn () {
		
		// One-time lookup. The first child must carry the renderer, and the parent must hold an
		// infoMenu.
		if (myTransform == null) {
			// first time in here - assign the variable
			myTransform = transform.GetChild(0);
			infoMenuScript = transform.parent.GetComponent<infoMenu>();
		}
		
		// The drop clip's length. Phase 2 of the bounce swaps it for the out clip's length.
		animationLength = animation.clip.length;
		
		status = 1;
		bouncePhase = 0;
		animationTime = 0f;
		btnToShrink = null;
		
		yesBtn.localScale = Vector3.one;
		noBtn.localScale = Vector3.one;
		extraLifeBabyReward.gameObject.SetActive(false);
		extraLifeBabyReward.localScale = Vector3.zero;
		
		
		// get it off screen for now
		ToggleRendererVisibility(false);
		// Posed at frame 0 of the drop clip before activation, so it does not show in its last
		// pose.
		gameObject.SampleAnimation(animation.clip, 0f);
		gameObject.SetActive(true);
		
		lastRealTime = Time.realtimeSinceStartup;
	}
	
	/// <summary>
	/// Only the buttons and the child renderer are hidden. The object stays active, so Update keeps
	/// running during the ad.
	/// </summary>
	private void ToggleRendererVisibility(bool turnOn) {
		if (turnOn) {
			yesBtn.gameObject.SetActive(true);
			noBtn.gameObject.SetActive(true);
			myTransform.renderer.enabled = true;
			
		} else {
			yesBtn.gameObject.SetActive(false);
			noBtn.gameObject.SetActive(false);
			myTransform.renderer.enabled = false;
		}
	}
}
