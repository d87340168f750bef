/*
 * Builds, pools and places the road blocks of one level, and keeps commandCenter's shared object
 * pools topped up. SpawnPool starts a coroutine that instantiates fixed, normal and transition
 * road prefabs under per-type parent transforms, fills the shared pools, and then sets
 * levelPoolReady. SpawnRoadInitial lays the opening blocks. After that, EnterNewRoadBlock
 * schedules passed blocks for destruction, places one new block per removed block through
 * RelocateRoad, and activates elements on blocks ahead. The private fields newRoadBlock and
 * newRoadBlockScript carry the block being placed through the spawn, pool lookup, InitializeRoad
 * and RelocateRoad steps, so those calls depend on running in that order.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Inspector-set arrays describe this level's prefabs and pool sizes. The commandCenter holds state
/// that several level instances read and write in turn, such as roadList, lastRoadBlockNum,
/// currentSlope, lastActivatedDistance and the object pools.
/// </summary>
public class levelSettings : MonoBehaviour {
    public string levelName;
    public int levelNum;
	public int mfwfmovn;
	public commandCenter commandCenterScript;
    /// <summary>
    /// Normal road prefabs, one pool per type. Each type's slope is read from characters 5 and 6 of
    /// its name, and type 0 is the road forced by the interval rule.
    /// </summary>
    public GameObject[] roads; 
    /// <summary>
    /// Fixed road prefabs, placed once each. Index 0 is used when resuming partway into a level;
    /// the others are placed in order as levelRoadNum reaches the matching roadFixedActivationNum
    /// entry.
    /// </summary>
    public GameObject[] roadFixed;
    /// <summary>
    /// Thresholds of levelRoadNum, index-aligned with roadFixed, at which RelocateRoad places the
    /// next fixed road. SpawnPoolInGame may overwrite entries with 999999 or 99 depending on game
    /// mode and level.
    /// </summary>
    public int[] roadFixedActivationNum; 
    /// <summary>
    /// Transition prefabs used while the current slope is 0. This array and the two below are
    /// indexed by target slope divided by 10, so a target slope of 20 uses index 2.
    /// </summary>
    public GameObject[] transFrom0;
    public GameObject[] transFrom10;
    public GameObject[] transFrom20;
    public int[] carTypeToUse;
    public float[] carOffset;
    public GameObject[] decosObj;
    public float powerUpOffsetDist;
    public int[] staticTypeToUse;
    public float[] staticOffset;
    public int[] peopleTypeToUse;
    public float[] peopleOffset;
    public int[] crossingTypeToUse;
    public int[] miscTypeToUse;
    public camera cameraScript;
    public bool rayCastDetectFall;
    public bool hasStreetCar;
    public bool canSpawnMonkey;

    public Transform[] roadTypeParent;
    /// <summary>
    /// Ring cursor per road type: the child index of roadTypeParent that FindInRoadsPool tries
    /// next.
    /// </summary>
    int[] roadTypeNumToActivate;
    /// <summary>
    /// Number of instances spawned so far per road type. It grows whenever a pool runs out and a
    /// new instance is added.
    /// </summary>
    int[] roadTypeMax;
    public Transform[] fixedRoadPool;
    public Transform[] transFrom0TypeParent;
    /// <summary>
    /// Ring cursor and instance count for the slope-0 transition pools; the 10 and 20 pairs below
    /// work the same way.
    /// </summary>
    int[] transFrom0TypeNumToActivate; 
    int[] transFrom0TypeMax; 
    public Transform[] transFrom10TypeParent;
    int[] transFrom10TypeNumToActivate;
    int[] transFrom10TypeMax;
    public Transform[] transFrom20TypeParent;
	int[] transFrom20TypeNumToActivate;
	int[] transFrom20TypeMax;

    public int startingRoadBlockAmount;
	public int roadBlockActivateDistance;
    public string cameraPos;
    public bool hasFixedIntervalRoad;
    /// <summary>
    /// Number of placements, counted by intervalCounter, after which roads[0] is forced when
    /// hasFixedIntervalRoad is set.
    /// </summary>
    public int intervalBeforeFixedRoad;
    /// <summary>
    /// Seconds passed to Invoke before a passed block's DestructNow runs; a value of 0 is replaced
    /// by 0.1 s.
    /// </summary>
    public int roadBlockDestructDuration;
    /// <summary>
    /// Set when a transition road was placed ahead of a randomly drawn road. While it is set, the
    /// next call places predefinedRoadBlock without drawing again.
    /// </summary>
    bool hasPredefinedRoad;
    /// <summary>
    /// Incremented on every placed road; reset to 0 only when the interval road of type 0 is
    /// actually placed.
    /// </summary>
    public int intervalCounter;
	public int mfwfmspbeovntqbxo;
    /// <summary>
    /// Index into roadFixed and roadFixedActivationNum of the next fixed road. A value of 0 means
    /// fixed road 0 must be placed first, after which the index is recomputed from the saved level
    /// road number.
    /// </summary>
    public int nextRoadFixedActivationNum = 1;
    public int levelRoadNum = 1;
    /// <summary>
    /// RelocateRoad does nothing until commandCenter.currentRoadBlockNum reaches this value.
    /// SpawnRoadInitial raises it when earlier blocks already reach far enough ahead.
    /// </summary>
    int canStartBuildingRoadNum = 1;
    /// <summary>
    /// Road type waiting to be placed after its transition road; it is only read while
    /// hasPredefinedRoad is true.
    /// </summary>
    private int predefinedRoadBlock = 99;
    /// <summary>
    /// Scratch reference to the block being spawned or reused. It is written by SpawnRoad,
    /// SpawnFixedRoad, the SpawnTransFrom methods, FindInRoadsPool and GenerateTransitionRoad, and
    /// read by InitializeRoad and RelocateRoad.
    /// </summary>
    private GameObject newRoadBlock;
    public road newRoadBlockScript;

    /// <summary>
    /// Set at the end of SpawnPoolInGame. Until then EnterNewRoadBlock only removes passed blocks
    /// and builds nothing.
    /// </summary>
    public bool levelPoolReady = false;
    /// <summary>
    /// Slope parsed from a prefab name. GenerateTransitionRoad matches current slopes 0, 10 and 20,
    /// and newSlope / 10 picks the transition type.
    /// </summary>
    int newSlope;
    GameObject poolAllRoads;

    public roadManager roadManagerScript;

    public levelSettings previousLevelScript;

    // Pool objects amount variable
    public int roadsPoolAmount;
    public int transFrom0PoolAmount;
    public int transFrom10PoolAmount;
    public int transFrom20PoolAmount;

    public int movingObjPoolAmount;
    public int powerUpPoolAmount;
    public int staticObjsPoolAmount;
    public int peopleObjPoolAmount;
    public int crossingObjPoolAmount;

    public int[] randomCarTypePool;
    int randomCarTyepIndex;

    /// <summary>
    /// Delay after each instantiation when pooling during play, so the work is spread over many
    /// frames instead of one.
    /// </summary>
    float spawnPoolCoroutineTime = 0.3f;

	/// <summary>
	/// Starts the pooling coroutine. With isInGame false the coroutine never yields, so the whole
	/// pool is built before StartCoroutine returns.
	/// </summary>
	public void SpawnPool(bool isInGame)
	{
        StartCoroutine(SpawnPoolInGame(isInGame));
	}

    /// <summary>
    /// Pooling order: root container, fixed roads, normal roads, transition pools for slopes 0, 10
    /// and 20, then the shared car, crossing, static, misc, power-up and people pools. When
    /// isInGame is true, each instantiation is followed by a wait.
    /// </summary>
    IEnumerator SpawnPoolInGame(bool isInGame)
    {
		if(isInGame)
		{
			yield return new WaitForSeconds(spawnPoolCoroutineTime);
		}

        // Root container parented to this level's transform; every road pool container is created
        // below it.
        poolAllRoads = new GameObject();
        poolAllRoads.name = "poolAllRoads";
        // A kinematic, gravity-free Rigidbody with every position and rotation axis frozen sits on
        // the root, so physics forces do not move the pooled roads.
        poolAllRoads.AddComponent<Rigidbody>();
        poolAllRoads.rigidbody.isKinematic = true;
        poolAllRoads.rigidbody.useGravity = false;
        poolAllRoads.rigidbody.constraints = RigidbodyConstraints.FreezePositionX
                                                | RigidbodyConstraints.FreezePositionZ
                                                | RigidbodyConstraints.FreezePositionY
                                                | RigidbodyConstraints.FreezeRotationX
                                                | RigidbodyConstraints.FreezeRotationY
                                                | RigidbodyConstraints.FreezeRotationZ;
        poolAllRoads.transform.parent = this.transform;

		// Spawning FIXED roads

        fixedRoadPool = new Transform[roadFixed.Length];
        GameObject roadFixedContainer = new GameObject();
        roadFixedContainer.transform.parent = poolAllRoads.transform;
        roadFixedContainer.name = "fixedRoads";
		
		// fixedRoadPool keeps the same indexes as roadFixed, one instance per fixed road, marked
		// isFixedRoad so InitializeRoad later does the full setup for it. A null prefab leaves its
		// slot empty.
		for(int indexCount = 0; indexCount < roadFixed.Length; indexCount++)
		{
			if(roadFixed[indexCount] != null)
			{
				newRoadBlock = (GameObject)Instantiate(roadFixed[indexCount]);
				newRoadBlock.name = roadFixed[indexCount].name;
				newRoadBlockScript = newRoadBlock.GetComponent<road>();
                newRoadBlockScript.isFixedRoad = true;
				newRoadBlock.transform.parent = roadFixedContainer.transform;
				fixedRoadPool[indexCount] = newRoadBlock.transform;
			}
		}

        // In game mode 1, some thresholds are pushed to 999999, so levelRoadNum must reach that
        // value before those fixed roads are placed. Levels 4, 5, 9, 15 and 16 change only their
        // last entry; every other level keeps only indexes 0 and 1.
        if (commandCenterScript.gameManagerScript.gameMode == 1)
        {
            switch (levelNum)
            {
                case 4:
                case 5:
                case 9:
                case 15:
                case 16:
                    roadFixedActivationNum[roadFixedActivationNum.Length - 1] = 999999;
                    break;
                default:
                    for (int count = 2; count < roadFixedActivationNum.Length; count++)
                    { 
                        roadFixedActivationNum[count] = 999999;
                    }
                    break;
            }
        }

        // Spawning non-FIXED roads
        roadTypeParent = new Transform[roads.Length];
        roadTypeNumToActivate = new int[roads.Length];
        roadTypeMax = new int[roads.Length];

        GameObject roadNormalContainer = new GameObject();
        roadNormalContainer.transform.parent = poolAllRoads.transform;
        roadNormalContainer.name = "normalRoads";

		for(int typeCount = 0; typeCount < roads.Length; typeCount++)
		{
			GameObject newTypeParent = new GameObject();
			newTypeParent.transform.parent = roadNormalContainer.transform;
			roadTypeParent[typeCount] = newTypeParent.transform;
			
			if(roads[typeCount] == null)
			{
				newTypeParent.name = "empty";
			}
			else
			{
				newTypeParent.name = typeCount.ToString();
                newTypeParent.AddComponent<roadSpecs>();
				
				for(int poolCount = 0; poolCount < roadsPoolAmount; poolCount++)
				{
					SpawnRoad(typeCount);
					if(isInGame)
					{
						yield return new WaitForSeconds(spawnPoolCoroutineTime);
					}
					// Type 0 stops after its second instance (poolCount 1). With roadsPoolAmount
					// 5, type 0 starts with 2 instances and every other type with 5;
					// FindInRoadsPool grows any pool on demand.
					if(typeCount == 0 && poolCount == 1)
					{
						break;
					}
				}
			}
		}
		
		
		
		// Spawning TRANSITION FROM 0 roads

		transFrom0TypeParent = new Transform[transFrom0.Length];
		// Transition pools follow the normal-road layout: one parent per target slope type, each
		// holding transFrom0PoolAmount instances.
		transFrom0TypeNumToActivate = new int[transFrom0.Length];
		transFrom0TypeMax = new int[transFrom0.Length];

        GameObject transFrom0Container = new GameObject();
        transFrom0Container.transform.parent = poolAllRoads.transform;
        transFrom0Container.name = "transFrom0";
		
		for(int typeCount = 0; typeCount < transFrom0.Length; typeCount++)
		{
			GameObject newTypeParent = new GameObject();
			newTypeParent.transform.parent = transFrom0Container.transform;
			transFrom0TypeParent[typeCount] = newTypeParent.transform;
			
			if(transFrom0[typeCount] == null)
			{
				newTypeParent.name = "empty";
			}
			else
			{
				newTypeParent.name = typeCount.ToString();
				newTypeParent.AddComponent<roadSpecs>();
				
				for(int poolCount = 0; poolCount < transFrom0PoolAmount; poolCount++)
				{
					SpawnTransFrom0(typeCount);
					if(isInGame)
					{
						yield return new WaitForSeconds(spawnPoolCoroutineTime);
					}
				}
			}
		}
		
		
		// Spawning TRANSITION FROM 10 roads
		
		transFrom10TypeParent = new Transform[transFrom10.Length];
		transFrom10TypeNumToActivate = new int[transFrom10.Length];
        transFrom10TypeMax = new int[transFrom10.Length];

        GameObject transFrom10Container = new GameObject();
        transFrom10Container.transform.parent = poolAllRoads.transform;
        transFrom10Container.name = "transFrom10";

		for(int typeCount = 0; typeCount < transFrom10.Length; typeCount++)
		{
			GameObject newTypeParent = new GameObject();
			newTypeParent.transform.parent = transFrom10Container.transform;
			transFrom10TypeParent[typeCount] = newTypeParent.transform;
			
			if(transFrom10[typeCount] == null)
			{
				newTypeParent.name = "empty";
			}
			else
			{
				newTypeParent.name = typeCount.ToString();
				newTypeParent.AddComponent<roadSpecs>();
				
				for(int poolCount = 0; poolCount < transFrom10PoolAmount; poolCount++)
				{
					SpawnTransFrom10(typeCount);
					if(isInGame)
					{
						yield return new WaitForSeconds(spawnPoolCoroutineTime);
					}
				}
			}
		}
		
		
		// Spawning TRANSITION FROM 20 roads

		transFrom20TypeParent = new Transform[transFrom20.Length];
		transFrom20TypeNumToActivate = new int[transFrom20.Length];
        transFrom20TypeMax = new int[transFrom20.Length];
		
        GameObject transFrom20Container = new GameObject();
        transFrom20Container.transform.parent = poolAllRoads.transform;
        transFrom20Container.name = "transFrom20";

		for(int typeCount = 0; typeCount < transFrom20.Length; typeCount++)
		{
			GameObject newTypeParent = new GameObject();
			newTypeParent.transform.parent = transFrom20Container.transform;
			transFrom20TypeParent[typeCount] = newTypeParent.transform;
			
			if(transFrom20[typeCount] == null)
			{
				newTypeParent.name = "empty";
			}
			else
			{
				newTypeParent.name = typeCount.ToString();
				newTypeParent.AddComponent<roadSpecs>();
				
				for(int poolCount = 0; poolCount < transFrom20PoolAmount; poolCount++)
				{
					SpawnTransFrom20(typeCount);
					if(isInGame)
					{
						yield return new WaitForSeconds(spawnPoolCoroutineTime);
					}
				}
			}
		}
		
		for(int count = 0; count < carTypeToUse.Length; count ++)
		{
						
			// Shared pools on commandCenter are only topped up: the count is the target minus the
			// children already present, so a pool filled by an earlier level gets nothing, and a
			// negative result skips the loop. Example: movingObjPoolAmount 6 with 4 existing
			// children spawns 2.
			int amountToSpawn = movingObjPoolAmount - commandCenterScript.movingObjTypeParent[carTypeToUse[count]].childCount;
			
			for(int carCount = 1; carCount <= amountToSpawn; carCount++)
			{
				SpawnMovingObjToPool(carTypeToUse[count]);
				// The new instance is the last child, so childCount - 1 is its index; that index
				// is appended to the matching Vancant list.
				commandCenterScript.movingObjTypeVancant[carTypeToUse[count]].Add(commandCenterScript.movingObjTypeParent[carTypeToUse[count]].childCount - 1);
				if(isInGame)
					{
						yield return new WaitForSeconds(spawnPoolCoroutineTime);
					}
			}
		}

        for (int count = 0; count < crossingTypeToUse.Length; count++)
        {
            int amountToSpawn = crossingObjPoolAmount - commandCenterScript.crossingTypeParent[crossingTypeToUse[count]].childCount;

            for (int carCount = 1; carCount <= amountToSpawn; carCount++)
            {
                SpawnCrossingToPool(crossingTypeToUse[count]);
                commandCenterScript.crossingTypeVancant[crossingTypeToUse[count]].Add(commandCenterScript.crossingTypeParent[crossingTypeToUse[count]].childCount - 1);
                if (isInGame)
                {
                    yield return new WaitForSeconds(spawnPoolCoroutineTime);
                }
            }
        }

		for(int count = 0; count < staticTypeToUse.Length; count++)
		{
			int amountToSpawn = staticObjsPoolAmount - commandCenterScript.staticObjTypeParent[staticTypeToUse[count]].childCount;
			
			for(int staticCount = 1; staticCount <= amountToSpawn; staticCount++)
			{
				SpawnStaticObjToPool(staticTypeToUse[count]);
				commandCenterScript.staticObjTypeVancant[staticTypeToUse[count]].Add(commandCenterScript.staticObjTypeParent[staticTypeToUse[count]].childCount - 1);		
				if(isInGame)
				{
					yield return new WaitForSeconds(spawnPoolCoroutineTime);
				}
			}
		}
		for(int miscType = 0; miscType < miscTypeToUse.Length; miscType ++)
		{
            int amountToSpawn = 0;

            // Misc types use fixed target counts per type index rather than a pool amount field. A
            // type outside 0 to 20 keeps amountToSpawn at 0 and spawns nothing.
            switch (miscTypeToUse[miscType])
            {
                case 0: amountToSpawn = 7 - commandCenterScript.miscTypeParent[miscTypeToUse[miscType]].childCount; break;
                case 1: amountToSpawn = 5 - commandCenterScript.miscTypeParent[miscTypeToUse[miscType]].childCount; break;
                case 2: amountToSpawn = 8 - commandCenterScript.miscTypeParent[miscTypeToUse[miscType]].childCount; break;
                case 3: amountToSpawn = 5 - commandCenterScript.miscTypeParent[miscTypeToUse[miscType]].childCount; break;
                case 4: amountToSpawn = 8 - commandCenterScript.miscTypeParent[miscTypeToUse[miscType]].childCount; break;
                case 5: amountToSpawn = 1 - commandCenterScript.miscTypeParent[miscTypeToUse[miscType]].childCount; break;
                case 6: amountToSpawn = 17 - commandCenterScript.miscTypeParent[miscTypeToUse[miscType]].childCount; break;
                case 7: amountToSpawn = 12 - commandCenterScript.miscTypeParent[miscTypeToUse[miscType]].childCount; break;
                case 8: amountToSpawn = 1 - commandCenterScript.miscTypeParent[miscTypeToUse[miscType]].childCount; break;
                case 9: amountToSpawn = 8 - commandCenterScript.miscTypeParent[miscTypeToUse[miscType]].childCount; break;
                case 10: amountToSpawn = 6 - commandCenterScript.miscTypeParent[miscTypeToUse[miscType]].childCount; break;
                case 11: amountToSpawn = 20 - commandCenterScript.miscTypeParent[miscTypeToUse[miscType]].childCount; break;
                case 12: amountToSpawn = 10 - commandCenterScript.miscTypeParent[miscTypeToUse[miscType]].childCount; break;
                case 13: amountToSpawn = 6 - commandCenterScript.miscTypeParent[miscTypeToUse[miscType]].childCount; break;
                case 14: amountToSpawn = 1 - commandCenterScript.miscTypeParent[miscTypeToUse[miscType]].childCount; break;
                case 15: amountToSpawn = 10 - commandCenterScript.miscTypeParent[miscTypeToUse[miscType]].childCount; break;
                case 16: amountToSpawn = 26 - commandCenterScript.miscTypeParent[miscTypeToUse[miscType]].childCount; break;
                case 17: amountToSpawn = 6 - commandCenterScript.miscTypeParent[miscTypeToUse[miscType]].childCount; break;
                case 18: amountToSpawn = 6 - commandCenterScript.miscTypeParent[miscTypeToUse[miscType]].childCount; break;
                case 19: amountToSpawn = 1 - commandCenterScript.miscTypeParent[miscTypeToUse[miscType]].childCount; break;
                case 20: amountToSpawn = 10 - commandCenterScript.miscTypeParent[miscTypeToUse[miscType]].childCount; break;
            }
				
			for(int miscCount = 1; miscCount <= amountToSpawn; miscCount++)
			{
				SpawnMiscObjToPool(miscTypeToUse[miscType]);
				commandCenterScript.miscObjTypeVancant[miscTypeToUse[miscType]].Add(commandCenterScript.miscTypeParent[miscTypeToUse[miscType]].childCount - 1);
                if (isInGame)
				{
					yield return new WaitForSeconds(spawnPoolCoroutineTime);
				}
			}
		}
		// The pooled power-up types depend on the level: levels 1, 7, 8 and 17 use types 11 to 16,
		// level 9 uses 0 to 10, and all others use 0 to 5. A powerUpPoolAmount of 0 skips
		// power-ups entirely.
		if(powerUpPoolAmount != 0)
        {
            switch (levelNum)
            {
                case 7:
                case 8:
                case 1:
                case 17:
                    for (int powerUpType = 11; powerUpType <= 16; powerUpType++)
                    {
                        int amountToSpawn = powerUpPoolAmount - commandCenterScript.powerUpTypeParent[powerUpType].childCount;

                        for (int powerUpCount = 1; powerUpCount <= amountToSpawn; powerUpCount++)
                        {
                            SpawnPowerUpObjToPool(powerUpType);
                            commandCenterScript.powerUpTypeVancant[powerUpType].Add(commandCenterScript.powerUpTypeParent[powerUpType].childCount - 1);
                            if (isInGame)
                            {
                                yield return new WaitForSeconds(spawnPoolCoroutineTime);
                            }
                        }
                    }
                    break;
                case 9:
                    for (int powerUpType = 0; powerUpType <= 10; powerUpType++)
                    {
                        int amountToSpawn = powerUpPoolAmount - commandCenterScript.powerUpTypeParent[powerUpType].childCount;

                        for (int powerUpCount = 1; powerUpCount <= amountToSpawn; powerUpCount++)
                        {
                            SpawnPowerUpObjToPool(powerUpType);
                            commandCenterScript.powerUpTypeVancant[powerUpType].Add(commandCenterScript.powerUpTypeParent[powerUpType].childCount - 1);
                            if (isInGame)
                            {
                                yield return new WaitForSeconds(spawnPoolCoroutineTime);
                            }
                        }
                    }
                    break;
                default:
                    for (int powerUpType = 0; powerUpType <= 5; powerUpType++)
                    {
                        int amountToSpawn = powerUpPoolAmount - commandCenterScript.powerUpTypeParent[powerUpType].childCount;

                        for (int powerUpCount = 1; powerUpCount <= amountToSpawn; powerUpCount++)
                        {
                            SpawnPowerUpObjToPool(powerUpType);
                            commandCenterScript.powerUpTypeVancant[powerUpType].Add(commandCenterScript.powerUpTypeParent[powerUpType].childCount - 1);
                            if (isInGame)
                            {
                                yield return new WaitForSeconds(spawnPoolCoroutineTime);
                            }
                        }
                    }
                    break;
            }
        }
		// People pools follow the same top-up rule as the other shared pools.
		for(int count = 0; count < peopleTypeToUse.Length; count++)
		{
			int amountToSpawn = peopleObjPoolAmount - commandCenterScript.peopleTypeParent[peopleTypeToUse[count]].childCount;
			
			for(int peopleCount = 1; peopleCount <= amountToSpawn; peopleCount++)
			{
				SpawnPeopleObjToPool(peopleTypeToUse[count]);
				commandCenterScript.peopleTypeVancant[peopleTypeToUse[count]].Add(commandCenterScript.peopleTypeParent[peopleTypeToUse[count]].childCount - 1);		
				if(isInGame)
				{
					yield return new WaitForSeconds(spawnPoolCoroutineTime);
				}
			}
		}

        // On level 15 in game mode 0, when the player's level is 15 and the saved checkpoint has
        // reached the level_abm component's hitToKillAbominable, fixed road 3's threshold and the
        // saved level road number are both set to 99.
        if (levelNum == 15 && commandCenterScript.gameManagerScript.gameMode == 0
            && commandCenterScript.gameManagerScript.GetPlayerLevel() == 15)
        {
            level_abm level_abmScript = GetComponent<level_abm>();

            int checkpoint = commandCenterScript.gameManagerScript.GetCheckpoint();
            if (checkpoint >= level_abmScript.hitToKillAbominable)
            {
                roadFixedActivationNum[3] = 99;
                commandCenterScript.gameManagerScript.SetLevelRoadNum(99, true);
            }
        }

        // Only from here on may EnterNewRoadBlock build new blocks.
        levelPoolReady = true;
    }
    
	/// <summary>
	/// Removes passed blocks from the front of roadList. Once pooling is done, it places as many
	/// new blocks as were removed and then activates elements ahead. ActivateRoadRenderer(1f) runs
	/// between placements but not after the last one, so passing 2 blocks at once places 2 blocks
	/// with one call between them.
	/// </summary>
	public void EnterNewRoadBlock ()
	{
		// Removal runs first so the front of roadList matches the cart's block before new blocks
		// are appended and activation counts positions from the front.
		int roadBlockToDeactivate = DeactivateRoadBlock();
		if(levelPoolReady)
		{
            for (int count = 1; count <= roadBlockToDeactivate; count++)
            {
                RelocateRoad();
                if (count < roadBlockToDeactivate)
                {
                    roadManagerScript.ActivateRoadRenderer(1f);
                }
            }
			ActivateRoadBlockElements();
		}
	}
	
	/// <summary>
	/// Lays the opening blocks of this level. With lastRoadBlockNum 0 nothing has been built yet;
	/// otherwise earlier blocks are still on the track and only the shortfall is built.
	/// </summary>
	public void SpawnRoadInitial()
	{
		if(commandCenterScript.lastRoadBlockNum == 0)
		{
            // A saved level road number of 2 or less starts from fixed road 1 and stores 1 as the
            // saved number. A larger value sets nextRoadFixedActivationNum to 0, so RelocateRoad
            // places fixed road 0 first and then jumps to the fixed road matching the saved
            // number, passing a spawn number two below it.
            if (commandCenterScript.gameManagerScript.GetLevelRoadNum() <= 2)
            {
                nextRoadFixedActivationNum = 1;
                commandCenterScript.gameManagerScript.SetLevelRoadNumSpawn(this, 0, false);
                commandCenterScript.gameManagerScript.SetLevelRoadNum(1, true);
            }
            else
            {
                nextRoadFixedActivationNum = 0;
                commandCenterScript.gameManagerScript.SetLevelRoadNumSpawn(this, commandCenterScript.gameManagerScript.GetLevelRoadNum() - 2, false);
            }

            // Builds startingRoadBlockAmount blocks, but stops as soon as commandCenter's
            // currentLevelScript is no longer this instance.
            for (int count = 1; count < startingRoadBlockAmount + 1; count++)
            {
                if (commandCenterScript.currentLevelScript == this)
                {
                    RelocateRoad();
                    if (count < startingRoadBlockAmount)
                    {
                        roadManagerScript.ActivateRoadRenderer(1f);
                    }
                }
                else
                {
                    break;
                }
            }
            // Element activation then starts counting from the first position in roadList.
            commandCenterScript.lastActivatedDistance = 1;
            ActivateRoadBlockElements();
		}
		else
		{
            // Counts the blocks still missing so that startingRoadBlockAmount blocks lie from the
            // current block onward. Example: currentRoadBlockNum 5, startingRoadBlockAmount 6 and
            // lastRoadBlockNum 8 give 10 - 8 = 2 new blocks.
            int newRoadBlockAmountToSpawn = commandCenterScript.currentRoadBlockNum + startingRoadBlockAmount - 1;
            int currentRoadBlockAmountToSpawn = newRoadBlockAmountToSpawn - commandCenterScript.lastRoadBlockNum;

            commandCenterScript.gameManagerScript.SetLevelRoadNumSpawn(this, 0, false);
            
            if (currentRoadBlockAmountToSpawn > 0)
            {
                for (int count = 1; count <= currentRoadBlockAmountToSpawn; count++)
                {
                    RelocateRoad();
                    if (count < currentRoadBlockAmountToSpawn)
                    {
                        roadManagerScript.ActivateRoadRenderer(1f);
                    }
                }
            }
            else
            {
                // Enough blocks already exist, so building waits until the current block reaches
                // lastRoadBlockNum - startingRoadBlockAmount + 2. Example: lastRoadBlockNum 12 and
                // startingRoadBlockAmount 6 give 8.
                canStartBuildingRoadNum = commandCenterScript.lastRoadBlockNum - startingRoadBlockAmount + 2;
            }
		}
	}
    
    /// <summary>
    /// Places one block after the last one. It picks a fixed, interval, transition or random road,
    /// takes it from its pool, positions it on the previous block's connection point, links it into
    /// roadList and handles level-change roads. It does nothing while currentRoadBlockNum is below
    /// canStartBuildingRoadNum.
    /// </summary>
    void RelocateRoad()
    {
        if (commandCenterScript.currentRoadBlockNum >= canStartBuildingRoadNum)
        {
            intervalCounter++;
            commandCenterScript.lastRoadBlockNum++;
            // The game manager receives levelRoadNum + 1 before the choice below compares
            // levelRoadNum against the next threshold.
            commandCenterScript.gameManagerScript.SetLevelRoadNumSpawn(this, levelRoadNum + 1, true);

            //Check if it is time for FIXED or Normal Road
            if(levelRoadNum >= roadFixedActivationNum[nextRoadFixedActivationNum] 
                || nextRoadFixedActivationNum == 0)
            {
                // Resuming: fixed road 0 is placed, then nextRoadFixedActivationNum jumps to the
                // first index from 2 whose threshold is at least the saved level road number.
                // Example: thresholds 10, 20, 30 at indexes 2 to 4 and a saved number of 15 give
                // index 3. If no threshold qualifies, the index stays 0.
                if (nextRoadFixedActivationNum == 0)
                {
                    SpawnFixedRoad(0);
                    for (int count = 2; count < roadFixedActivationNum.Length; count++)
                    {
                        if (roadFixedActivationNum[count] >= 
                            commandCenterScript.gameManagerScript.GetLevelRoadNum())
                        {
                            nextRoadFixedActivationNum = count;
                            break;
                        }
                    }
                    
                }
                else
                {
                    // The fixed road's slope comes from characters 5 and 6 of its prefab name. If
                    // it differs from the current slope, a transition road goes first and the
                    // index is not advanced, so the same fixed road is tried on the next call. The
                    // very first block never gets a transition.
                    newSlope = int.Parse(roadFixed[nextRoadFixedActivationNum].name.Substring(5, 2));
                    
                    if (newSlope != commandCenterScript.currentSlope && commandCenterScript.lastRoadBlockNum != 1)
                    {
                        GenerateTransitionRoad(newSlope / 10);
                    }
                    else
                    {
                        hasPredefinedRoad = false;
				        SpawnFixedRoad(nextRoadFixedActivationNum);
				        nextRoadFixedActivationNum++;
                    }
                } 
            }
            else
            {
                //check for INTERVAL road

                if (hasFixedIntervalRoad && intervalCounter >= intervalBeforeFixedRoad)
                {
                    // Interval road: type 0 is forced after intervalBeforeFixedRoad placements,
                    // preceded by a transition when slopes differ. intervalCounter is reset only
                    // once type 0 itself is placed.
                    newSlope = int.Parse(roads[0].name.Substring(5, 2));

                    if (newSlope != commandCenterScript.currentSlope)
                    {
                        GenerateTransitionRoad(newSlope / 10);
                    }
                    else
                    {
                        hasPredefinedRoad = false;
                        FindInRoadsPool(0);
                        intervalCounter = 0;
                    }
                }
                else
                {
                    //pick random road
                    int tempRandom = 0;

                    if (!hasPredefinedRoad)
                    {
                        // Draws a type between 1 and roads.Length - 1 through the shared random
                        // pool. When its slope differs, the transition is placed now and the drawn
                        // type is kept in predefinedRoadBlock for the next call, which places it
                        // without drawing again.
                        tempRandom = commandCenterScript.randomNumPoolScript.
                                                    GetRandomRange(1, roads.Length - 1);
                        newSlope = int.Parse(roads[tempRandom].name.Substring(5, 2));

                        if (newSlope != commandCenterScript.currentSlope)
                        {
                            GenerateTransitionRoad(newSlope / 10);

                            hasPredefinedRoad = true;
                            predefinedRoadBlock = tempRandom;
                        }
                        else
                        {
                            FindInRoadsPool(tempRandom);
                        }
                    }
                    else
                    {
                        hasPredefinedRoad = false;
                        FindInRoadsPool(predefinedRoadBlock);
                    }
                }
            }

            // Whichever branch ran, newRoadBlock and newRoadBlockScript now hold the chosen block,
            // which goes through RebootRoadBlock before placement.
            roadManagerScript.RebootRoadBlock(newRoadBlockScript);
		
            //Placing new road in correct place with correct rotation
            if (commandCenterScript.previousRoad != null)
            {
                // The block is moved to the previous block's nextRoadConnectionPoint in world
                // space and turned to the previous block's nextRoadRotation about Y. Its own
                // nextRoadRotation becomes the running total for the block after it; for example,
                // previous 90 and own 45 give 135. Without a previous road, the block keeps its
                // pooled position.
                newRoadBlock.transform.position = commandCenterScript.previousRoad.TransformPoint
                                        (commandCenterScript.previousRoadScript.nextRoadConnectionPoint);

                newRoadBlock.transform.rotation = Quaternion.Euler(0, commandCenterScript.previousRoadScript.nextRoadRotation, 0);

                newRoadBlockScript.nextRoadRotation = commandCenterScript.previousRoadScript.nextRoadRotation
                                                      + newRoadBlockScript.nextRoadRotation;
            }

            // Stamps the block with level data. roadBlock is its running sequence number, which
            // DeactivateRoadBlock and ActivateRoadBlockElements compare.
            newRoadBlockScript.levelRoadNum = levelRoadNum;
            newRoadBlockScript.mfwfmspbeovn = mfwfmspbeovntqbxo;
            newRoadBlockScript.roadBlock = commandCenterScript.lastRoadBlockNum;
            // currentSlope follows the last placed block, so the next call decides on transitions
            // against it.
            commandCenterScript.currentSlope = newRoadBlockScript.slope;

            #region level specific

            // In level 8, bridge animations are initialised on first use and rebooted on every
            // reuse. In level 10, the egy_road component gets its road script on first use and is
            // rebooted each time.
            switch (levelNum)
            {
                case 8:

                    bri_animation bri_animationScript = newRoadBlock.
                                                        GetComponent<bri_animation>();

                    if (bri_animationScript != null)
                    {
                        if (bri_animationScript.myTransform == null)
                        {
                            bri_animationScript.InitializeBridge();
                        }

                        bri_animationScript.Reboot();
                    }

                    break;
                case 10: //EGYPT

                    egy_road egy_roadScript = newRoadBlock.
                                                        GetComponent<egy_road>();

                    if (egy_roadScript != null)
                    {
                        if (egy_roadScript.roadScript == null)
                        {
                            egy_roadScript.roadScript = newRoadBlockScript;
                        }

                        egy_roadScript.Reboot();
                    }

                    break;
            }

            #endregion

            // The block is activated only after positioning and setup, then appended to roadList,
            // whose order is track order.
            newRoadBlock.SetActive(true);
            commandCenterScript.roadList.Add (newRoadBlock);

            // Every block except the very first is linked both ways with the one before it in
            // roadList. The first block becomes the cart's current block and triggers the in-game
            // UI's InitialSetup.
            if (commandCenterScript.lastRoadBlockNum != 1)
            {
                newRoadBlockScript.previousRoadScript = commandCenterScript.
                                    roadList[commandCenterScript.roadList.Count - 2].
                                    GetComponent<road>();
                newRoadBlockScript.previousRoadScript.nextRoadScript = newRoadBlockScript;
            }
            else
            {
                //only for initial road
                commandCenterScript.shoppingCartScript.currentRoadBlock = commandCenterScript.roadList[0];
                commandCenterScript.shoppingCartScript.currentRoadBlockScript = commandCenterScript.roadList[0].GetComponent<road>();

                commandCenterScript.shoppingCartScript.UI_ingameScript.InitialSetup();
            }

            // The new block becomes the anchor for the next placement.
            commandCenterScript.previousRoad = newRoadBlock.transform;
            commandCenterScript.previousRoadScript = newRoadBlockScript;

            // A level-change road sets up the timeline unless its levelRoadNum equals
            // nextRoadFixedActivationNum - 1. It then switches the skybox to the level after its
            // owning level and calls ChangeLevel.
            if (newRoadBlockScript.isLevelChangeRoad)
            {
                if (newRoadBlockScript.levelRoadNum != nextRoadFixedActivationNum - 1)
                {
                    commandCenterScript.shoppingCartScript.UI_ingameScript.SetupTimeline(true);
                }

                commandCenterScript.skyboxScript.ChangeMaterial(newRoadBlockScript.levelSettingsScript.levelNum + 1
                                                        , newRoadBlockScript.roadBlock);

                commandCenterScript.ChangeLevel();
            }
        }
    }
    
    /// <summary>
    /// Takes a transition road from the pool chosen by the current slope (0, 10 or 20) and the
    /// target type newSlope, which callers pass as slope / 10. Any other current slope matches no
    /// case, leaving newRoadBlock as it was. Each pool works as a ring: the child at the cursor is
    /// used if inactive; if it is still active, a new instance is spawned and moved to the cursor
    /// position.
    /// </summary>
    void GenerateTransitionRoad(int newSlope)
    {
        int lastPoolIndex = 999;

        switch (commandCenterScript.currentSlope)
        {
            case 0:
                // Grow path example: with 3 children and cursor 1 still active, SpawnTransFrom0
                // appends child 3 (index lastPoolIndex + 1, since it raises transFrom0TypeMax).
                // SetSiblingIndex moves it to index 1, old children 1 and 2 shift to 2 and 3, and
                // the cursor becomes 2, wrapping to 0 only past the new last index 3.
                lastPoolIndex = transFrom0TypeMax[newSlope] - 1;

                if (!transFrom0TypeParent[newSlope].GetChild(transFrom0TypeNumToActivate[newSlope]).gameObject.activeSelf)
                {
                    newRoadBlock = transFrom0TypeParent[newSlope].GetChild(transFrom0TypeNumToActivate[newSlope]).gameObject;
                    
                    transFrom0TypeNumToActivate[newSlope] += 1;
                    
                    if (transFrom0TypeNumToActivate[newSlope] > lastPoolIndex)
                    {
                        transFrom0TypeNumToActivate[newSlope] = 0;
                    }
                }
                else
                {
                    SpawnTransFrom0(newSlope);
                    
                    newRoadBlock = transFrom0TypeParent[newSlope].GetChild(lastPoolIndex + 1).gameObject;
                    newRoadBlock.transform.SetSiblingIndex (transFrom0TypeNumToActivate[newSlope]);

                    transFrom0TypeNumToActivate[newSlope]++;

                    if (transFrom0TypeNumToActivate[newSlope] > (lastPoolIndex + 1))
                    {
                        transFrom0TypeNumToActivate[newSlope] = 0;
                    }
                }
                break;
            // Same ring logic for a current slope of 10.
            case 10:
                lastPoolIndex = transFrom10TypeMax[newSlope] - 1;
                
                if (!transFrom10TypeParent[newSlope].GetChild(transFrom10TypeNumToActivate[newSlope]).gameObject.activeSelf)
                {
                    newRoadBlock = transFrom10TypeParent[newSlope].GetChild(transFrom10TypeNumToActivate[newSlope]).gameObject;
                    
                    transFrom10TypeNumToActivate[newSlope] += 1;

                    if (transFrom10TypeNumToActivate[newSlope] > lastPoolIndex)
                    {
                        transFrom10TypeNumToActivate[newSlope] = 0;
                    }
                }
                else
                {
                    SpawnTransFrom10(newSlope);

                    newRoadBlock = transFrom10TypeParent[newSlope].GetChild(lastPoolIndex + 1).gameObject;
                    newRoadBlock.transform.SetSiblingIndex (transFrom10TypeNumToActivate[newSlope]);

                    transFrom10TypeNumToActivate[newSlope]++;

                    if (transFrom10TypeNumToActivate[newSlope] > (lastPoolIndex + 1))
                    {
                        transFrom10TypeNumToActivate[newSlope] = 0;
                    }
                }
                break;
            // Same ring logic for a current slope of 20.
            case 20:
                lastPoolIndex = transFrom20TypeMax[newSlope] - 1;

                if (!transFrom20TypeParent[newSlope].GetChild(transFrom20TypeNumToActivate[newSlope]).gameObject.activeSelf)
                {
                    newRoadBlock = transFrom20TypeParent[newSlope].GetChild(transFrom20TypeNumToActivate[newSlope]).gameObject;
                    transFrom20TypeNumToActivate[newSlope] += 1;

                    if (transFrom20TypeNumToActivate[newSlope] > lastPoolIndex)
                    {
                        transFrom20TypeNumToActivate[newSlope] = 0;
                    }
                }
                else
                {
                    SpawnTransFrom20(newSlope);

                    newRoadBlock = transFrom20TypeParent[newSlope].GetChild(lastPoolIndex + 1).gameObject;
                    newRoadBlock.transform.SetSiblingIndex(transFrom20TypeNumToActivate[newSlope]);

                    transFrom20TypeNumToActivate[newSlope]++;

                    if (transFrom20TypeNumToActivate[newSlope] > (lastPoolIndex + 1))
                    {
                        transFrom20TypeNumToActivate[newSlope] = 0;
                    }
                }
                break;
        }

        newRoadBlockScript = newRoadBlock.GetComponent<road>();
    }
    
	/// <summary>
	/// Counts the blocks between the front of roadList and the cart's current block by their
	/// roadBlock numbers. Each counted block is flagged hasAutoDestruct, has DestructNow scheduled
	/// via Invoke and is removed from the front. Example: cart on block 12 with front block 10
	/// removes 2; a count of 0 or less removes none.
	/// </summary>
	int DeactivateRoadBlock ()
	{
		road initialRoadBlockScript = commandCenterScript.roadList[0].GetComponent<road>();

		int amountToDeactivate = commandCenterScript.shoppingCartScript.currentRoadBlockScript.roadBlock - 
								initialRoadBlockScript.roadBlock;

		for(int count = 1; count <= amountToDeactivate; count++)
		{

            // roadList[0] is read afresh on each pass because the previous pass removed the front.
            road roadBlockToDeactivate = commandCenterScript.roadList[0].GetComponent<road>();
            roadBlockToDeactivate.hasAutoDestruct = true;

            // The delay comes from the level that owns the block, which may differ from this one.
            if (roadBlockToDeactivate.levelSettingsScript.roadBlockDestructDuration != 0)
            {
                roadBlockToDeactivate.Invoke("DestructNow", roadBlockToDeactivate.levelSettingsScript.roadBlockDestructDuration);
            }
            else
            {
				roadBlockToDeactivate.Invoke("DestructNow", 0.1f);
            }
            commandCenterScript.roadList.RemoveAt(0);
		}

		return amountToDeactivate;
	}
	
	/// <summary>
	/// Activates blocks up to roadBlockActivateDistance positions from the front of roadList, using
	/// commandCenter.lastActivatedDistance (1-based) as the progress mark. Example: distance 4 and
	/// mark 1 give 4 passes over roadList[0] to [3], leaving the mark at 4; with the mark already
	/// at 4, one pass handles roadList[3].
	/// </summary>
	void ActivateRoadBlockElements ()
	{
		int amountToActivate = roadBlockActivateDistance - commandCenterScript.lastActivatedDistance + 1;

		if(amountToActivate > 0)
		{
			for(int count = 1; count <= amountToActivate; count++)
			{
                road roadBockToActiveScript;

				if(amountToActivate == 1)
				{
                    roadBockToActiveScript = commandCenterScript.roadList[roadBlockActivateDistance-1].
                                                              GetComponent<road>();
                    commandCenterScript.lastActivatedDistance = roadBlockActivateDistance;
				}
				else
				{	
                    roadBockToActiveScript = commandCenterScript.roadList[commandCenterScript.lastActivatedDistance-1].
                                                              GetComponent<road>();
					if(roadBlockActivateDistance != commandCenterScript.lastActivatedDistance)
					{
						commandCenterScript.lastActivatedDistance += 1;
					}
				}


                // The first block overall, or the first block of a level, goes through
                // NewLevelForActivation; every other block goes through NewActivateRoadBlock.
                if (roadBockToActiveScript.roadBlock == 1 || roadBockToActiveScript.levelRoadNum == 1)
				{
                    roadManagerScript.NewLevelForActivation(roadBockToActiveScript);
				}
				else
				{
                    roadManagerScript.NewActivateRoadBlock(roadBockToActiveScript);
                }

				// Blocks not yet activated get their objects relocated on every pass except the
				// last. The block at the far edge only gets its level-specific triggers.
				if(roadBockToActiveScript.isActivated == false)
				{
					if(amountToActivate > 1 && count < amountToActivate)
					{
                        SetupActivationRoad(roadBockToActiveScript, true);
					}
					else
					{
                        SetupActivationRoad(roadBockToActiveScript, false);
					}
				}
			}
		}
		else
		{
            // The mark is past the distance. If that index exists and the owning level's distance
            // differs from the mark, the mark moves back by one; if they are equal, that block is
            // set up without objects. A mark beyond the list also moves back by one.
            if (commandCenterScript.lastActivatedDistance - 1 <= commandCenterScript.roadList.Count - 1)
            {
                road lastActivatedRoadBlockScript = commandCenterScript.roadList[commandCenterScript.lastActivatedDistance - 1].GetComponent<road>();

                if (lastActivatedRoadBlockScript.levelSettingsScript.roadBlockActivateDistance != commandCenterScript.lastActivatedDistance)
                {
                    commandCenterScript.lastActivatedDistance -= 1;
                }
                else
                {
                    SetupActivationRoad(lastActivatedRoadBlockScript, false);
                }
            }
            else
            {
                commandCenterScript.lastActivatedDistance -= 1;
            }
		}
	}

    /// <summary>
    /// Marks a block activated and, when activateFully is set, asks the roadManager to relocate one
    /// of each object kind the block has flags for. Level triggers are then re-enabled: for levels
    /// 6 and 7, the dia_animation triggers of the block's specialLevelGO; for level 10, the
    /// egy_road trigger, whose pending Invoke calls are cancelled and whose isTriggered is cleared.
    /// </summary>
    public void SetupActivationRoad(road roadBockToActiveScript, bool activateFully)
    {
        roadBockToActiveScript.isActivated = true;
        if (activateFully)
        {
            if (roadBockToActiveScript.hasPowerUps)
            {
                roadManagerScript.RelocatePowerUp(1);
            }
            if (roadBockToActiveScript.hasMovingObj)
            {
                roadManagerScript.RelocateMovingObj(1);
            }
            if (roadBockToActiveScript.hasStaticObjs)
            {
                roadManagerScript.RelocateStaticObjs(1);
            }
            if (roadBockToActiveScript.hasPeopleObjs)
            {
                roadManagerScript.RelocatePeopleObjs(1);
            }
            if (roadBockToActiveScript.hasCrossingObjs)
            {
                roadManagerScript.RelocateCrossingObjs(1);
            }
        }
        switch (levelNum)
        {
            case 6:
            case 7:
                if (roadBockToActiveScript.specialLevelGO != null)
                {
                    dia_animation diaSC = roadBockToActiveScript.specialLevelGO.
                                                        GetComponent<dia_animation>();
                    if (diaSC != null)
                    {
                        diaSC.myRoadTrigger.SetActive(true);
                        diaSC.mySideRoadTrigger.SetActive(true);
                    }
                }
                break;
            case 10:

                egy_road egy_roadSC = roadBockToActiveScript.GetComponent<egy_road>();

                if (egy_roadSC != null)
                {
                    if (egy_roadSC.egy_triggerScript != null)
                    {
                        egy_roadSC.egy_triggerScript.gameObject.SetActive(true);

                        egy_roadSC.egy_triggerScript.CancelInvoke();
                        egy_roadSC.egy_triggerScript.isTriggered = false;
                    }
                }

                break;
        }
    }
    
    /// <summary>
    /// Same ring-pool lookup as GenerateTransitionRoad, applied to normal road types. Example: with
    /// 2 children, cursor 0 and child 0 still active, new child 2 is moved to index 0 and the
    /// cursor becomes 1.
    /// </summary>
    void FindInRoadsPool(int roadType)
    {
        int lastPoolIndex = roadTypeMax[roadType] - 1;
        
        if (!roadTypeParent[roadType].GetChild(roadTypeNumToActivate[roadType]).gameObject.activeSelf)
        {
            newRoadBlock = roadTypeParent[roadType].GetChild(roadTypeNumToActivate[roadType]).gameObject;
            
            roadTypeNumToActivate[roadType] += 1;
            
            if (roadTypeNumToActivate[roadType] > lastPoolIndex)
            {
                roadTypeNumToActivate[roadType] = 0;
            }
        }
        else
        {
            SpawnRoad(roadType);
            
            newRoadBlock = roadTypeParent[roadType].GetChild(lastPoolIndex + 1).gameObject;
            newRoadBlock.transform.SetSiblingIndex (roadTypeNumToActivate[roadType]);

            roadTypeNumToActivate[roadType]++;

            if (roadTypeNumToActivate[roadType] > (lastPoolIndex + 1))
            {
                roadTypeNumToActivate[roadType] = 0;
            }
        }

        newRoadBlockScript = newRoadBlock.GetComponent<road>();
    }
    
    /// <summary>
    /// Instantiates one normal road under its type parent and links it to the parent's shared
    /// roadSpecs. InitializeRoad runs while the road is still the newest sibling, then roadTypeMax
    /// counts it; callers that need it elsewhere in the ring move it afterwards.
    /// </summary>
    void SpawnRoad(int roadType)
    {
        newRoadBlock = (GameObject)Instantiate(roads[roadType]);
        newRoadBlock.name = roads[roadType].name;
        newRoadBlock.transform.parent = roadTypeParent[roadType];
        
        newRoadBlockScript = newRoadBlock.GetComponent<road>();
        newRoadBlockScript.roadSpecsScript = newRoadBlock.transform.parent.GetComponent<roadSpecs>();
		
		InitializeRoad();
		
        roadTypeMax[roadType] += 1;
    }
	
	/// <summary>
	/// Reuses the single pooled instance of a fixed road instead of instantiating one. The road
	/// gets a roadSpecs component on itself rather than a shared one, and InitializeRoad runs on
	/// each use.
	/// </summary>
	void SpawnFixedRoad(int activationNum)
	{
        newRoadBlock = fixedRoadPool[activationNum].gameObject;
        
		newRoadBlockScript = newRoadBlock.GetComponent<road>();
        newRoadBlockScript.roadSpecsScript = newRoadBlock.AddComponent<roadSpecs>();
		
		InitializeRoad();
	}
	
	/// <summary>
	/// Same steps as SpawnRoad for the slope-0 transition pool; the parent is set before its
	/// roadSpecs is read. The slope-10 and slope-20 versions below match this.
	/// </summary>
	void SpawnTransFrom0(int transType)
	{
		newRoadBlock = (GameObject)Instantiate(transFrom0[transType]);
        newRoadBlock.name = transFrom0[transType].name;
		
		newRoadBlockScript = newRoadBlock.GetComponent<road>();
		
		newRoadBlock.transform.parent = transFrom0TypeParent[transType];
        newRoadBlockScript.roadSpecsScript = newRoadBlock.transform.parent.GetComponent<roadSpecs>();
		
		InitializeRoad();
		
		transFrom0TypeMax[transType] += 1;
	}
	
	void SpawnTransFrom10(int transType)
	{
		newRoadBlock = (GameObject)Instantiate(transFrom10[transType]);
        newRoadBlock.name = transFrom10[transType].name;
		
		newRoadBlockScript = newRoadBlock.GetComponent<road>();
		
		newRoadBlock.transform.parent = transFrom10TypeParent[transType];
        newRoadBlockScript.roadSpecsScript = newRoadBlock.transform.parent.GetComponent<roadSpecs>();
		
		InitializeRoad();
		
		transFrom10TypeMax[transType] += 1;
	}
	
	void SpawnTransFrom20(int transType)
	{
		newRoadBlock = (GameObject)Instantiate(transFrom20[transType]);
        newRoadBlock.name = transFrom20[transType].name;
		
		newRoadBlockScript = newRoadBlock.GetComponent<road>();
		
		newRoadBlock.transform.parent = transFrom20TypeParent[transType];
        newRoadBlockScript.roadSpecsScript = newRoadBlock.transform.parent.GetComponent<roadSpecs>();
		
		InitializeRoad();
		
		transFrom20TypeMax[transType] += 1;
	}

	/// <summary>
	/// Prepares newRoadBlock: hides its renderers, disables colliders, fills roadSpecs path data
	/// when this instance is the one that sets it up, then adds deco, pylons and barriers. Normal
	/// and transition roads share roadSpecs per type, so only the sibling at index 0 computes it;
	/// fixed roads own theirs and always compute it.
	/// </summary>
	void InitializeRoad ()
    {
        bool setupFull;

        if (!newRoadBlockScript.isFixedRoad)
        {
            if (newRoadBlock.transform.GetSiblingIndex() == 0)
            {
                setupFull = true;
            }
            else
            {
                setupFull = false;
            }
        }
        else
        {
            setupFull = true;
        }

		newRoadBlockScript.levelSettingsScript = this;


        if (setupFull)
        {
            newRoadBlockScript.roadSpecsScript.rendererActivatePercent =
                new float[newRoadBlockScript.myRenderers.Length];
        }
        for (int count = 0; count < newRoadBlockScript.myRenderers.Length; count++)
        {
            newRoadBlockScript.myRenderers[count].enabled = false;
            if (setupFull)
            {
                // Renderer thresholds are spread evenly up to 0.2; with 4 renderers they are 0.05,
                // 0.10, 0.15 and 0.20.
                newRoadBlockScript.roadSpecsScript.rendererActivatePercent[count] =
                                                    (0.2f / newRoadBlockScript.myRenderers.Length) * (count + 1);
            }
        }

        newRoadBlockScript.DisableRoadColliders();

        if (setupFull)
        {
            #region Calculate spawning parameters
            float newMarkerDist = 0;

            newRoadBlockScript.roadSpecsScript.markerToMarkerDist = new float[newRoadBlockScript.pathTargets.Length];
            for (int seg = 1; seg < newRoadBlockScript.pathTargets.Length; seg++)
            {
                // The distance between consecutive targets is the negated local z of the previous
                // target as seen from the current one, added to a running total. Example: steps of
                // 5 and 15 give markerToMarkerDist 0, 5, 20 and a total of 20.
                newMarkerDist += -newRoadBlockScript.pathTargets[seg].
                    InverseTransformPoint(newRoadBlockScript.pathTargets[seg - 1].position).z;
                newRoadBlockScript.roadSpecsScript.markerToMarkerDist[seg] = newMarkerDist;
            }

            newRoadBlockScript.roadSpecsScript.roadBlockTotalLength = newMarkerDist;

            newRoadBlockScript.roadSpecsScript.markerPercentage = new float[newRoadBlockScript.pathTargets.Length];

            for (int seg = 1; seg < newRoadBlockScript.pathTargets.Length; seg++)
            {
                // Each marker's share of the total, for example 0, 0.25 and 1. These shares use
                // the pathTargets total, computed before a cart path may replace
                // roadBlockTotalLength.
                newRoadBlockScript.roadSpecsScript.markerPercentage[seg] =
                                newRoadBlockScript.roadSpecsScript.markerToMarkerDist[seg] / newRoadBlockScript.roadSpecsScript.roadBlockTotalLength;
            }

            newMarkerDist = 0;
            // With a cart path, the same sums run over pathTargetsCart, and that total overwrites
            // roadBlockTotalLength.
            if (newRoadBlockScript.pathTargetsCart.Length != 0)
            {
                newRoadBlockScript.roadSpecsScript.markerToMarkerCartDist = new float[newRoadBlockScript.pathTargetsCart.Length];
                for (int seg = 1; seg < newRoadBlockScript.pathTargetsCart.Length; seg++)
                {
                    newMarkerDist += -newRoadBlockScript.pathTargetsCart[seg].
                        InverseTransformPoint(newRoadBlockScript.pathTargetsCart[seg - 1].position).z;
                    newRoadBlockScript.roadSpecsScript.markerToMarkerCartDist[seg] = newMarkerDist;
                }

                newRoadBlockScript.roadSpecsScript.roadBlockTotalLength = newMarkerDist;
            }

            // for dynamic climb
            newRoadBlockScript.roadSpecsScript.pathTargetSlope = new int[newRoadBlockScript.pathTargets.Length];
            for (int count = 0; count < newRoadBlockScript.pathTargets.Length; count++)
            {
                // Each target's slope is read from characters 7 and 8 of its name. Substring or
                // int.Parse throws if the name is shorter or not numeric there.
                newRoadBlockScript.roadSpecsScript.pathTargetSlope[count] = int.Parse(newRoadBlockScript.pathTargets[count].name.Substring(7, 2));
            }

            if (newRoadBlockScript.pathTargetsCart.Length != 0)
            {
                newRoadBlockScript.roadSpecsScript.pathTargetCartSlope = new int[newRoadBlockScript.pathTargetsCart.Length];
                for (int count = 0; count < newRoadBlockScript.pathTargetsCart.Length; count++)
                {
                    newRoadBlockScript.roadSpecsScript.pathTargetCartSlope[count] = int.Parse(newRoadBlockScript.pathTargetsCart[count].name.Substring(7, 2));
                }
            }

            #endregion
        }

        // Deco goes through the roadManager. Pylons and barriers are instantiated from
        // commandCenter prefabs at each marker and parented to it, so they move with the block.
        if (newRoadBlockScript.decoPoints.Length != 0)
        {
            roadManagerScript.SpawnDeco(newRoadBlockScript);
        }

        if (newRoadBlockScript.pylonPoints.Length != 0)
        {
            for (int count = 0; count < newRoadBlockScript.pylonPoints.Length; count++)
            {
                GameObject newPylon = (GameObject)Instantiate(commandCenterScript.pylonPrefab,
                                                    newRoadBlockScript.pylonPoints[count].position,
                                                    newRoadBlockScript.pylonPoints[count].rotation);
                newPylon.transform.parent = newRoadBlockScript.pylonPoints[count];
            }
        }
        
        if (newRoadBlockScript.barrierPoints.Length != 0)
        {
            for (int count = 0; count < newRoadBlockScript.barrierPoints.Length; count++)
            {
                GameObject newBarrier = (GameObject)Instantiate(commandCenterScript.barrierPrefab,
                                                    newRoadBlockScript.barrierPoints[count].position,
                                                    newRoadBlockScript.barrierPoints[count].rotation);
                newBarrier.transform.parent = newRoadBlockScript.barrierPoints[count];
            }
        }
	}
	
	//Spawning Pool
	public void SpawnMovingObjToPool(int carType)
	{
		// Each pool spawner instantiates a commandCenter prefab, keeps the prefab's name and
		// parents the instance under the shared type parent. Callers record its child index in the
		// Vancant list afterwards.
		GameObject spawnedPrefab = (GameObject)Instantiate(commandCenterScript.movingObjPrefab[carType]);
		spawnedPrefab.name = commandCenterScript.movingObjPrefab[carType].name;
		spawnedPrefab.transform.parent = commandCenterScript.movingObjTypeParent[carType];
	}

    public void SpawnCrossingToPool(int crossingType)
    {
        GameObject spawnedPrefab = (GameObject)Instantiate(commandCenterScript.crossingPrefab[crossingType]);
        spawnedPrefab.name = commandCenterScript.crossingPrefab[crossingType].name;
        spawnedPrefab.transform.parent = commandCenterScript.crossingTypeParent[crossingType];
    }
	
	public void SpawnStaticObjToPool (int staticType)
	{
		GameObject spawnedPrefab = (GameObject)Instantiate(commandCenterScript.staticObjPrefab[staticType]);
		spawnedPrefab.name = commandCenterScript.staticObjPrefab[staticType].name;
		spawnedPrefab.transform.parent = commandCenterScript.staticObjTypeParent[staticType];
    }
	
	public void SpawnMiscObjToPool (int miscType)
	{
		GameObject spawnedPrefab = (GameObject)Instantiate(commandCenterScript.miscPrefab[miscType]);
		spawnedPrefab.name = commandCenterScript.miscPrefab[miscType].name;
		spawnedPrefab.transform.parent = commandCenterScript.miscTypeParent[miscType];
		policeman policemanScript;
		// Misc type 16 has its policeman component initialised once, at spawn time.
		switch(miscType)
		{
		case 16:
			policemanScript = spawnedPrefab.GetComponent<policeman>();
			policemanScript.InitializePoliceman();
			break;
		}
	}
	
	public void SpawnPeopleObjToPool (int peopleType)
	{
		GameObject spawnedPrefab = (GameObject)Instantiate(commandCenterScript.peoplePrefab[peopleType]);
		spawnedPrefab.name = commandCenterScript.peoplePrefab[peopleType].name;
		spawnedPrefab.transform.parent = commandCenterScript.peopleTypeParent[peopleType];
	}
	
	public void SpawnPowerUpObjToPool (int powerUpType)
	{
		// Power-up types index commandCenter.powerUpPrefab and powerUpTypeParent, so the ranges
		// used in SpawnPoolInGame, which reach 16, need at least 17 entries there.
		GameObject spawnedPrefab = (GameObject)Instantiate(commandCenterScript.powerUpPrefab[powerUpType]);
		spawnedPrefab.name = commandCenterScript.powerUpPrefab[powerUpType].name;
		spawnedPrefab.transform.parent = commandCenterScript.powerUpTypeParent[powerUpType];
	}
}
