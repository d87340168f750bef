/*
 * Plays a road block's destruction. RoadAnimation hands the block's spawned vehicles, crossings
 * and people to physics with an upward push, then plays the main animation. SideRoadAnimation
 * plays one randomly chosen side-road animation. Both can call SpawnExplosion, which reuses a free
 * pooled detonator from the command center or grows the pool, then plays a random explosion sound.
 * The dia_trigger objects on the road register here and call these methods.
 */
using UnityEngine;

public class dia_animation : MonoBehaviour
{
	public Animation myAnimation;
	public Animation buildingAnimation;
	public GameObject[] sideRoadAnimationObj;
	public int sideRoadAnimationChosen;
	public bool hasExplosion;
	
	//Access related script
	road roadScript;
	public GameObject myRoadTrigger;
	public GameObject mySideRoadTrigger;
	
	public int explosionType;
	
	void Start()
	{
		// The parent must carry the road component; every other method depends on roadScript being
		// set here.
		roadScript = transform.parent.GetComponent<road>();
		
		// explosionType is the misc pool index that SpawnExplosion draws from; it is set to 1
		// here.
		if(!roadScript.levelSettingsScript.commandCenterScript.gameManagerScript.isProVersion)
			explosionType = 1;
		else
			explosionType = 1;
	}
	
	public void SideRoadAnimation()
	{
		// The result indexes sideRoadAnimationObj, so the array must cover every value
		// GetRandomRange(0, 2) can return.
		sideRoadAnimationChosen = roadScript.levelSettingsScript.commandCenterScript.randomNumPoolScript.GetRandomRange(0, 2);
		
		sideRoadAnimationObj[sideRoadAnimationChosen].SetActive(true);
		sideRoadAnimationObj[sideRoadAnimationChosen].animation.enabled = true;
		
		sideRoadAnimationObj[sideRoadAnimationChosen].animation.Play();
		
		SpawnExplosion(sideRoadAnimationObj[sideRoadAnimationChosen].transform);
	}
	
	public void RoadAnimation()
	{						
		for(int i=0;i<roadScript.deadVehicleSpawnedList.Count;i++)
		{
			roadScript.deadVehicleSpawnedList[i].rigidbody.isKinematic = false;
			roadScript.deadVehicleSpawnedList[i].rigidbody.AddForce(Vector3.up*100);
		}
		
		for(int i=0;i<roadScript.crossingSpawnedList.Count;i++)
		{
			roadScript.crossingSpawnedList[i].rigidbody.isKinematic = false;
			roadScript.crossingSpawnedList[i].rigidbody.AddForce(Vector3.up*100);
		}
		
		for(int i=0;i<roadScript.peopleSpawnedList.Count;i++)
		{
			roadScript.peopleSpawnedList[i].isKinematic = false;
			roadScript.peopleSpawnedList[i].AddForce(Vector3.up*100);
		}
		
		myAnimation.enabled = true;
		myAnimation.Play();
		
		// When isProVersion is false the main animation always spawns an explosion. Otherwise it
		// spawns one only if hasExplosion is set.
		if(hasExplosion || !roadScript.levelSettingsScript.commandCenterScript.gameManagerScript.isProVersion)
			SpawnExplosion(myAnimation.transform);
	}
	
	void SpawnExplosion(Transform targetTransform)
	{
		GameObject myDetonator = null;
		commandCenter commandCenterScript = roadScript.levelSettingsScript.commandCenterScript;
		
		int numOfMiscVancant = commandCenterScript.miscObjTypeVancant[explosionType].Count;
		
		// Takes the last free index and removes it from the vacant list. If none is free,
		// SpawnMiscObjToPool adds a detonator, and the next line reads it as the parent's last
		// child.
		if(numOfMiscVancant > 0)
		{
			myDetonator = commandCenterScript.miscTypeParent[explosionType].GetChild(commandCenterScript.miscObjTypeVancant[explosionType][numOfMiscVancant-1]).gameObject;
			commandCenterScript.miscObjTypeVancant[explosionType].RemoveAt(numOfMiscVancant-1);
		}
		else
		{
			roadScript.levelSettingsScript.SpawnMiscObjToPool(explosionType);
			myDetonator = commandCenterScript.miscTypeParent[explosionType].GetChild(commandCenterScript.miscTypeParent[explosionType].childCount-1).gameObject;
		}
		
		Detonator myDetonatorScript = myDetonator.GetComponent<Detonator>();
		
		myDetonatorScript.commandCenterScript = commandCenterScript;
		myDetonator.transform.position = targetTransform.position;				
		myDetonator.SetActive(true);
		
		myDetonatorScript.Explode();
		
		commandCenterScript.PlaySoundEffects(commandCenterScript.explosionClip[commandCenterScript.randomNumPoolScript.GetRandomRange(0, 1)], 1);
		if(!roadScript.levelSettingsScript.audio.isPlaying)
			roadScript.levelSettingsScript.audio.Play();
	}
}
