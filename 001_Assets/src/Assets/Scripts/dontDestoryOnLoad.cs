/*
 * Keeps this GameObject alive across scene loads.
 */
using UnityEngine;

public class dontDestoryOnLoad : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
