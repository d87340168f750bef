/*
 * When the level starts with the shopping cart already on one of its road blocks, places and
 * enables the cart's snow dust and switches its trail to type 1.
 */
using UnityEngine;

public class level_vac : MonoBehaviour {
	
	public ParticleEmitter snowPuff;

	void Start () {
		
		levelSettings levelSettingsScript = transform.GetComponent<levelSettings>();
		shoppingCart shoppingCartScript = levelSettingsScript.commandCenterScript.shoppingCartScript;

		if (levelSettingsScript.commandCenterScript.shoppingCartScript.currentRoadBlockScript.levelSettingsScript == levelSettingsScript) {
			shoppingCartScript.snowDust.transform.localPosition = new Vector3(0, 1, -2);
			shoppingCartScript.snowDust.gameObject.SetActive(true);
			shoppingCartScript.ChangeTrailType(1);
		}
		
	
	}
}
