// Stands in for the Detonator explosion framework (Detonator.cs), with the commandCenter field the game added so a pooled explosion goes back to its pool.
using UnityEngine;

public class Detonator : MonoBehaviour {
	public commandCenter commandCenterScript;
	public float size = 10f;
	public float destroyTime = 7f;

	// state of the explosion, readable
	public bool exploded;
	float explodeTime;

	public void Explode() {
		exploded = true;
		explodeTime = Time.time;
	}

	void Update() {
		// the explosion is over: put it away, back in the misc pool when it came from one
		if (exploded && Time.time > explodeTime + destroyTime) {
			exploded = false;
			gameObject.SetActive(false);
			if (commandCenterScript != null) {
				commandCenterScript.miscObjTypeVancant[transform.parent.GetSiblingIndex()].Add(transform.GetSiblingIndex());
			}
		}
	}
}
