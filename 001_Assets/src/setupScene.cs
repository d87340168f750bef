/*
 * Finds the object named _gameManager or creates it from the prefab, then loads the mainMenu scene
 * a few physics steps later.
 */
using UnityEngine;

public class setupScene : MonoBehaviour {
	
	public GameObject gameManagerPrefab;
	private gameManager gameManagerScript;
	
	private int count;
	
	void Start () {
		
		
		
		GameObject gameManagerObj = GameObject.Find("_gameManager");
		if(gameManagerObj == null){
			//create game manager
			gameManagerObj = (GameObject)Instantiate(gameManagerPrefab);
			gameManagerObj.name = "_gameManager";
			
			gameManagerScript = gameManagerObj.GetComponent<gameManager>();
		} else {
			//game manager exist
			gameManagerScript = gameManagerObj.GetComponent<gameManager>();
		}
	}
	
	
	void FixedUpdate(){
	
	count++;
	// count first exceeds 5 on the sixth FixedUpdate, and the scene load is requested on every
	// step after that until the scene changes.
	if(count > 5){
		//go to next scene
		Application.LoadLevel("mainMenu");
	}
	
	}//end function fixedupdate
}
