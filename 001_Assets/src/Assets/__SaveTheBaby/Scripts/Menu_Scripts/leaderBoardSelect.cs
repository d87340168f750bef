/*
 * Drives a leaderboard-choice panel through a status state machine in Update. LeaderBoardSelectIn
 * stores the time panel, resets status to 1 and shows the object. The panel (its first child)
 * scales in, then new touches are raycast through the UI camera and the hit button's code is read
 * from its rigidbody drag. A chosen button bounces and the panel scales out, then control passes
 * to the time panel, a warning panel, a sign-in panel, or to myGooglePlayGamesScript with time and
 * audio frozen. Statuses 4 and 5 wait on its signInStatus and a two-second real-time delay, then
 * restore time and audio and reopen the panel.
 */
using UnityEngine;

public class leaderBoardSelect : MonoBehaviour {

	public myGooglePlayGames myGooglePlayGamesScript;

	/// <summary>
	/// Stage of Update's state machine: 0 idle, 1 scaling in, 2 waiting for a tap, 3 bounce and
	/// exit, 4 waiting for sign-in, 5 reopening delay.
	/// </summary>
	int status;
	int bouncePhase;
	timePanel timePanelScript;

	Transform myTransform;
	Transform btnToShrink;

	int levelToShow;

	float leaderBoardOpenTime;

	Touch   touch;
	Ray 	ray;
	RaycastHit  hitInfo;
	/// <summary>
	/// Bit 12 is set (4096), so the raycast hits only layer-12 colliders.
	/// </summary>
	int     layerMask = 1 << 12;

	void Update () {	
		switch (status) {
		case 1: // panel in
			myTransform.localScale = Vector3.Lerp (myTransform.localScale, Vector3.one, Time.deltaTime * 15.0f);
			
			// Lerp only approaches one, hence the 0.99 threshold; at 60 fps each frame closes 25%
			// of the gap, passing 0.99 after about 17 frames.
			if (myTransform.localScale.x > 0.99f) {
				status = 2;
			}
			break;
		case 2: // panel on
			int     touchCount = Input.touchCount;
			bool foundTouch = false;
			for (int j = 0; j < touchCount; j++)
			{
				touch = Input.GetTouch(j);
				if (touch.phase == TouchPhase.Began)
				{
					ray = myGooglePlayGamesScript.infoMenuScript.cameraUI.ScreenPointToRay(touch.position);
					
					if (Physics.Raycast(ray, out hitInfo, 20.0f, layerMask)) 
					{
						int btnNum = (int)hitInfo.collider.rigidbody.drag;
						if (btnNum == 77) { // back button
							foundTouch = true;
							myGooglePlayGamesScript.infoMenuScript.audio.Play();
							myGooglePlayGamesScript.infoMenuScript.backBtnScript.BackBtnOut();
							// A null btnToShrink marks the back button, and bouncePhase 3 skips
							// the bounce and goes straight to the panel exit.
							btnToShrink = null;
							bouncePhase = 3;
							status = 3;
						} else if (btnNum <= 18) { // board button: 0 total time, 1-18 level time
							foundTouch = true;
							myGooglePlayGamesScript.gameManagerScript.audio.Play();
							myGooglePlayGamesScript.infoMenuScript.backBtnScript.BackBtnOut();
							levelToShow = btnNum;
							btnToShrink = hitInfo.collider.transform;
							status = 3;
						}
					}
				}			
			
				// Stops after the first handled touch so that a frame acts on one tap only.
				if (foundTouch) {
					break;
				}			
			}

			break;
		case 3: // button shrink
			switch (bouncePhase) {
			case 0: // scaling up
				btnToShrink.localScale = Vector3.Lerp(btnToShrink.localScale, Vector3.one * 1.3f, Time.deltaTime * 25.0f);
				if (btnToShrink.localScale.y > 1.29f) {
					bouncePhase = 1;
				}
				break;
			case 1: // scaling down
				btnToShrink.localScale = Vector3.Lerp(btnToShrink.localScale, Vector3.one * 0.7f, Time.deltaTime * 25.0f);
				if (btnToShrink.localScale.y < 0.71f) {
					bouncePhase = 2;
				}
				break;
			case 2: // scaling backup
				btnToShrink.localScale = Vector3.Lerp(btnToShrink.localScale, Vector3.one, Time.deltaTime * 25.0f);
				if (btnToShrink.localScale.y > 0.99f) {
					btnToShrink.localScale = Vector3.one;
					bouncePhase = 3;
				}
				break;
			case 3: // exit panel
				myTransform.localScale = Vector3.Lerp (myTransform.localScale, Vector3.zero, Time.deltaTime * 20);
				
				if (myTransform.localScale.x < 0.01f) {
					myTransform.localScale = Vector3.zero;
					status = 0;
					if (btnToShrink == null) { // back to the time panel
						timePanelScript.TimerPanelIn();
						gameObject.SetActive(false);
					} else if (levelToShow > 6 && !myGooglePlayGamesScript.gameManagerScript.isProVersion) { // free version has levels 1-6
						gameObject.SetActive(false);
						myGooglePlayGamesScript.wanningMessagePanelScript.WarningIn(timePanelScript, 3);
					} else if (!myGooglePlayGamesScript.userIsSignedIn) {
						gameObject.SetActive(false);
						myGooglePlayGamesScript.signInPanelScript.SignInPanelIn(timePanelScript, levelToShow);
					} else {
						status = 4;
						// With timeScale at zero, status 5 times its wait with
						// realtimeSinceStartup.
						Time.timeScale = 0.0f;
						AudioListener.volume = 0.0f;
						myGooglePlayGamesScript.SignInToGoogleGames(timePanelScript, levelToShow);
					}
				}
				break;
			}
			break; // end of status 3
		case 4: // signed in, the board is on its way
			// Any other signInStatus keeps the panel waiting in status 4.
			switch(myGooglePlayGamesScript.signInStatus) {
			case 1:
				status = 5;
				leaderBoardOpenTime = Time.realtimeSinceStartup + 2.0f;
				break;
			case 2:
			case 3:
				Time.timeScale = 1.0f;
				// Audio is unmuted only if the player's sound setting is on.
				if (myGooglePlayGamesScript.infoMenuScript.gameManagerScript.playerSound != 0) {
					AudioListener.volume = 1.0f;
				}
				
				gameObject.SetActive(false);
				// signInStatus 2 shows warning 1 and signInStatus 3 shows warning 2.
				myGooglePlayGamesScript.wanningMessagePanelScript.WarningIn(timePanelScript, myGooglePlayGamesScript.signInStatus - 1);
				break;
			}
			break;
		case 5:
			if (Time.realtimeSinceStartup > leaderBoardOpenTime) {
				Time.timeScale = 1.0f;
				if (myGooglePlayGamesScript.infoMenuScript.gameManagerScript.playerSound != 0) {
					AudioListener.volume = 1.0f;
				}
				LeaderBoardSelectIn(timePanelScript);
			}
			break;
		}
	}

	public void LeaderBoardSelectIn(timePanel theTimePanelScript) {
		if (myTransform == null) {
			myTransform = transform.GetChild(0);
		}

		myTransform.localScale = Vector3.zero;

		// initial status
		timePanelScript = theTimePanelScript;
		status = 1;
		bouncePhase = 0;
		btnToShrink = null;

		gameObject.SetActive(true);
		myGooglePlayGamesScript.infoMenuScript.backBtnScript.BackBtnIn();
	}
}
