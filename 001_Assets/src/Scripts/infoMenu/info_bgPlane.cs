/*
 * Slides a top and a bottom panel together to cover the screen, and later apart to reveal it,
 * timed on real time. FadeIn places both panels off screen and moves them in until they meet. It
 * then drops back to status 0, which other panels poll to learn that the cover is complete.
 * FadeOut snaps the panels to the covered position and waits one second. It then destroys
 * infoMenu's preload plane if one exists and moves the panels off screen. Finally it records the
 * current scene as the game manager's last scene and deactivates itself.
 */
using UnityEngine;

public class info_bgPlane : MonoBehaviour
{
	
	public Transform topPanel;
	public Transform bottomPanel;
	public Transform norrotoLogo;
	public Transform loading;
	float lastRealTime;
	
	public int status; //0 idle, 1 topPanelFadeIn, 2 preLoadCountDown, 3 panelFadeOut
	public Vector3 offScreenPosTop;
	public Vector3 offScreenPosBottom;    
	public Vector3 onScreenPos;
	
	public infoMenu infoMenuScript;
	
	float fadeOutStartTime;
	
	void Awake()
	{
		// Only z is overwritten, so the panels keep this object's depth while their x and y come
		// from the inspector.
		offScreenPosTop.z = transform.position.z;
		offScreenPosBottom.z = transform.position.z;
		onScreenPos.z = transform.position.z;
	}
	
	void Update()
	{
		switch (status)
		{
		case 1: //开始遮挡屏幕
			// Each frame closes six times the last real frame delta of the remaining gap, which is
			// about 10 percent per frame at 60 fps.
			topPanel.position = Vector3.Lerp(topPanel.position, onScreenPos, (Time.realtimeSinceStartup - lastRealTime) * 6);
			bottomPanel.position = Vector3.Lerp(bottomPanel.position, onScreenPos, (Time.realtimeSinceStartup - lastRealTime) * 6);
			// Once the top panel's y falls below 0.001 the screen counts as covered, and both
			// panels are snapped exactly to onScreenPos.
			if (topPanel.position.y < .001f)
			{ // 完全遮挡屏幕
				status = 0;
				topPanel.position = onScreenPos;
				bottomPanel.position = onScreenPos;
			}
			else //不完全遮挡
			{
				lastRealTime = Time.realtimeSinceStartup;
			}
			break; 
		case 2: //wait one second, then remove the preload plane
			if (Time.realtimeSinceStartup > fadeOutStartTime + 1)
			{
				if (infoMenuScript.preloadPlane != null)
				{
					Destroy(infoMenuScript.preloadPlane);
				}
				
				lastRealTime = Time.realtimeSinceStartup;
				status = 3;
			}
			break;
		case 3: //遮挡屏移开
			// MoveTowards moves at a steady 3 units per real second, unlike the easing lerp used
			// while covering.
			topPanel.position = Vector3.MoveTowards(topPanel.position, offScreenPosTop, (Time.realtimeSinceStartup - lastRealTime) * 3);
			bottomPanel.position = Vector3.MoveTowards(bottomPanel.position, offScreenPosBottom, (Time.realtimeSinceStartup - lastRealTime) * 3);
			// The reveal ends 0.05 short of the off-screen top y instead of waiting for an exact
			// arrival.
			if (topPanel.position.y > offScreenPosTop.y - .05f)
			{
				status = 0;
				infoMenuScript.gameManagerScript.lastScene = Application.loadedLevelName;
				gameObject.SetActive(false);
			}
			else
			{
				lastRealTime = Time.realtimeSinceStartup;
			}
			break;
		}
	}
	
	public void FadeIn()
	{
		gameObject.SetActive(true);
		topPanel.position = offScreenPosTop;
		bottomPanel.position = offScreenPosBottom;
		status = 1;
		lastRealTime = Time.realtimeSinceStartup;
	}
	
	public void FadeOut()
	{
		topPanel.position = onScreenPos;
		bottomPanel.position = onScreenPos;
		status = 2;
		fadeOutStartTime = Time.realtimeSinceStartup;
	}
}
