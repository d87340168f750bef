[global::System.Serializable]
public partial class RandomEmitterToggle : UnityEngine.MonoBehaviour
{
    public RandomEmitterToggle()
    {
        stopTimeMin = 10;
        stopTimeMax = 10;
    }
    public void Start()
    {
        isReallyOn = this.particleEmitter.emit;
        this.particleEmitter.emit = false;
        spawnTime = UnityEngine.Time.time;
        startTime = UnityEngine.Random.value * (startTimeMax - startTimeMin) + startTimeMin + UnityEngine.Time.time;
        stopTime = UnityEngine.Random.value * (stopTimeMax - stopTimeMin) + stopTimeMin + UnityEngine.Time.time;
        if (UnityEngine.Random.value > 0.5f)
            this.renderer.material = firstMaterial;
        else
            this.renderer.material = secondMaterial;
    }

    public void FixedUpdate()
    {
        if (UnityEngine.Time.time > startTime)
            this.particleEmitter.emit = isReallyOn;
        if (UnityEngine.Time.time > stopTime)
            this.particleEmitter.emit = false;
    }

    public void Main()
    {
    }
}
