/*
 * StartLoadingMainScreen starts a coroutine that waits 0.1 seconds and then loads the scene named
 * mainMenu.
 */
using UnityEngine;
using System.Collections;

public class splashScreen : MonoBehaviour 
{
	public GameObject[] GOToDestroyAfterLoad;
	
	private void StartLoadingMainScreen () 
	{
		StartCoroutine (LoadMainMenu());
	}
	
	private IEnumerator LoadMainMenu () 
	{
		yield return new WaitForSeconds(0.1f);
		
		Application.LoadLevel ("mainMenu");
	}
}
