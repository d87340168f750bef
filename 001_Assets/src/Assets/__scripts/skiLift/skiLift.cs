/*
 * Moves a ski-lift chair with a random rider along the chain of road blocks at a fixed height,
 * until it runs out of road, falls behind the cart off screen, or is knocked down. RebootSkiLift
 * must run before the first FixedUpdate, because it fetches the cart reference that CheckToDisable
 * reads and sets the first target. FixedUpdate steps toward targetPos, and on arrival
 * EnterNewSkiRoad moves to the next or previous block and sets a new target and heading. BabyHit
 * turns the chair and rider into physics bodies, and DisableSkiLift hands the slot back to the
 * command center.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class skiLift : MonoBehaviour 
{
	public float skiLiftHeight = 22;
	
	public Vector3 targetPos;	
	public road currentRoadBlockScript;
	public bool directionIsForward;
	public Transform[] personOnLift;
	public Rigidbody[] personOnLiftHip;
	public Vector3[] personPos;
	public Transform[] skierSkies;
	public Transform[] skierFoot;
	public Rigidbody[] skeletonRigidbodies;

	private Rigidbody myRigidbody;
	private bool isDisabled;
	private Vector3 newPos;
	private float changeRoadStartTime;
	public Quaternion targetRot;
	public bool isDead;
	private int personOnLiftIndexChosen;
	private shoppingCart shoppingCartScript;
	private float nextCheckDisableTime;
	
	void Awake () 
	{
		myRigidbody = rigidbody;	
	}
	
	void FixedUpdate () 
	{					
		if (Time.time > nextCheckDisableTime) 
		{
			CheckToDisable();
		}
		if (isDead == false) 
		{
			// Travels 8 units per second. MoveTowards returns exactly targetPos once it is within
			// reach, which the equality test depends on.
			newPos = Vector3.MoveTowards (myRigidbody.position, targetPos, Time.deltaTime * 8);
			if (newPos == targetPos) {
								EnterNewSkiRoad ();
			} else {
								myRigidbody.MovePosition (newPos);
			}
			// lerpValue goes from 0 to 1 over two seconds after each road change. Because it lerps
			// from the current rotation, the turn settles before lerpValue reaches 1.
			float lerpValue = (Time.time - changeRoadStartTime) * 0.5f; //2 seconds
			if (lerpValue <= 1) {
								myRigidbody.rotation = Quaternion.Lerp (myRigidbody.rotation, targetRot, lerpValue);
			}
		}
	}

	private void CheckToDisable()
	{
		// On the cart's own block, the chair is recycled only when it is more than 5 units behind
		// the cart and not rendered. On an earlier block, visibility alone decides. The check
		// repeats every 0.5 seconds.
		if (shoppingCartScript.currentRoadBlockScript.roadBlock == currentRoadBlockScript.roadBlock) 
		{
			//in the same road block, check relative position
			if (shoppingCartScript.transform.InverseTransformPoint(myRigidbody.position).z < -5)
			{
				if (renderer.isVisible == false)
				{
					DisableSkiLift();
				}
			}
		} 
		else 
		if (shoppingCartScript.currentRoadBlockScript.roadBlock > currentRoadBlockScript.roadBlock)
		{			
			if (renderer.isVisible == false)
			{
				DisableSkiLift();
			}
		}
		nextCheckDisableTime = Time.time + 0.5f;
	}

	public void RebootSkiLift()
	{
		if (shoppingCartScript == null) 
		{
			shoppingCartScript = currentRoadBlockScript.levelSettingsScript.commandCenterScript.shoppingCartScript;
		}

		if (directionIsForward) 
		{
			// Forward chairs aim 5.43 units along local x from the next block's origin. Backward
			// chairs aim 5.43 units the other way from the current block. Both aim skiLiftHeight
			// up.
			targetPos = currentRoadBlockScript.nextRoadScript.transform.TransformPoint(5.43f,skiLiftHeight,0);	
		} 
		else 
		{
			targetPos = currentRoadBlockScript.transform.TransformPoint (-5.43f,skiLiftHeight,0);	
		}
		changeRoadStartTime = Time.time;

		isDisabled = false;
		isDead = false;

		rigidbody.isKinematic = true;
		collider.isTrigger = true;
		// Hides the rider left over from the previous use before choosing a new one.
		personOnLift [personOnLiftIndexChosen].gameObject.SetActive (false);
		// The rider is usually index 0; otherwise a coin flip picks 1 or 2. Rider 1 always sits at
		// personPos[1], and the others get a random personPos entry.
		if (currentRoadBlockScript.levelSettingsScript.commandCenterScript.randomNumPoolScript.GetRandomRange (1, 10) == 1) 
		{
			if (currentRoadBlockScript.levelSettingsScript.commandCenterScript.randomNumPoolScript.GetRandomBool ()) 
			{
				personOnLiftIndexChosen = 1;
			} 
			else 
			{
				personOnLiftIndexChosen = 2;
			}
		} 
		else 
		{
			personOnLiftIndexChosen = 0;
		}

		personOnLift [personOnLiftIndexChosen].parent = transform;
		switch(personOnLiftIndexChosen)
		{
			case 1:
				personOnLift [personOnLiftIndexChosen].localPosition = personPos [1];				
				break;
				
			default:			
				personOnLift[personOnLiftIndexChosen].localPosition = personPos[currentRoadBlockScript.levelSettingsScript.commandCenterScript.randomNumPoolScript.GetRandomRange(0,2)];
				break;
		}

		personOnLift [personOnLiftIndexChosen].gameObject.SetActive (true);
		nextCheckDisableTime = Time.time + 0.5f;
	}

	private void EnterNewSkiRoad()
	{
		if (directionIsForward) 
		{
			if (currentRoadBlockScript.nextRoadScript != null) {
				currentRoadBlockScript = currentRoadBlockScript.nextRoadScript;	
				if (currentRoadBlockScript.nextRoadScript != null) {

					// A level-change block knocks the chair down instead of giving it a new
					// target, and BabyHit's isDead flag then stops its movement.
					if (currentRoadBlockScript.isLevelChangeRoad == true)
					{
						//hit in front
						BabyHit(myRigidbody.position + Vector3.up);
					}
					else
					{
						targetPos = currentRoadBlockScript.nextRoadScript.transform.TransformPoint (5.43f,skiLiftHeight,0);	
					}
				} else {
					DisableSkiLift ();
				}
			} else {
				DisableSkiLift ();
			}
		} 
		else 
		{
			if (currentRoadBlockScript.previousRoadScript != null) 
			{
				currentRoadBlockScript = currentRoadBlockScript.previousRoadScript;
				// Backward travel aims at the block's first path target instead of its origin.
				targetPos = currentRoadBlockScript.pathTargets[0].TransformPoint(-5.43f,skiLiftHeight,0);
			}
			else
			{
				DisableSkiLift();
			}
		}			
		// Restarts the two-second rotation blend toward the new target.
		targetRot = Quaternion.LookRotation (targetPos - myRigidbody.position, Vector3.up);
		changeRoadStartTime = Time.time;
	}

	public void DisableSkiLift()
	{
		if (isDisabled == false) {
			isDisabled = true;						
			gameObject.SetActive(false);
			// The outer index is the parent's sibling position, and the stored value is this
			// chair's position under that parent.
			currentRoadBlockScript.levelSettingsScript.commandCenterScript.staticObjTypeVancant [transform.parent.GetSiblingIndex()].Add (transform.GetSiblingIndex ());
		}
	}

	public void BabyHit(Vector3 forcePos) 
	{
		if (isDead == false) {
						// Detaches the rider and activates its ragdoll parent. Rider 0 gets its
						// skis reparented to its feet, and rider 2 pushes every skeleton body
						// except index 0.
						personOnLift [personOnLiftIndexChosen].parent = null;
						personOnLiftHip [personOnLiftIndexChosen].transform.parent.gameObject.SetActive (true);

						switch (personOnLiftIndexChosen) {
						case 0:
								skierSkies [0].parent = skierFoot [0];
								skierSkies [1].parent = skierFoot [1];
								personOnLiftHip [personOnLiftIndexChosen].AddExplosionForce (20000, forcePos + Vector3.down * 6, 40);
								break;

						case 1:
								personOnLiftHip [personOnLiftIndexChosen].AddExplosionForce (20000, forcePos + Vector3.down * 6, 40);
								break;
		
						case 2:
								for (int i =1; i < skeletonRigidbodies.Length; i++) {		
										skeletonRigidbodies [i].AddExplosionForce (1500, forcePos + Vector3.down * 6, 40);
								}
								break;
						}
				}
		
		// The chair itself always becomes a solid physics body and is thrown, even if it was
		// already dead.
		myRigidbody.isKinematic = false;
		myRigidbody.AddExplosionForce (600, forcePos, 40);
		collider.isTrigger = false;
		isDead = true;
	}
}
