/*
 * Moves a pooled drone backwards along the road's path markers toward the cart, spinning its mesh;
 * movement starts one second after Setup. Each physics step it moves toward a target point offset
 * from the current marker. When it reaches that point it takes the previous marker, or crosses to
 * the previous road block starting at its second-to-last marker. It disables itself when the cart
 * passes its block, when that block goes inactive, or when no earlier block exists.
 */
using UnityEngine;

public class drone : MonoBehaviour
{
	public Transform droneMesh;
	public shoppingCart shoppingCartScript;
	public road currentRoadBlockScript;
	public level_a51 level_a51Script;

	public int targetMarkerNum;
	public Vector3 targetPos;
	private float startMovingTime;
	
	private bool animationPlayed;
	
	private Rigidbody myRigidbody;
	private float rotSpeed = 100f;
	private float forwardSpeed = 8f;
	
	private float lastOffset;
	private bool isDisabled;
	
	public float fixedOffset;
	
	private Vector3 newPos;
	
	void Awake(){
		myRigidbody = rigidbody;
	}
	
	//activated by level settings
	public void Setup(){
		animationPlayed = false;
		
		RandomizeTargetPos();
		startMovingTime = Time.time + 1f;
		
		//sample animation
		droneMesh.gameObject.SampleAnimation(droneMesh.gameObject.animation.clip, 0f);
		droneMesh.gameObject.animation.enabled = false;
		
		isDisabled = false;
	}
	
	void FixedUpdate(){
		if(Time.time > startMovingTime){
			//check if road block is behind
			if(shoppingCartScript.currentRoadBlockScript.levelRoadNum > currentRoadBlockScript.levelRoadNum || !currentRoadBlockScript.gameObject.activeSelf){
				DisableDrone(false);
			}else{
				droneMesh.Rotate(0f, rotSpeed*Time.deltaTime, 0f);
				
				//compute target pos based on waypoints
				
				//checking
				newPos = Vector3.MoveTowards(myRigidbody.position, targetPos, forwardSpeed*Time.deltaTime);
				
				// MoveTowards returns the target exactly when it is within one step, so this
				// equality is how arrival is detected.
				if(newPos== targetPos){
					targetMarkerNum --;
					if(targetMarkerNum < 0){
						if(currentRoadBlockScript.previousRoadScript != null){
							currentRoadBlockScript = currentRoadBlockScript.previousRoadScript;
							targetMarkerNum = currentRoadBlockScript.pathTargets.Length-2;
							RandomizeTargetPos();
						}else{
							DisableDrone(false);
						}
					}else{
						RandomizeTargetPos();
					}
				}
				
				myRigidbody.MovePosition(Vector3.MoveTowards(myRigidbody.position, targetPos, forwardSpeed*Time.deltaTime));
			}
		}
		
		//do animation
		if(!animationPlayed && shoppingCartScript.currentRoadBlockScript == currentRoadBlockScript){
			droneMesh.gameObject.animation.enabled = true;
			droneMesh.gameObject.animation.Play();
			animationPlayed = true;
			
		}
		
	}
	
	public void RandomizeTargetPos(){
		if(!animationPlayed){
			// A fixedOffset of 0 means no fixed lane, so the sideways offset is drawn from the
			// pool between -7 and 7. The chosen offset is reused for every target after the
			// animation starts.
			if(fixedOffset == 0f){
				lastOffset = shoppingCartScript.randomNumPoolScript.GetRandomRange(-7, 7);
			}else{
				lastOffset = fixedOffset;
			}
			
			
			targetPos = currentRoadBlockScript.pathTargets[targetMarkerNum].TransformPoint(lastOffset, shoppingCartScript.randomNumPoolScript.GetRandomRange(2, 3), 0f);
		}else{
			targetPos = currentRoadBlockScript.pathTargets[targetMarkerNum].TransformPoint(lastOffset, 1.5f, 0f);
		}
		newPos = Vector3.MoveTowards(myRigidbody.position, targetPos, forwardSpeed*Time.deltaTime);
	}
	
	public void DisableDrone(bool needExplosion){
		// The guard makes repeat calls, such as both radars of a drone-on-drone hit reaching the
		// same drone, do nothing after the first.
		if(!isDisabled){
			isDisabled = true;
			if(needExplosion){
				level_a51Script.SpawnExplosion(true, myRigidbody.position, false, currentRoadBlockScript);
			}
			
			
			//record vacancy
			shoppingCartScript.commandCenterScript.miscObjTypeVancant[transform.parent.GetSiblingIndex()].Add(transform.GetSiblingIndex());
			
			//stop animation
			droneMesh.gameObject.animation.Stop();
			
			//confirm it's done
			gameObject.SetActive(false);
		}
	}
}
