/*
 * Stops and hides an animated icon and returns its index to the command center vacancy list chosen
 * by its grandparent's index.
 */
using UnityEngine;

public class pointSystem : MonoBehaviour {
	public commandCenter commandCenterScript;

	
	public void DisablePointSystem () {
		animation.Stop();
		animation.enabled = false;
		renderer.enabled = false;
		commandCenterScript.animatedIconsTypeVancant[transform.parent.parent.GetSiblingIndex()].Add(transform.parent.GetSiblingIndex());
	}
}
