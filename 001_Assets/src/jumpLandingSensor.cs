/*
 * Reacts when the cart's landing sensor enters a collider, choosing the reaction by the other
 * object's layer. After any entry, isJumping is cleared, and isAirborne is cleared unless
 * controlMode is 2. Layers 8 and 9 boggle the baby's head, play a metal hit and deactivate the
 * sensor. Layers 13 and 19 dispatch on the rigidbody's drag, and layer 29 hits people. Leaving
 * layer 13 or 19 marks the cart airborne.
 */
using UnityEngine;

public class jumpLandingSensor : MonoBehaviour {

	public inputManager inputManagerScript;

	private float lastLandingSoundTime;

	void OnTriggerEnter(Collider other){

		switch (other.collider.gameObject.layer){

		// Boggle head if hit tuk tuk or sidewalk curb
		case 8:
		case 9:

			inputManagerScript.shoppingCartScript.babyAnimator.SetBool("BoggleHead", true);
			inputManagerScript.shoppingCartScript.babyAnimator.SetLayerWeight(2, 1);
			inputManagerScript.shoppingCartScript.boggleHeadState = 1;
			inputManagerScript.shoppingCartScript.boogleHeadStartTime = Time.time;
			inputManagerScript.shoppingCartScript.boogleHeadEndTime = Time.time + 0.7f;

			// While jumping the sound always plays; otherwise it plays at most once per 0.4 s. For
			// example, after a hit at 10.0 s, a hit at 10.3 s is silent and one at 10.5 s plays.
			if (inputManagerScript.isJumping) {

				inputManagerScript.commandCenterScript.PlaySoundEffects(inputManagerScript.commandCenterScript.metalHitClip[0], 1f);
				lastLandingSoundTime = Time.time;

			}
			else if (Time.time > lastLandingSoundTime + 0.4f){

				inputManagerScript.commandCenterScript.PlaySoundEffects(inputManagerScript.commandCenterScript.metalHitClip[0], 1f);
				lastLandingSoundTime = Time.time;
				
			}

			// The sensor gets no further trigger calls until its object is activated again.
			gameObject.SetActive(false);

			break;

		case 13:
		case 19:


			if (other.collider.rigidbody != null){

				// Drag is truncated to an int, so 2.7 matches case 2. Values outside the listed
				// cases do nothing.
				switch ((int)other.collider.rigidbody.drag){

				// uber bike drag is 2
				case 2:
					inputManagerScript.shoppingCartScript.HitBiker(other.gameObject);
					break;
				case 0:
				case 3:
				case 4:
				case 5:
				case 6:
					
						inputManagerScript.shoppingCartScript.babyAnimator.SetBool("BoggleHead", true);
						inputManagerScript.shoppingCartScript.babyAnimator.SetLayerWeight(2, 1);
						inputManagerScript.shoppingCartScript.boggleHeadState = 1;
						inputManagerScript.shoppingCartScript.boogleHeadStartTime = Time.time;
						inputManagerScript.shoppingCartScript.boogleHeadEndTime = Time.time + 0.7f;

						inputManagerScript.shoppingCartScript.commandCenterScript.PlaySoundEffects(inputManagerScript.shoppingCartScript.commandCenterScript.metalHitClip[1], 1f);

					break;
				

				}

			}

			break;
		case 29:
			
			inputManagerScript.shoppingCartScript.HitPeople(other.gameObject);
			
			break;

		}

		// This runs for every layer, including ones the switch ignores.
		inputManagerScript.isJumping = false;

		if (inputManagerScript.controlMode != 2) {

			inputManagerScript.shoppingCartScript.isAirborne = false;

		}
		
		

    }

	void OnTriggerExit(Collider other){

		switch (other.collider.gameObject.layer){

		case 13:
		case 19:
			
			inputManagerScript.shoppingCartScript.isAirborne = true;
			
			break;
		}

	}
}
