/*
 * Runs a yes/no sign-in prompt as a state machine in Update. SignInPanelIn chooses the blue or red
 * panel by mode and starts status 1, in which the panel scales in. The panel then waits for a
 * touch on yes or no and bounces that button. "No" shrinks the panel back to the timer panel.
 * "Yes" pauses time and audio and calls SignInToGoogleGames, then polls signInStatus. The result
 * leads to the warning panel, or after two real seconds to the leaderboard select panel.
 */
using UnityEngine;

public class signInPanel : MonoBehaviour {

	public Transform bluePanel;
	public Transform[] bluePanelBtns;

	public Transform redPanel;
	public Transform[] redPanelBtns;

	public myGooglePlayGames myGooglePlayGamesScript;

	/// <summary>
	/// 0 idle, 1 scaling in, 2 waiting for a touch, 3 button bounce and exit, 4 waiting for the
	/// sign-in result, 5 delay before the leaderboard select panel.
	/// </summary>
	int status;
	int bouncePhase;
	timePanel timePanelScript;

	Transform myTransform;
	Transform btnToShrink;
	public Transform yesBtn;
	public Transform noBtn;

	public Vector3 onScreenSize;

	int levelToShow;

	float leaderBoardOpenTime;

	Touch   touch;
	Ray 	ray;
	RaycastHit  hitInfo;
	/// <summary>
	/// Raycasts hit only layer 12.
	/// </summary>
	int     layerMask = 1 << 12;

	void Update () {	
		switch (status) {
		case 1: // panel in
			myTransform.localScale = Vector3.Lerp (myTransform.localScale, onScreenSize, Time.deltaTime * 15.0f);
			
			// Lerp only approaches its target, so getting within 0.01 on x ends the phase.
			if (myTransform.localScale.x > (onScreenSize.x - 0.01f)) {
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
						// Buttons are told apart by their rigidbody drag cast to int: 0 for yes, 1
						// for no. Other values are ignored.
						switch((int)hitInfo.collider.rigidbody.drag) {
						case 0: // yes button
							foundTouch = true;
							myGooglePlayGamesScript.gameManagerScript.audio.Play();
							btnToShrink = yesBtn;
							status = 3;
							break;
						case 1: // no button
							foundTouch = true;
							myGooglePlayGamesScript.gameManagerScript.audio.Play();
							btnToShrink = noBtn;
							status = 3;
							break;
						}
					}
				}			
			
				// Stops at the first began touch that hits a button, so one tap is handled per
				// frame.
				if (foundTouch) {
					break;
				}			
			}

			break;
		case 3: // button shrink
			switch (bouncePhase) {
			case 0: // scaling up
				// The bounce grows the button to 1.3, shrinks it to 0.7, then returns it to 1,
				// each step ending at its threshold.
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
					if (btnToShrink == yesBtn) {
						bouncePhase = 4;
					} else {
						bouncePhase = 3;
					}
				}
				break;
			case 3: // exit panel
				myTransform.localScale = Vector3.Lerp (myTransform.localScale, Vector3.zero, Time.deltaTime * 20);
				
				if (myTransform.localScale.x < 0.01f) {
					myTransform.localScale = Vector3.zero;
					timePanelScript.TimerPanelIn();
					gameObject.SetActive(false);
				}
				break;
			case 4:
				myTransform.localScale = Vector3.Lerp (myTransform.localScale, Vector3.zero, Time.deltaTime * 20);
				
				if (myTransform.localScale.x < 0.01f) {
					myTransform.localScale = Vector3.zero;
					status = 4;
					// With timeScale at 0, deltaTime-based animation stops, so status 5 times its
					// delay with realtimeSinceStartup.
					Time.timeScale = 0.0f;
					AudioListener.volume = 0.0f;
					bouncePhase = 0;
					myGooglePlayGamesScript.SignInToGoogleGames(timePanelScript, levelToShow);
				}
				break;
			}
			break; // end of status 3
		case 4:	
			// At 0 the panel keeps waiting. Each other result restores the time scale, and
			// restores the volume only when playerSound is non-zero.
			switch(myGooglePlayGamesScript.signInStatus) {
			case 1:
				status = 5;
				leaderBoardOpenTime = Time.realtimeSinceStartup + 2.0f;
				break;
			case 2:
				Time.timeScale = 1.0f;
				if (myGooglePlayGamesScript.infoMenuScript.gameManagerScript.playerSound != 0) {
					AudioListener.volume = 1.0f;
				}
				
				gameObject.SetActive(false);
				// Status 2 (failure) raises warning type 1 and status 3 (mismatch) raises type 2.
				myGooglePlayGamesScript.wanningMessagePanelScript.WarningIn(timePanelScript, 1);
				break;
			case 3:
				Time.timeScale = 1.0f;
				if (myGooglePlayGamesScript.infoMenuScript.gameManagerScript.playerSound != 0) {
					AudioListener.volume = 1.0f;
				}
				
				gameObject.SetActive(false);
				myGooglePlayGamesScript.wanningMessagePanelScript.WarningIn(timePanelScript, 2);
				break;
			}
			break;
		case 5:
			if (Time.realtimeSinceStartup > leaderBoardOpenTime) {
				Time.timeScale = 1.0f;
				if (myGooglePlayGamesScript.infoMenuScript.gameManagerScript.playerSound != 0) {
					AudioListener.volume = 1.0f;
				}
				// Status 0 leaves Update idle until SignInPanelIn runs again.
				status = 0;			
				gameObject.SetActive(false);
				myGooglePlayGamesScript.leaderBoardSelectScript.LeaderBoardSelectIn(timePanelScript);
			}
			break;
		}
	}

	/// <summary>
	/// numPressed becomes the leaderboard level passed to SignInToGoogleGames. myTransform is set
	/// only here, so this must run before Update leaves status 0.
	/// </summary>
	public void SignInPanelIn(timePanel theTimePanelScript, int numPressed) {
		levelToShow = numPressed;

		if (!theTimePanelScript.isForEndlessRunner) {
			myTransform = bluePanel;
			yesBtn = bluePanelBtns[0];
			noBtn = bluePanelBtns[1];

			redPanel.gameObject.SetActive(false);
		} else {
			myTransform = redPanel;
			yesBtn = redPanelBtns[0];
			noBtn = redPanelBtns[1];

			bluePanel.gameObject.SetActive(false);
		}

		yesBtn.localScale = Vector3.one;
		noBtn.localScale = Vector3.one;

		myTransform.localScale = Vector3.zero;

		// initial status
		timePanelScript = theTimePanelScript;
		status = 1;
		bouncePhase = 0;
		btnToShrink = null;

		// set to initial state
		yesBtn.localScale = Vector3.one;
		noBtn.localScale = Vector3.one;
		gameObject.SetActive(true);
		myTransform.gameObject.SetActive(true);
	}
}
