// Stands in for Unity 4's Standard Assets image effect FishEye (camera post effect): only its strengths, which mainMenuFishEyeLerp sets.
using UnityEngine;

public class FishEye : MonoBehaviour {
	public float strengthX = 0.05f;
	public float strengthY = 0.05f;
}
