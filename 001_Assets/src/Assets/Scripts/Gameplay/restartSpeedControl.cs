/*
 * Eases a shopping cart and its follow camera from a slow restart back to their normal forward
 * speed, push-down speed and camera follow speed. SetupStartSpeed picks a camera pose and one of
 * three ramps from the player level and road number, then drops forward speed to 0.01. FixedUpdate
 * advances the chosen ramp each physics step, driven by the cart's position on its road block: a
 * flat-start ramp, a level-17 ramp, or a three-phase hill ramp. When a ramp ends, RestartDone
 * snaps the four speeds to their normal values, picks the cart collider and removes this
 * component, which stops the ramping.
 */
using UnityEngine;

public class restartSpeedControl : MonoBehaviour {

	public inputManager inputManagerScript;
	public shoppingCart shoppingCartScript;
	public camera cameraScript;
	/// <summary>
	/// Forward speed the hill ramp aims for; the ramp starts at 5 and reaches this value only at
	/// topOfHillDist.
	/// </summary>
	float restartCartForwardSpeed=40;
	bool isDivLevel=false;
	bool isFlatStartRoad=false;
	
	/// <summary>
	/// Hill ramp phase, starting at 0: phase 0 runs until hillStartDist, phase 1 until
	/// topOfHillDist, and phase 2 eases back to normal values.
	/// </summary>
	int restartPhrase;
	
	/// <summary>
	/// Distances along the current road block that bound the hill phases.
	/// </summary>
	float hillStartDist=15;
	float topOfHillDist=35;
	
	public void SetupStartSpeed () {
		inputManagerScript.SetForwardSpeed();
		inputManagerScript.changePlayerSensitivity();
		
		// Level 15 past its first road uses the flat ramp, with sliding camera follow stopped and
		// the camera placed at a fixed point.
		if (inputManagerScript.commandCenterScript.gameManagerScript.GetPlayerLevel()==15 && inputManagerScript.commandCenterScript.gameManagerScript.GetLevelRoadNum()!=1){
			isFlatStartRoad=true;
			cameraScript.cameraFollowSpeedSliding=0;
			cameraScript.gameObject.transform.position= new Vector3(0,20,-20);
		}
		else if (inputManagerScript.commandCenterScript.gameManagerScript.GetPlayerLevel()==17){
			isDivLevel=true;
			cameraScript.cameraFollowSpeed=0;
			cameraScript.gameObject.transform.position= new Vector3(0,0,0);
		}
		else{
			if (inputManagerScript.commandCenterScript.gameManagerScript.GetLevelRoadNum()==1){
				switch (inputManagerScript.commandCenterScript.gameManagerScript.GetPlayerLevel()){
					case 10 :
						cameraScript.transform.rotation=Quaternion.Euler(332,0,0);
						cameraScript.transform.position=new Vector3(0,-0.6f,6.1f);
						break;
					case 12:
						cameraScript.transform.rotation=Quaternion.Euler(12,329,0);
						cameraScript.transform.position=new Vector3(5f,4,15);
						break;
					default :
						cameraScript.gameObject.transform.Translate(0,0,10);
					break;
				}
			}
			else{
				cameraScript.gameObject.transform.Translate(0,0,10);
			}
			
			// All other levels start camera follow at 2, which is also where the hill and flat
			// ramps begin.
			cameraScript.cameraFollowSpeed=2;
		}
		
		// The flat ramp lerps from this current value, so the cart starts nearly at rest.
		inputManagerScript.cartForwardSpeed=.01f;

		// Road numbers up to 2 take the flat ramp even when the level checks above did not;
		// FixedUpdate still runs the level-17 ramp first when isDivLevel is set.
		if (inputManagerScript.commandCenterScript.gameManagerScript.GetLevelRoadNum()<=2){
			isFlatStartRoad=true;
		}
		else{
			// The hill starts with no push-down, and phase 1 raises it toward 25.
			inputManagerScript.cartPushDownSpeed=0;
		}
	}
	
	/// <summary>
	/// The flags stay false until SetupStartSpeed runs, so any step before that call takes the hill
	/// path.
	/// </summary>
	void FixedUpdate(){
		if (!isDivLevel ){
			if (!isFlatStartRoad){
				
				switch (restartPhrase){
					case 0 :
						if (shoppingCartScript.distanceOnRoadBlock<hillStartDist){
							// Phase 1 uses the same formula, so speed stays continuous across the
							// switch: at distance 15 it is 5 + 35 × 15/35 = 20.
							inputManagerScript.cartForwardSpeed=Mathf.Lerp(5,restartCartForwardSpeed,shoppingCartScript.distanceOnRoadBlock/topOfHillDist);
							cameraScript.cameraFollowSpeed=Mathf.Lerp(2,cameraScript.normalCameraFollowSpeed,shoppingCartScript.distanceOnRoadBlock/topOfHillDist);
						}
						else{
							restartPhrase=1;
						}
					break;
					case 1:
						if (shoppingCartScript.distanceOnRoadBlock>topOfHillDist){
							restartPhrase=2;
						}
						else{
							
							// t runs from 0 to 1 as distance goes from 15 to 35; for example,
							// distance 25 gives 0.5.
							float t=(shoppingCartScript.distanceOnRoadBlock-hillStartDist)/(topOfHillDist-hillStartDist);
							inputManagerScript.cartForwardSpeed=Mathf.Lerp(5,restartCartForwardSpeed,shoppingCartScript.distanceOnRoadBlock/topOfHillDist);
							// Each step lerps from the current value, so push-down closes on 25
							// faster as t grows and equals 25 at t = 1.
							inputManagerScript.cartPushDownSpeed=Mathf.Lerp(inputManagerScript.cartPushDownSpeed,25,t);
							cameraScript.cameraFollowSpeed=Mathf.Lerp(2,cameraScript.normalCameraFollowSpeed,shoppingCartScript.distanceOnRoadBlock/topOfHillDist);
						}
					break;
					case 2 :
						
						// Each step closes 3% of the remaining gap, an exponential approach; the
						// ramp finishes once forward speed is below normal plus 0.1.
						inputManagerScript.cartForwardSpeed = Mathf.Lerp(inputManagerScript.cartForwardSpeed  ,inputManagerScript.normalCartForwardSpeed,0.03f);
						inputManagerScript.cartPushDownSpeed =Mathf.Lerp(inputManagerScript.cartPushDownSpeed ,inputManagerScript.normalCartPushDownSpeed,0.03f);
						cameraScript.cameraFollowSpeed =Mathf.Lerp(cameraScript.cameraFollowSpeed,cameraScript.normalCameraFollowSpeed,0.03f);
						if (inputManagerScript.cartForwardSpeed<(inputManagerScript.normalCartForwardSpeed+0.1f)){
							RestartDone();
						}
					break;
				}
			}	
			else{
				// Fraction of the flat ramp covered; it reaches 1 at about 14.3 units, and 7 units
				// gives 0.49.
				float percOnBlk=shoppingCartScript.distanceOnRoadBlock*0.07f;

				if (percOnBlk<=1){
					// Lerping from the current value by a growing fraction makes speed converge
					// quickly near the end.
					inputManagerScript.cartForwardSpeed = Mathf.Lerp(inputManagerScript.cartForwardSpeed  ,inputManagerScript.normalCartForwardSpeed,percOnBlk);
					// Control mode 0 ramps the normal camera follow speed and other modes ramp the
					// sliding one, each starting from 2.
					if (inputManagerScript.controlMode==0)
						cameraScript.cameraFollowSpeed = Mathf.SmoothStep(2,cameraScript.normalCameraFollowSpeed,percOnBlk);
					else
						cameraScript.cameraFollowSpeedSliding = Mathf.SmoothStep(2,cameraScript.normalCameraFollowSpeedSliding,percOnBlk);
				}	
				else{
					RestartDone();
				}
			}
			
		}
		else{
			// Level 17 ramps only the camera follow speed, from 0, by the cart's fraction along
			// the block; the ramp ends after the first block or at a full fraction.
			cameraScript.cameraFollowSpeed =Mathf.Lerp(0,cameraScript.normalCameraFollowSpeed,shoppingCartScript.percentOnRoadBlock);
			if (shoppingCartScript.currentRoadBlockScript.roadBlock>1|| shoppingCartScript.percentOnRoadBlock>=1){
				RestartDone();
			}
		}
		
	}
	
	/// <summary>
	/// Snaps forward speed, push-down speed and both camera follow speeds to their normal values,
	/// however far the ramp had got.
	/// </summary>
	void RestartDone(){
		inputManagerScript.cartForwardSpeed=inputManagerScript.normalCartForwardSpeed;
		inputManagerScript.cartPushDownSpeed=inputManagerScript.normalCartPushDownSpeed;
		
		cameraScript.cameraFollowSpeed=cameraScript.normalCameraFollowSpeed;
		cameraScript.cameraFollowSpeedSliding=cameraScript.normalCameraFollowSpeedSliding;
		// The level is read from the cart's current road block; level 17 keeps the sphere collider
		// and every other level switches to the normal collider.
		if (shoppingCartScript.commandCenterScript.gameManagerScript.GetLevelNum(shoppingCartScript.currentRoadBlockScript.levelSettingsScript)!=17){
			inputManagerScript.shoppingCartScript.sphereCollider.enabled=false;
			inputManagerScript.shoppingCartScript.normalCollider.enabled=true;
		}
		else{
			inputManagerScript.shoppingCartScript.sphereCollider.enabled=true;
			inputManagerScript.shoppingCartScript.normalCollider.enabled=false;
		}
		
		// Only this component is destroyed, which ends its FixedUpdate calls.
		Destroy(this);
	}
	
}
