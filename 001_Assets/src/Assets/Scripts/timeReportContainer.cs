/*
 * Runs the end-of-level time report popup as a phase state machine driven from Update.
 * EnableTimeReportContainer resets the visuals and sets phase 1. Update then pauses the game and
 * scales the panel in. It shows one of three rating markers and preloads the next level. Once the
 * level pool is ready it shows a continue button and waits for a tap on it. TimeReportOut starts
 * the shrink-out, and the last phase restores the game and deactivates the object. Every timer
 * uses Time.realtimeSinceStartup, because Time.timeScale is 0 for most of the sequence.
 */
using UnityEngine;

public class timeReportContainer : MonoBehaviour {
	
	public commandCenter commandCenterScript;
	public shoppingCart shoppingCartScript;
	public Camera CameraUI;
	public Transform myTransform;
	/// <summary>
	/// Phase values: 0 idle, 1 pause request, 2 panel grow and hold, 3/4/5 best/worst/ok marker
	/// grow, 6 wait for preload, 7 garbage collect, 8 button grow, 9 wait for tap, 10 shrink out.
	/// The switch has no case for 0, so the default value 0 does nothing.
	/// </summary>
	private int phase;
	/// <summary>
	/// The sparkles are placed at this world position on entry and slide toward sparklesEndPos
	/// during the exit phase.
	/// </summary>
	private Vector3 sparklesStartPos = new Vector3(0, 0.24f, 10.4f);
	private Vector3 sparklesEndPos = new Vector3(0, 0.24f, 130);
	private float startTime;
	public Transform bestTime;
	public Transform okTime;
	public Transform worstTime;
	public Transform continueBtn;
	public TextMesh timeTxt;
	public TextMesh levelTxt;
	public GameObject loading;
	
	private float lerpPercent;
	public float fullSize = 1f;
	public ParticleSystem sparkles;
	private bool isBestTime;
	private bool isWorstTime;
	/// <summary>
	/// Holds the button's scale as it was before EnableTimeReportContainer zeroed it, so phase 8
	/// can grow the button back to it.
	/// </summary>
	private float continueBtnFullSize;
	private float lastRealTime;
	private Touch touch;
	private Ray ray;
	private RaycastHit hitInfo;
	/// <summary>
	/// Bit mask for layer 12 only, so the raycast in phase 9 hits only colliders on that UI layer.
	/// </summary>
	private int layerMaskUI = 1 << 12;
	
	// Update is called once per frame
	void Update ()
	{
		// Time.timeScale is 0 here, so the particles are advanced by hand with the real time since
		// the last frame, without restarting them.
		sparkles.Simulate(Time.realtimeSinceStartup - lastRealTime, true, false);
		lastRealTime = Time.realtimeSinceStartup;
		
		switch(phase){
		case 1:
			// The pause and its side effects run once. startTime marks the moment the panel starts
			// growing.
			if(Time.timeScale != 0){
				phase = 2;
				Time.timeScale =  0;
				commandCenterScript.PlaySoundEffects(commandCenterScript.levelChangeClip, 1);
				shoppingCartScript.UI_ingameScript.EmergencyStopOut(false);
				shoppingCartScript.inputManagerScript.ToggleGameSound(false);
				shoppingCartScript.inputManagerScript.pausePressed = true;
				
				startTime = Time.realtimeSinceStartup;
			}
			break;
		case 2:
			// The factor 2.5 makes lerpPercent reach 1 after 0.4 s. At 0.2 s the value is 0.5, so
			// the scale peaks at 1.5 × fullSize. SmoothStep then settles it to fullSize at 0.4 s.
			lerpPercent = (Time.realtimeSinceStartup - startTime) * 2.5f;
			
			if(lerpPercent <= 0.5f){
				myTransform.localScale = Vector3.one * Mathf.Lerp(0, fullSize * 1.5f, lerpPercent * 2);
			}
			else if(lerpPercent <= 1){
				myTransform.localScale = Vector3.one * Mathf.SmoothStep(fullSize * 1.5f, fullSize, (lerpPercent - 0.5f) * 2);
			}
			else{
				// The panel holds at full size until 2 s after startTime, about 1.6 s after the
				// grow ends. The best flag is tested before the worst flag, so best wins if both
				// are set.
				if(Time.realtimeSinceStartup - startTime > 2){
					if(isBestTime){
						phase = 3;
						bestTime.gameObject.SetActive(true);
						commandCenterScript.PlaySoundEffects(commandCenterScript.levelChangeClip, 1);
						startTime = Time.realtimeSinceStartup;
					}
					else if (isWorstTime){
						phase = 4;
						worstTime.gameObject.SetActive(true);
						commandCenterScript.PlaySoundEffects(commandCenterScript.levelChangeClip, 1);
						startTime = Time.realtimeSinceStartup;
					}
					else{
						phase = 5;
						okTime.gameObject.SetActive(true);
						commandCenterScript.PlaySoundEffects(commandCenterScript.levelChangeClip, 1);
						startTime = Time.realtimeSinceStartup;
					}
				}
			}
			break;
		case 3:
			lerpPercent = (Time.realtimeSinceStartup - startTime) * 2.5f;
			
			if(lerpPercent <= 0.5f) {
				bestTime.localScale = Vector3.one * Mathf.Lerp(0, 2, lerpPercent * 2);
			}
			else if(lerpPercent <= 1){
				bestTime.localScale = Vector3.one * Mathf.SmoothStep(2, 1, (lerpPercent - 0.5f) * 2);
			}
			else{
				// PreloadLevel resets startTime, so the 1.5 s wait in phase 6 is counted from the
				// end of the marker animation.
				PreloadLevel();
				phase = 6;
			}
			break;
		case 4:
			lerpPercent = (Time.realtimeSinceStartup - startTime) * 2.5f;
			
			if(lerpPercent <= 0.5f) {
				worstTime.localScale = Vector3.one * Mathf.Lerp(0, 2, lerpPercent * 2);
			}
			else if(lerpPercent <= 1) {
				worstTime.localScale = Vector3.one * Mathf.SmoothStep(2, 1, (lerpPercent - 0.5f) * 2);
			}
			else{
				PreloadLevel();
				phase = 6;
			}
			break;
		case 5:
			lerpPercent = (Time.realtimeSinceStartup - startTime) * 2.5f;
			
			if(lerpPercent <= 0.5f) {
				okTime.localScale = Vector3.one * Mathf.Lerp(0, 2, lerpPercent * 2);
			}
			else if(lerpPercent <= 1) {
				okTime.localScale = Vector3.one * Mathf.SmoothStep(2, 1, (lerpPercent - 0.5f) * 2);
			}
			else{
				PreloadLevel();
				phase = 6;
			}
			break;
		case 6:
			// Both conditions are needed: at least 1.5 s of real time and a ready level pool on
			// nextLevelScript. Until then the phase stays at 6.
			if(Time.realtimeSinceStartup - startTime > 1.5f && commandCenterScript.nextLevelScript.levelPoolReady){
				phase = 7;
				continueBtn.gameObject.SetActive(true);
				commandCenterScript.PlaySoundEffects(commandCenterScript.levelChangeClip, 1);
			}
			break;
		case 7:
			// This runs for exactly one frame, during the pause. The loading indicator is hidden
			// at the same moment, just before the button animates in.
			System.GC.Collect();
			phase = 8;
			startTime = Time.realtimeSinceStartup;
			loading.SetActive(false);
			break;
		case 8:
			lerpPercent = (Time.realtimeSinceStartup - startTime) * 2.5f;
			
			if(lerpPercent <= 0.5f) {
				continueBtn.localScale = Vector3.one * Mathf.Lerp(0, continueBtnFullSize * 1.5f, lerpPercent * 2);
			}
			else if(lerpPercent <= 1) {
				continueBtn.localScale = Vector3.one * Mathf.SmoothStep(continueBtnFullSize * 1.5f, continueBtnFullSize, (lerpPercent - 0.5f) * 2);
			}
			else{
				phase = 9;
			}
			break;
		case 9:
			if(Input.touchCount > 0) {
				int count = Input.touchCount;
				bool tapped = false;
				
				for (int counter = 0; counter < count; counter++)
				{
					touch=Input.GetTouch(counter);
					if (touch.phase == TouchPhase.Began){
						ray = commandCenterScript.CameraUI.ScreenPointToRay(touch.position);
						
						if(Physics.Raycast(ray, out hitInfo, 20f, layerMaskUI)){
							// The tapped collider's rigidbody drag, cast to int, serves as a
							// button id. Only 99 is handled, and it starts the exit.
							switch((int)hitInfo.collider.rigidbody.drag){
							case 99:
								tapped = true;
								TimeReportOut();
								break;
							}
						}
					}
					
					// Scanning stops after the first touch that hits the continue button, so
					// TimeReportOut runs at most once per frame.
					if(tapped){
						break;
					}
				}
			}
			break;
		case 10:
			// The factor 8 makes the exit take 0.125 s of real time. Over that time the panel
			// shrinks from fullSize to 0 and the sparkles travel from z 10.4 to z 130.
			lerpPercent = (Time.realtimeSinceStartup - startTime) * 8f;

			if(lerpPercent <= 1){
				myTransform.localScale = Vector3.one * Mathf.SmoothStep(fullSize, 0, lerpPercent);
				sparkles.transform.position = Vector3.Lerp(sparklesStartPos, sparklesEndPos, lerpPercent);
			}
			else{
				// Resume order: the speed is restored and timeScale goes back to 1. The level
				// timer and its display are reset to 0. The next time change is scheduled one
				// second of game time ahead.
				commandCenterScript.shoppingCartScript.inputManagerScript.SetForwardSpeed();
				Time.timeScale = 1;
				shoppingCartScript.ChangeSpecialAction(3);
				shoppingCartScript.UI_ingameScript.timeDisplay.characterSize = 0.03f;
				commandCenterScript.gameManagerScript.SetCurrentLevelTime(0, true);
				shoppingCartScript.UI_ingameScript.timeDisplay.text = "0";
				commandCenterScript.gameManagerScript.SetNextTimeChange(Time.time + 1f, true);
				
				// Deactivating stops Update. The sparkles are deactivated separately because
				// EnableTimeReportContainer unparented them.
				gameObject.SetActive(false);
				sparkles.gameObject.SetActive(false);
			}
			break;
		}
	}
	
	/// <summary>
	/// Restarts the phase timer. It asks commandCenter to preload unless activeLevel is the last
	/// index of levelCompleteTime.
	/// </summary>
	private void PreloadLevel(){
		startTime = Time.realtimeSinceStartup;
		if(commandCenterScript.activeLevel != commandCenterScript.gameManagerScript.levelCompleteTime.Length - 1){
			commandCenterScript.preloadNextLevel(true);
		}
	}
	
	/// <summary>
	/// Resets every visual piece, then sets phase 1. The game is paused by the next Update, not
	/// here. Only one rating flag is set, with gotBestTime taking priority.
	/// </summary>
	public void EnableTimeReportContainer(float timeCompleted, bool gotBestTime, bool gotWorstTime, int levelCompleted){
		commandCenterScript.DisableAllAnimatedIcons();
		// Unparenting keeps the sparkles' world position and size independent of this container's
		// scaling.
		sparkles.transform.parent = null;
		sparkles.transform.position = sparklesStartPos;
		sparkles.gameObject.SetActive(true);
		myTransform.localScale = Vector3.zero;
		bestTime.gameObject.SetActive(false);
		worstTime.gameObject.SetActive(false);
		okTime.gameObject.SetActive(false);
		loading.SetActive(true);
		continueBtn.gameObject.SetActive(false);
		continueBtnFullSize = continueBtn.localScale.x;
		continueBtn.localScale = Vector3.zero;
		
		phase = 1;
		isBestTime = false; isWorstTime = false;
		
		if(gotBestTime){
			isBestTime = true;
			bestTime.localScale = Vector3.zero;
		}
		else if(gotWorstTime){
			isWorstTime = true;
			worstTime.localScale = Vector3.zero;
		}
		// Times below 1000 use the larger text size. For example, 999.5 gets 0.2 and 1000 gets
		// 0.16.
		if(timeCompleted < 1000){
			timeTxt.characterSize = 0.2f;
		}
		else{
			timeTxt.characterSize = 0.16f;
		}
		timeTxt.text = timeCompleted.ToString();
		levelTxt.text = levelCompleted.ToString();
		gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Starts the 0.125 s exit in phase 10. It also resumes audio, touch input, game sound and the
	/// in-game UI. timeScale stays 0 until phase 10 finishes.
	/// </summary>
	private void TimeReportOut(){
		phase = 10;
		commandCenterScript.gameManagerScript.audio.Play();
		commandCenterScript.shoppingCartScript.inputManagerScript.ResetTouch();
		commandCenterScript.shoppingCartScript.inputManagerScript.ToggleGameSound(true);
		commandCenterScript.shoppingCartScript.UI_ingameScript.UIIn();
		startTime = Time.realtimeSinceStartup;
	}
}
