[global::System.Serializable]
public partial class mainMenuFishEyeLerp : UnityEngine.MonoBehaviour
{
    public void Start()
    {
        fishEyeScript.strengthX = 0;
        fishEyeScript.strengthY = 0;
        startTime = UnityEngine.Time.time;
    }

    public void Update()
    {
        float t = (UnityEngine.Time.time - startTime) * 0.5f;
        if (t <= 1)
        {
            fishEyeScript.strengthX = UnityEngine.Mathf.SmoothStep(0, 0.5f, t);
            fishEyeScript.strengthY = UnityEngine.Mathf.SmoothStep(0, 0.5f, t);
        }
        else
        {
            this.enabled = false;
        }
    }

    public void Main()
    {
    }
}
