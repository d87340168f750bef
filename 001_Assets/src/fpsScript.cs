/*
 * Counts frames per real second and shows the last count on screen with a smoothed average.
 */
using UnityEngine;

public class fpsScript : MonoBehaviour
{
	int frameCount;
	public float fps = 340;
	public float average = 340;
    float nextRefreshTime = 1f;

	void Update()
	{
        if (Time.realtimeSinceStartup > nextRefreshTime)
        {
            fps = frameCount;
            // Lerp clamps its factor at 1, so below 25 fps the average jumps straight to the new
            // count.
            average = Mathf.Round(Mathf.Lerp(average, fps, 25.0f * Time.deltaTime));
            frameCount = 0;
            nextRefreshTime = Time.realtimeSinceStartup + 1f;
        }
        frameCount++;
	}
	
	void OnGUI()
	{
		GUI.Label(new Rect(400, 400, 900, 20), "fps: " + average + "real " + fps);
	}
}
