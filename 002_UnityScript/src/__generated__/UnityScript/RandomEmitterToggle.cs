/*
 * Holds back a particle emitter's configured emission until a random start time, stops it at a
 * random stop time, and picks one of two materials at random.
 */
using UnityEngine;

[global::System.Serializable]
public partial class RandomEmitterToggle : MonoBehaviour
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
        spawnTime = Time.time;
        startTime = Random.value * (startTimeMax - startTimeMin) + startTimeMin + Time.time;
        stopTime = Random.value * (stopTimeMax - stopTimeMin) + stopTimeMin + Time.time;
        if (Random.value > 0.5f)
            this.renderer.material = firstMaterial;
        else
            this.renderer.material = secondMaterial;
    }

    public void FixedUpdate()
    {
        if (Time.time > startTime)
            this.particleEmitter.emit = isReallyOn;
        // Runs after the start check, so once both times have passed emission ends off, even if
        // the stop time came first.
        if (Time.time > stopTime)
            this.particleEmitter.emit = false;
    }
}
