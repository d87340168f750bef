public partial class RandomEmitterToggle : UnityEngine.MonoBehaviour
{
    public float startTimeMin;
    public float startTimeMax;
    public float stopTimeMin;
    public float stopTimeMax;
    public UnityEngine.Material firstMaterial;
    public UnityEngine.Material secondMaterial;
    private bool isReallyOn;
    private float spawnTime;
    private float startTime;
    private float stopTime;
}
