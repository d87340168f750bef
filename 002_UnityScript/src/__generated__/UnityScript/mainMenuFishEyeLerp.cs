/*
 * Eases fishEyeScript's X and Y strengths from 0 to 0.5 over two seconds, then disables this
 * component.
 */
using UnityEngine;

[global::System.Serializable]
public partial class mainMenuFishEyeLerp : MonoBehaviour
{
    public void Start()
    {
        fishEyeScript.strengthX = 0;
        fishEyeScript.strengthY = 0;
        startTime = Time.time;
    }

    public void Update()
    {
        // Halving elapsed time makes t reach 1 after two seconds; for example, 1 second gives t =
        // 0.5.
        float t = (Time.time - startTime) * 0.5f;
        if (t <= 1)
        {
            fishEyeScript.strengthX = Mathf.SmoothStep(0, 0.5f, t);
            fishEyeScript.strengthY = Mathf.SmoothStep(0, 0.5f, t);
        }
        else
        {
            this.enabled = false;
        }
    }
}
