/*
 * Brings in the road select animation after the background fade. It waits half a second and for
 * the fade to be idle, fades out, then starts the clip once the top panel rises above y 0.5, and
 * disables itself when the clip ends. On a first map visit the cart's rolling sound follows the
 * clip's progress, and if the player level is not 1 the road sign is shown. The two Event methods
 * set the map phase.
 */
using UnityEngine;

public class info_roadSelect : MonoBehaviour {
public infoMenu infoMenuScript;
	public int status;
	float delayStartTime;
	void FixedUpdate () {
		switch(status){
		case 1:
			// Checked in FixedUpdate against real time; RoadSelectIn sets the 0.5 s delay.
			if(infoMenuScript.bgPlaneScript.status==0 && Time.realtimeSinceStartup>delayStartTime){
				status=2;
				infoMenuScript.bgPlaneScript.FadeOut();
			}
			break;
		case 2:
			if(infoMenuScript.bgPlaneScript.topPanel.position.y>.5f){
				status=3;
				gameObject.animation.enabled=true;
				gameObject.animation.Play("roadSelectIn");
				infoMenuScript.audio.Play();
			}
			break;
		case 3:
			if(infoMenuScript.gameManagerScript.isFirstTimeOnMap){
				// Volume tracks clip progress; for example, 1 s into a 2 s clip gives 0.5. It is
				// set back to 1 when the clip ends.
				infoMenuScript.commandCenterMapScript.shoppingCartMapScript.rollingSound.volume=gameObject.animation[gameObject.animation.clip.name].time/gameObject.animation.clip.length;
			}
			if(!gameObject.animation.isPlaying){
				status=0;
				gameObject.animation.enabled=false;
				infoMenuScript.commandCenterMapScript.shoppingCartMapScript.rollingSound.volume=1;
				if(infoMenuScript.gameManagerScript.isFirstTimeOnMap && infoMenuScript.gameManagerScript.GetPlayerLevel()!=1){
					infoMenuScript.commandCenterMapScript.roadSignScript.gameObject.SetActive(true);
					infoMenuScript.commandCenterMapScript.roadSignScript.RoadSignIn();
				}
				gameObject.SetActive(false);
			}
			break;
		}
	}
	public void RoadSelectIn(){
		gameObject.SampleAnimation(gameObject.animation["roadSelectIn"].clip, 0);
		gameObject.SetActive(true);
		status=1;
		delayStartTime=Time.realtimeSinceStartup+.5f;
	}
	/// <summary>
	/// A first visit sets map phase 2. Later visits record the scaled start time and use phase 3.
	/// </summary>
	void EventStartCameraAnimation(){
		if(infoMenuScript.gameManagerScript.isFirstTimeOnMap){
			infoMenuScript.commandCenterMapScript.mapPhase=2;
		}else{
			infoMenuScript.commandCenterMapScript.cameraAniStartTime=Time.time;
			infoMenuScript.commandCenterMapScript.mapPhase=3;
		}
	}
	/// <summary>
	/// Same phase choice as EventStartCameraAnimation, plus AnimatingIn on a first visit and the
	/// menu sound every time.
	/// </summary>
	void EventStartMapAni(){
		if(infoMenuScript.gameManagerScript.isFirstTimeOnMap){
			infoMenuScript.commandCenterMapScript.mapPhase=2;
			infoMenuScript.animatingScript.AnimatingIn();
		}else{
			infoMenuScript.commandCenterMapScript.cameraAniStartTime=Time.time;
			infoMenuScript.commandCenterMapScript.mapPhase=3;
		}
		infoMenuScript.audio.Play();
	}
}
