/*
 * Runs a pooled roadside person that can turn its head toward the cart, switch to a physics
 * ragdoll through ToRagdoll, and return itself to the pool once the cart has moved on and it is
 * off screen. FixedUpdate compares the cart's road block with this person's block. Reboot re-arms
 * the person on reuse, and DisablePerson undoes the ragdoll swap before deactivating.
 */
using UnityEngine;

public class beachPeople : MonoBehaviour
{
	public GameObject myRagdoll;
	public AnimationClip myPos;
	public Rigidbody[] myRigidbodies;
	public Renderer myRendererMesh;
	public Transform myHead;
	public Transform headPivot;
	public SkinnedMeshRenderer myRendererSkin;
	public bool isDead;
	private bool isDisabled;
	public road roadScript;
	public shoppingCart shoppingCartScript;
	
	public float disableDistance;
	public bool willLookAtBaby;
	
	/// <summary>
	/// Cart distance on this block after which the head tracks the cart. Reboot sets it to
	/// disableDistance minus GetRandomRange(10,15), so 40 minus 12 gives 28.
	/// </summary>
	private float lookAtDistance;
	
	private void Start()
	{
		// Poses the hidden ragdoll at the start of myPos, so it appears in that pose when
		// ToRagdoll shows it.
		myRagdoll.SampleAnimation(myPos,0.0f);
		myRagdoll.SetActive(false);
	}
	
	private void FixedUpdate()
	{
		if(shoppingCartScript.currentRoadBlockScript.roadBlock>=roadScript.roadBlock)
		{
			if(shoppingCartScript.currentRoadBlockScript.roadBlock==roadScript.roadBlock)
			{
				if((shoppingCartScript.distanceOnRoadBlock>=disableDistance)&&!myRendererMesh.isVisible&&!myRendererSkin.isVisible)
				{
					DisablePerson();
				}
				if(willLookAtBaby)
				{
					if(!isDead&&!isDisabled)
					{
						if(shoppingCartScript.distanceOnRoadBlock>=lookAtDistance)
						{
							Quaternion lookAtCartRot=Quaternion.LookRotation(shoppingCartScript.transform.position-myHead.position, Vector3.up);
							// Signed yaw gap in degrees between facing the cart and the ragdoll
							// root's facing. At 120 the cart is behind, so the head holds still.
							float headTurnAngle=Mathf.DeltaAngle(lookAtCartRot.eulerAngles.y,myRagdoll.transform.eulerAngles.y);
							if(headTurnAngle<90&&headTurnAngle>-90)
							{
								myHead.rotation=Quaternion.Lerp(myHead.rotation,lookAtCartRot,Time.deltaTime*10);
							}
						}
					}
				}
			}
			else
			{
				if(!myRendererMesh.isVisible&&!myRendererSkin.isVisible)
				{
					DisablePerson();
				}
			}
		}
	}
	
	public void Reboot()
	{
		isDisabled=false;
		isDead=false;
		myHead.rotation=headPivot.rotation;
		if(willLookAtBaby)
		{
			lookAtDistance=disableDistance-shoppingCartScript.randomNumPoolScript.GetRandomRange(10,15);
		}
	}
	
	private void DisablePerson()
	{
		if(!isDisabled)
		{
			if(isDead)
			{
				// Undoes ToRagdoll, so a reused person starts again with its animated body, head
				// and collider.
				for(int i=0; i<myRigidbodies.Length; i++)
				{
					myRigidbodies[i].isKinematic=true;
					myRigidbodies[i].collider.enabled=false;
				}
				myRagdoll.SampleAnimation(myPos,0.0f);
				myRagdoll.SetActive(false);
				this.renderer.enabled=true;
				myHead.gameObject.SetActive(true);
				this.collider.enabled=true;
			}
			roadScript.levelSettingsScript.commandCenterScript.peopleTypeVancant[this.transform.parent.GetSiblingIndex()].Add(this.transform.GetSiblingIndex());
			gameObject.SetActive(false);
		}
	}
	
	public void ToRagdoll()
	{
		isDead=true;
		for(int i=0; i<myRigidbodies.Length; i++)
		{
			myRigidbodies[i].collider.enabled=true;
			myRigidbodies[i].isKinematic=false;
		}
		myRagdoll.SetActive(true);
		this.renderer.enabled=false;
		this.collider.enabled=false;
		myHead.gameObject.SetActive(false);
	}
}
