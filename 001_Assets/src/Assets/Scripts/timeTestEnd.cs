/*
 * Shows on screen a smoothed reading of the real time since timeTestStart's last fixed step,
 * scaled by 100000.
 */
using UnityEngine;

public class timeTestEnd : MonoBehaviour {

	public float timeUsed = 0;
	public timeTestStart timeTestStartScript;
	// Update is called once per frame
	void FixedUpdate () {
		// Each step moves 5% of the way toward the new sample and then rounds the result.
		timeUsed = Mathf.Round(Mathf.Lerp(timeUsed, (Time.realtimeSinceStartup - timeTestStartScript.startTime) * 100000, 0.05f));
	}
	
	void OnGUI() {
		GUI.Label(new Rect(400, 350, 900, 20), "timeUsed: " + timeUsed);
	}
}
