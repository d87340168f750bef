/*
 * Drives a road piece's moving parts in one of three modes set by myFunction. Mode 0 eases the
 * pieces down to their local origin, carrying spawned people along. Mode 1 raises the active
 * columns to a height of 16, and mode 2 swings the door leaves open. FixedUpdate moves nothing
 * until isMoving is set, which egy_trigger does; Reboot clears it and restores a start state,
 * drawing random choices from the command center's number pool. A mode-0 reboot can also change
 * the doors of the last road in the road list.
 */
using UnityEngine;

public class egy_road : MonoBehaviour
{
	public Transform[] roadMesh;
	public GameObject[] columnCollider;
	
	public Vector3 startPos;
	public road roadScript;
	
	public bool isMoving;
	private AudioSource theAudioSource;
	public int myFunction;
	
	public egy_trigger egy_triggerScript;
	public float moveSpeed = 4f;
	
	public bool[] isOpenningDoor;
	
	public bool openHoleImmediately;
	
	void FixedUpdate(){
		if(isMoving){
			switch(myFunction){
			case 0://pull down
				for(int i=0; i<roadMesh.Length; i++){
					Vector3 lastPos = roadMesh[i].position;
					// Lerping by a per-step fraction toward zero closes a share of the remaining
					// distance, so the motion eases out and never lands exactly; this is why the
					// stop test below uses 0.01.
					roadMesh[i].localPosition = Vector3.Lerp(roadMesh[i].localPosition, Vector3.zero, Time.deltaTime*moveSpeed);
					
					//move peoples
					if(i == 0 && roadScript.peopleSpawnedList.Count != 0){
						for(int a=0; a<roadScript.peopleSpawnedList.Count; a++){
							roadScript.peopleSpawnedList[a].position += roadMesh[i].position - lastPos;
						}
					}
				}
				// Only the first piece is tested. Stopping also silences the level's shared audio
				// source that was started when the motion began.
				if(Vector3.Distance(roadMesh[0].localPosition, Vector3.zero) < 0.01f){
					roadScript.levelSettingsScript.audio.Stop();
					isMoving = false;
				}
				break;
			// This mode never clears isMoving, so raised columns keep easing toward y = 16 until
			// Reboot.
			case 1:
				for(int i=0; i<roadMesh.Length; i++){
					if(roadMesh[i].gameObject.activeSelf){
						Vector3 targetPos = roadMesh[i].localPosition;
						targetPos.y = 16f;
						// Only y changes; x and z stay where each column sits.
						roadMesh[i].localPosition = Vector3.Lerp(roadMesh[i].localPosition, targetPos, Time.deltaTime*moveSpeed);
					}
				}
				break;
			case 2://door be shooted and opens, 1: left, 2: right
				if(isOpenningDoor[0]){
					// Each flagged leaf turns toward 95 degrees about z, left positive and right
					// negative. A leaf that is not flagged stays at its reset rotation.
					roadMesh[0].localRotation = Quaternion.Lerp(roadMesh[0].localRotation, Quaternion.Euler(0f, 0f, 95f), Time.deltaTime*moveSpeed);
				}
				if(isOpenningDoor[1]){
					roadMesh[1].localRotation = Quaternion.Lerp(roadMesh[1].localRotation, Quaternion.Euler(0f, 0f, -95f), Time.deltaTime*moveSpeed);
				}
				break;
			}
		}
	}
	
	public void Reboot(){
		isMoving = false;
		switch(myFunction){
		case 0://pull down
			for(int i=0; i<roadMesh.Length; i++){
				roadMesh[i].localPosition = startPos;
			}
			// Any other start height skips the door adjustment.
			if(startPos.y == -3f || startPos.y == -17.9f){//first road in pull down, restore door status to last robot wall
				// The last entry in roadList is examined; the null and mode checks leave it
				// untouched unless it carries an egy_road in mode 2.
				road woodBoxWithDoor = roadScript.levelSettingsScript.commandCenterScript.roadList[roadScript.levelSettingsScript.commandCenterScript.roadList.Count-1].GetComponent<road>();
				if(woodBoxWithDoor != null){
					egy_road egyRoadScript = woodBoxWithDoor.GetComponent<egy_road>();
					if(egyRoadScript != null && egyRoadScript.myFunction == 2){//get robot wall's scrpt
						// With both leaves open, one is closed again at random, so at most one
						// side stays open. openHoleImmediately then makes egy_trigger skip its
						// random delay.
						if(egyRoadScript.isOpenningDoor[0] && egyRoadScript.isOpenningDoor[1]){//if both doors were opened
							if(roadScript.levelSettingsScript.commandCenterScript.randomNumPoolScript.GetRandomBool()){
								egyRoadScript.isOpenningDoor[0] = false;
							}else{
								egyRoadScript.isOpenningDoor[1] = false;
							}
						}
						egyRoadScript.openHoleImmediately = true;
					}
				}
			}
			break;
		case 1:
			//random height
			switch(roadScript.levelSettingsScript.commandCenterScript.randomNumPoolScript.GetRandomRange(0, 2)){
			case 0:
				SetColumnStartPos(roadMesh[0], true);
				SetColumnStartPos(roadMesh[1], false);
				SetColumnStartPos(roadMesh[2], false);
				
				columnCollider[0].SetActive(true);
				columnCollider[1].SetActive(false);
				columnCollider[2].SetActive(false);
				break;
			case 1:
				SetColumnStartPos(roadMesh[0], false);
				SetColumnStartPos(roadMesh[1], true);
				SetColumnStartPos(roadMesh[2], false);
				
				columnCollider[0].SetActive(false);
				columnCollider[1].SetActive(true);
				columnCollider[2].SetActive(false);
				break;
			case 2:
				SetColumnStartPos(roadMesh[0], false);
				SetColumnStartPos(roadMesh[1], false);
				SetColumnStartPos(roadMesh[2], true);
				
				columnCollider[0].SetActive(false);
				columnCollider[1].SetActive(false);
				columnCollider[2].SetActive(true);
				break;
			}
			
			switch(roadScript.levelSettingsScript.commandCenterScript.randomNumPoolScript.GetRandomRange(0, 2)){
			case 0:
				SetColumnStartPos(roadMesh[3], true);
				SetColumnStartPos(roadMesh[4], false);
				SetColumnStartPos(roadMesh[5], false);
				
				columnCollider[3].SetActive(true);
				columnCollider[4].SetActive(false);
				columnCollider[5].SetActive(false);
				break;
			case 1:
				SetColumnStartPos(roadMesh[3], false);
				SetColumnStartPos(roadMesh[4], true);
				SetColumnStartPos(roadMesh[5], false);
				
				columnCollider[3].SetActive(false);
				columnCollider[4].SetActive(true);
				columnCollider[5].SetActive(false);
				break;
			case 2:
				SetColumnStartPos(roadMesh[3], false);
				SetColumnStartPos(roadMesh[4], false);
				SetColumnStartPos(roadMesh[5], true);
				
				columnCollider[3].SetActive(false);
				columnCollider[4].SetActive(false);
				columnCollider[5].SetActive(true);
				break;
			}
			
			break;
		case 2:
			openHoleImmediately = false;
			roadMesh[0].localRotation = Quaternion.identity;
			roadMesh[1].localRotation = Quaternion.identity;
			
			//open one of the door
			if(roadScript.levelSettingsScript.commandCenterScript.randomNumPoolScript.GetRandomBool()){
				isOpenningDoor[0] = true;
			}else{
				isOpenningDoor[0] = false;
			}
			if(roadScript.levelSettingsScript.commandCenterScript.randomNumPoolScript.GetRandomBool()){
				isOpenningDoor[1] = true;
			}else{
				isOpenningDoor[1] = false;
			}
			break;
		}
	}
	
	/// <summary>
	/// Returns a column to y = 0, keeping x and z, and shows or hides it.
	/// </summary>
	void SetColumnStartPos(Transform theColumn, bool makeActive){
		Vector3 newPos = theColumn.localPosition;
		newPos.y = 0;
		theColumn.localPosition = newPos;
		
		theColumn.gameObject.SetActive(makeActive);
	}
}
