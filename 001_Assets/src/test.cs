/*
 * Only holds fields: an integer defaulting to 9, a Detonator reference and two private values.
 */
using UnityEngine;

public class test : MonoBehaviour 
{
	public int abc = 9;
	public Detonator detonatorScript;
	private float detonatorEndTime;
	private bool isExploding;
}
