/*
 * Runs an upgrade offer panel as a state machine stored in status. ProVersionPanelIn starts the in
 * clip (4), which leads to waiting for touches on layer 12 (1). A touched button plays its press
 * clip (2); after that, yes opens the purchase link and waits again, while no plays the out clip
 * (5). When the out clip ends, panelOutType picks the exit. Clips are sampled by hand against
 * realtimeSinceStartup, which keeps running whatever Time.timeScale is.
 */
using UnityEngine;

public class proVersionPanel : MonoBehaviour {
	
	public GameObject	btnYes;
	public GameObject	btnNo;
	
	public AnimationClip	proVersionInClip;
	public AnimationClip	proVersionOutClip;
	
	public infoMenu	infoMenuScript;
	/// <summary>
	/// Current state; 0 and any unlisted value make Update do nothing.
	/// </summary>
	private int	status;
	
	public Camera	cameraUI;
	public Transform	proVersionTransform;
	private int	lastBtnPressed;
	
	/// <summary>
	/// Raycasts only hit colliders on layer 12.
	/// </summary>
	private int layerMask = 1 << 12;
		
	public info_endTrialPanel	endTrialPanelScript;
	
	private float	actionStartTime;
	private float	sampleTime;
	
	private bool	resized;
	/// <summary>
	/// Exit route set by ProVersionPanelIn: 1 and 4 fade the background and wait in status 3, 2
	/// resumes play, 3 hands over to the trial panel.
	/// </summary>
	private int	panelOutType;
	
	void Update() {
		switch(status){
			case 1: {
				if(Input.touchCount>0){
				    int tCount = Input.touchCount;
					bool hasBreak=false;
				    // Touches are scanned in order and the scan stops at the first button hit, so
				    // one frame never presses both buttons.
				    for (int j = 0; j < tCount; j ++) {
				        Touch touch = Input.GetTouch(j);
				        switch(touch.phase) {
							case TouchPhase.Began: {
								Ray ray = infoMenuScript.cameraUI.ScreenPointToRay(touch.position);
								RaycastHit hit;
								if(Physics.Raycast(ray, out hit, 20f, layerMask)){
									// Buttons are told apart by their rigidbody drag truncated to
									// int: 1 is yes and 2 is no; other hits are ignored.
									switch((int)hit.collider.rigidbody.drag) {
										case 1: {
											status = 2;
											lastBtnPressed = 1;
											actionStartTime = Time.realtimeSinceStartup;
											infoMenuScript.gameManagerScript.audio.Play();
											hasBreak = true;
											break;
										}
										case 2: {
											status = 2;
											lastBtnPressed = 2;
											actionStartTime = Time.realtimeSinceStartup;
											infoMenuScript.gameManagerScript.audio.Play();
											hasBreak = true;
											break;
										}
										default: {
											break;
										}
									}
								}break;								
							}
							default: {
								break;
							}
						}if(hasBreak){break;}
				    }
				}
				
				break;
			}
			case 2: {
				sampleTime = Time.realtimeSinceStartup - actionStartTime;
				switch(lastBtnPressed){
					case 1: {
						if(sampleTime > btnYes.animation.clip.length){	
							status = 1;
							lastBtnPressed = 0;
							// Yes returns to status 1, so the panel stays open for another tap
							// after the link opens.
							Application.OpenURL(infoMenuScript.gameManagerScript.linkToProPurchase);
						}
						else{
							btnYes.SampleAnimation( btnYes.animation.clip, sampleTime);
						}
						break;
					}
					case 2: {
						if(sampleTime > btnNo.animation.clip.length){	
							status = 5;
							actionStartTime = Time.realtimeSinceStartup;
						}
						else{
							btnNo.SampleAnimation( btnNo.animation.clip, sampleTime);
						}
						break;
					}
					default:{
						break;
					}
				}
				break;
			}
			case 3: {
				// The panel hides and the traffic light returns only once the background plane
				// reports status 0.
				if(infoMenuScript.bgPlaneScript.status == 0){
					this.gameObject.SetActive(false);
					infoMenuScript.trafficLightScript.TrafficLightIn(false);
				}
				break;
			}
			case 4: {
				sampleTime = Time.realtimeSinceStartup - actionStartTime;
				if(sampleTime > proVersionInClip.length){	
					status = 1; // wait for user to interact
				}
				else{
					this.gameObject.SampleAnimation(proVersionInClip, Time.realtimeSinceStartup - actionStartTime);
				}
				break;
			}
			case 5: {
				sampleTime = Time.realtimeSinceStartup - actionStartTime;
				if(sampleTime > proVersionOutClip.length){	
					proVersionTransform.localScale = Vector3.zero;
					// handle different type of panel out
					switch(panelOutType){
						case 1: { // fade in bg, wait for user to click on the screen to close panel
							infoMenuScript.bgPlaneScript.FadeIn();
							status = 3;
							break;
						}
						case 2: { // after shopping, resume the game and bring the in-game UI back
							this.gameObject.SetActive(false);
					        Time.timeScale = 1.0f;
							infoMenuScript.commandCenterScript.shoppingCartScript.UI_ingameScript.UIIn();
							break;
						}
						case 3: { // trial expire pro panel
							endTrialPanelScript.ShowTimePanel();
							endTrialPanelScript.status = 6;								
							this.gameObject.SetActive(false);
							break;
						}
						
						case 4: { // hide the banner, fade in bg
							infoMenuScript.gameManagerScript.adNetworkManagerScript.ToggleBanner(false);
							infoMenuScript.bgPlaneScript.FadeIn();
							status = 3;
							break;
						}
						
					}
				}
				else{
					this.gameObject.SampleAnimation(proVersionOutClip, Time.realtimeSinceStartup - actionStartTime);
				}
				break;
			}
			default: {
				break;
			}
		}
	}
	
	public void ProVersionPanelIn(int type){
		panelOutType = type;
		// Scale starts at zero so nothing shows before the in clip's first sample.
		proVersionTransform.localScale = Vector3.zero;
		this.gameObject.SetActive(true);
		status = 4; // panel in
		actionStartTime = Time.realtimeSinceStartup;
	}
	public void PlaySound(){
		this.audio.Play();
	}
}
