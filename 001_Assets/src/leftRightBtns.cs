/*
 * Slides a pair of buttons between on-screen and off-screen local positions. leftRightBtnsIn and
 * leftRightBtnOut set status and enable the component, and Update eases the buttons each frame
 * until they arrive, then disables itself. Timing uses realtimeSinceStartup, so movement is
 * unaffected by Time.timeScale.
 */
using UnityEngine;

public class leftRightBtns : MonoBehaviour {
	
	public Transform leftBtn;
	public Transform rightBtn;
	
	private float lastRealTime;
	private float realDeltaTime;
	
	private int status;
	
	public Vector3 offScreenPosLeft;
	public Vector3 offScreenPosRight;
	
	public Vector3 onScreenPosLeft;
	public Vector3 onScreenPosRight;	
	
	void Update () {
		
		switch (status) {
			
			
		case 1:

			realDeltaTime = Time.realtimeSinceStartup - lastRealTime;
			
				// Each frame covers a share of the remaining distance. At 60 fps this is about
				// 0.016 × 15 ≈ 0.25, a quarter of the way, and Vector3.Lerp clamps factors above
				// 1.
				leftBtn.localPosition = Vector3.Lerp (leftBtn.localPosition, onScreenPosLeft, realDeltaTime * 15);
				rightBtn.localPosition = Vector3.Lerp (rightBtn.localPosition, onScreenPosRight, realDeltaTime * 15);

			
			// Only the left button's x is tested, so onScreenPosLeft.x must lie above its starting
			// x for this to ever pass.
			if (leftBtn.localPosition.x > onScreenPosLeft.x - 0.001f){

				leftBtn.localPosition = onScreenPosLeft;
				rightBtn.localPosition = onScreenPosRight;
				
				status = 0;
				
				this.enabled = false;
				
			}
			else {
				
				lastRealTime = Time.realtimeSinceStartup;
				
			}
			
			break;
			
		case 2:
			
			realDeltaTime = Time.realtimeSinceStartup - lastRealTime;
			
			leftBtn.localPosition = Vector3.Lerp (leftBtn.localPosition, offScreenPosLeft, realDeltaTime * 10);
			rightBtn.localPosition = Vector3.Lerp (rightBtn.localPosition, offScreenPosRight, realDeltaTime * 10);

			
			if (leftBtn.localPosition.x < offScreenPosLeft.x + 0.001f){
				
				leftBtn.localPosition = offScreenPosLeft;
				rightBtn.localPosition = offScreenPosRight;
				
				status = 0;
				
				this.enabled = false;
				// Sliding out also deactivates the object, which leftRightBtnsIn turns back on.
				gameObject.SetActive(false);
				
			}
			else {
				
				lastRealTime = Time.realtimeSinceStartup;
				
			}
			
			break;
		}
		
	}
	
	public void leftRightBtnsIn() {
		
		gameObject.SetActive(true);
		this.enabled = true;
		
		lastRealTime = Time.realtimeSinceStartup;
		status = 1;
		
		// The parents' colliders are enabled only while the buttons are coming in or shown.
		leftBtn.parent.collider.enabled = true;
		rightBtn.parent.collider.enabled = true;
		
	}
	
	public void leftRightBtnOut() {
		
		this.enabled = true;
		
		lastRealTime = Time.realtimeSinceStartup;
		status = 2;
		
		leftBtn.parent.collider.enabled = false;
		rightBtn.parent.collider.enabled = false;
		
	}
}
