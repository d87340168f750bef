using UnityEngine;

public class wallDetector : MonoBehaviour
{																// This function is on the body of the shoppingCart.  It forces the shoppingCart back on the planned path 
	// while not allowing it to face more the 45 degrees against the planned tracjetory.  
	// The user must
	// be be in touch with the wall and facing the wall in the direction less than a certain degree at roughly the position of the wall.
	// This script also handles when the cart hit any debris and hit a car.  In those case the team take health away

	public shoppingCart shoppingCartScript;
	public Transform shoppingCart;
	public randomNumPool randomNumPoolScript;
	public bool raycastDetected;
	
	//private internal variables used only in this script
	private RaycastHit hit;
	private Vector3 hitNormal;
	private float angleOfHit;
	private float bounceAmount;
	/// <summary>
	/// 768 is 256 + 512, which sets bits 8 and 9. Every raycast in this script therefore only sees
	/// layers 8 and 9, the same wall layers that OnTriggerEnter checks.
	/// </summary>
	private int layerMask = 768;		// layers to check.  Now only checking walls
	private float[] hitWallRecord = new float[6];
	private int hitIndex;  
	
	
	void Start ()
	{
		// set every wall hit record to a time long past
		for (int i = 0; i < hitWallRecord.Length; i++)
		{
			// Any value more than 2 seconds before the first possible Time.time works here. The
			// repetitive-hit window in IsDeadlyRepetitiveHit is 2 seconds, so these slots never
			// count as recent hits.
			hitWallRecord[i] = -9;
		}
		
	}


	void OnTriggerEnter (Collider other)
		{

		// runs when the shoppingCart hits a wall
		if (other.collider.gameObject.layer == 8 || other.collider.gameObject.layer == 9)
		{	
			
			if (!shoppingCartScript.isDead)
			{			
				// alert the script that we are touching a wall, look for the wall forms
				shoppingCartScript.isTouchingWall = true;
				
				// not touching any wall yet so we set to false to start with and then check on that now
				raycastDetected = false;
				
				// Does the ray intersect any objects in the wall layers
				if (Physics.Raycast (shoppingCart.TransformPoint(0,1,-1),shoppingCart.TransformDirection(Vector3.forward), out hit, 4,layerMask))
				{
					//yes we have contacted a wall, we processes that data with the WorkWithRayCast function
					raycastDetected = true;
					WorkWithRayCast();
				}
				
				else
				{
					//This shoppingCart's not pointing toward the wall nicely, so we have to try shooting rays in other direction to detect the wall
					
					if (shoppingCartScript.relativePosFromTarget.x > 0)
					{
						// shoppingCart is closer to the right side of the wall, check right ray casts first
						for (int i = 1; i <= 4; i++)
						{
							switch (i)
							{
							case 1: ShootRayRight();break;
							case 2: ShootRayLeft();break;
							case 3: ShootRayRightOffset();break;
							case 4: ShootRayLeftOffset();break;
							}
						
							if (raycastDetected)
							{
								break;
							}
						}
					}
					
					else
					{
						// shoppingCart is closer to the left side of the wall, check left ray casts first
						for (int i = 1; i <= 4; i++)
						{
							switch (i)
							{
							case 1: ShootRayLeft();break;
							case 2: ShootRayRight();break;
							case 3: ShootRayLeftOffset();break;
							case 4: ShootRayRightOffset();break;
							}
							
							if (raycastDetected)
							{
								break;
							}
						}
					}
					
					
					// after the four ray casting check; see which found a wall, and process the data it finds.  
					if (raycastDetected)
					{
						
						WorkWithRayCast();
					}
				
				}
				
				
			}
			else
			
			{
				// When the cart is already dead, the wall trigger only plays the impact sound and
				// sparks. No further death or repositioning happens.
				DeathHitRespond();
				
			}
			
   				
		}
		
		// shopping cart hitting a snowball or a moving obstacle
		else if (other.collider.gameObject.layer == 13 || other.collider.gameObject.layer == 19)
		{	
			int levelIndex = shoppingCartScript.currentRoadBlockScript.levelSettingsScript.levelNum;
				
			if (levelIndex == 15)
			{
				// we are at the ski level, kick back but don't kill
				snowball snowballScript = other.GetComponent<snowball>();
				snowballScript.HitSomething(true);
				
				if (!shoppingCartScript.isDead && Time.time > shoppingCartScript.commandCenterScript.nextDeductHealthTime)
				{
					shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.metalHitClip[2],randomNumPoolScript.GetRandomNormalized(.8f,1));
					
					shoppingCartScript.commandCenterScript.DeductHealth(shoppingCart.position,true,false);
				}
				
				shoppingCartScript.inputManagerScript.StopAllForces();
				
				// Block the shoppginCart with a force keeping it calm and civil to the planed path"
				shoppingCart.rigidbody.AddRelativeForce(0,500,1500);
				if (randomNumPoolScript.GetRandomBool())
				{
					shoppingCartScript.shoppingCartMesh.rigidbody.AddTorque(Vector3.up * 2000);
				}
				else
				{
					shoppingCartScript.shoppingCartMesh.rigidbody.AddTorque(Vector3.up * -2000);
				}
				
			}
			
			
			
			else if (other.collider.rigidbody != null)
			{
				// the drag of the rigidbody tells us what kind of obstacle we hit
				switch ((int)other.collider.rigidbody.drag)
				{
				case 2:
					shoppingCartScript.HitBiker(other.gameObject);
					break;
					
				case 3:
				case 10:
					shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.metalHitClip[1],1);
					break;
					
				case 4:
					shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.metalHitClip[1],1);
					break;
					
				case 0:
				case 5:
					shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.metalHitClip[1],1);
					break;
					
				case 8:
					drone droneScript = other.GetComponent<drone>();
					droneScript.DisableDrone(true);
					shoppingCartScript.commandCenterScript.DeductHealth(other.transform.position,true,false);
					break;
					
				case 9:
					// Turning the trigger into a solid collider makes the cart physically stop
					// against the obstacle instead of passing through it.
					other.collider.isTrigger = false;
					shoppingCartScript.commandCenterScript.gameManagerScript.SetHealth(-1,true);
					shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.deathSoundClip[0],1);
					shoppingCartScript.shoppingCartRoll.Stop();
					
					if (!shoppingCartScript.isDead)
					{
						shoppingCartScript.SpawnDeathIcon(Camera.main.transform.InverseTransformPoint(shoppingCart.position));
						shoppingCartScript.Death("hitObsticle");
					}
					break;
				}
				
			}
			
			
			
		}
		
		// fell into the water
		else if (other.collider.gameObject.layer == 17)
		{	
			
			// The water collider is disabled on first contact so the splash and death run only
			// once per water volume.
			other.collider.enabled = false;
			
			// if first experience the water world
			if (!shoppingCartScript.commandCenterScript.cameraScript.underWater.gameObject.activeSelf)  
			{
				
				shoppingCartScript.waterDeathYPos = other.transform.position.y;
				

				shoppingCartScript.commandCenterScript.cameraScript.waterSplash.transform.position = shoppingCartScript.shoppingCartMesh.position;
				shoppingCartScript.commandCenterScript.cameraScript.waterSplash.transform.parent = null;
				shoppingCartScript.commandCenterScript.cameraScript.waterSplash.Emit(500);
				shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.deathSoundClip[2],1);
				shoppingCartScript.commandCenterScript.cameraScript.checkForWater = true;
				

				
				if (!shoppingCartScript.isDead)
				{
					
					shoppingCartScript.SpawnDeathIcon((shoppingCartScript.commandCenterScript.cameraScript.cameraMain.InverseTransformPoint(shoppingCartScript.transform.position)));
					
					
					
		
					shoppingCartScript.Death("fallingInWater");
					
					
				}
				
				
			}
		
		}
		
		// level specific trgger volumes
		else if (other.collider.gameObject.layer == 18)
		{	
			
			bool isBlockStuckBehind = false;
			
			// if the trigger is an ice block and there is another behind the user, this will be true; otherwise
			// the user is still being pushed and is hit a wall at the end of the current bridge
			if (other.rigidbody != null)
			{
				
				// A drag of 111 tags an ice block stuck behind the user. Hitting one of those is
				// always treated as a wall death, skipping the per-level handling.
				if (other.rigidbody.drag == 111)
				{
					isBlockStuckBehind = true;
				}	
			}
			
			
			if (!isBlockStuckBehind)
			{
			
				switch (shoppingCartScript.currentRoadBlockScript.levelSettingsScript.levelNum)
				{
					case 6:  //waterNoMore: is the end of a waterChut the user is able to jump over

						
						if (shoppingCartScript.currentRoadBlockScript.levelRoadNum != 1 && !shoppingCartScript.isDead)
						{
							shoppingCartScript.Death("hitWall");
						}
						
						
						break;
					
					case 9: // Power Up Level: the shoppingCart hit a hazard, take health away
						
						if (other.rigidbody != null)
						{
							shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.metalHitClip[3],1);
							shoppingCartScript.commandCenterScript.DeductHealth(shoppingCart.position,true,false);
							other.collider.enabled = false;
						}
						
				
						
						break;
					
					
				}
			}
			else if (!shoppingCartScript.isDead)
			{
					shoppingCartScript.Death("hitWall");
			}
			
	
		}
		
		//hit the pick up trggger volumes for the Balloon
		else if (other.collider.gameObject.layer == 20)
		{
			
			
			bool inLevelSpecificPowerUpZone = false;
			
			switch (shoppingCartScript.currentRoadBlockScript.levelSettingsScript.levelNum)
			{
			case 9: //PowerUpLevel: the user has grab the the rayGun
				
				if (other.collider.CompareTag("rayGun"))
				{
					inLevelSpecificPowerUpZone = true;
					other.collider.gameObject.SetActive(false);
					
					if (!shoppingCartScript.rayGun.activeSelf)
					{
						shoppingCartScript.rayGun.SetActive(true);
					}
					
					//turn on the baby inverse kineamtic script
					shoppingCartScript.babyIKScript.enabled = true;
					shoppingCartScript.babyIKScript.aimToTarget = true;
					shoppingCartScript.babyIKScript.armTarget = shoppingCartScript.commandCenterScript.roadList[5].transform;
					shoppingCartScript.babyIKScript.justGotRayGun = true;
					shoppingCartScript.rayGun.animation.Play();
				
					
					if (!shoppingCartScript.babyIKScript.babyAmmoDisplay.activeSelf)
					{
						

						shoppingCartScript.babyIKScript.babyAmmoDisplay.SetActive(true);
						shoppingCartScript.babyIKScript.babyAmmoDisplay.animation.Play();
						
					}
					
					// reset the ammo to full
					
					shoppingCartScript.babyIKScript.rayGunDisplayBar.localScale = Vector3.one;
					shoppingCartScript.babyIKScript.rayGunDisplayTxt.text = "100%";
					shoppingCartScript.babyIKScript.rayGunAmmo = shoppingCartScript.babyIKScript.rayGunAmmoFull;
					shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.powerUpSound[5],1);
				}
				
				break;
				
			case 13:  // skatePark: the user has hit a half pipe energy pick up and we want to freeze the rotations
				// Only half-pipe pickups whose parent is on layer 21 are handled here. The pickup
				// must have a child at index 0 with a rigidbody and collider, which are switched
				// from kinematic to physics-driven.
				if (other.transform.parent.gameObject.layer == 21)
				{
					
					//  shut off the collider and add physics to the object
					other.collider.enabled = false;
					Rigidbody rb1 = other.transform.GetChild(0).rigidbody;
					rb1.isKinematic = false;
					rb1.collider.enabled = true;
					
					rb1.AddExplosionForce(600, shoppingCart.TransformPoint(0,3,-2), 30);
					rb1.AddRelativeTorque(1000,0,0);
					
					inLevelSpecificPowerUpZone = true;
					shoppingCartScript.commandCenterScript.AddHealth(other.collider.transform.position,3,true); 	
					
					shoppingCartScript.currentRoadBlockScript.levelSettingsScript.audio.Play();
				}
				
				break;
			}
			
			
			// The balloon path is skipped when a level-specific pickup already handled this
			// trigger, on level 15, and after death.
			if (!shoppingCartScript.isDead && !inLevelSpecificPowerUpZone && shoppingCartScript.currentRoadBlockScript.levelSettingsScript.levelNum != 15)
			{
			
			// determining which balloon color the user had hit.  Black will kill the user in the    balloon level
			int balloonColorIndex = int.Parse(other.collider.name.Substring(8, 1));
			
			
			
			
			
			
			
			// hid the balloons renderer to make the balloons invisible
			
			other.collider.gameObject.renderer.enabled = false;
			
			// disable their collider to stop the trigger volume condition 
			
			other.collider.gameObject.collider.enabled = false;
			
			
			
			// processes the black ballon that killls the user, and the colored ballos that add health
			if (balloonColorIndex == 0) // the user has hit a black balloon
			{
				
				shoppingCartScript.balloonBlackScript.myTransform.position = other.transform.position;
				shoppingCartScript.balloonBlackScript.myTransform.rotation = other.transform.rotation;
				shoppingCartScript.balloonBlackScript.EnableBlackBalloon();
				
				shoppingCartScript.commandCenterScript.DeductHealth(other.collider.transform.position,true,true);
			}
			
			else // the user as hit the colored balloons that add health
			{
				shoppingCartScript.commandCenterScript.AddHealth(other.collider.transform.position,balloonColorIndex,true); 	
			}
			}	
		}
		
		
		
	
		// hit Obsticle
		else if (other.collider.gameObject.layer == 21)
		{	
			
			shoppingCartScript.inputManagerScript.StopAllForces();
			
			switch (shoppingCartScript.currentRoadBlockScript.levelSettingsScript.levelNum)
			{
			
			
			
			case 5: //kidWoods:  hit a tree or not kill the user on a small one
				
				if (other.collider.CompareTag("treeLarge"))
				{
					// testing to see if the user hit the tree. The capsule collider on the tree will be dead center.  
					// If the user hit it close to the center, the tree is a KO and kills the user
					float shoppingCartLocalOffSetX = shoppingCart.InverseTransformPoint(other.collider.gameObject.transform.position).x;
					
					CapsuleCollider capsuleCollider = other.transform.GetComponent<CapsuleCollider>();
					
					// The tree only kills when its centre lies within 40% of the capsule radius
					// from the cart's forward line. With a radius of 1, that means a local x
					// offset under 0.4. Wider hits bounce the cart off instead.
					if (Mathf.Abs(shoppingCartLocalOffSetX) < capsuleCollider.radius * .4f)
					{
						if (!shoppingCartScript.isDead)
						{
							shoppingCartScript.commandCenterScript.gameManagerScript.SetHealth(-1,true);
							shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.deathSoundClip[0],1);
							shoppingCartScript.shoppingCartRoll.Stop();
							
							// Moving the tree to layer 16 and making it solid stops it from firing
							// this obstacle trigger again.
							other.collider.gameObject.layer = 16;  // static layer
							
							other.collider.isTrigger = false;
							
							if (!shoppingCartScript.isDead)
							{
								shoppingCartScript.SpawnDeathIcon(Camera.main.transform.InverseTransformPoint(shoppingCart.position));
								shoppingCartScript.BreakDeadBabyJoint(true);
								shoppingCartScript.Death("hitWall");
							}
						}
					}
					else
					{
						shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.metalHitClip[0],randomNumPoolScript.GetRandomNormalized(.8f,1));
						
						// bounce the user off the side of the tree
						bounceAmount = .6f;
					}
				}
				else
				{
					shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.metalHitClip[0],randomNumPoolScript.GetRandomNormalized(.8f,1));
						bounceAmount = .15f;
				}
					
				break;
			
			case 13: // SkatePark: the player hits react at the skers
			case 14: // fireworks: hit react at the ski lift or fire works
			case 16: // react at the body of the character surrounded by the snow
				bounceAmount = .6f;
				
				if (other.collider.transform.childCount == 0)	
				{
					
				
					shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.deathSoundClip[1],1);
					
				}
				else
				{
					
					// bounce off the person it the child clind by bounce amount
					if (shoppingCartScript.currentRoadBlockScript.levelSettingsScript.levelNum == 16)
					{
						
						level_chn level_chnScript = shoppingCartScript.currentRoadBlockScript.levelSettingsScript.GetComponent<level_chn>();
											
						// emit some snow
						level_chnScript.snowPuff.gameObject.transform.position = shoppingCart.TransformPoint(0,1.5f,0);
						level_chnScript.snowPuff.transform.rotation = shoppingCart.rotation;
						level_chnScript.snowPuff.Emit(40);
					}
					else
					{
						level_vac level_vacScript = shoppingCartScript.currentRoadBlockScript.levelSettingsScript.GetComponent<level_vac>();
						
						// emit some snow
						level_vacScript.snowPuff.gameObject.transform.position = shoppingCart.TransformPoint(0,1.5f,0);
						level_vacScript.snowPuff.transform.rotation = shoppingCart.rotation;
						level_vacScript.snowPuff.Emit(40);
					}
					
			
					shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.metalHitClip[2],randomNumPoolScript.GetRandomNormalized(.8f,1));
				 }
					
					
				
				
				break;
				
				default:
				shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.metalHitClip[0],randomNumPoolScript.GetRandomNormalized(.8f,1));
					bounceAmount = .15f;
					
				break;	
			}
			
			
			

			if (!shoppingCartScript.isDead)
			{
				if (Time.time > shoppingCartScript.commandCenterScript.nextDeductHealthTime)
				{
					shoppingCartScript.commandCenterScript.DeductHealth(other.transform.position,true,false);
				}	

				// chase the user off in the direction opposite the side he hit the  object - lots and lots and lots of tunning with the bounce amount; parameter
				if (shoppingCart.InverseTransformPoint(other.collider.gameObject.transform.position).x > 0)
				{
					shoppingCartScript.inputManagerScript.collisionXBounceAmount = -bounceAmount;
						
				// add a little torque in the direction of the bounce
				shoppingCartScript.shoppingCartMesh.rigidbody.AddTorque(Vector3.up * 2000);	
				}
			
				else
				{
					shoppingCartScript.inputManagerScript.collisionXBounceAmount = bounceAmount;
				
				// add a little torque in the direction of the bounce
				shoppingCartScript.shoppingCartMesh.rigidbody.AddTorque(Vector3.up * -2000);	
				
				}
			}
		
		}
	
		// toy
		else if (other.collider.gameObject.layer == 22)
		{	
			
			// The toy rigidbody is looked for on the collider, then its parent, then its
			// grandparent. The grandparent is assumed to have one when the first two do not.
			Rigidbody toyRigidbody;
			if (other.rigidbody != null)
			{
				toyRigidbody = other.rigidbody;
			}
			
			else if (other.transform.parent.rigidbody != null)
			{
				toyRigidbody = other.transform.parent.rigidbody;
			}
			
			else
			{
				toyRigidbody = other.transform.parent.parent.rigidbody;
			}
			
			switch (((int)toyRigidbody.drag))
			{
			case 1: // squirt gun in the dirtRoad level
                // Setting drag to 0 retags the toy. A later trigger then falls into no toy case,
                // so the same toy reacts only once. Case 4 leaves drag unchanged.
                toyRigidbody.drag = 0;
                toyRigidbody.collider.isTrigger = false;
                toyRigidbody.isKinematic = false;
                toyRigidbody.AddExplosionForce(200,shoppingCart.position,10,.4f);	
                shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.deathSoundClip[1],randomNumPoolScript.GetRandomNormalized(.8f,1));

				break;
			
			 case 2: // train car from kidWoods
				toyRigidbody.drag = 0;
				toyRigidbody.isKinematic = false;
				toyRigidbody.AddExplosionForce(200,shoppingCart.position,10,.1f);	
				
				if (!shoppingCartScript.isDead)
				{		
					shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.metalHitClip[0],randomNumPoolScript.GetRandomNormalized(.8f,1));	
					
					shoppingCartScript.commandCenterScript.DeductHealth(other.transform.position,true,false);
				}	
				
				break;
				
				case 4: // car in in the parking lot stalefish ice rink
				car_cutout car = toyRigidbody.GetComponent<car_cutout>();
				
				
				shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.deathSoundClip[1],randomNumPoolScript.GetRandomNormalized(.8f,1));
				
                if (!shoppingCartScript.isDead)
				{		
						
					shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.metalHitClip[0],randomNumPoolScript.GetRandomNormalized(.8f,1));

					// Health is checked before DeductHealth, so this sees the value before the
					// hit. A cart already at 0 or less gets the small-force death and a car
					// break-apart that passes true.
					if (shoppingCartScript.commandCenterScript.gameManagerScript.GetHealth() <= 0)
					{
						shoppingCartScript.commandCenterScript.useSmallForceDeath = true;
						car.BreakApart(shoppingCart, true);
					}
					
					else
					{
						car.BreakApart(shoppingCart, false);
					}
					
					shoppingCartScript.commandCenterScript.DeductHealth(other.transform.position,true,false);
				}	

				break;
				
			case 5: //fireworking: go carts in the icey fireworks level
				
				
				toyRigidbody.drag = 0;

				other.animation.Stop();
				toyRigidbody.isKinematic = false;
                toyRigidbody.gameObject.layer = 16;
				toyRigidbody.collider.isTrigger = false;
				
				
				if (shoppingCartScript.currentRoadBlockScript.levelSettingsScript.levelNum != 4)
				{
					toyRigidbody.AddExplosionForce(500,shoppingCart.TransformPoint(0,1,-2),40);
						
					if (!shoppingCartScript.isDead)
					{			
						shoppingCartScript.commandCenterScript.DeductHealth(other.transform.position,true,false);
					}
				}
				else // the go carts are in dirtRoad where they have no hit effect on the user but they are flung!
				{
					// The dirtRoad go carts deal no damage. The explosion point sits 10 units
					// behind the cart instead of 2, which changes how they are flung.
					toyRigidbody.AddExplosionForce(500,shoppingCart.TransformPoint(0,1,-10),40);
				}
				
				
				shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.metalHitClip[0],randomNumPoolScript.GetRandomNormalized(.8f,1));
				break;	
			
			case 6: //snowfort: hit a stuck sock puppet
				toyRigidbody.isKinematic = false;
				toyRigidbody.drag = 0;
				toyRigidbody.AddExplosionForce(300,shoppingCart.position + Vector3.up,10,.4f);

                shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.deathSoundClip[1],randomNumPoolScript.GetRandomNormalized(.8f,1));
				break;	
				
			}
		
		}
		
		//hard walls on level trigger volumes
		else if (other.collider.gameObject.layer == 25)
		{	
			
			switch (shoppingCartScript.currentRoadBlockScript.levelSettingsScript.levelNum)
			{
			case 3: //dirtRoad: the users hit an invisible wall
				other.collider.isTrigger = false;
				shoppingCartScript.SpawnDeathIcon(shoppingCartScript.commandCenterScript.cameraScript.cameraMain.InverseTransformPoint(shoppingCart.position));
				shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.inputManagerScript.commandCenterScript.metalHitClip[0],1);

                shoppingCartScript.Death("hitWall");
				break;
				
			case 7: //parking spot: the user hit the white car or parkn completely (past the end of the level)
				
				if (shoppingCartScript.currentRoadBlockScript.levelRoadNum == 1)
				{
					if (!shoppingCartScript.isDead)
					{
					other.rigidbody.isKinematic = false;
					
					// lastly shorten up the collider by sliding its center up and shorting its overall height
					BoxCollider boxCollider = other.GetComponent<BoxCollider>();
					// Center and size are struct copies; they only take effect when written back
					// to the BoxCollider.
					Vector3 shiftVector = boxCollider.center;
					shiftVector.y = 3.5f;
					boxCollider.center = shiftVector;
					shiftVector = boxCollider.size;
					shiftVector.y = 6.5f;
					boxCollider.size = shiftVector;
					
					// free this chaps up keeping him stuck at the same position
					other.animation.Stop();
					
					//blast the chap in between the wheels right in the mongolian devil teeth
					Vector3 explosionPos = shoppingCart.TransformPoint(0,1,-2);
					
					
						
					other.rigidbody.AddExplosionForce(300,explosionPos,40);	
					shoppingCartScript.SpawnDeathIcon(Camera.main.transform.InverseTransformPoint(transform.position.x,
				                                                                              transform.position.y + 1,
				                                                                              transform.position.z));
					shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.inputManagerScript.commandCenterScript.metalHitClip[0],1);

                    // Which death reason is used on this final parking hit depends on
                    // isProVersion.
                    if(shoppingCartScript.commandCenterScript.gameManagerScript.isProVersion)
                    {
                        shoppingCartScript.Death("hitWall");
                    }
                    else
                    {
                        shoppingCartScript.Death("trialDone");
                    }
					}
				}
				else
				{
					if (!shoppingCartScript.isDead)
					{
						shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.inputManagerScript.commandCenterScript.metalHitClip[0],1);

						shoppingCartScript.SpawnDeathIcon(shoppingCartScript.commandCenterScript.cameraScript.cameraMain.InverseTransformPoint(shoppingCart.position));
					shoppingCartScript.Death("hitWall");
					}
				}

                break;
					

				
			case 11: //star light: User has hit the opposite side of the star level traffic cross areas
				
				if (!shoppingCartScript.isDead)
				{
					
					shoppingCartScript.SpawnDeathIcon(shoppingCartScript.commandCenterScript.cameraScript.cameraMain.InverseTransformPoint(shoppingCartScript.transform.position));
				
					
					shoppingCartScript.Death("fallingOffRoad");
					
				}
				break;
				
				case 13: //skatering snowballs: user has hit an large snowball falling from the sky
				
				
				snowballFalling snowballScript = other.GetComponent<snowballFalling>();
				snowballScript.HitBaby();				
				
				if (!shoppingCartScript.isDead && Time.time > shoppingCartScript.commandCenterScript.nextDeductHealthTime)
				{
					shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.metalHitClip[2],randomNumPoolScript.GetRandomNormalized(.8f,1));
											
					shoppingCartScript.commandCenterScript.DeductHealth(shoppingCart.position,true,false);
				}	
				
				shoppingCartScript.inputManagerScript.StopAllForces();
			
				
				// Block the shoppginCart with a force keeping it calm and civil to the planed path"
				shoppingCart.rigidbody.AddRelativeForce(0,500,1500);

				if (randomNumPoolScript.GetRandomBool())
				{
					shoppingCartScript.shoppingCartMesh.rigidbody.AddTorque(Vector3.up * 2000);
				}
				else
				{
					shoppingCartScript.shoppingCartMesh.rigidbody.AddTorque(Vector3.up * -2000);
				}
				
				break;
				
				
				case 14: //fireworking: user has hit an invible wall: dying for dead if not
				
				if (!shoppingCartScript.isDead)
				{
					skiLift skiLiftScript  = other.GetComponent<skiLift>();
					skiLiftScript.BabyHit(shoppingCart.TransformPoint(0,1,-2));
			
					shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.inputManagerScript.commandCenterScript.metalHitClip[0],1);

					
					shoppingCartScript.SpawnDeathIcon(shoppingCartScript.commandCenterScript.cameraScript.cameraMain.InverseTransformPoint(shoppingCart.position));
					
					shoppingCartScript.Death("hitWall");
				}
				break;
				
				case 15: //skiing: snowballs always a threat but only cause damage since they're masquerading as snow levels walls
				
				snowball snowballScript2 = other.GetComponent<snowball>();
				if (snowballScript2 != null)
				{
					snowballScript2.HitSomething(true);				
					if (!shoppingCartScript.isDead && Time.time > shoppingCartScript.commandCenterScript.nextDeductHealthTime)
					{
						shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.metalHitClip[2],randomNumPoolScript.GetRandomNormalized(.8f,1));
											
						shoppingCartScript.commandCenterScript.DeductHealth(shoppingCart.position,true,false);
					}	
				
					shoppingCartScript.inputManagerScript.StopAllForces();
			
				
					// Block the shoppginCart with a force keeping it calm and civil to the planed path"
					shoppingCart.rigidbody.AddRelativeForce(0,500,1500);
					if (randomNumPoolScript.GetRandomBool())
					{
						shoppingCartScript.shoppingCartMesh.rigidbody.AddTorque(Vector3.up * 2000);
					}
					else
					{
						shoppingCartScript.shoppingCartMesh.rigidbody.AddTorque(Vector3.up * -2000);
					}
				}
				break;
				
				default: //snowfort most likely:the user has hit an invisible wall
				if (!shoppingCartScript.isDead)
				{
					shoppingCartScript.SpawnDeathIcon(shoppingCartScript.commandCenterScript.cameraScript.cameraMain.InverseTransformPoint(shoppingCart.position));
					shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.inputManagerScript.commandCenterScript.metalHitClip[0],1);

                    shoppingCartScript.Death("hitWall");
				}
				break;
				
				
			}
			
		
		}
			
		// death volumes
		else if (other.collider.gameObject.layer == 28)
		{
			// Level 15 ignores death volumes entirely.
			if (!shoppingCartScript.isDead && shoppingCartScript.currentRoadBlockScript.levelSettingsScript.levelNum != 15)
			{	
				shoppingCartScript.commandCenterScript.gameManagerScript.SetHealth(-1,true);
				
				int miscIndex = 15;
				GameObject miscObject = null;
                
				// The vacancy list holds child indices of free pooled objects. The last entry is
				// taken so that RemoveAt does not shift the rest of the list.
				int count = shoppingCartScript.commandCenterScript.miscObjTypeVancant[miscIndex].Count;
				


				// after clipping a "spiky explosion or snowball I", this check to see if there are any vacancies in the respective
				// TransformTypeParent monster, if there are it makes one of them the skeleton.  If not a new skeleton is instantiated
				if (count > 0)
				{
					
					miscObject = shoppingCartScript.commandCenterScript.miscTypeParent[miscIndex].GetChild(shoppingCartScript.commandCenterScript.miscObjTypeVancant[miscIndex][count - 1]).gameObject;
					shoppingCartScript.commandCenterScript.miscObjTypeVancant[miscIndex].RemoveAt(count - 1);
                    
					
				}
				else
				{
					shoppingCartScript.currentRoadBlockScript.levelSettingsScript.SpawnMiscObjToPool(miscIndex);	
					// When no pooled object is free, the newly spawned object is expected to be
					// the last child of the pool parent.
					miscObject = shoppingCartScript.commandCenterScript.miscTypeParent[miscIndex].GetChild(shoppingCartScript.commandCenterScript.miscTypeParent[miscIndex].childCount - 1).gameObject;
				}
				
				// enable the script, supliment test in the script for values that need to be reset
                
                Detonator detonatorScript = miscObject.GetComponent<Detonator>();
                // The command center and size are assigned before the object is activated and
                // Explode is called.
                detonatorScript.commandCenterScript = shoppingCartScript.commandCenterScript;
				detonatorScript.size = 10;
                miscObject.transform.position = other.transform.position;
                miscObject.SetActive(true);
				detonatorScript.Explode();
				
				
				shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.explosionClip[0],1);
								
			
				shoppingCartScript.shoppingCartRoll.Stop();
						
				if (!shoppingCartScript.isDead)
				{
					
					shoppingCartScript.SpawnDeathIcon(Camera.main.transform.InverseTransformPoint(shoppingCart.position));
					
					shoppingCartScript.Death("hitObsticle");
				}
			}
		}
		
		
		else if (other.collider.gameObject.layer == 29)
		{	
		
			shoppingCartScript.HitPeople(other.gameObject);
			
			
		}
		
	}
	
	
	
	void OnTriggerExit (Collider other)
	{
		// Wall exit is ignored after death, so isTouchingWall and sideOfWallHit keep their last
		// values.
		if (!shoppingCartScript.isDead)  // hit a wall
		{
			switch(other.collider.gameObject.layer)
			{
			case 8: // we exited the wall; turn off the touch the wall alert in the shoppingCart script; all possible walls
			case 9:
				shoppingCartScript.isTouchingWall = false;
				
				// Since we aren;t touching a wall any more, reset the wall the side we have touched
				shoppingCartScript.sideOfWallHit = 0;
			
				break;
			
			}
		}
		
		
	}
	
	
	
	
	
	void DeathHitRespond ()	
	{
	
		// play death impact sound and respond
		shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.metalHitClip[0],1);
		shoppingCartScript.Sparks();
	
	}
	
	public void ShootRayLeft()
	{
		
		
			// The ray starts at local x = 1 and points left with length 3, so it crosses the whole
			// cart and reaches local x = -2. ShootRayLeftOffset is the same ray one unit further
			// forward.
			if (Physics.Raycast (shoppingCart.TransformPoint(1,1,0),shoppingCart.TransformDirection(Vector3.left), out hit, 3,layerMask))
			{
				raycastDetected = true;
			}

		
	}
	
	public void ShootRayLeftOffset()
	{
		
		
		if (Physics.Raycast (shoppingCart.TransformPoint(Vector3.one),shoppingCart.TransformDirection(Vector3.left), out hit, 3,layerMask))
		{
			raycastDetected = true;
		}
		
		
	}
	
	public void ShootRayRight()
	{
		
		
			// Mirror of ShootRayLeft. It starts at local x = -1, points right and reaches local x
			// = 2.
			if (Physics.Raycast (shoppingCart.TransformPoint(-1,1,0),shoppingCart.TransformDirection(Vector3.right), out hit, 3,layerMask))
			{
				raycastDetected = true;
			}

		
	}
	
	public void ShootRayRightOffset()
	{
		
		
		if (Physics.Raycast (shoppingCart.TransformPoint(-1,1,1),shoppingCart.TransformDirection(Vector3.right), out hit, 3,layerMask))
		{
			raycastDetected = true;
		}
		
		
	}
	
		
	/// <summary>
	/// Uses the `hit` filled by the last successful raycast. Callers must only run this after one
	/// of the ray methods has set raycastDetected.
	/// </summary>
	public void WorkWithRayCast ()
	{
		
		// throw off the hit ray cast by checking it against a static downward vector, ignoring any almost vertical ray casted (our of a ram) collider
		if (Vector3.Angle(Vector3.up,hit.normal) < 45)
		{
			// hit RayCASTT output but refuse it, as though we've ran into the edge of the ramp.  This also helps because only the more vertical edge
			// of the ramp seems to cast and responds to ray casts which the horizontal trigger volume hits                     
			shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.metalHitClip[0],randomNumPoolScript.GetRandomNormalized(.8f,1));
		}
		
		else
		{
            
		// remove the Y componet since it's always in the up direction and causes this hit normal function to behave in the wrong direction
			hitNormal = hit.normal;
			// After zeroing y, the normal is no longer unit length. Vector3.Angle only depends on
			// direction, so the angle stays valid. The side test below uses the unflattened
			// hit.normal.
			hitNormal.y = 0;
		
		// compare the normal of the wall to the postion of shoppingCart so we know how much we are off the planned course
		angleOfHit = Vector3.Angle(shoppingCart.TransformDirection(Vector3.back),hitNormal);
	
		// save the rotation of the goBot mesh, then make the script rotate the shoppingCart further against the wall so it forces us off course
		// then set the body back to the previous angle
		Quaternion originalRotation = shoppingCartScript.shoppingCartMesh.rotation;
	
	
		
		
		// rotate the determine which side wall hit and rotate shopping cart accordingly to align with the wall
		if (shoppingCart.InverseTransformPoint(hit.point + (hit.normal * 100)).x < 0 )
		{
			// we've hit the wall to the right of shoppingCart, set global script to the right, and rotate the satler body to the right more then turning leftward back to nativeRotation;
			shoppingCartScript.sideOfWallHit = 1;
			// Turning by 90 - angleOfHit makes the cart parallel to the wall. For example, a 70
			// degree hit turns the cart 20 degrees away from the wall.
			shoppingCart.Rotate(0,-(90 - angleOfHit),0);
			
		}
			
		else
		{
			// we've hit the wall to the left of shoppingCart, set global script to the left, and rotate the satler body to the left more then turning rightward back to nativeRotation;
			shoppingCartScript.sideOfWallHit = -1;
			shoppingCart.Rotate(0,(90 - angleOfHit),0);
		}
		
		
		// set the mesh back to the previous rotation
		shoppingCartScript.shoppingCartMesh.rotation = originalRotation;

		

			// between to ClipShoppingCart methods to check to see if the Angle against target is in bounds 
			if (!shoppingCartScript.currentRoadBlockScript.overrideTurnLimit)
			{
				float angleAgainstTarget;
				
				
				// targetMarkerNum must be a valid index into whichever target array is used here.
				if (shoppingCartScript.currentRoadBlockScript.pathTargetsCart.Length == 0)  // levels that have only one set of path targets
				{
					// Mathf.DeltaAngle returns a signed angle between -180 and 180. This makes the
					// limit check symmetric and keeps it correct across the 0/360 wrap.
					angleAgainstTarget = Mathf.DeltaAngle(shoppingCartScript.currentRoadBlockScript.pathTargets[shoppingCartScript.targetMarkerNum].eulerAngles.y,
		                                                     shoppingCart.eulerAngles.y);
				}
				
				else // levels that have two or more targets seperated by level contionts such as wet, dirt kidWoods.  Uses the cartTargets
				{
				
					angleAgainstTarget = Mathf.DeltaAngle(shoppingCartScript.currentRoadBlockScript.pathTargetsCart[shoppingCartScript.targetMarkerNum].eulerAngles.y,
		                                                     shoppingCart.eulerAngles.y);
				}
				
				
				
            // if we're off the path turning angle for the hit wall, kill this chap
            if (angleAgainstTarget > shoppingCartScript.hitWallLimit || angleAgainstTarget < -shoppingCartScript.hitWallLimit)
				{
					// Death can already have happened earlier in this same call or in the same
					// frame, so each death path checks isDead again. The later `if (!isDead)`
					// block then skips the bounce and damage handling.
					if (!shoppingCartScript.isDead)
					{
							
					
					
					shoppingCartScript.SpawnDeathIcon(Camera.main.transform.InverseTransformPoint(transform.position.x,
				                                                                              transform.position.y + 1,
				                                                                              transform.position.z));
					shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.inputManagerScript.commandCenterScript.metalHitClip[0],1);

                    shoppingCartScript.Death("hitWall");
					}
				}
			
			}
			
			
			if (!shoppingCartScript.isDead)
			{
				switch (shoppingCartScript.inputManagerScript.controlMode)
				{
				
				
				
				// The transform is moved directly instead of using forces. The cart is shifted a
				// small amount away from the wall and given torque, while applying the shift never
				// turns it into the wall.
				case 0: //traditional and simplified contorl modes, forcibly reposition the shopping cart's position sidelong by distance away from the wall' (for about 45 yards on either side) while not moving into the wall
				
				
					if (!shoppingCartScript.inputManagerScript.isJumping)
					{
						shoppingCartScript.inputManagerScript.StopAllForces();						
					}
					
					
					// repostion the transform of this shopping cart, since the rigidbody is a static rigidbody and won't be aminiated getting accurate shifting by physics force
					 											
				
					if (shoppingCartScript.sideOfWallHit > 0)  // moving cart body to the left
					{		
						
						// The sideways shift is hit.distance - 2 local units. A distance of 1.5
						// moves the cart 0.5 to the left, away from the wall on its right. A
						// distance above 2 moves it toward the wall.
						shoppingCart.rigidbody.position = shoppingCart.TransformPoint(-(1-(hit.distance - 1)),0,0);
						shoppingCartScript.shoppingCartMesh.rigidbody.AddTorque(Vector3.up * 1000);
						
					}
				
					else // moving body to the right
					{						
						// Mirror of the shift above: the offset is 2 - hit.distance, so a distance
						// of 1.5 moves the cart 0.5 to the right, away from the wall on its left.
						shoppingCart.rigidbody.position = shoppingCart.TransformPoint(1-(hit.distance - 1),0,0);
      					shoppingCartScript.shoppingCartMesh.rigidbody.AddTorque(Vector3.up * -1000);
					}
				
					break;
				
				
				case 1: //arcady mode, add forces for the shoppingCart to run back into the wall again with a bounce factor, the user has to help turn
				
				if (shoppingCartScript.sideOfWallHit > 0)
				{
					// The direction (-1, .5, 0) times 500 has a magnitude of about 559. It pushes
					// away from the wall and slightly upward.
					shoppingCart.rigidbody.AddForce(shoppingCart.TransformDirection(-1,.5f,0)*500);
				}
				
				else
				{
					shoppingCart.rigidbody.AddForce(shoppingCart.TransformDirection(1,.5f,0) * 500);
				}
				
				break;
				
				}
				
				
				
				
				// process contacts along the wall for kill condition and hit reaction state for smaller, not instant death hits based on angle of attack for the hit on the wall
				if (angleOfHit < 40)
				{
					if (!shoppingCartScript.isDead)
						{
							shoppingCartScript.SpawnDeathIcon(Camera.main.transform.InverseTransformPoint(transform.position.x,
				                                                                              transform.position.y + 1,
				                                                                              transform.position.z));
							shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.inputManagerScript.commandCenterScript.metalHitClip[0],1);

                            shoppingCartScript.Death("hitWall");
							}
				}
				
				
				else
				{
					// respond to hit without killing the user because they have not absolutely hit the wall at a fully perpendicular angle  (nice angle where velocity is passing any wall and the agle doesn't displace position) 
					if (!IsDeadlyRepetitiveHit())
					{
						
					
						if (angleOfHit < 60 )  // huge angle hit
						{

							if (Time.time > shoppingCartScript.commandCenterScript.nextDeductHealthTime)
							{
								shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.metalHitClip[0],randomNumPoolScript.GetRandomNormalized(.8f,1));
								shoppingCartScript.commandCenterScript.DeductHealth(shoppingCart.position,true,false);
							}
						}	
						
						else // small angle hit
						{
							
							
							shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.metalHitClip[0],randomNumPoolScript.GetRandomNormalized(.8f,1));
							
						}
					
					}
					else if (!shoppingCartScript.isDead)
					{
						shoppingCartScript.SpawnDeathIcon(Camera.main.transform.InverseTransformPoint(transform.position.x,
				                                                                              transform.position.y + 1,
				                                                                              transform.position.z));
						shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.inputManagerScript.commandCenterScript.metalHitClip[0],1);

                        shoppingCartScript.Death("hitWall");
					}
						
				
					// special condition for force edge to the bouncing icicles to fall 
					if (shoppingCartScript.currentRoadBlockScript.levelSettingsScript.levelNum == 10 && !shoppingCartScript.isDead && shoppingCartScript.currentRoadBlockScript.roadSpecsScript.roadBlockTotalLength > 90 && shoppingCartScript.targetMarkerNum < 14 && shoppingCartScript.targetMarkerNum > 1)
						{
							
							
							shoppingCartScript.inputManagerScript.shoppingCartTrans.rigidbody.AddForce(Vector3.down * 1000);
						}
				}
			
			}
		
		}
		
	}

    /// <summary>
    /// Six-slot ring buffer of wall-hit times. hitIndex is the next slot to write, so hitIndex - 5
    /// (wrapped by adding 6) is the fifth most recent recorded hit. If that hit is under 2 seconds
    /// old, this hit would be the sixth inside 2 seconds, and it counts as deadly. For example,
    /// hitIndex 2 gives -3, which wraps to slot 3.
    /// </summary>
    bool IsDeadlyRepetitiveHit()
    {
        int pastHitLookUp = hitIndex - 5;
        if (pastHitLookUp < 0)
        {
            pastHitLookUp = 6 + pastHitLookUp;
        }
        // A deadly hit is returned before it is recorded, so the buffer only ever holds survived
        // hits. The -9 values set in Start keep the empty slots from counting, because Time.time
        // minus -9 is at least 9.
        if (Time.time - hitWallRecord[pastHitLookUp] < 2)
        {
            return true;
        }
        else
        {
            hitWallRecord[hitIndex] = Time.time;
            hitIndex++;
            // Wraps the write index back to slot 0 after slot 5, matching the six entries of
            // hitWallRecord.
            if (hitIndex > 5)
            {
                hitIndex = 0;
            }
            return false;
        }
    }
		
}
