/*
 * Shows a warning message panel chosen by WarningIn: type 1 is a connection failure, type 2 a
 * changed user, and type 3 a pro version requirement, which also shows the getProVersion object
 * and the back button. Update scales the panel in and acts on the first began touch. Types 1 and 2
 * close back to the timer panel on any touch. Type 3 can open the purchase link, and then closes
 * to the leaderboard select panel.
 */
using UnityEngine;

public class wanningMessagePanel : MonoBehaviour {
	public TextMesh messageTop;
	public TextMesh messageBottom;
	public myGooglePlayGames myGooglePlayGamesScript;

	public GameObject getProVersion;

	timePanel timePanelScript;
	Transform myTransform;
	/// <summary>
	/// 0 idle, 1 scaling in, 2 waiting for a touch, 3 closing to the timer panel, 4 closing to the
	/// leaderboard select panel.
	/// </summary>
	int status;

	public Vector3 onScreenSize;

	int warningType;

	Touch   touch;
	Ray 	ray;
	RaycastHit  hitInfo;
	int     layerMask = 1 << 12;

	void Update () {
		switch (status) {
		case 1: // panel in
			myTransform.localScale = Vector3.Lerp (myTransform.localScale, onScreenSize, Time.deltaTime * 15.0f);
			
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
					// getProVersion is active only for warning type 3.
					if (getProVersion.activeSelf) {
						ray = myGooglePlayGamesScript.infoMenuScript.cameraUI.ScreenPointToRay(touch.position);
						if (Physics.Raycast(ray, out hitInfo, 20.0f, layerMask)) 
						{
							// Drag 6 opens the purchase link and drag 77 only closes; both hide
							// the back button. A hit with any other value leaves the panel open,
							// and a miss closes it without hiding the back button.
							switch((int)hitInfo.collider.rigidbody.drag) {
							case 6:
								Application.OpenURL(myGooglePlayGamesScript.infoMenuScript.gameManagerScript.linkToProPurchase);
								status = 4;
								foundTouch = true;
								myGooglePlayGamesScript.infoMenuScript.backBtnScript.BackBtnOut();
								break;
							case 77:
								status = 4;
								foundTouch = true;
								myGooglePlayGamesScript.infoMenuScript.backBtnScript.BackBtnOut();
								break;
							}
						} else {
							status = 4;
							foundTouch = true;
						}
					} else {
						status = 3;
						foundTouch = true;
					}
				}

				if (foundTouch) {
					break;
				}					

			}
			break;
		case 3: // panel shrink
			myTransform.localScale = Vector3.Lerp (myTransform.localScale, Vector3.zero, Time.deltaTime * 20);
			
			// This panel closes at 0.1 rather than the 0.01 used elsewhere.
			if (myTransform.localScale.x < 0.1f) {
				myTransform.localScale = Vector3.zero;
				timePanelScript.TimerPanelIn();
				myGooglePlayGamesScript.infoMenuScript.audio.Play();
				gameObject.SetActive(false);
			}
			break;
		case 4:
			myTransform.localScale = Vector3.Lerp (myTransform.localScale, Vector3.zero, Time.deltaTime * 20);
			
			if (myTransform.localScale.x < 0.1f) {
				myTransform.localScale = Vector3.zero;
				myGooglePlayGamesScript.leaderBoardSelectScript.LeaderBoardSelectIn(timePanelScript);
				myGooglePlayGamesScript.infoMenuScript.audio.Play();
				gameObject.SetActive(false);
			}
			break;
		}
	}

	public void WarningIn(timePanel theTimePanelScript, int theWarningType) {
		// Cached on the first call. Update reads it, so WarningIn must run before any status other
		// than 0.
		if (myTransform == null) {
			myTransform = transform;
		}

		warningType = theWarningType;
		switch(warningType) {
		case 1:
			messageTop.text = "connection  failed!";
			messageBottom.text = "check  your  internet  connection \n and  try  again  later.";
			break;
		case 2:
			messageTop.text = "CANNOT  POST  TIME!";
			messageBottom.text = "USER  HAS  CHANGED!!!\n RESET  GAME  IN  SETTINGS  MENU!";
			break;
		case 3:
			messageTop.text = "Pro-Version requried!";
			messageBottom.text = string.Empty;
			break;
		}

		// Only the pro version warning shows the purchase object and the back button.
		if (warningType == 3) {
			getProVersion.SetActive(true);
			myGooglePlayGamesScript.infoMenuScript.backBtnScript.BackBtnIn();
		} else {
			getProVersion.SetActive(false);
		}

		timePanelScript = theTimePanelScript;
		myTransform.localScale = Vector3.zero;
		status = 1;
		gameObject.SetActive(true);
		// Plays this object's own audio on opening, while closing plays infoMenu's audio.
		audio.Play();
	}
}
