/*
 * Animates a button's scale through a small state machine that is polled every frame on real time,
 * so it keeps moving when timeScale is zero. BackBtnIn starts the button at zero scale. In most
 * scenes it then grows the button to full size and loops a pulse between 0.7 and 1. In the "map"
 * and "animation0" scenes it grows the button only to half size and then idles. BackBtnOut
 * disables the collider and shrinks the button until the object deactivates itself.
 */
using UnityEngine;

public class info_backBtn : MonoBehaviour
{

	public SphereCollider myCollider;
	public Transform pageBtn;
	float startTime;
	public int status; // 0 idle, 1 in, 2 out, 3 prompt loop
	float animationSpeed = 1;
	public float animationPercent;
	bool isStaticSmallSize;
	bool isEnlarging = true;
	
	void Awake()
	{
		// animationSpeed is stored as its reciprocal, so a duration of 1 becomes a rate of 1 per
		// second.
		animationSpeed = 1 / animationSpeed;
	}
	
	void Update()
	{
		switch (status)
		{
		case 1: //become big
			if (!isStaticSmallSize)
			{
				// The lerp factor grows with the time since startTime, not with the frame delta,
				// so the approach speeds up. At 0.6 per second the factor reaches 1 after about
				// 1.7 seconds, which makes the 0.999 test certain to pass.
				pageBtn.localScale = Vector3.Lerp(pageBtn.localScale, Vector3.one, (Time.realtimeSinceStartup - startTime) * animationSpeed * .6f);
				if (pageBtn.localScale.x > .999f)
				{
					status = 3;
					// Restarting the clock here gives the first pulse in state 3 a fresh 0-to-1
					// timeline.
					startTime = Time.realtimeSinceStartup;
				}
			}
			else //static small size
			{
				pageBtn.localScale = Vector3.Lerp(pageBtn.localScale, Vector3.one * .5f, (Time.realtimeSinceStartup - startTime) * animationSpeed * .3f);
				if (pageBtn.localScale.x > .499f)
				{
					status = 0;
				}
			}
			break;
		case 2: //become small然后off
			pageBtn.localScale = Vector3.Lerp(pageBtn.localScale, Vector3.zero, (Time.realtimeSinceStartup - startTime) * animationSpeed);
			if (pageBtn.localScale.x < .001f)
			{
				pageBtn.localScale = Vector3.zero;
				gameObject.SetActive(false);
			}
			break;
		case 3: //user prompt loop
			// Each half-cycle of the pulse lasts 1/animationSpeed seconds; when the percent
			// reaches 1 the direction flips and the clock restarts.
			animationPercent = (Time.realtimeSinceStartup - startTime) * animationSpeed;
			if (isEnlarging)
			{
				if (animationPercent >= 1)
				{
					isEnlarging = false;
					startTime = Time.realtimeSinceStartup;
				}
				else
				{
					pageBtn.localScale = Vector3.one * Mathf.SmoothStep(.7f, 1, animationPercent);
				}
			}
			else //缩小
			{
				if (animationPercent >= 1)
				{
					isEnlarging = true;
					startTime = Time.realtimeSinceStartup;
				}
				else
				{
					pageBtn.localScale = Vector3.one * Mathf.SmoothStep(1, .7f, animationPercent);
				}
			}
			break;
		}
	}
	
	public void BackBtnIn()
	{
		gameObject.SetActive(true);
		status = 1;
		// The button is already at full size when the pulse begins, so the first half-cycle
		// shrinks it from 1 to 0.7.
		isEnlarging = false;
		myCollider.enabled = true;
		startTime = Time.realtimeSinceStartup;
		pageBtn.localScale = Vector3.zero;
		if (Application.loadedLevelName == "map" || Application.loadedLevelName == "animation0")
		{
			isStaticSmallSize = true;
		}
		else
		{
			isStaticSmallSize = false;
		}
	}
	
	public void BackBtnOut()
	{
		myCollider.enabled = false;
		startTime = Time.realtimeSinceStartup;
		status = 2;
	}
}
