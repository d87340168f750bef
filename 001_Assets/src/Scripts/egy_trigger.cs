/*
 * Trigger that fires once and, depending on triggerType, starts an egy_road's motion, opens an
 * egy_entrance's doors, or knocks a set of bricks loose. For a mode-2 door road it opens the hole
 * through OpenHole, either at once or after a random delay under one second. OpenHole ragdolls
 * spawned skeletons standing in front of an open leaf.
 */
using UnityEngine;

public class egy_trigger : MonoBehaviour
{
	public road roadScript;
	public egy_road egyRoadScript;
	public egy_entrance egy_entranceScript;
	
	public int triggerType;
	public bool isTriggered;
	public Rigidbody[] bricks;
	
	void OnTriggerEnter(Collider other){
		if(!isTriggered){
			isTriggered = true;
			switch(triggerType){
			case 0://robot: pull down
				if(!egyRoadScript.isMoving){//check if not moving, because there can be only one brick triger
					if(egyRoadScript.myFunction == 2){
						//open door
						if(egyRoadScript.openHoleImmediately){
							OpenHole();
						}else{
							// Invoke finds OpenHole by its name string, so renaming that method
							// breaks this call; the delay is drawn between 0 and 1 second.
							Invoke("OpenHole", roadScript.levelSettingsScript.commandCenterScript.randomNumPoolScript.GetRandomNormalized(0f, 1f));
						}
					}else{
						egyRoadScript.isMoving = true;
						egyRoadScript.roadScript.levelSettingsScript.audio.Play();
						gameObject.SetActive(false);
					}
				}
				break;
			case 1:
				egy_entranceScript.ActivateDoors();
				
				gameObject.SetActive(false);
				break;
			case 2://js_bricks
				bricks[0].transform.parent.parent = roadScript.nextRoadScript.transform;
				// The bricks become physics-driven and are pushed out from the colliding object
				// with force 100, radius 10 and upward modifier 0.4; one death sound plays per
				// brick.
				for(int i=0; i< bricks.Length; i++){
					bricks[i].isKinematic = false;
					bricks[i].AddExplosionForce(100f, other.transform.position, 10f, 0.4f);
					roadScript.levelSettingsScript.commandCenterScript.PlaySoundEffects(roadScript.levelSettingsScript.commandCenterScript.deathSoundClip[1], roadScript.levelSettingsScript.commandCenterScript.randomNumPoolScript.GetRandomNormalized(0.8f, 1f));
				}

				gameObject.SetActive(false);
				break;
			}
		}
	}
	
	void OpenHole(){
		egyRoadScript.isMoving = true;
		egyRoadScript.roadScript.levelSettingsScript.audio.Play();
		//check npc collison
		for(int i=0; i<egyRoadScript.roadScript.peopleSpawnedList.Count; i++){
			Vector3 relativePos = transform.InverseTransformPoint(egyRoadScript.roadScript.peopleSpawnedList[i].transform.position);
			// Local z under 28 counts as in front. The x tests overlap between -0.1 and 0.1 with
			// the left leaf checked first, so a skeleton in that band falls if either leaf is
			// open.
			if(relativePos.z < 28f){//check if it's in the front
				if(relativePos.x > -0.1f && egyRoadScript.isOpenningDoor[0]){//left door open, kill npc on left
					skeleton otherSkeleton = egyRoadScript.roadScript.peopleSpawnedList[i].GetComponent<skeleton>();
					// The isDead check keeps an already dead skeleton from being ragdolled again.
					if(!otherSkeleton.isDead){
						otherSkeleton.ToRagdoll(null);
					}
				}else if(relativePos.x < 0.1f && egyRoadScript.isOpenningDoor[1]){
					skeleton otherSkeleton = egyRoadScript.roadScript.peopleSpawnedList[i].GetComponent<skeleton>();
					if(!otherSkeleton.isDead){
						otherSkeleton.ToRagdoll(null);
					}
				}
			}
		}
		
		gameObject.SetActive(false);
	}
}
