/*
 * Slides the credit and share buttons up from below the screen and back down. SquareBtnIn resets
 * both off screen and eases them up together after one second; the rise ends when the credit
 * button is within 0.01 of its target. SquareBtnOut lowers both at once, or, when credit was
 * pressed, lowers share first and credit only after its own animation stops.
 */
using UnityEngine;

public class mainMenu_squareIcons : MonoBehaviour 
{
	public Transform creditBtn, shareBtn;
	/// <summary>
	/// 0 idle, 1 rising, 2 both lowering, 3 share lowering, 4 credit lowering after share.
	/// </summary>
	int status;
	float inStartTime;
	Vector3 creditBtnOnScreenPos = new Vector3(1.74f, 1.46f, 0);
	Vector3 creditBtnOffScreenPos = new Vector3(1.74f, -1.7f, 0);
	Vector3 shareBtnOnScreenPos = new Vector3(4.1f, 1.46f, 0);
	Vector3 shareBtnOffScreenPos = new Vector3(4.1f, -1.7f, 0);
	
	// Use this for initialization
	void Start () 
	{
	creditBtn.localPosition = creditBtnOffScreenPos;
	shareBtn.localPosition = shareBtnOffScreenPos;
	}
	
	void  FixedUpdate (){
		switch (status)
		{
		case 1:
			if (Time.time > inStartTime)
			{

				creditBtn.localPosition = Vector3.Lerp(creditBtn.localPosition, creditBtnOnScreenPos, Time.deltaTime*20);
				shareBtn.localPosition = Vector3.Lerp(shareBtn.localPosition, shareBtnOnScreenPos, Time.deltaTime*20);
				
				if (creditBtn.localPosition.y > creditBtnOnScreenPos.y - 0.01f)
				{
					status = 0;
				}

			}
			break;
		case 2: //going down
			creditBtn.localPosition = Vector3.MoveTowards(creditBtn.localPosition, creditBtnOffScreenPos, Time.deltaTime*20);
			shareBtn.localPosition = Vector3.MoveTowards(shareBtn.localPosition, shareBtnOffScreenPos, Time.deltaTime*20);
			
			// MoveTowards lands exactly on the target, so the equality checks end these steps.
			if (creditBtn.localPosition.y == creditBtnOffScreenPos.y)
			{
				status = 0;
			}
			break;
		case 3: //going down
			shareBtn.localPosition = Vector3.MoveTowards(shareBtn.localPosition, shareBtnOffScreenPos, Time.deltaTime*20);
			
			// Holds the credit button in place while its pressed animation plays, and lowers it in
			// step 4 once the animation stops.
			if (shareBtn.localPosition.y == shareBtnOffScreenPos.y && !creditBtn.animation.isPlaying)
			{
				status = 4;
			}
			break;
		case 4: //going down
			creditBtn.localPosition = Vector3.MoveTowards(creditBtn.localPosition, creditBtnOffScreenPos, Time.deltaTime*20);
			if (creditBtn.localPosition.y == creditBtnOffScreenPos.y)
			{
				status = 0;
			}
			break;
		}
	}
	public void SquareBtnIn()
	{
		creditBtn.localPosition = creditBtnOffScreenPos;
		shareBtn.localPosition = shareBtnOffScreenPos;
		status = 1;
		inStartTime = Time.time + 1;
	}
	public void SquareBtnOut(bool creditPressed)
	{
		if (creditPressed == true)
		{
			status = 3;
		}else {
			status = 2;
		}
	}
}
