/*
 * Runs a pooled dynamite object. Reboot stops its motion, gives it a four-second life and shrinks
 * it to 0.4 scale; FixedUpdate then grows it toward 1.5 and keeps its blob shadow level. A hit on
 * layer 25 spawns a pooled explosion, plays a sound and disables it, and heavier bodies count as
 * enemies that lose health. Disabling returns it to commandCenter's vacant list.
 */
using UnityEngine;

public class dynamite : MonoBehaviour 
{
	public Transform myBlobShadow; 

	public commandCenter commandCenterScript;
	/// <summary>
	/// Absolute Time.time past which FixedUpdate disables this object; only Reboot sets it.
	/// </summary>
	float deactivateTime; 
	abominableSnowman abominableSnowmanScript;

	Transform myTransform; 
	int phase;
	int miscType; 
	Vector3 shadowRot; 
	 
	void Awake()
	{
		myTransform = transform; 
	}
	
	void FixedUpdate () 
	{	
		//Check if this dynamite needs to be disabled
		if(Time.time > deactivateTime)
		{
			DisableDynamite(); 
		}	
		//Spwan animations
		if(myTransform.localScale.x < 1.45f)
		{
			// Each step closes 10% of the gap, so 0.4 becomes 0.51, then 0.609; growth stops once
			// x passes 1.45 instead of waiting for full convergence.
			myTransform.localScale = Vector3.Lerp(myTransform.localScale, Vector3.one * 1.5f, 0.1f); 
		} 
		//Shadow 
		shadowRot = transform.eulerAngles; 
		// Zeroing pitch and roll keeps only yaw, so the shadow stays flat while the dynamite
		// tumbles.
		shadowRot.x = 0; 
		shadowRot.z = 0; 
		
		myBlobShadow.rotation = Quaternion.Euler(shadowRot);  
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.layer == 25)
		{
			// Mass above 1.5 separates enemies from snowballs that share layer 25.
			if(collision.rigidbody.mass > 1.5f)//On an enemy 
			{
				GenerateExplosion(15, collision.gameObject.transform.TransformPoint(0, 0, 5));

				commandCenterScript.PlaySoundEffects(commandCenterScript.explosionClip[commandCenterScript.randomNumPoolScript.GetRandomRange(0, 1)], 1.0f); 
				abominableSnowmanScript = collision.gameObject.GetComponent<abominableSnowman>();

				// Health is deducted only while the target is still alive.
				if(!abominableSnowmanScript.isDead)//The thing that was hit is still alive!
				{
					abominableSnowmanScript.DeductHealth(); 
				}
				commandCenterScript.ShowPowIcon(myTransform.position);  
				
				//Deactivate
				DisableDynamite();
			} 
			else //On a snow ball! 
			{	
				GenerateExplosion(0, collision.gameObject.transform.TransformPoint(0, 0, 2));

				snowball snowballScript = collision.gameObject.GetComponent<snowball>(); 
				snowballScript.HitSomething(false); 

				commandCenterScript.PlaySoundEffects(commandCenterScript.explosionClipFar[commandCenterScript.randomNumPoolScript.GetRandomRange(0, 1)], 1.0f); 

				DisableDynamite();
			}
		}
	}
	
	public void Reboot()
	{
		rigidbody.velocity = Vector3.zero; 
		rigidbody.angularVelocity = Vector3.zero; 

		//Dynamite timment!!
		deactivateTime = Time.time + 4;

		//spawn animation and rotation
		transform.localScale = Vector3.one * 0.4f; 
		myBlobShadow.rotation = Quaternion.Euler(Vector3.up * myTransform.eulerAngles.y);  
	}

	void GenerateExplosion(int miscType, Vector3 explosionPos)
	{
		//place the explosion
		GameObject miscObj = null; 
		// Vacant entries are child indices under this type's parent; taking the last one keeps
		// removal cheap.
		int totalVacant = commandCenterScript.miscObjTypeVancant[miscType].Count;  
		
		if(totalVacant > 0)//Available from pool
		{
			miscObj = commandCenterScript.miscTypeParent[miscType].GetChild(commandCenterScript.miscObjTypeVancant[miscType][totalVacant-1]).gameObject; 
			commandCenterScript.miscObjTypeVancant[miscType].RemoveAt(totalVacant-1);
		}
		else//Need to add objects to pool
		{
			commandCenterScript.shoppingCartScript.currentRoadBlockScript.levelSettingsScript.SpawnMiscObjToPool(miscType); 
			// Relies on the spawner adding the new object as the last child.
			miscObj = commandCenterScript.miscTypeParent[miscType].GetChild (commandCenterScript.miscTypeParent[miscType].childCount-1).gameObject; 
		}

		Detonator detonatorScript = miscObj.GetComponent<Detonator>();
		detonatorScript.commandCenterScript = commandCenterScript;
		miscObj.transform.position = explosionPos; 
		
		miscObj.SetActive(true); 

		detonatorScript.Explode(); 
	}

	void DisableDynamite()
	{	
		//Add the vacant
		commandCenterScript.miscObjTypeVancant[transform.parent.GetSiblingIndex()].Add(transform.GetSiblingIndex()); 
		gameObject.SetActive(false); 
	}
}
