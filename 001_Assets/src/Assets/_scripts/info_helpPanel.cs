using UnityEngine;

/// <summary>
/// Help panel that slides in from offScreenPos, scrolls by drag with rubber-banding past
/// snapToTopPos and snapToBottomPos, then slides off.
/// </summary>
public class info_helpPanel : MonoBehaviour {

	private Transform myTransform;
	private infoMenu infoMenuScript;
	
	public Transform offScreenHelper;
	public Transform topLimit, bottomLimit;
	private int status = 0;	/*	0 = off screen
									1 = sliding down
									2 = receiving touches
									3 = sliding off
								*/
	
	private float lastRealTime;
	public Vector3 onScreenPos, offScreenPos;
	public Vector3 snapToTopPos, snapToBottomPos;
	
	// for touches
	private Touch touch;
    private Ray ray;
    private RaycastHit hitInfo;
    private int layerMask = 1 << 12;
	
	// for dragging	up and down
	private Vector2[] fingerIDNewPos = new Vector2[10];			// from 'began' to actual finger position
	private Vector2[] fingerIDLastPos = new Vector2[10];		// from the end of last frame when drag not enough to shift
	private bool[] fingerIDIsScroll = new bool[10];		// 'struck out' false as soon as button other than scroll touched
	private float lastScrollChange;
	private Vector3 scrollPanelTargetPos;
	private bool scrollFingerLifted;
	private int scrollStatus = 0;	// 0 = in middle - scroll till lifted
									// 1 = at the top, catch and set y = topPos then lerp slowly to it
									// 2 = at the bottom, catch and set y = botPos then lerp slowly to it
	
	private Vector3 newTouchedPos;
	private int soundBtnFingerId;
	private float soundBtnObjStartPos;
	private int sensitivityBtnFingerId;
	private float sensitivityBtnObjStarPos;


	void Start () {
		
		myTransform = transform;
		infoMenuScript = transform.parent.GetComponent<infoMenu>();
	}


	void Update () {
		switch (status) {
		case 1:	// slide down until centre is in the right place
			
			myTransform.position = Vector3.Lerp(myTransform.position, onScreenPos, (Time.realtimeSinceStartup - lastRealTime) * 10f);
			Vector3 pos = myTransform.position;
			// Assumes the panel comes down from above, with y falling towards onScreenPos.y.
			if (pos.y < onScreenPos.y + 0.01f) {
				status = 2;
				scrollPanelTargetPos = onScreenPos;
				infoMenuScript.backBtnScript.BackBtnIn();
			}
			
			lastRealTime = Time.realtimeSinceStartup;
			break;
		
		
		
		case 2: // wait for touch, scroll panel up and down and back again, back button goes back to page
			
			if (Input.touchCount > 0) {
	           	
				int touchCount = Input.touchCount;
				
	        	for (int x = 0; x < touchCount; x++) {
	        		touch = Input.GetTouch(x);
	        		if (touch.phase == TouchPhase.Began) {
	                	// if CameraUI cast ray
	                	
	            		ray = infoMenuScript.cameraUI.camera.ScreenPointToRay(touch.position);
	        			
						// check if it hits one of the buttons
						if (Physics.Raycast(ray,out hitInfo,20f,layerMask)) {
							// Drag value 77 marks the back button. Other layer-12 hits do nothing
							// and do not start a scroll.
							switch ((int)hitInfo.collider.rigidbody.drag) {
								
								case 77: // back button
									HelpPanelOut();
									break;
							}
							
							
						} else {	// not back button - therefore it is the scroll panel
							// These arrays are indexed by fingerId, so ids must be 0 to 9.
							fingerIDIsScroll[touch.fingerId] = true;
							// Last and new start equal, so the first frame moves nothing.
							fingerIDLastPos[touch.fingerId] = touch.position;
							fingerIDNewPos[touch.fingerId] = touch.position;
							lastScrollChange = 0f;
							scrollPanelTargetPos = myTransform.position;
							scrollStatus = 0;
						}
		        				
					} else if (touch.phase == TouchPhase.Moved) {
	        			fingerIDNewPos[touch.fingerId] = touch.position;
						
					} else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
						fingerIDIsScroll[touch.fingerId] = false;
						scrollFingerLifted = true;
					}
				}
				
				// check top and bottom bounds
				float difFactor = 0f;
				// The in-range band runs from snapToTopPos.y to snapToBottomPos.y. Below it counts
				// as past the top, above it as past the bottom.
				if (myTransform.position.y < snapToTopPos.y) {
					scrollStatus = 1;
					// Drag is damped by how far past the edge the panel is. For example,
					// topOfScreenWorldPos.y = 5 and an overshoot of 1 gives 0.8.
					difFactor = 1f - (snapToTopPos.y - myTransform.position.y)/infoMenuScript.topOfScreenWorldPos.y;
					
				} else if (myTransform.position.y > snapToBottomPos.y) {
					scrollStatus = 2;
					difFactor = 1f - (myTransform.position.y - snapToBottomPos.y)/infoMenuScript.topOfScreenWorldPos.y;
					
				} else {
					scrollStatus = 0;
				}
				
				
				// find the biggest (longest) movement so it uses the longest player finger
				float biggestMover = 0f;
				float biggestMoverValue = 0f;
				for (int x = 0; x < touchCount; x++) {
					touch = Input.GetTouch(x);
					int fingerId = touch.fingerId;
					if (fingerIDIsScroll[fingerId]) {		// could be a 'still touch' also for back button to stop the scroll when it isn't this finger
						
						// Change in screen pixels since last frame. The largest change wins and
						// keeps its sign.
						float difY = (fingerIDNewPos[fingerId].y - fingerIDLastPos[fingerId].y);
						if (Mathf.Abs(difY) > biggestMoverValue) {
							biggestMover = difY;
							biggestMoverValue = Mathf.Abs(difY);
						}
						// The delta is consumed, so a finger held still adds 0 on later frames.
						fingerIDLastPos[fingerId] = fingerIDNewPos[fingerId];
					}
				}
				
				// Snapping back only starts once a finger has lifted while out of range. Until
				// then the panel follows the drag.
				if (scrollFingerLifted && scrollStatus != 0) {
					// finish moving towards the target incase they have lifted off the screen
					if (scrollStatus == 1) {
						myTransform.position = Vector3.Lerp(myTransform.position, snapToTopPos, (Time.realtimeSinceStartup - lastRealTime) * 10f);
						if (myTransform.position.y > snapToTopPos.y - 0.01f) {
							scrollFingerLifted = false;
							scrollPanelTargetPos = snapToTopPos;
						}
					} else {
						myTransform.position = Vector3.Lerp(myTransform.position, snapToBottomPos, (Time.realtimeSinceStartup - lastRealTime) * 10f);
						if (myTransform.position.y < snapToBottomPos.y + 0.01f) {
							scrollFingerLifted = false;
							scrollPanelTargetPos = snapToBottomPos;
						}
					}
					
				} else {
					// they are still holding down
					scrollFingerLifted = false;
					
					// if try to go past one of the snap to's, reduce the distance they can go
					switch (scrollStatus) {
					case 1:	// past the top...
						// Only movement further outwards is damped; dragging back in runs at full
						// rate.
						if (biggestMover < 0f) biggestMover *= difFactor;
						break;
					case 2:	// past the bottom
						if (biggestMover > 0f) biggestMover *= difFactor;
						break;
					}
					
					// lerp quicker than using (scrollPanelTargetPos - myTransform.pos) to catch up
					scrollPanelTargetPos = new Vector3(myTransform.position.x, biggestMover * myTransform.localScale.y * infoMenuScript.touchWorldUnits + scrollPanelTargetPos.y, myTransform.position.z);
					// 40% of the remaining gap is kept as the fling speed used after release.
					lastScrollChange = (scrollPanelTargetPos.y - myTransform.position.y) * 0.4f;
					myTransform.position = Vector3.Lerp(myTransform.position, scrollPanelTargetPos, (Time.realtimeSinceStartup - lastRealTime) * 20f);
				}
	           	
				
				
			} else {	// no touch
				
				// scrollStatus keeps the value from the last frame that had a touch.
				switch(scrollStatus) {
				case 0:
					if (myTransform.position.y < snapToTopPos.y && lastScrollChange < 0f) {
						// Out of range and still heading outwards: the speed is reversed and
						// halved. For example, -0.2 becomes 0.1.
						lastScrollChange = -lastScrollChange * 0.5f;
						
					} else if (myTransform.position.y > snapToBottomPos.y && lastScrollChange > 0f) {
						lastScrollChange = -lastScrollChange * 0.5f;
						
					} else {
						myTransform.Translate(0f, lastScrollChange, 0f);
						scrollPanelTargetPos = myTransform.position;
						// Decay happens per frame: 0.1, 0.09, 0.081 and so on.
						lastScrollChange *= 0.9f;
					}
					break;
				case 1:
					myTransform.position = Vector3.Lerp(myTransform.position, snapToTopPos, (Time.realtimeSinceStartup - lastRealTime) * 10f);
					break;
				case 2:
					myTransform.position = Vector3.Lerp(myTransform.position, snapToBottomPos, (Time.realtimeSinceStartup - lastRealTime) * 10f);
					break;
				}
				
			}
			
			lastRealTime = Time.realtimeSinceStartup;
			break;
		
		
		
		case 3:	// slide back up
			// Moves at 80 units per second of real time.
			myTransform.position = Vector3.MoveTowards(myTransform.position, offScreenPos, (Time.realtimeSinceStartup - lastRealTime) * 80f);
			
			if (!renderer.isVisible || myTransform.position.y > offScreenPos.y - 0.01f) {
				//it's all off screen - go back to main menu - this is pretty expensive using isVisible, but saves complicated check
				status = 0;
				// In the "play" scene the panel was opened from the pause panel, so that panel and
				// the in-game UI come back instead of the main menu.
				if (Application.loadedLevelName == "play") {
					// coming from the pause panel
					infoMenuScript.pausePanelScript.PausePanelIn();
					infoMenuScript.commandCenterScript.shoppingCartScript.UI_ingameScript.UIIn();
					if (infoMenuScript.gameManagerScript.controlMode == 1) {
						infoMenuScript.commandCenterScript.shoppingCartScript.UI_ingameScript.leftRightBtnsScript.leftRightBtnsIn();
					}
				} else {
					infoMenuScript.inputManager_mainMenuScript.ActivateMainMenuWobbler();
				}
				gameObject.SetActive(false);
			}
			
			lastRealTime = Time.realtimeSinceStartup;
			break;
		
		
		
		}
	}
	
	public void HelpPanelIn () {
		gameObject.SetActive(true);
		// Makes sure Update runs even if the component was disabled.
		enabled = true;
		status = 1;
		lastRealTime = Time.realtimeSinceStartup;
		scrollStatus = 0;
		lastScrollChange = 0f;
		
	}
	
	/// <summary>
	/// Removes the back button and starts the slide off in state 3.
	/// </summary>
	private void HelpPanelOut () {
		infoMenuScript.audio.Play();
		infoMenuScript.backBtnScript.BackBtnOut();
		status = 3;
	}
}
