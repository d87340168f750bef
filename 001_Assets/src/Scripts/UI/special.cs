/*
 * Waits one frame, then hides the info menu, resets the game, saves PlayerPrefs and loads the
 * "special" scene. It quits the application once three real-time seconds have passed.
 */
using UnityEngine;

public class special : MonoBehaviour
{
	public gameManager gameManagerScript;

	private bool specialSceneLoaded;

	private int frameCount;

	private float redScreenEndTime;

	private bool quited;

	private void Update()
	{
		if (frameCount < 1)
		{
			frameCount++;
		}
		else if (!specialSceneLoaded)
		{
			specialSceneLoaded = true;
			// Real time since startup keeps counting even if the time scale is changed.
			redScreenEndTime = Time.realtimeSinceStartup + 3f;
			if (gameManagerScript.infoMenuScript != null)
			{
				gameManagerScript.infoMenuScript.gameObject.SetActive(false);
			}
			gameManagerScript.ResetGame();
			PlayerPrefs.Save();
			Application.LoadLevel("special");
		}
		else if (Time.realtimeSinceStartup > redScreenEndTime && !quited)
		{
			quited = true;
			Application.Quit();
		}
	}
}
