/*
 * Places pooled policemen on a police car and later ragdolls them together. SpawnPeopleOnTop takes
 * one free policeman per child of the car's point transform, or spawns a new one when none is
 * free. It configures and reboots each one, then moves it onto that child's pose.
 * PolicemanOnTopToRagdoll ragdolls every policeman stored by the last spawn.
 */
using UnityEngine;

public class policecarWithPeople : MonoBehaviour {
	private policeman[] policemanOnTopScript;
	public commandCenter commandCenterScript;
	public road roadScript;

	public void SpawnPeopleOnTop (Transform policecarPoint, int numOfPeopleOnTop) {
		// The array is replaced on each call, so only the latest group is ragdolled.
		// policecarPoint needs at least numOfPeopleOnTop children.
		policemanOnTopScript = new policeman[numOfPeopleOnTop];
		
		for (int i = 0; i < numOfPeopleOnTop; i++) {
			GameObject policemanObj;
			int miscTypeNum = 16; //policeman = 16
			int miscObjTypeVancantCount = commandCenterScript.miscObjTypeVancant[miscTypeNum].Count;
			// A free slot is taken from the end of the vacancy list. When the list is empty, a new
			// object is spawned into the pool and the last child under the parent is used.
			if (miscObjTypeVancantCount > 0) {
				policemanObj = commandCenterScript.miscTypeParent[miscTypeNum].GetChild(commandCenterScript.miscObjTypeVancant[miscTypeNum][miscObjTypeVancantCount - 1]).gameObject;
				commandCenterScript.miscObjTypeVancant[miscTypeNum].RemoveAt(miscObjTypeVancantCount - 1);
			} else {
				roadScript.levelSettingsScript.SpawnMiscObjToPool(miscTypeNum);
				policemanObj = commandCenterScript.miscTypeParent[miscTypeNum].GetChild(commandCenterScript.miscTypeParent[miscTypeNum].childCount - 1).gameObject;
			}
			
			policeman policemanUsingScript = policemanObj.GetComponent<policeman>();
			
			//set up and add to array
			Vector3 tempPos = policecarPoint.GetChild(i).position;
			Quaternion tempRot = policecarPoint.GetChild(i).rotation;
			
			// The point's local z becomes the policeman's distance along the road block.
			policemanUsingScript.distanceOnRoadBlock = policecarPoint.localPosition.z;
			policemanUsingScript.shoppingCart = commandCenterScript.shoppingCartScript.transform;
			policemanUsingScript.shoppingCartScript = commandCenterScript.shoppingCartScript;
			policemanUsingScript.roadBlockNum = roadScript.roadBlock;
			policemanUsingScript.Reboot();
			policemanOnTopScript[i] = policemanUsingScript;
			
			policemanObj.SetActive(true);
			// With time stopped the transform is set directly; otherwise the pose is set through
			// the rigidbody.
			if (Time.timeScale == 0) {
				policemanObj.transform.position = tempPos;
				policemanObj.transform.rotation = tempRot;
			} else {
				policemanObj.rigidbody.position = tempPos;
				policemanObj.rigidbody.rotation = tempRot;
			}
		}
	}
	
	public void PolicemanOnTopToRagdoll(Transform shoppingCart) {
		for (int i = 0; i < policemanOnTopScript.Length; i++) {
			policemanOnTopScript[i].ToRagdoll(shoppingCart, false);
		}
	}
}
