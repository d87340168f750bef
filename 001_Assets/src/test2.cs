/*
 * At start, it computes the distance between this object and sphereObj ten million times, times
 * the loop with real time since startup and prints the elapsed seconds.
 */
using UnityEngine;

public class test2 : MonoBehaviour 
{
	public GameObject myPrefab;
	public Animation mananimation;
	public SkinnedMeshRenderer man;
	public GameObject sphereObj;
	private float startTime, endTime;
	public test testScript;
	
	int ddd = 9;
	
	void Start () 
	{
		startTime = Time.realtimeSinceStartup;
		
		for (int ii=0; ii<10000000; ii++) 
		{
			float dist = (transform.position - sphereObj.transform.position).magnitude;		
		}
		
		endTime = Time.realtimeSinceStartup;
		
		print ("total : " + (endTime-startTime).ToString());
	}
}
