using UnityEngine;

public class resolutionChecker : MonoBehaviour {

	public TextMesh	checker1;
	public TextMesh	checker2;
	
	// Use this for initialization
	void Start () {
		checker1.text = Screen.width + " x " + Screen.height;
	}
	
	// Update is called once per frame
	void Update () {
		// Refreshed every frame, while checker1 keeps the size from Start.
		checker2.text = Screen.width + " x " + Screen.height;
	}
}
