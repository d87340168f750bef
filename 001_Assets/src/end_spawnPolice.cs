/*
 * Spawns the police obstacles of a road block from pooled objects as the shopping cart moves along
 * it. Start counts the spawn points of four groups and splits the block into equal progress steps.
 * While the road is activated, FixedUpdate spawns one object each time the cart's progress passes
 * the next step, finishing each group before starting the next. SpawnMiscObj takes an object of
 * the given type from the command center's pool, places it at the current point and sets up its
 * policeman or car script. The component disables itself when no points are set or when every
 * group is done.
 */
using UnityEngine;
public class end_spawnPolice : MonoBehaviour
{
	
	public Transform[] policemanPoints;
	public Transform[] randomPolicemanPoints;
	public Transform[] policecarPoints;
	public Transform[] policemanOnCarPoints;
	
	private road roadScript;
	private shoppingCart shoppingCartScript;	
	private commandCenter commandCenterScript;
	private int totalObjToSpawn;
	/// <summary>
	/// Index into the group currently being spawned; all four groups share it, and it resets to 0
	/// when a group finishes.
	/// </summary>
	private int nextSpawnIndex;
	/// <summary>
	/// Progress threshold for the next spawn; it starts at 0, so the first object appears as soon
	/// as progress exceeds zero.
	/// </summary>
	private float nextSpawnPercent = 0f;
	private float spawnPercentIncrease;
	private bool policemanDone;
	private bool randomPolicemanDone;
	private bool policecarDone;
	private bool policemanOnCarDone;
	private GameObject newMiscObj;
    private Vector3 obsticlePos;
    private Quaternion obsticleRot;
    private int policemanType = 16;
	private int policecarType = 17;
	private int policemanOnCarType = 18;
    private bool randomOnLeft = true;
	
	void Start()
	{
		roadScript = gameObject.GetComponent<road>();
		shoppingCartScript = roadScript.levelSettingsScript.commandCenterScript.shoppingCartScript;
		commandCenterScript = shoppingCartScript.commandCenterScript;
		totalObjToSpawn = policemanPoints.Length + randomPolicemanPoints.Length + policecarPoints.Length + policemanOnCarPoints.Length;
		// Each spawn raises the threshold by an equal share: with 2, 1, 1 and 0 points, 4 objects
		// spawn once progress passes 0, 0.25, 0.5 and 0.75.
		spawnPercentIncrease = 1f/totalObjToSpawn;
		
		// Groups without points start as done, so FixedUpdate skips past them.
		if(policemanPoints.Length == 0)
		{
			policemanDone = true;
		}
		if(randomPolicemanPoints.Length == 0)
		{
			randomPolicemanDone = true;
		}
		
		if(policecarPoints.Length == 0)
		{
			policecarDone = true;
		}
		
		if(policemanOnCarPoints.Length == 0)
		{
			policemanOnCarDone = true;
		}
		
		if(totalObjToSpawn == 0)
		{
			this.enabled = false;
			return;
		}
	}
	
	void FixedUpdate ()
	{
		// At most one object spawns per physics step, so a large jump in progress is caught up
		// over several steps.
		if(roadScript.isActivated && shoppingCartScript.percentOnRoadBlock > nextSpawnPercent)
		{
			if(!policemanDone)
			{
				SpawnMiscObj(policemanType,false,false);
				nextSpawnIndex++;
				if(nextSpawnIndex >= policemanPoints.Length)
				{
					nextSpawnIndex = 0;
					policemanDone = true;
				}
				nextSpawnPercent += spawnPercentIncrease;
			}
			else if(!randomPolicemanDone)
			{
				SpawnMiscObj(policemanType, true, false);
				nextSpawnIndex++;
				if(nextSpawnIndex >= randomPolicemanPoints.Length)
				{
					nextSpawnIndex = 0;
					randomPolicemanDone = true;
				}
				nextSpawnPercent += spawnPercentIncrease;
			}
			else if(!policecarDone)
			{
				SpawnMiscObj(policecarType,false,false);
				nextSpawnIndex++;
				if(nextSpawnIndex >= policecarPoints.Length)
				{
					nextSpawnIndex = 0;
					policecarDone = true;
				}
				nextSpawnPercent += spawnPercentIncrease;
			}
			else if(!policemanOnCarDone)
			{
				SpawnMiscObj(policemanOnCarType,false,false);
				nextSpawnIndex++;
				if(nextSpawnIndex >= policemanOnCarPoints.Length)
				{
					nextSpawnIndex = 0;
					policemanOnCarDone = true;
				}
				nextSpawnPercent += spawnPercentIncrease;
			}
			else
			{
				// Reached once progress passes the threshold after the last spawn; every group is
				// done, so the spawner turns off.
				this.enabled = false;
				return;
			}
		}
		
	}
	
	void SpawnMiscObj(int miscType, bool needRandomPos, bool isOnTopOfCar)
	{
		// The vacant list holds child indices of free pooled objects; the last one is taken and
		// removed, so the pool is used last-in first-out.
		int vancantCount = commandCenterScript.miscObjTypeVancant[miscType].Count;
		if(vancantCount > 0)
		{
			newMiscObj = commandCenterScript.miscTypeParent[miscType].GetChild(commandCenterScript.miscObjTypeVancant[miscType][(vancantCount-1)]).gameObject;
			commandCenterScript.miscObjTypeVancant[miscType].RemoveAt((vancantCount -1));
		}
		else
		{
			// With no free object, one more is added to the pool, and the type parent's last child
			// is taken as the new object.
			roadScript.levelSettingsScript.SpawnMiscObjToPool(miscType);
			newMiscObj = commandCenterScript.miscTypeParent[miscType].GetChild(commandCenterScript.miscTypeParent[miscType].childCount-1).gameObject;
		}
		
		switch (miscType)
		{
			case(16):
				policeman policemanScript = newMiscObj.GetComponent<policeman>();
				if(needRandomPos){
                    // Random policemen alternate sides: the random offset along the point's local
                    // x axis, scaled by 3, is negated on every other spawn.
                    if (randomOnLeft == true)
                    {
                        obsticlePos = randomPolicemanPoints[nextSpawnIndex].TransformPoint(-commandCenterScript.randomNumPoolScript.GetRandomNormalized(0f, .9f) * 3, 0, 0);
                        randomOnLeft = false;
                    }
                    else
                    {
                        obsticlePos = randomPolicemanPoints[nextSpawnIndex].TransformPoint(commandCenterScript.randomNumPoolScript.GetRandomNormalized(0f, .9f) * 3, 0, 0);
                        randomOnLeft = true;
                    }
                    obsticleRot = randomPolicemanPoints[nextSpawnIndex].rotation;
                    // The point's local z gives the policeman its distance along the road block.
                    policemanScript.distanceOnRoadBlock = randomPolicemanPoints[nextSpawnIndex].localPosition.z;
				}else{
                    obsticlePos = policemanPoints[nextSpawnIndex].position;
                    obsticleRot = policemanPoints[nextSpawnIndex].rotation;
                    policemanScript.distanceOnRoadBlock = policemanPoints[nextSpawnIndex].localPosition.z;
				}
				policemanScript.shoppingCart = shoppingCartScript.transform;
				policemanScript.shoppingCartScript = shoppingCartScript;
				policemanScript.roadBlockNum = roadScript.roadBlock;
				policemanScript.Reboot();
				break;
			case(17):
				obsticlePos = policecarPoints[nextSpawnIndex].position;
				obsticleRot = policecarPoints[nextSpawnIndex].rotation;
				break;
			case(18):
				obsticlePos = policemanOnCarPoints[nextSpawnIndex].position;
				obsticleRot = policemanOnCarPoints[nextSpawnIndex].rotation;
				policecarWithPeople policecarWithPeopleScript = newMiscObj.GetComponent<policecarWithPeople>();
				policecarWithPeopleScript.commandCenterScript = commandCenterScript;
				policecarWithPeopleScript.roadScript = roadScript;
				// The car's people spawner receives the point together with the point's child
				// count.
				policecarWithPeopleScript.SpawnPeopleOnTop(policemanOnCarPoints[nextSpawnIndex],policemanOnCarPoints[nextSpawnIndex].childCount);
				break;
		}
		
		newMiscObj.SetActive(true);
        // When time is stopped, physics does not step, so the transform is moved directly;
        // otherwise the rigidbody is moved.
        if (Time.timeScale == 0)
        {
            newMiscObj.transform.position = obsticlePos;
            newMiscObj.transform.rotation = obsticleRot;
        }
        else
        {
            newMiscObj.rigidbody.position = obsticlePos;
            newMiscObj.rigidbody.rotation = obsticleRot;
        }
	}
	
}
