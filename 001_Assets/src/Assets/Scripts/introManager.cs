/*
 * Forces a garbage collection and then finds the "_gameManager" object, or creates it from
 * gameManagerPrefab. It then sizes the intro text for the screen type.
 */
using UnityEngine;

public class introManager : MonoBehaviour 
{
	public GameObject gameManagerPrefab;
	private gameManager gameManagerScript;

	public Transform introText;

	void Start()
	{
		System.GC.Collect();

		// game manager
		GameObject theGameManager = GameObject.Find("_gameManager");
		if(theGameManager == null)
		{
			theGameManager = (GameObject)Instantiate(gameManagerPrefab);
			theGameManager.name = "_gameManager";
		}
		gameManagerScript = theGameManager.GetComponent<gameManager>();

		// The field of view is 78 in every branch. The text scale is 0.65 for large wide, 0.55 for
		// large narrow and 0.7 for small narrow screens; small wide screens keep theirs.
		if(gameManagerScript.isLargeScreen == true)
		{
			if(gameManagerScript.isWideScreen)
			{
				Camera.main.fieldOfView = 78f;
				introText.localScale = Vector3.one * 0.65f;
			}
			else
			{
				Camera.main.fieldOfView = 78f;
				introText.localScale = Vector3.one * 0.55f;
			}
		}
		else
		{
			if(gameManagerScript.isWideScreen)
			{
				Camera.main.fieldOfView = 78f;
			}
			else
			{
				Camera.main.fieldOfView = 78f;
				introText.localScale = Vector3.one * 0.7f;
			}
		}
	}
}
