/*
 * At start, it records the real time and reads testnums[1] ten million times, so testnums needs at
 * least two elements.
 */
using UnityEngine;

public class test5 : MonoBehaviour 
{
	
	private float starttime, endtime;
	public int[] testnums;
	
	// Use this for initialization
	void Start () 
	{
		starttime = Time.realtimeSinceStartup;
		
		for (int ii=0; ii<10000000; ii++)
		{
			int num = testnums[1];
			num ++;
		}
	}
}
