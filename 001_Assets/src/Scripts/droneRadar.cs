/*
 * Trigger around a drone that reacts to layer 13 and 19 colliders. Another drone is disabled
 * without an explosion, a car is killed and tossed with random torque, and a breakable is tossed.
 * In each case this drone is disabled with an explosion.
 */
using UnityEngine;

public class droneRadar : MonoBehaviour
{

	public drone droneScript;
	public road newRoadScript;
	
	void OnTriggerEnter(Collider other){
		switch(other.collider.gameObject.layer){
		case 13://killRigidbody
			// A drag of exactly 8 is how another drone is told apart from a car on the same layer.
			if(other.rigidbody.drag == 8f){//drone's drag
				drone otherDrone = other.GetComponent<drone>();
				otherDrone.DisableDrone(false);
				droneScript.DisableDrone(true);
			}else{
				Rigidbody otherRigidbody = other.rigidbody;
				//kill car here
				car carScript = other.GetComponent<car>();
				if(!carScript.isDead){
					carScript.CarDeath();
						
					otherRigidbody.AddTorque(droneScript.shoppingCartScript.randomNumPoolScript.GetRandomRange(-2, 2)*1000, droneScript.shoppingCartScript.randomNumPoolScript.GetRandomRange(-3, 3)*1000, droneScript.shoppingCartScript.randomNumPoolScript.GetRandomRange(-2, 2)*1000);
					// Bikes get half the upward force of other cars, 1000 against 2000.
					if(carScript.isBike){
						otherRigidbody.AddForce(Vector3.up * 1000f);
					}else{
						otherRigidbody.AddForce(Vector3.up * 2000f);
					}
				}
				droneScript.DisableDrone(true);
			}
			break;
		case 19://breakable
			Rigidbody breakableRigidbody = other.rigidbody;
			breakableRigidbody.AddTorque(droneScript.shoppingCartScript.randomNumPoolScript.GetRandomRange(-2, 2)*1000, droneScript.shoppingCartScript.randomNumPoolScript.GetRandomRange(-3, 3)*1000, droneScript.shoppingCartScript.randomNumPoolScript.GetRandomRange(-2, 2)*1000);
			// Lighter breakables, under mass 3, also get the smaller lift of 1000.
			if(breakableRigidbody.mass < 3f){
				breakableRigidbody.AddForce(Vector3.up * 1000f);
			}else{
				breakableRigidbody.AddForce(Vector3.up * 2000f);
			}
			droneScript.DisableDrone(true);
			break;
		}
		
	}
	
}
