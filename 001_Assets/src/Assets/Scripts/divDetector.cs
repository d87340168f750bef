/*
 * Handles the shopping cart's collisions while it dives. Road contacts tilt it with torque and
 * damage or kill it, depending on the angle to the path. Obstacles damage or kill it, power-ups
 * change health, and people-hit areas go to the cart. hitRoad opens a quarter-second window in
 * which FixedUpdate keeps adding a smaller torque about the same axis. Once the cart is dead the
 * component destroys itself.
 */
using UnityEngine;

public class divDetector : MonoBehaviour
{
	public Transform shoppingCart;
	public shoppingCart shoppingCartScript;
	Quaternion hitWallTargetRot;
	public bool justHitWall;
	float wallHitStartTime;
	
	Vector3 rotateAxis;
	
	
	void FixedUpdate()
	{
		if(!shoppingCartScript.isDead)
		{
			if(justHitWall)
			{
				// Elapsed time is scaled by 4, so the follow-up torque lasts 0.25 s. For example,
				// 0.1 s after the hit, percent is 0.4 and torque still applies.
				float percent = (Time.time - wallHitStartTime) * 4;
				
				if(percent >= 1)
					justHitWall = false;
				else
					shoppingCartScript.shoppingCartMesh.rigidbody.AddTorque(rotateAxis*8000);
			}
		}
		else
        {
			Destroy(this);
		}
	}

	void OnCollisionEnter(Collision col)
	{
		switch(col.collider.gameObject.layer)
		{
		//If hit road
		case 8:
			shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.metalHitClip[0], shoppingCartScript.randomNumPoolScript.GetRandomNormalized(0.8f, 1));

			if(!shoppingCartScript.isDead)
				hitRoad(col, true);
			break;
		//If hit obstacle
		case 19:
			if(!shoppingCartScript.isDead)
			{
				Vector3 relativePoint = shoppingCart.InverseTransformPoint(col.contacts[0].point);
				relativePoint.z = 0;
				
				// This is the angle between the cart's up axis and the contact normal. Under 50
				// degrees counts as a real hit: 30 damages, or kills if health is 0. At 70 only
				// the second metal clip plays.
				float hitAngle = Vector3.Angle(shoppingCart.TransformDirection(Vector3.up), col.contacts[0].normal);
				
				//if is any obs
				if(hitAngle < 50f)
				{
					if(shoppingCartScript.commandCenterScript.gameManagerScript.GetHealth() > 0)
					{
						shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.metalHitClip[0], shoppingCartScript.randomNumPoolScript.GetRandomNormalized(0.8f, 1));
						shoppingCartScript.commandCenterScript.DeductHealth(shoppingCart.position, true, false);
					}
					else
					{
						shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.deathSoundClip[0], 1);
						shoppingCartScript.SpawnDeathIcon(Camera.main.transform.InverseTransformPoint(shoppingCart.position));
						
						shoppingCartScript.Death("div");
					}
				}
				else
				{
					shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.metalHitClip[1], 1);	
				}
			}
			break;
		//If hit power up
		case 20:
			if(!shoppingCartScript.isDead)
			{
				// The power-up type is the single digit at index 8 of the collider name. int.Parse
				// throws if that character is not a digit, and Substring throws if the name has
				// fewer than nine characters.
				int powerUpType = int.Parse(col.collider.name.Substring(8, 1));
				
				// Hiding the renderer and collider stops the same power-up being collected twice.
				col.collider.gameObject.renderer.enabled = false;
				col.collider.gameObject.collider.enabled = false;
				
				if(powerUpType == 0)
				{
					shoppingCartScript.balloonBlackScript.myTransform.position = col.transform.position;
					shoppingCartScript.balloonBlackScript.myTransform.rotation = col.transform.rotation;
					shoppingCartScript.balloonBlackScript.EnableBlackBalloon();
					
					shoppingCartScript.commandCenterScript.DeductHealth(col.collider.transform.position, true, true);
				}
				else
				{
					shoppingCartScript.commandCenterScript.AddHealth(col.collider.transform.position, powerUpType, true);
				}
			}
			break;
		//If Hit PeopleHitArea
		case 29:
			// People-hit areas are handled even after death, unlike the other layers.
			shoppingCartScript.HitPeople(col.collider.gameObject);
			break;
		}
	}
	
	void OnCollisionStay(Collision col)
	{
		if(!shoppingCartScript.isDead)
		{
			switch(col.collider.gameObject.layer)
			{
			//If hit road
			case 8:
				// A staying contact passes false, so it only reapplies the push and restarts the
				// timer, with no sound and no damage.
				hitRoad(col, false);
				break;
			}
		}
	}
	
	void hitRoad(Collision col, bool isEnterHit)
	{
		justHitWall = true;
		wallHitStartTime = Time.time;
		
		// Compares the cart's down axis with the forward axis of the path marker it is heading
		// for. This tells a glancing scrape from a dive straight into the road.
		float angleWithRoad = Vector3.Angle(shoppingCart.TransformDirection(Vector3.down), shoppingCartScript.currentRoadBlockScript.pathTargets[shoppingCartScript.targetMarkerNum].TransformDirection(Vector3.forward));
		
		//End trial die
		if(shoppingCartScript.currentRoadBlockScript.isLevelChangeRoad && shoppingCartScript.targetMarkerNum >= 4)
		{
			if(!shoppingCartScript.isDead)
			{
				shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.inputManagerScript.commandCenterScript.metalHitClip[0], 1);
				shoppingCartScript.SpawnDeathIcon(Camera.main.transform.InverseTransformPoint(new Vector3(transform.position.x, transform.position.y+1, transform.position.z)));
				
				shoppingCartScript.Death("hitWall");
			}
		}
		else
		{		
			// Below 40 degrees the cart is twisted off the surface. A fresh hit between 20 and 40
			// also costs health: 30 damages, 15 only pushes. At 40 or more the hit is fatal.
			if(angleWithRoad < 40)
			{
				// The contact normal turned 90 degrees about world up; FixedUpdate reuses this
				// axis for the follow-up torque.
				rotateAxis = Quaternion.Euler(0, 90, 0)*col.contacts[0].normal;
				rotateAxis = rotateAxis.normalized;
				
				shoppingCartScript.shoppingCartMesh.rigidbody.AddTorque(rotateAxis*80000);
				
				if(isEnterHit && angleWithRoad > 20)
				{
					shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.metalHitClip[0], shoppingCartScript.randomNumPoolScript.GetRandomNormalized(0.8f, 1));
					shoppingCartScript.commandCenterScript.DeductHealth(shoppingCart.position, true, false);
				}
			}
			else if(!shoppingCartScript.isDead)
			{
				shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.inputManagerScript.commandCenterScript.metalHitClip[0], 1);
				shoppingCartScript.SpawnDeathIcon(Camera.main.transform.InverseTransformPoint(new Vector3(transform.position.x, transform.position.y+1, transform.position.z)));
				shoppingCartScript.Death("div");
			}
		}
	}
}
