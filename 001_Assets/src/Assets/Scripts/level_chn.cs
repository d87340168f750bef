/*
 * On the level's first three roads, turns on the cart's snow dust 2.12 units forward with trail
 * type 1, then disables itself after this single Start.
 */
using UnityEngine;

public class level_chn : MonoBehaviour {
	public ParticleEmitter snowPuff;
	
	// Use this for initialization
	void Start () {
		levelSettings levelSettingsScript = GetComponent<levelSettings>();
		if(levelSettingsScript.commandCenterScript.gameManagerScript.GetLevelRoadNum() <= 3) {
			shoppingCart shoppingCartScript = levelSettingsScript.commandCenterScript.shoppingCartScript;
			shoppingCartScript.snowDust.transform.localPosition = Vector3.forward * 2.12f;
			shoppingCartScript.snowDust.gameObject.SetActive(true);
			shoppingCartScript.ChangeTrailType(1);
		}
		this.enabled = false;
	}
}
