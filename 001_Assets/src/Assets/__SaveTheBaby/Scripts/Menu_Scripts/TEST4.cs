/*
 * Spawns five copies of myPrefab under this object, named "0" to "4", and keeps them in abc. It
 * then swaps list entries 2 and 4, so abc holds 0,1,4,3,2 while the transform children keep their
 * order.
 */
using UnityEngine;
using System.Collections.Generic;

public class TEST4 : MonoBehaviour {

	public GameObject myPrefab;
	public List<GameObject> abc = new List<GameObject>();

	// Use this for initialization
	void Start () {
		for (int i = 0; i < 5; i++) {
			GameObject newGameObject = (GameObject)Instantiate(myPrefab);
			newGameObject.transform.parent = this.transform;
			newGameObject.name = i.ToString();
			abc.Add(newGameObject);
		}

		GameObject swapped = abc[2];
		abc[2] = abc[abc.Count - 1];
		abc[abc.Count - 1] = swapped;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
