/*
 * Declares the fields of a partial MonoBehaviour: min/max bounds for start and stop times, two
 * materials, and private timing and on-state values.
 */
using UnityEngine;

public partial class RandomEmitterToggle : MonoBehaviour
{
    public float startTimeMin;
    public float startTimeMax;
    public float stopTimeMin;
    public float stopTimeMax;
    public Material firstMaterial;
    public Material secondMaterial;
    private bool isReallyOn;
    private float spawnTime;
    private float startTime;
    private float stopTime;
}
