/*
 * Holds settings values with defaults for sound, sensitivity and control mode, plus per-level time
 * and attempt arrays and progress fields; it has no behaviour.
 */
using UnityEngine;

public class myPlayerPrefTest : MonoBehaviour {

	public int playerSound = 1;
	public int tiltSensitivity  = 3;
	public int btnSensitivity  = 3;
	public int controlMode = 1;
	
	public int[] levelCompleteTime;
	public int[] levelLongestTime;
	public int[] levelAttempts;
	
	public int introAnimationPlayed;
	
	public int levelRoadNum;
	public int playerLevel;
	public int gameMode;
	public int checkpoint;
	public int currentLevelTime;
	
}
