/*
 * Slides a timer graphic up from below the screen and spins its pointer while it is shown. TimerIn
 * resets it off screen and starts the rise after one second, easing toward the on-screen position
 * until it is within 0.01 in y. TimerOut moves it down at a constant speed, and it stops updating
 * when it arrives.
 */
using UnityEngine;

public class mainMenuTimer : MonoBehaviour 
{
	public Transform pointer, myTimer;
	Vector3 onScreenPos = new Vector3(-2.51f, 2.05f, 0);
	Vector3 offScreenPos = new Vector3(-2.51f, -1.7f, 0);
	/// <summary>
	/// 0 idle, 1 rising, 2 on screen and spinning, 3 leaving.
	/// </summary>
	int status;
	float inStartTime;
	// Use this for initialization
	void Start () {
		myTimer.localPosition = offScreenPos;
	}
	
	void FixedUpdate () 
	{
		switch (status)
		{
		case 1:
			if (Time.time > inStartTime)
			{
				myTimer.localPosition = Vector3.Lerp(myTimer.localPosition, onScreenPos, Time.deltaTime*20);
				
				
				if (myTimer.localPosition.y > onScreenPos.y - 0.01f)
				{
					status = 2;
				}
			}
			break;
		case 2: //on screen
			pointer.Rotate(Vector3.back*Time.deltaTime*80);
			
			break;
		case 3: //out of screen
			
			myTimer.localPosition = Vector3.MoveTowards(myTimer.localPosition, offScreenPos, Time.deltaTime*20);

			// MoveTowards reaches the target exactly, so the equality test ends the descent.
			if (myTimer.localPosition.y == offScreenPos.y)
			{
				status = 0;
			}
			break;
		}
	}
	public void TimerIn()
	{
		myTimer.localPosition = offScreenPos;
		status = 1;
		inStartTime = Time.time + 1;
	}
	public void TimerOut()
	{
		status = 3;
	}
}
