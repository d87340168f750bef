/*
 * FixedUpdate drives three independent effects, each started by setting its public flag. The first
 * fades the train and bell sounds in or out together. The second is a camera duck that lowers and
 * then raises the camera target. The third eases the push-down speed back to normal.
 */
using UnityEngine;

public class level_res : MonoBehaviour {
	
	public bool needSound;
	public AudioSource trainSound;
	public AudioSource bellSound;
	
	private camera cameraScript;
	
	public bool needToDuck;
	public float duckStartTime;
	private bool justDucked;
	
	public bool needToLerpPushDown;
	
	private inputManager inputManagerScript;
	
	private float lerpSpeed = 1;

	// Use this for initialization
	void Start () {
		levelSettings levelSettingsScript = transform.GetComponent<levelSettings>();
		cameraScript = levelSettingsScript.commandCenterScript.cameraScript;
		inputManagerScript = cameraScript.inputManagerScript;
	}

	void FixedUpdate ()
	{
		if (needSound) // Need to play trainSound
		{
			// At lerpSpeed 1 the volume goes from 0 to 1 in one second, and the bell volume
			// follows the train volume.
			float vol = Mathf.MoveTowards(trainSound.volume, 1, (lerpSpeed * Time.deltaTime));
			trainSound.volume = vol;
			bellSound.volume = vol;
			
			if (!trainSound.isPlaying)
			{
				trainSound.Play();
				bellSound.Play();
			}
		}
		else if (trainSound.isPlaying) // Need to stop sound 
		{
			float vol = Mathf.MoveTowards(trainSound.volume, 0, (lerpSpeed * Time.deltaTime));
			trainSound.volume = vol;
			bellSound.volume = vol;
			
			if (trainSound.volume == 0)
			{				
				trainSound.Stop();
				bellSound.Stop();
			}
		}
		
		if (needToDuck) // Need to duck camera
		{
			// Multiplying by 3 makes each half of the duck last a third of a second. After the
			// drop, justDucked runs the rise from a fresh start time.
			float percent = (Time.time - duckStartTime) * 3;
			Vector3 newPos = cameraScript.cameraCurrentPos;
			
			if (percent <= 1) 
			{
				// The camera target's height eases to 2, while its x and z stay at the current
				// camera position.
				newPos.y = Mathf.SmoothStep(cameraScript.cameraCurrentPos.y, 2, percent);
				cameraScript.cameraTarget.localPosition = newPos;
			}
			else
			{
				needToDuck = false;
				justDucked = true;
				duckStartTime = Time.time;
			}
		}
		else if (justDucked)
		{
			float percent = (Time.time - duckStartTime) * 3;
			Vector3 newPos = cameraScript.cameraCurrentPos;
			
			if (percent <= 1) 
			{
				newPos.y = Mathf.SmoothStep(2, cameraScript.cameraCurrentPos.y, percent);
				cameraScript.cameraTarget.localPosition = newPos;
			}
			else
			{
				justDucked = false;
			}
		}
		
		if (needToLerpPushDown)
		{
			inputManagerScript.cartPushDownSpeed = Mathf.MoveTowards(inputManagerScript.cartPushDownSpeed, inputManagerScript.normalCartPushDownSpeed, Time.deltaTime * 30);
			
			if (inputManagerScript.cartPushDownSpeed == inputManagerScript.normalCartPushDownSpeed)
			{
				// The component stays enabled here, as the sound and duck steps share this
				// FixedUpdate.
				needToLerpPushDown = false;
			}
		}
	}
}
