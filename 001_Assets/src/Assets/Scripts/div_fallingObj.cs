/*
 * Moves a pooled object down the road's path markers during a dive. It spins about the current
 * marker and is pushed along that marker's forward axis. Each time it drops below the current
 * marker's height it moves to the next marker, and on into the next road block. It returns to the
 * command center's static pool when it is above the cart and off screen, or when the road runs
 * out. Reboot needs currentRoadBlockScript and targetPointNum set first. Hitting an obstacle from
 * below spawns a pooled explosion.
 */
using UnityEngine;

public class div_fallingObj : MonoBehaviour
{
	Rigidbody myRigidbody;
	Transform myTransform;
	Renderer myRenderer;

	public road currentRoadBlockScript;
	public int targetPointNum;
	
	public shoppingCart shoppingCartScript;
	
	Vector3 rotPivotPos;
	Vector3 dropDirection;
	public Transform shoppingCart;
	
	float spinSpeed;
	float fallSpeed;
	
	bool isDisabled;
	bool isDead;

	void Awake()
	{
		myRigidbody = rigidbody;
		myTransform = transform;
		myRenderer = renderer;
	}

	void FixedUpdate()
	{
		if(shoppingCart.position.y < myTransform.position.y && !myRenderer.isVisible)
			DisableFallingObj();
		
		if(currentRoadBlockScript != null)
		{
			if(myTransform.position.y <= currentRoadBlockScript.pathTargets[targetPointNum].position.y)
			{
				if(targetPointNum < (currentRoadBlockScript.pathTargets.Length - 1))
					targetPointNum ++;
				else if(currentRoadBlockScript.nextRoadScript != null)
				{
					currentRoadBlockScript = currentRoadBlockScript.nextRoadScript;
					// Marker indices in the next block start at 1, skipping index 0.
					targetPointNum = 1;
				}
				else
					DisableFallingObj();
				
				rotPivotPos = currentRoadBlockScript.pathTargets[targetPointNum].position;
				dropDirection = currentRoadBlockScript.pathTargets[targetPointNum].TransformDirection(Vector3.forward);
			}
		}
		
		if(!isDisabled && !isDead)
		{
			// The fall slows while the object is no more than 10 units below the cart, or on a
			// level-change road. Each step removes a deltaTime fraction of the speed.
			if(myTransform.position.y > (shoppingCart.position.y - 10) || currentRoadBlockScript.isLevelChangeRoad)
				fallSpeed = Mathf.Lerp(fallSpeed, 0, Time.deltaTime);
			
			myTransform.RotateAround(rotPivotPos, Vector3.up, spinSpeed*Time.deltaTime);
			myRigidbody.MovePosition(myRigidbody.position + dropDirection*fallSpeed*Time.deltaTime);
		}
	}
	
	void DisableFallingObj()
	{
		if(!isDisabled)
		{
			isDisabled = true;
			
			// Records its sibling index in the vacant list chosen by its parent's sibling index,
			// so the pool can reuse it. isDisabled keeps it from being added twice.
			shoppingCartScript.commandCenterScript.staticObjTypeVancant[transform.parent.GetSiblingIndex()].Add(transform.GetSiblingIndex());
			gameObject.SetActive(false);
		}
	}
	
	public void Reboot(randomNumPool randomNumPoolScript)
	{
		isDisabled = false;
		
		rigidbody.isKinematic = false;
		isDead = false;
		
		rotPivotPos = currentRoadBlockScript.pathTargets[targetPointNum].position;
		dropDirection = currentRoadBlockScript.pathTargets[targetPointNum].TransformDirection(Vector3.forward);
		
		// Spin is 30 plus four times a random step, with a random sign. For example, a step of 5
		// gives 50 degrees per second.
		spinSpeed = randomNumPoolScript.GetRandomRange(0, 10)*4 + 30;
		
		if(randomNumPoolScript.GetRandomBool())
			spinSpeed = -spinSpeed;
		
		fallSpeed = 20;

		gameObject.SetActive(true);
		rigidbody.AddTorque(randomNumPoolScript.GetRandomNormalized(-0.5f, 0.5f)*1000, randomNumPoolScript.GetRandomNormalized(-0.5f, 0.5f)*1000, randomNumPoolScript.GetRandomNormalized(-0.5f, 0.5f)*1000);
	}

	void OnCollisionEnter (Collision collision)
	{
		switch(collision.collider.gameObject.layer)
		{
		case 19:
			
			// Height of the cart above this object. Only hits less than 70 units below the cart
			// react, and under 30 the near explosion clips play.
			float explosionDistance = shoppingCart.position.y - myTransform.position.y;
			
			if(explosionDistance < 70)
			{
				// The object explodes only when it is below the obstacle's origin. Otherwise it is
				// marked dead and stops its scripted motion.
				if(myTransform.position.y < collision.collider.transform.position.y)
				{
					GenerateExplosion(collision.contacts[0].point);
					collision.collider.rigidbody.AddExplosionForce(2000, collision.contacts[0].point, 30);
					
					if(explosionDistance < 30)
						shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.explosionClip[shoppingCartScript.randomNumPoolScript.GetRandomRange(0, 1)], 1);
					else
						shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.explosionClipFar[shoppingCartScript.randomNumPoolScript.GetRandomRange(0, 1)], 1);
				}
				else
					isDead = true;
			}
			break;
		}
	}
	
	void GenerateExplosion(Vector3 explosionPos)
	{
		GameObject myDetonator = null;
		int explosionType = 0;
		
		int numOfMiscVancant = shoppingCartScript.commandCenterScript.miscObjTypeVancant[explosionType].Count;
		
		if(numOfMiscVancant > 0)
		{
			myDetonator = shoppingCartScript.commandCenterScript.miscTypeParent[explosionType].GetChild(shoppingCartScript.commandCenterScript.miscObjTypeVancant[explosionType][numOfMiscVancant-1]).gameObject;
			shoppingCartScript.commandCenterScript.miscObjTypeVancant[explosionType].RemoveAt(numOfMiscVancant-1);
		}
		else
		{
			shoppingCartScript.commandCenterScript.shoppingCartScript.currentRoadBlockScript.levelSettingsScript.SpawnMiscObjToPool(explosionType);
			myDetonator = shoppingCartScript.commandCenterScript.miscTypeParent[explosionType].GetChild(shoppingCartScript.commandCenterScript.miscTypeParent[explosionType].childCount-1).gameObject;
		}
		
		Detonator myDetonatorScript = myDetonator.GetComponent<Detonator>();
		
		myDetonatorScript.commandCenterScript = shoppingCartScript.commandCenterScript;
		myDetonator.transform.position = explosionPos;				
		myDetonator.SetActive(true);
		
		myDetonatorScript.Explode();
	}
}
