/*
 * Five seconds after StartDisableTimer, deactivates the tree and records it as a vacant slot for
 * reuse.
 */
using UnityEngine;

public class abm_tree : MonoBehaviour {

	public shoppingCart shoppingCartScript;
	
	public void StartDisableTimer() {
		Invoke("DisableTree", 5);
	}
	
	private void DisableTree() {
		
		CancelInvoke();
		
		// If the cart is dead, the tree stays active and is not recorded.
		if ( !shoppingCartScript.isDead ) {
			shoppingCartScript.commandCenterScript.staticObjTypeVancant[ transform.parent.GetSiblingIndex() ].Add( transform.GetSiblingIndex() );
			gameObject.SetActive(false);
		}
		
	}
	
}
