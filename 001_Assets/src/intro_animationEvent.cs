/*
 * Plays the sound, physics and camera cues of an intro sequence and lets the player skip it by
 * touch. Start finds or creates the shared "infoMenu" object and records whether the previous
 * scene was "map". The cue methods start sounds, free rigidbodies, move the camera and set the
 * rolling-sound flags that Update uses to ramp the cart volume. They also set status, which Update
 * reads: 1 watches for a skip touch, 2 waits for the background panel's status to read 0 and then
 * loads the next scene, and 0 does nothing. PlayEffects shares three pooled AudioSources among the
 * cues.
 */
using UnityEngine;

public class intro_animationEvent : MonoBehaviour {

	public GameObject infoMenuPrefab;

	public AudioSource shoppingCartRolling;

	public ParticleSystem leavesParticleSystem;

	public AudioClip cartBangAudio;
	public AudioClip doorBellAudio;
	public AudioClip catScreemAudio;
	public AudioClip bangAudio;
	public AudioClip [] footstepAudio;

	public AudioSource [] eventAudioPool;

	public Camera cameraUI;

	public Rigidbody [] watermelonRigidbodies;
	public Rigidbody [] orangeRigidbodies;

	/// <summary>
	/// Cues set these two flags in pairs, and Update checks rollingSoundIncrease first, so it wins
	/// if both are ever true.
	/// </summary>
	private bool rollingSoundIncrease;
	private bool rollingSoundDecrease;

	public GameObject officeManSmokeTrail;

	public Transform cameraPoint2;
	public GameObject cameraGO;

	public GameObject [] introText;

	public Animation introAnimation;

	public infoMenu infoMenuScript;
	
	/// <summary>
	/// 0 means idle, 1 means the skip button is live, and 2 means waiting on the background fade
	/// before a scene load.
	/// </summary>
	private int status;

	private Touch touch;
	private Ray ray;
	private RaycastHit hitInfo;

	/// <summary>
	/// Toggles between 0 and 1 so that successive footsteps alternate clips.
	/// </summary>
	private int footStepTracker;

	private bool isReplayFromMap;

	/// <summary>
	/// Limits the skip raycast to layer 12.
	/// </summary>
	int layerMask = 1 << 12;

	void Start () {

		GameObject fetchInfoMenu = GameObject.Find("infoMenu");

		// A freshly created menu gets its top and bottom panels placed at onScreenPos and its
		// status set to 0, and the game manager is pointed at it.
		if (fetchInfoMenu == null) {

			fetchInfoMenu = (GameObject)Instantiate(infoMenuPrefab);
			fetchInfoMenu.name = "infoMenu";

			infoMenuScript = fetchInfoMenu.GetComponent<infoMenu>();

			infoMenuScript.bgPlaneScript.gameObject.SetActive(true);
			infoMenuScript.bgPlaneScript.topPanel.position = infoMenuScript.bgPlaneScript.onScreenPos;
			infoMenuScript.bgPlaneScript.bottomPanel.position = infoMenuScript.bgPlaneScript.onScreenPos;
			infoMenuScript.bgPlaneScript.status = 0;

			infoMenuScript.gameManagerScript.infoMenuScript = infoMenuScript;
			
		}
		else {

			infoMenuScript = fetchInfoMenu.GetComponent<infoMenu>();

		}

		if (infoMenuScript.gameManagerScript.lastScene == "map") {
			
			isReplayFromMap = true;
			
		}

	}
	
	void Update () {
	
		if (rollingSoundIncrease) {
			
			// Volume rises at 1 per second and falls at 0.5 per second, so going from 0 to full
			// takes about one second and fading back takes about two.
			if (shoppingCartRolling.volume < 1){
				
				shoppingCartRolling.volume += Time.deltaTime;
				
			}
			
		}
		else if (rollingSoundDecrease) {

			if (shoppingCartRolling.volume > 0){
				
				shoppingCartRolling.volume -= Time.deltaTime * 0.5f;
								
			}
			
		}

		switch (status) {
		
		case 1:
			// Check if the screen is touched
			
			if (Input.touchCount > 0) {

				int tc = Input.touchCount;
			
				for (int i=0; i< tc; i++) {
			
					touch = Input.GetTouch(i);
			
					if (touch.phase == TouchPhase.Began) {
			
						ray = cameraUI.camera.ScreenPointToRay(touch.position);

						if (Physics.Raycast(ray, out hitInfo, 20, layerMask)) {

							// Only a collider whose rigidbody drag is exactly 77 counts as the
							// skip target.
							if (hitInfo.collider.rigidbody.drag == 77) {


								infoMenuScript.audio.Play();
								infoMenuScript.backBtnScript.BackBtnOut();
								infoMenuScript.bgPlaneScript.FadeIn();
								infoMenuScript.animatingScript.AnimatingOut();
								
								// Moving to status 2 stops further touches from triggering the
								// skip again while the fade runs.
								status = 2;
								
							}
						}
																
					}
			
				}
			
			}
			
			break;
			
		case 2:
		
			// The scene loads only once the background panel's status reads 0.
			if (infoMenuScript.bgPlaneScript.status == 0) {
				
				infoMenuScript.gameManagerScript.mainMenuAnimationPlayed = true;

				if (isReplayFromMap) {
					Application.LoadLevel("map");
					
				}
				else {
					Application.LoadLevel("mainMenu");
					
				}
			}
			
			break;

		}

	}

	void EventFadeOutBgPlane (){
		
		infoMenuScript.bgPlaneScript.FadeOut();
	
	}
	
	void officeManComing () {
		
		rollingSoundIncrease = true;
		officeManSmokeTrail.SetActive(true);
		
	}
	
	void leafFall () {
		
		leavesParticleSystem.Play();
		
		PlayEffects(cartBangAudio, 1f);

		rollingSoundIncrease = false;
		rollingSoundDecrease = true;
		
	}
	
	void doorBell () {
		
		officeManSmokeTrail.SetActive(false);
		PlayEffects(doorBellAudio, 1f);
		
	}
	
	void catScreem () {
		
		PlayEffects(catScreemAudio, 1f);
		
		for (int i=0; i<watermelonRigidbodies.Length; i++) {
			
			watermelonRigidbodies[i].isKinematic = false;
			watermelonRigidbodies[i].AddForce(0,0,10);
			
		}
		
	}
	
	void catLanding () {
		
		PlayEffects(bangAudio, 1f);		
		
	}
	
	void watermelonHitCart () {
		
		PlayEffects(cartBangAudio, 1f);		
		
		for (int i=0; i<orangeRigidbodies.Length; i++) {
			
			orangeRigidbodies[i].isKinematic = false;
			orangeRigidbodies[i].AddForce(0,-1,0);
			
		}
		
		rollingSoundIncrease = true;
		rollingSoundDecrease = false;
		
	}	
	
	void cameraPosChange () {
		
		cameraGO.transform.parent = cameraPoint2;
		cameraGO.transform.localPosition = Vector3.zero;
		cameraGO.transform.localEulerAngles = Vector3.up * 270;
		
		// Moves the intro_animation clip ahead to 38.6 seconds at the same moment the camera is
		// re-parented.
		animation["intro_animation"].time = 38.6f;
		
		rollingSoundIncrease = false;
		rollingSoundDecrease = true;
		
	}	
	
	void EventEndingFadeOut () {
		
		// The first completion is saved to PlayerPrefs only once; later runs skip this.
		if (infoMenuScript.gameManagerScript.introAnimationPlayed == 0) {
			
			infoMenuScript.gameManagerScript.introAnimationPlayed = 1;
			PlayerPrefs.SetInt("introAnimationPlayed", 1);
			PlayerPrefs.Save();
			
		}
		
		infoMenuScript.bgPlaneScript.FadeIn();
		
		// From the map, status 2 loads the map after the fade. Otherwise the traffic light is
		// shown and no scene is loaded here.
		if (isReplayFromMap) {
			
			status = 2;
			
		}
		else {

			infoMenuScript.trafficLightScript.TrafficLightIn(false);

		}
		
	}
	
	void EventBackBtnIn () {

		infoMenuScript.backBtnScript.BackBtnIn();
		infoMenuScript.animatingScript.AnimatingIn();

		status = 1;

	}

	void EventText1 () {

		cameraUI.animation.Play("text1");

	}

	void EventText2 () {

		cameraUI.animation.Play("text2");

	}

	void EventText3 () {

		cameraUI.animation.Play("text3");

	}
	void EventText4 () {

		cameraUI.animation.Play("text4");

		infoMenuScript.backBtnScript.BackBtnOut();
		infoMenuScript.animatingScript.AnimatingOut();	

		// Ends the skip window that EventBackBtnIn opened.
		status = 0;
	}

	public void EventPlayFootstep (float volumnLevel) {

		// Needs at least two footstep clips. For example, calls alternate [0], [1], [0], and so
		// on.
		if (footStepTracker == 0) {
			footStepTracker = 1;

			PlayEffects(footstepAudio[0], volumnLevel);

		}
		else {
			
			footStepTracker = 0;
			
			PlayEffects(footstepAudio[1], volumnLevel);
			
		}

	}

	/// <summary>
	/// Uses the first idle source of three. If all three are busy, source 0 is cut off and reused,
	/// so eventAudioPool needs at least three entries.
	/// </summary>
	void PlayEffects (AudioClip audioToPlay, float volumneLevel){

		if (!eventAudioPool[0].isPlaying){

			eventAudioPool[0].clip = audioToPlay;
			eventAudioPool[0].volume = volumneLevel;
			eventAudioPool[0].Play();
			
		}
		else if (!eventAudioPool[1].isPlaying){
			
			eventAudioPool[1].clip = audioToPlay;
			eventAudioPool[1].volume = volumneLevel;
			eventAudioPool[1].Play();
			
		}
		else if (!eventAudioPool[2].isPlaying){
			
			eventAudioPool[2].clip = audioToPlay;
			eventAudioPool[2].volume = volumneLevel;
			eventAudioPool[2].Play();
			
		}
		else {

			eventAudioPool[0].clip = audioToPlay;
			eventAudioPool[0].volume = volumneLevel;
			eventAudioPool[0].Play();

		}


	}
}
