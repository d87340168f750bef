/*
 * Component whose only member is a private shoppingCart field; it defines no behaviour.
 */
using UnityEngine;

public class rayCastDetectFallStartEnd : MonoBehaviour {

	shoppingCart	shoppingCartScript;
	
}
