/*
 * Handles trigger entries by the other collider's layer. For barriers it fires up to four
 * wall-detector rays and acts on the first hit. For cars it reads the rigidbody's drag as a type
 * code to choose a shoppingCart hit method. For people it reports a person hit.
 */
using UnityEngine;

public class throughWallCheck : MonoBehaviour 
{
	public shoppingCart shoppingCartScript;
	public wallDetector wallDetectorScript;
	
	private void OnTriggerEnter (Collider other)
	{
		switch (other.collider.gameObject.layer)
		{
			case 8: //Barrier = 8
				// Cleared before probing, so the early loop exit and the WorkWithRayCast call
				// react only to a hit from these rays.
				wallDetectorScript.raycastDetected = false;		
				
				// A positive x in relativePosFromTarget tries the right ray first, otherwise the
				// left; the offset rays are tried only after both plain rays miss, in the same
				// side order.
				if (shoppingCartScript.relativePosFromTarget.x > 0)
				{
					for (int ii=1; ii<=4; ii++)
					{
						switch (ii)
						{
							case 1:
								wallDetectorScript.ShootRayRight();
								break;
							case 2:
								wallDetectorScript.ShootRayLeft();
								break;
							case 3:
								wallDetectorScript.ShootRayRightOffset();
								break;
							case 4:
								wallDetectorScript.ShootRayLeftOffset();
								break;	
						}
						if (wallDetectorScript.raycastDetected) break;
					}
				}
				else
				{
					for (int ii=1; ii<=4; ii++)
					{
						switch (ii)
						{
							case 1:
								wallDetectorScript.ShootRayLeft();
								break;
							case 2:
								wallDetectorScript.ShootRayRight();
								break;
							case 3:
								wallDetectorScript.ShootRayLeftOffset();
								break;
							case 4:
								wallDetectorScript.ShootRayRightOffset();
								break;	
						}
						if (wallDetectorScript.raycastDetected) break;
					}
				}
				
				if (wallDetectorScript.raycastDetected)	wallDetectorScript.WorkWithRayCast();
				
				break;
				
			case 13://car = 13
			
				if (other.collider.rigidbody != null)
				{
					// Drag is truncated to an int and used as an object type code; values matching
					// no case, such as 1, trigger no hit call.
					switch ((int)other.collider.rigidbody.drag)
					{
						case 2: //biker = 2
							shoppingCartScript.HitBiker(other.gameObject);
							break;
						case 3: //dead car = 3
							// Each hit method here receives the other object's position raised one
							// unit on y.
							shoppingCartScript.HitDeadCar(other.gameObject, new Vector3(other.transform.position.x, other.transform.position.y+1, other.transform.position.z));
							break;
						case 4:
							shoppingCartScript.HitCrossingObsticle(other.gameObject, new Vector3(other.transform.position.x, other.transform.position.y+1, other.transform.position.z));
							break;
						case 5: //crossing semaphore = 5
						case 0: //normal car
							shoppingCartScript.HitCar(other.gameObject, new Vector3(other.transform.position.x, other.transform.position.y+1, other.transform.position.z), 0);
							break;
					}
				}
				break;
			
			case 29://people = 29
				shoppingCartScript.HitPeople(other.gameObject);
				break;
		}
	}
}
