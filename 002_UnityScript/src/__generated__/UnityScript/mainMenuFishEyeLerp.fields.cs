public partial class mainMenuFishEyeLerp : UnityEngine.MonoBehaviour
{
    public FishEye fishEyeScript;
    private float startTime;
}
