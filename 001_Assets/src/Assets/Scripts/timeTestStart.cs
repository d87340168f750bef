using UnityEngine;

/// <summary>
/// Records the real time at each fixed step for timeTestEnd to measure against.
/// </summary>
public class timeTestStart : MonoBehaviour {

	public float startTime;
	
	// Update is called once per frame
	void FixedUpdate () {
		startTime = Time.realtimeSinceStartup;
	}
}
