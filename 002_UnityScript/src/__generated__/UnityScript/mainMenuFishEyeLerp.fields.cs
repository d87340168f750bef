/*
 * Declares a partial MonoBehaviour's fields: a FishEye script reference and a private start time.
 */
using UnityEngine;

public partial class mainMenuFishEyeLerp : MonoBehaviour
{
    public FishEye fishEyeScript;
    private float startTime;
}
