/*
 * Runs the credits panel as a small state machine in Update. Touches are read only in state 1. A
 * link button plays a click, then waits in state 3 until the click ends before it opens its link.
 * The back button plays the out animation and waits in state 2 until it finishes, then deactivates
 * the panel. CreditPanelIn shows the panel, but touches stay ignored until EventBackBtnIn sets the
 * state to 1.
 */
using UnityEngine;

public class creditPanel : MonoBehaviour
{
	public inputManager_mainMenu inputManager_mainMenuScript;
	public Camera cameraUI;
	/// <summary>
	/// Panel state: 0 idle, 1 accepting touches, 2 closing, 3 waiting for the click sound. It
	/// starts at 0.
	/// </summary>
	int status;
	int lastTouchedBtn;
	/// <summary>
	/// Unity layer bitmask: 4096 is 1 &lt;&lt; 12, so the raycast only hits colliders on layer 12.
	/// </summary>
	int layerMask = 4096;
	
	void Update()
	{
		switch(status)
		{
		case 1:
			if(Input.touchCount > 0)
			{
				for(int i=0;i<Input.touchCount;i++)
				{
					Touch touch = Input.GetTouch(i);
					
					if(touch.phase == TouchPhase.Began)
					{
						Ray ray = cameraUI.camera.ScreenPointToRay(touch.position);
						RaycastHit hit;		
						
						if(Physics.Raycast(ray, out hit, 20, layerMask))
						{
							// Each button's rigidbody drag, truncated to int, serves as its ID, so
							// every button collider needs a rigidbody. IDs with no case are
							// ignored.
							switch((int)(hit.collider.rigidbody.drag))
							{
							//Facebook
							case 0:
								inputManager_mainMenuScript.mainMenuScript.gameManagerScript.audio.Play();
								lastTouchedBtn = 0;
								status = 3;
								break;
							//Twitter
							case 1:
								inputManager_mainMenuScript.mainMenuScript.gameManagerScript.audio.Play();
								lastTouchedBtn = 1;
								status = 3;
								break;
							//YouTube
							case 2:
								inputManager_mainMenuScript.mainMenuScript.gameManagerScript.audio.Play();
								lastTouchedBtn = 2;
								status = 3;
								break;
							//Back
							case 77:
								animation.Play("creditPanelOut");
								inputManager_mainMenuScript.infoMenuScript.audio.Play();
								inputManager_mainMenuScript.infoMenuScript.backBtnScript.BackBtnOut();
								inputManager_mainMenuScript.infoMenuScript.inputManager_mainMenuScript.ActivateMainMenuWobbler();
								status = 2;
								break;
							//Website
							case 4:
								inputManager_mainMenuScript.mainMenuScript.gameManagerScript.audio.Play();
								lastTouchedBtn = 4;
								status = 3;
								break;
							//GMail
							case 5:
								inputManager_mainMenuScript.mainMenuScript.gameManagerScript.audio.Play();
								lastTouchedBtn = 5;
								status = 3;
								break;
							}
						}
					}
				}
			}
			break;
		case 2:
			if(!animation.isPlaying)
			{
				gameObject.SetActive(false);
				status = 0;
			}
			break;
		case 3:
			// The link opens only after the click sound has finished. The state goes back to 1
			// first, so the panel accepts touches again on the next frame.
			if(!inputManager_mainMenuScript.mainMenuScript.gameManagerScript.audio.isPlaying)
			{
				status = 1;
				switch(lastTouchedBtn)
				{
				case 0:
					Application.OpenURL(inputManager_mainMenuScript.mainMenuScript.gameManagerScript.linkToFacebook);
					break;
				case 1:
					Application.OpenURL(inputManager_mainMenuScript.mainMenuScript.gameManagerScript.linkToTwitter);
					break;
				case 2:
					Application.OpenURL(inputManager_mainMenuScript.mainMenuScript.gameManagerScript.linkToYouTube);
					break;
				case 4:
					Application.OpenURL(inputManager_mainMenuScript.mainMenuScript.gameManagerScript.linkToGalteRixWebsite);
					break;
				case 5:
					Application.OpenURL(inputManager_mainMenuScript.mainMenuScript.gameManagerScript.inquiryEmail);
					break;
				}
			}
			break;
		}
	}
	
	public void CreditPanelIn()
	{
		gameObject.SetActive(true);
		animation.Play("creditPanelIn");
	}
	
	public void EventBackBtnIn()
	{
		inputManager_mainMenuScript.infoMenuScript.backBtnScript.BackBtnIn();
		status = 1;
	}
}
