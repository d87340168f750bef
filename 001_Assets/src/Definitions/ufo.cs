/*
 * Flies a UFO over the road blocks in the command center's roadList, placing each waypoint at
 * random in the local space of the block at targetRoadListIndex. An approach phase steps that
 * index up on each arrival. An attack phase steps it down on a random timer while firing rays that
 * kill cars or dropping drones. Speed eases down before a waypoint change and back up after it,
 * while rotation blends between random tilts. Setup must run before FixedUpdate; Damaged lowers
 * health and fills the life bar, and DisableUFO frees the object's slot.
 */
using UnityEngine;

public class ufo : MonoBehaviour
{
	public shoppingCart shoppingCartScript;
	private randomNumPool randomNumPoolScript;
	
	public GameObject targetRoadBlock;
	public road targetRoadBlockScript;
	
	public Transform ufoMesh;
	private float rotSpeed;
	
	public LineRenderer rayRenderer;
	
	public float health = 5;
	
	public level_a51 level_a51Script;
	
	public Transform lifeDisplay;
	public Transform lifeDisplayBar;
	
	public SphereCollider myCollider;
	
	private commandCenter commandCenterScript;
	
	private int layerMask = 1 << 13;
	
	/// <summary>
	/// targetPos is the current waypoint, and lastUFOPos is where the current leg began;
	/// NewRandomTarget reuses the leg vector between them.
	/// </summary>
	public Vector3 targetPos;
	public Vector3 lastUFOPos;
	private Vector3 nextTargetPos;
	
	private bool isGoingToStartPos;
	
	private bool isChangingTarget;
	
	private int targetRoadListIndex;
	
	/// <summary>
	/// Maximum distance moved per physics step, passed straight to MoveTowards.
	/// </summary>
	public float currentSpeed = 1;
	
	private float nextMoveCloserTime = 5;
	
	private float nextShootTime;
	private Vector3 shootTargetPos;
	
	private float rayRendererEndTime;
	
	private Rigidbody myRigidbody;
	
	private bool isGameEnd;
	
	private Transform mainCamera;
	
	private bool canStartMoving;
	
	private Quaternion targetRot = Quaternion.identity;
	
	private bool newTargetNeeded;
	private float changeTargetTime;
	
	private bool isChangingRot;
	private Quaternion nextTargetRot;
	private Quaternion lastTargetRot;
	
	private bool isDisabled;
	
	/// <summary>
	/// levelChangeReached latches once the target block is a level-change road; from then on the
	/// block stays fixed and only one final ray is fired.
	/// </summary>
	private bool levelChangeReached, levelChangeDeathShotFired;
	
	public void Setup()
	{
		isDisabled = false;
		
		myRigidbody = rigidbody;
		
		mainCamera = Camera.main.transform;
		
		rotSpeed = rotSpeed * Time.deltaTime;
		
		health = level_a51Script.UFOStartHealth;
		
		commandCenterScript = shoppingCartScript.commandCenterScript;
			
		rigidbody.isKinematic = true;
		
		canStartMoving = false;
		
		randomNumPoolScript = commandCenterScript.gameManagerScript.randomNumPoolScript;
		isGoingToStartPos = true;
		targetRoadListIndex = 0;
		
		NewRandomTarget();
		
		NewRandomRot();
		
		rayRenderer.enabled = false;
		
		lifeDisplay.gameObject.SetActive(true);
		lifeDisplayBar.localScale = new Vector3(0,1,1);
	}
	
	void FixedUpdate () {
		if (canStartMoving)
		{
			// When the cart dies, the UFO retargets once to the second-to-last road block, and
			// isGameEnd stops all further shots.
			if (shoppingCartScript.isDead && !isGameEnd)
			{
				isGameEnd = true;
				
				targetRoadListIndex = commandCenterScript.roadList.Count - 2;
				targetRoadBlock = commandCenterScript.roadList[commandCenterScript.roadList.Count - 2];
				targetRoadBlockScript = targetRoadBlock.GetComponent<road>();
				
				NewRandomTarget();
			}
			
			// roadList can shift under the fixed index; when the entry no longer matches the
			// current block, the retarget waits a random 0 to 1 second.
			if (!newTargetNeeded && commandCenterScript.roadList[targetRoadListIndex] != targetRoadBlock)
			{
				newTargetNeeded = true;
				changeTargetTime = Time.time + randomNumPoolScript.GetRandomNormalized(0f,1f);
			}
			if (newTargetNeeded && Time.time > changeTargetTime)
			{
				NewRandomTarget();
			}
			
			
			// Attack phase: each timer expiry lowers the index, bringing the UFO to earlier
			// blocks. Below 1 it returns to approach at index 2, e.g. 4, 3, 2, 1, then 2.
			if (isGoingToStartPos == false && Time.time > nextMoveCloserTime)
			{			
				targetRoadListIndex--;
				if (targetRoadListIndex < 1)
				{
					isGoingToStartPos = true;
					targetRoadListIndex = 2;
				}
				else
				{
					nextMoveCloserTime = Time.time + randomNumPoolScript.GetRandomRange(4,14);
				}
				NewRandomTarget();
			}
			
			if (isChangingTarget)
			{
				// Before a new waypoint is committed the speed decays, by 0.8 per step with a 0.02
				// s step. The switch happens once speed drops below 0.2, or below 0.1 in the
				// attack phase, where the factor is 0.9.
				if (isGoingToStartPos)
				{
					if (currentSpeed > 0.2f)
					{
						currentSpeed = currentSpeed * 40f * Time.deltaTime;
					}
					else
					{
						isChangingTarget = false;
						targetPos = nextTargetPos;
						lastUFOPos = myRigidbody.position;
					}
				}
				else
				{
					if (currentSpeed > 0.1f)
					{
						currentSpeed = currentSpeed * 45f * Time.deltaTime;
					}
					else
					{
						isChangingTarget = false;
						targetPos = nextTargetPos;
						lastUFOPos = myRigidbody.position;
					}
				}
			}
			else
			{			
				// With no change pending, speed grows by 1.05 per 0.02 s step until it reaches 1.
				if (currentSpeed < 1)
				{
					currentSpeed = currentSpeed * 52.5f * Time.deltaTime;
				}
			}
			
			Vector3 currentPos = Vector3.MoveTowards(myRigidbody.position, targetPos, currentSpeed);
			// In the approach phase, each arrival raises the index. Past 5, the UFO enters the
			// attack phase at index 4 with a 4 to 14 second timer.
			if (currentPos == targetPos)
			{
				if (isGoingToStartPos == true)
				{
					targetRoadListIndex++;
					if (targetRoadListIndex > 5)
					{
						isGoingToStartPos = false;
						targetRoadListIndex = 4;
						nextMoveCloserTime = Time.time + randomNumPoolScript.GetRandomRange(4,14);
					}
				}
				NewRandomTarget();
			}
			
			myRigidbody.MovePosition(currentPos);
			
			// rotSpeed is the Slerp fraction from lastTargetRot to targetRot and rises 0.5 per
			// second, so a blend takes 2 seconds. At the end, a pending rotation is swapped in, or
			// else the next random one is requested.
			if (isChangingRot)
			{
				if (rotSpeed < 1f)
				{
					rotSpeed = rotSpeed + 0.5f * Time.deltaTime;
				}
				else
				{
					isChangingRot = false;
					lastTargetRot = targetRot;
					targetRot = nextTargetRot;
					rotSpeed = 0;
				}
			}
			else
			{
				if (rotSpeed < 1f)
				{
					rotSpeed = rotSpeed + 0.5f * Time.deltaTime;
				}
				else
				{
					NewRandomRot();
				}
			}
			myRigidbody.MoveRotation(Quaternion.Slerp(lastTargetRot, targetRot, rotSpeed));
			
			ufoMesh.Rotate(0,Time.deltaTime*300f,0);
						
			// Fires only in the attack phase and never after the cart's death. Game mode 0 uses
			// rays until level_a51's drone checkpoint and drones after it; other modes choose by
			// coin flip.
			if (!isGameEnd && Time.time > nextShootTime && !isGoingToStartPos)
			{
				if (levelChangeReached)
				{
					if (!levelChangeDeathShotFired)
					{
						levelChangeDeathShotFired = true;
						ShootRay();
					}
				}
				else
				{
					if (commandCenterScript.gameManagerScript.gameMode == 0)
					{
						if (commandCenterScript.gameManagerScript.checkpoint < level_a51Script.droneAttackCheckpoint)
						{
							ShootRay();
						}
						else
						{
							SpawnDrone();
						}
					}
					else
					{
						if (commandCenterScript.randomNumPoolScript.GetRandomBool())
						{
							ShootRay();
						}
						else
						{
							SpawnDrone();
						}
					}
				}
			}
			
			if (rayRenderer.enabled)
			{
				// The beam lasts 1 second, with its start following the UFO; hiding it also stops
				// the audio.
				if (Time.time > rayRendererEndTime)
				{
					audio.Stop();
					rayRenderer.enabled = false;
				}
				else
				{
					rayRenderer.SetPosition(0,myRigidbody.position);
				}
			}
			
			lifeDisplay.LookAt(mainCamera);
		}
		else
		{
			// The first step after Setup only sets this flag.
			canStartMoving = true;
		}
	}
	
	void ShootRay()
	{
		if (levelChangeReached)
		{
			// The target is a path marker moved sideways by GetRandomRange(-7,7) along its local
			// X. After the level change the marker comes from 2 to 9. Over index 1 it starts at 2,
			// and otherwise it runs from 1 to Length-2.
			shootTargetPos = targetRoadBlockScript.pathTargets[randomNumPoolScript.GetRandomRange(2,9)].TransformPoint(randomNumPoolScript.GetRandomRange(-7,7),0f,0f);
		}
		else
		{
			if (targetRoadListIndex == 1)
			{
				shootTargetPos = targetRoadBlockScript.pathTargets[randomNumPoolScript.GetRandomRange(2,targetRoadBlockScript.pathTargets.Length-1)].TransformPoint(randomNumPoolScript.GetRandomRange(-7,7),0f,0f);
			}
			else
			{
				shootTargetPos = targetRoadBlockScript.pathTargets[randomNumPoolScript.GetRandomRange(1,targetRoadBlockScript.pathTargets.Length-2)].TransformPoint(randomNumPoolScript.GetRandomRange(-7,7),0f,0f);
			}
		}
		
		RaycastHit ltHit;
		// A radius-2 cast of length 0.01 works as an overlap test at the impact point on layer 13;
		// every hit collider is expected to have a car component.
		if (Physics.SphereCast(shootTargetPos, 2, Vector3.up, out ltHit, 0.01f, layerMask))
		{
			GameObject hitObj = ltHit.collider.gameObject;
			
			car carScript = hitObj.GetComponent<car>();
			
			if (!carScript.isDead)
			{
				carScript.CarDeath();
			
				// Cars that are already dead are skipped; bikes get half the explosion force of
				// other cars.
				if (carScript.isBike)
				{
					ltHit.collider.rigidbody.AddExplosionForce (500,shootTargetPos,10f,2f);
				}
				else
				{
					ltHit.collider.rigidbody.AddExplosionForce (1000,shootTargetPos,10f,2f);
				}
			}
		}

        level_a51Script.SpawnExplosion(true, shootTargetPos, true, targetRoadBlockScript);
		
		//LineRenderer use
		rayRenderer.enabled = true;
		rayRendererEndTime = Time.time + 1f;
		rayRenderer.SetPosition(0,myRigidbody.position);
		rayRenderer.SetPosition(1,shootTargetPos);
		
		nextShootTime = Time.time + randomNumPoolScript.GetRandomRange(3,6);
	}

    private void SpawnDrone() {
        // The drone appears at the block's last marker and is aimed at the one before it.
        int markerNum = targetRoadBlockScript.pathTargets.Length - 1;
        shootTargetPos = targetRoadBlockScript.pathTargets[markerNum].TransformPoint(randomNumPoolScript.GetRandomRange(-7,7),0f,0f);
        nextShootTime = Time.time + randomNumPoolScript.GetRandomRange(2,5);

        GameObject spawnedObj = null;
        int vacantObjCount = commandCenterScript.miscObjTypeVancant[4].Count;

        // Reuses the last vacant slot in list 4, removing it, or else grows that list's parent by
        // one object and takes its newest child.
        if (vacantObjCount > 0) {
            int lastVacantIndex = commandCenterScript.miscObjTypeVancant[4][vacantObjCount - 1];
            spawnedObj = commandCenterScript.miscTypeParent[4].GetChild(lastVacantIndex).gameObject;
            commandCenterScript.miscObjTypeVancant[4].RemoveAt(vacantObjCount - 1);
        }
        else {
			targetRoadBlockScript.levelSettingsScript.SpawnMiscObjToPool(4);
			spawnedObj = commandCenterScript.miscTypeParent[4].GetChild(commandCenterScript.miscTypeParent[4].childCount - 1).gameObject;
		}

        spawnedObj.SetActive(true);
		spawnedObj.rigidbody.position = new Vector3(shootTargetPos.x, shootTargetPos.y + 1f, shootTargetPos.z);
		drone spawnedDroneScript = spawnedObj.GetComponent<drone>();
        spawnedDroneScript.currentRoadBlockScript = targetRoadBlockScript;
        spawnedDroneScript.level_a51Script = level_a51Script;

        spawnedDroneScript.targetMarkerNum = markerNum - 1;
        spawnedDroneScript.shoppingCartScript = shoppingCartScript;
        // A cart 5 or more units sideways from its target gives the drone a 7.2 offset on the
        // cart's side, e.g. x of -6 gives -7.2; otherwise the offset is 0.
        if (Mathf.Abs(shoppingCartScript.relativePosFromTarget.x) >= 5) {
            if (shoppingCartScript.relativePosFromTarget.x < 0) {
                spawnedDroneScript.fixedOffset = -7.2f;
            }
            else {
                spawnedDroneScript.fixedOffset = 7.2f;
            }
        }
        else {
            spawnedDroneScript.fixedOffset = 0;
        }
        spawnedDroneScript.Setup();
        audio.Play();

        rayRenderer.enabled = true;
        // Sets the beam width to 2; ShootRay never sets width, so its rays use the last width set.
        rayRenderer.SetWidth(2f, 2f);
        rayRendererEndTime = Time.time + 1f;
        rayRenderer.SetPosition(0, myRigidbody.position);
        rayRenderer.SetPosition(1, shootTargetPos);
	}
	
	void NewRandomTarget()
	{			
		newTargetNeeded = false;
		
		if (!levelChangeReached)
		{			
			//Changing target pos
			targetRoadBlock = commandCenterScript.roadList[targetRoadListIndex];
			targetRoadBlockScript = targetRoadBlock.GetComponent<road>();
			
			if (targetRoadBlockScript.isLevelChangeRoad)
			{
				levelChangeReached = true;
			}
			
			// The collider grows with the index, e.g. index 4 gives radius 9.
			myCollider.radius = 5 + targetRoadListIndex;
		}
		
		// Local waypoint: draws of 2, 5 and 6 give (8, 15, 18) from the scales 4, 3 and 3.
		nextTargetPos = targetRoadBlock.transform.TransformPoint(randomNumPoolScript.GetRandomRange(-5,5) * 4f, randomNumPoolScript.GetRandomRange(4,13) * 3f, randomNumPoolScript.GetRandomRange(5,12) * 3f);
		
		isChangingTarget = true;
		
		// Until FixedUpdate commits nextTargetPos, the UFO keeps moving along the old leg, since
		// the target becomes the current position plus that leg's vector.
		targetPos = myRigidbody.position + (targetPos - lastUFOPos);
		
		NewRandomRot();
	}
	
	void NewRandomRot()
	{
		//Changing target rot
		isChangingRot = true;
		// All three axes get the same multiple of 10 degrees, e.g. -3 gives (-30, -30, -30).
		nextTargetRot = Quaternion.Euler(Vector3.one * randomNumPoolScript.GetRandomRange(-4,4) * 10f);
	}
	
	public void Damaged()
	{
		health--;	
		
		// The bar fills with the fraction of health lost, e.g. start 5 and health 4 gives 0.2.
		lifeDisplayBar.localScale = new Vector3(1 - (health / level_a51Script.UFOStartHealth), 1, 1);
		commandCenterScript.ShowPowIcon(myRigidbody.position);
	}
	
	public void DisableUFO() {
        // Acts once until Setup clears the flag. The parent's sibling index picks the vacant list,
        // and the UFO's own index is the slot freed there.
        if (isDisabled == false) {
			isDisabled = true;

            commandCenterScript.PlaySoundEffects(commandCenterScript.explosionClip[2], 1);
            level_a51Script.SpawnExplosion( false, myRigidbody.position, false, targetRoadBlockScript);

			rayRenderer.enabled = false;
			
			audio.Stop();
			
			lifeDisplay.gameObject.SetActive(false);

            commandCenterScript.ShowPowIcon(myRigidbody.position);

            commandCenterScript.miscObjTypeVancant[transform.parent.GetSiblingIndex()].Add(transform.GetSiblingIndex());
            gameObject.SetActive(false);
		}
	}
}
