/*
 * Runs a flytrap on one road block, comparing it with the block the shopping cart is on. When the
 * cart reaches this block, or reaches percentOnRoad on the block before it, the swing animation
 * starts and the radar appears. venusRadar then sets lookAtBaby, and the mesh turns toward the
 * cart. Once the cart has passed it out of view, or its block is inactive, DisableVenus hides it
 * and frees its slot; Reboot readies it again.
 */
using UnityEngine;

public class venusFlyTrap : MonoBehaviour {
	
	public SkinnedMeshRenderer myRenderer;
	public GameObject myShadow;
	
	public CapsuleCollider biteTrigger;
	public GameObject venusRadar;
	
	public Animation myAnimator;

    private Transform myMesh;
	
	public road currentRoadBlockScript;
	public Transform shoppingCart;
	public shoppingCart shoppingCartScript;
	public bool lookAtBaby;
	private float lookAtBabyWeight;
	
	private bool isDisabled;
	
	public int targetPoint;
	public float percentOnRoad;
	
	void FixedUpdate () {	
		
		if (shoppingCartScript.currentRoadBlockScript.roadBlock == currentRoadBlockScript.roadBlock)
		{
			// On the same block, the trap counts as passed once the cart is two or more markers
			// beyond targetPoint, e.g. targetPoint 3 needs marker 5.
			if (shoppingCartScript.targetMarkerNum > (targetPoint + 1) && !myRenderer.isVisible)
			{
				DisableVenus();	
			}
		}
		else if (shoppingCartScript.currentRoadBlockScript.roadBlock > currentRoadBlockScript.roadBlock)
		{
			if (!myRenderer.isVisible)
			{
				DisableVenus();
			}
		}	
		
		if (isDisabled == false)
		{
			if (isSwinging == false && shoppingCartScript.currentRoadBlockScript.roadBlock >= (currentRoadBlockScript.roadBlock - 1)) 
			{
				if (shoppingCartScript.currentRoadBlockScript.roadBlock == currentRoadBlockScript.roadBlock)
				{	
					isSwinging = true;
                    venusRadar.SetActive(true);
					myAnimator.enabled = true;
					myAnimator.Play("swing1Edit");	
				}
				else
				{
					if (shoppingCartScript.percentOnRoadBlock >= percentOnRoad)
					{
						isSwinging = true;
                        venusRadar.SetActive(true);
						
						myAnimator.enabled = true;
						myAnimator.Play("swing1Edit");	
					}
				}
			}
			
			if (lookAtBaby && isDisabled == false)
			{
				
	            // The weight rises 0.6 per second, so the mesh fully tracks the cart after about
	            // 1.7 seconds.
	            lookAtBabyWeight = Mathf.MoveTowards(lookAtBabyWeight, 1, 0.6f * Time.deltaTime);
				
	            Quaternion newRot = Quaternion.LookRotation(shoppingCart.position - myMesh.position, Vector3.up);
	
	            newRot = Quaternion.Lerp(myMesh.rotation, newRot, lookAtBabyWeight);
	            myMesh.rotation = newRot;
			}
		}
		if (!currentRoadBlockScript.gameObject.activeSelf) {
			DisableVenus();
		}
	}

    public void Reboot() {
        // Only on the first call: caches the first child as the mesh and resets the radar, bite
        // trigger and swing flag.
        if (myMesh == null) {
            myMesh = transform.GetChild(0);
            venusRadar.SetActive(false);
            biteTrigger.enabled = false;
            isSwinging = false;
        }

        myMesh.localRotation = Quaternion.identity;
        isDisabled = false;
        lookAtBaby = false;
        lookAtBabyWeight = 0;
        // Starts the clip at a random fraction of its length and samples that pose, so each reuse
        // begins somewhere different.
        float startTime = shoppingCartScript.randomNumPoolScript.GetRandomNormalized(0, 1) * myAnimator["swing1Edit"].clip.length;
        myAnimator["swing1Edit"].time = startTime;
        myMesh.gameObject.SampleAnimation(myAnimator["swing1Edit"].clip, startTime);

        myRenderer.enabled = true;
        myShadow.SetActive(true);

        this.enabled = true;
    }
	
	private bool isSwinging;
	
	void DisableVenus()
	{
		if (isDisabled == false)
		{
			isDisabled = true;			
			isSwinging = false;

            // The parent's sibling index selects the command center's vacant list, and the trap's
            // own sibling index is the slot it frees there.
            currentRoadBlockScript.levelSettingsScript.commandCenterScript.staticObjTypeVancant[transform.parent.GetSiblingIndex()].Add(transform.GetSiblingIndex());

			myRenderer.enabled = false;
            myShadow.SetActive(false);
			
			venusRadar.SetActive(false);
			biteTrigger.enabled = false;
		
            myAnimator.Stop();
			myAnimator.enabled = false;
			
			this.enabled = false;
		}
	}
}
