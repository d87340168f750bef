/*
 * Slides a loading icon in, blinks four dots in a cycle, then slides it out and deactivates it.
 * AnimatingIn and AnimatingOut set the status that FixedUpdate steps through.
 */
using UnityEngine;

public class info_animating : MonoBehaviour {
	public Transform animatingIcon;
	public GameObject[] dots;
	private float nextDotTime;
	private int nextDotIndex;

	private Vector3 offScreenPos = new Vector3 (-2.6f, 0.6f, 0f);
	private Vector3 onScreenPos = new Vector3 (0f, 0.6f, 0f);
	private int status;
	private float dotInterval = 0.1f;
	/// <summary>
	/// Each step closes 10 × deltaTime of the remaining gap, so the slide never lands exactly and
	/// the 0.001 thresholds end it.
	/// </summary>
	void FixedUpdate () {
		switch (status) {
		case 1://animating in
			animatingIcon.localPosition = Vector3.Lerp(
				animatingIcon.localPosition, onScreenPos, Time.deltaTime * 10f);
			if(animatingIcon.localPosition.x > -0.001f){
				status  =2;
				nextDotTime=Time.time + dotInterval;//initial dot delay
			}
			break;
		case 2://animating for loop
			// Every 0.1 s the next of dots 0 to 3 toggles: the first pass turns them on in turn,
			// and the next pass turns them off.
			if(Time.time > nextDotTime){
				if(!dots[nextDotIndex].activeSelf){
					dots[nextDotIndex].SetActive (true);
				}else{
					dots[nextDotIndex].SetActive (false);
				}
				if(nextDotIndex==3){
					nextDotIndex=0;
				}else{
					nextDotIndex++;
				}
				nextDotTime = Time.time + dotInterval;
			}
			break;
		case 3://animating out
			animatingIcon.localPosition = Vector3.Lerp(
				animatingIcon.localPosition, offScreenPos, Time.deltaTime * 10f);
			if(animatingIcon.localPosition.x < offScreenPos.x + 0.001f){
				status = 0;
				gameObject.SetActive(false);
			}
			break;
		default:

			break;
		}

	}

	public void AnimatingIn () { 
		status = 1;
		// The dots array needs at least four entries.
		for (int i = 0; i <= 3; i++) { 
			dots[i].SetActive (false);
		}
		animatingIcon.localPosition = offScreenPos;
		nextDotIndex = 0;
		gameObject.SetActive (true);
	}
	public void AnimatingOut () {
		status=3;
		for (int i = 0; i <= 3; i++) { 
			dots[i].SetActive (false);
		}
	}
}
