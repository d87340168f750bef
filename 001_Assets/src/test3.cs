/*
 * Turns the main camera 0.1 degrees per frame about the up axis and counts frames. Once real time
 * since startup exceeds 10 seconds, it prints the count a single time.
 */
using UnityEngine;

public class test3 : MonoBehaviour 
{
	private Transform cam;
	
	private float startTime, endTime;
	
	private float count;
	
	private bool isDone;
	
	void Start () 
	{
		cam = Camera.main.transform;
		
		startTime = Time.realtimeSinceStartup;
	}
	
	void Update () 
	{
		print ("op");
		
		cam.Rotate(Vector3.up * 0.1f);
	
		count ++;
		
		if (!isDone)
		{
			if (Time.realtimeSinceStartup > 10)
			{
				print ("result: " + count);
				isDone = true;
			}
		}
	}
	
	void FixedUpdate () 
	{
		print ("fx");
	}
}
