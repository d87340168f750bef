/*
 * Controls the game music and its on/off icons. ToogleOnOff plays or stops the clip in place of
 * the cart's rolling sound and stores playerSound on the game manager (2 on, 1 off). Unless it is
 * called from the settings menu, it also moves the settings sound button and its icons to match.
 * PlayMusicWithoutIcon starts the clip at full volume, hides both icons and disables this
 * component. TurnOffMusicAndIcon picks the visible icon and then enables the component, so
 * FixedUpdate fades the music and shrinks that icon until the object deactivates.
 */
using UnityEngine;

public class musicPlay : MonoBehaviour {
	
	public AudioSource musicClip;
	public GameObject musicOff;
	public GameObject musicOn;

	public commandCenter commandCenterScript;
	
	private Transform btnToShrink;
	
	/// <summary>
	/// Runs only while the component is enabled; btnToShrink is set by TurnOffMusicAndIcon before
	/// it enables the component.
	/// </summary>
	void FixedUpdate() {
		float _newVolume = (musicClip.volume-Time.deltaTime);
		// Lerping with deltaTime*8 removes a fixed share of the scale each step, so the icon
		// shrinks toward zero without quite reaching it.
		btnToShrink.localScale = Vector3.Lerp(btnToShrink.localScale, Vector3.zero, Time.deltaTime*8);
		
		if(_newVolume<0) {
			musicClip.Stop();
			this.gameObject.SetActive(false);
		}
		else {
			musicClip.volume = _newVolume;
		}
	}
	
	public void ToogleOnOff(bool turnOn, bool frmSettingsMenu) {
		if(turnOn) {
			// When timeScale is anything but exactly 1, playback is left alone and only the stored
			// setting and icons change.
			if(Time.timeScale==1) {
				commandCenterScript.gameManagerScript.playerSound = 2;
				musicClip.Play();
				commandCenterScript.shoppingCartScript.shoppingCartRoll.Stop();
			}
			
			if(!frmSettingsMenu) {
				Vector3 pos = commandCenterScript.infoMenuScript.settingsPanelScript.soundBtn.localPosition;
				// soundBtnPos index 2 is the button position for music on; the off branch uses
				// index 1.
				pos.x = commandCenterScript.infoMenuScript.settingsPanelScript.soundBtnPos[2];
				commandCenterScript.infoMenuScript.settingsPanelScript.soundBtn.localPosition = pos;
				
				commandCenterScript.infoMenuScript.settingsPanelScript.noSoundIcon.SetActive(false);
				commandCenterScript.infoMenuScript.settingsPanelScript.musicIcon.SetActive(true);
				
				commandCenterScript.gameManagerScript.playerSound = 2;
				// Listener volume is set back to 1 only on this path; the off branch leaves it
				// unchanged.
				AudioListener.volume = 1;
			}
			
			musicOff.SetActive(false);
			musicOn.SetActive(true);
		}
		else {
			if(Time.timeScale==1) {
				commandCenterScript.gameManagerScript.playerSound = 1;
				musicClip.Stop();
				
				// The rolling sound resumes only when the cart is on the ground.
				if(!commandCenterScript.shoppingCartScript.isAirborne) {
					commandCenterScript.shoppingCartScript.shoppingCartRoll.Play();
				}
			}
			
			if(!frmSettingsMenu) {
				Vector3 pos = commandCenterScript.infoMenuScript.settingsPanelScript.soundBtn.localPosition;
				pos.x = commandCenterScript.infoMenuScript.settingsPanelScript.soundBtnPos[1];
				commandCenterScript.infoMenuScript.settingsPanelScript.soundBtn.localPosition = pos;
				
				commandCenterScript.infoMenuScript.settingsPanelScript.noSoundIcon.SetActive(false);
				commandCenterScript.infoMenuScript.settingsPanelScript.musicIcon.SetActive(false);
				
				commandCenterScript.gameManagerScript.playerSound = 1;
			}
			
			musicOff.SetActive(true);
			musicOn.SetActive(false);
		}
	}
	
	public void PlayMusicWithoutIcon() {
		// Disabling first keeps FixedUpdate from fading out the clip that is about to start.
		this.enabled = false;
		
		musicOn.SetActive(false);
		musicOff.SetActive(false);
		this.collider.enabled = false;
		musicClip.volume = 1;
		this.gameObject.SetActive(true);
		
		musicClip.Play();
	}
	
	public void TurnOffMusicAndIcon() {
		// Shrinks whichever icon is showing; if musicOn is inactive, the off icon is used.
		if(musicOn.activeSelf) {
			btnToShrink = musicOn.transform;
		}
		else {
			btnToShrink = musicOff.transform;
		}
		this.collider.enabled = false;
		this.enabled = true;
	}

}
