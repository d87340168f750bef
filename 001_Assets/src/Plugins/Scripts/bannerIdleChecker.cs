/*
 * Shows the ad banner once no finger has touched the screen for idleTime seconds of real time
 * after EnableBannerIdleChecker; any touch restarts the wait, and the banner is shown only once
 * per enable.
 */
using UnityEngine;

public class bannerIdleChecker : MonoBehaviour {
	public adNetworkManager adNetworkManagerScript;
	public float idleTime=5f;//seconds on a menu without a touch before the banner shows
	bool isChecking;
	float lastTouchTime;
	
	void Update(){
		if(isChecking){
			if(Input.touchCount>0){
				lastTouchTime=Time.realtimeSinceStartup;
			}
			else if(Time.realtimeSinceStartup-lastTouchTime>idleTime){
				isChecking=false;
				adNetworkManagerScript.ToggleBanner(true);
			}
		}
	}
	
	public void EnableBannerIdleChecker(){
		lastTouchTime=Time.realtimeSinceStartup;
		isChecking=true;
	}
	
	public void DisableBannerIdleChecker(){
		isChecking=false;
		adNetworkManagerScript.ToggleBanner(false);
	}
}
