/*
 * Hands a pooled hole back as vacant once the cart has passed its road block while the hole is off
 * screen, or once its road is deactivated; Reboot rearms it, and SpawnWorm shows and plays the
 * worm and returns its transform.
 */
using UnityEngine;

public class wormHole : MonoBehaviour {
	
	public Renderer myRenderer;
	public Animation wormAnimator;//the worm living in the hole
	
	public road currentRoadBlockScript;
	public shoppingCart shoppingCartScript;
	
	private bool isDisabled;
	
	void FixedUpdate () {
		if (shoppingCartScript.currentRoadBlockScript.roadBlock > currentRoadBlockScript.roadBlock && !myRenderer.isVisible)
		{
			DisableWormHole();
		}
		if (!currentRoadBlockScript.gameObject.activeSelf) {
			DisableWormHole();
		}
	}

	public void Reboot() {
		isDisabled = false;
		wormAnimator.gameObject.SetActive(false);
	}

	public Transform SpawnWorm() {
		//the baby fell in the hole, the worm comes out
		wormAnimator.gameObject.SetActive(true);
		wormAnimator.Play();
		return wormAnimator.transform;
	}
	
	void DisableWormHole()
	{
		// Both checks in FixedUpdate can fire in the same step, so this flag keeps the hole's slot
		// from being added to the vacant list twice.
		if (isDisabled == false)
		{
			isDisabled = true;

			currentRoadBlockScript.levelSettingsScript.commandCenterScript.staticObjTypeVancant[transform.parent.GetSiblingIndex()].Add(transform.GetSiblingIndex());
			gameObject.SetActive(false);
		}
	}
}
