/*
 * Controls a hovering boss UFO that follows the scrolling road list. It wanders between random
 * points above a chosen road block, wobbles, and fires timed rays that kill cars near the road's
 * path targets. Setup must run before FixedUpdate, because it fetches the shared command center
 * and the random pool. Damaged lowers health and fills the damage bar. Death makes the UFO fall to
 * a point on roadList[5], wreck cars it touches, and destroy itself with an explosion on landing.
 * When the cart dies, the UFO retargets to the second-to-last road and stops shooting.
 */
using UnityEngine;

public class motherUFO : MonoBehaviour {
	// Basic Settigns
	public Transform shootPoint;
 	public LineRenderer rayRenderer;
	public GameObject dyingFlame;
	public Transform ufoMesh;
	public Transform lifeDisplay;
	public Transform lifeDisplayBar;
	commandCenter commandCenterScript;
	public shoppingCart shoppingCartScript;
	public level_a51 level_a51Script;
	public bool isDead;
	bool hasCrashed;
	float rotSpeed = 1;
	public int health = 20;
	Vector3 targetPos;
	int targetRoadDistance = 3;
	float tripLength;
	public GameObject targetRoadBlock;
	road targetRoadBlockScript;
	Quaternion targetRot = Quaternion.identity;
	float nextRotChangTime;
	float distanceToTarget;
	float nextShootTime;
	float rayRendererEndTime;
	Vector3 shootTargetPos;
	Vector3 shootTargetRot;
	public float currentSpeed = 1;
	bool isGameEnd;
	Transform mainCamera;
	Rigidbody myRigidbody;
	randomNumPool randomNumPoolScript;
	
	public bool isInSight = true;
	bool newTargetNeeded;
	int targetRoadListIndex;
	float changeTargetTime;
	bool isChangingRot;
	Quaternion nextTargetRot;
	Quaternion lastTargetRot;
	bool isChangingTarget;
	Vector3 nextTargetPos;
	public Vector3 lastUFOPos;
	
	/// <summary>
	/// 8192 is the single bit 1 &lt;&lt; 13, the same layer number that OnTriggerEnter labels as
	/// car.
	/// </summary>
	int layerMask = 8192;
	
	public void Setup () {
		commandCenterScript = shoppingCartScript.commandCenterScript;
		myRigidbody = rigidbody;
		mainCamera = Camera.main.transform;
		randomNumPoolScript = commandCenterScript.gameManagerScript.randomNumPoolScript;
		
		health = level_a51Script.motherUFOStartHealth;
		// The first shot waits 8 s after Setup.
		nextShootTime = Time.time + 8;
		
		targetRoadListIndex = 2;
		targetRoadBlock = commandCenterScript.roadList[targetRoadDistance];
		targetRoadBlockScript = targetRoadBlock.GetComponent<road>();
		// NewRandomTarget reads roadList[targetRoadListIndex], which is index 2, so that block
		// replaces the one taken from index 3 just above.
		NewRandomTarget();
		NewRandomRot();
	}
	
	void FixedUpdate () {
		if (!isDead) {
			// Runs once, when the cart first dies.
			if (shoppingCartScript.isDead && !isGameEnd) {
				isGameEnd = true;
				targetRoadDistance = commandCenterScript.roadList.Count - 2;
				targetRoadListIndex = targetRoadDistance;
				targetRoadBlock = commandCenterScript.roadList[targetRoadDistance];
				targetRoadBlockScript = targetRoadBlock.GetComponent<road>();
				NewRandomTarget();
			}
			
			// The list entry at the tracked index changes as the road advances. A new target is
			// then chosen after a random delay of GetRandomRange(0, 5) times 0.5 s.
			if (commandCenterScript.roadList[targetRoadListIndex] != targetRoadBlock && !newTargetNeeded) {
				newTargetNeeded = true;
				
				changeTargetTime = Time.time + randomNumPoolScript.GetRandomRange(0, 5)*0.5f;
			}
			if (newTargetNeeded && Time.time> changeTargetTime) {
				NewRandomTarget();
			}
			
			if (isChangingTarget) {
				// Speed changes are per-step factors. With a 0.02 s fixed step, 45*deltaTime is
				// 0.9, so speed decays from 1 to below 0.1 in about 22 steps before the pending
				// target is committed. After that, 52.5*deltaTime is 1.05, so speed regrows and
				// may end slightly above 1.
				if (currentSpeed > .1f) {
					currentSpeed *= 45*Time.deltaTime;
				}
				else {
					isChangingTarget = false;
					targetPos = nextTargetPos;
					lastUFOPos = myRigidbody.position;
				}
			}
			else if (currentSpeed < 1) {
				currentSpeed *= 52.5f*Time.deltaTime;
			}
			// currentSpeed is the distance moved per physics step.
			Vector3 tempPos = Vector3.MoveTowards(myRigidbody.position, targetPos, currentSpeed);
			myRigidbody.MovePosition(tempPos);
			// Rotation cycle: rotSpeed climbs at 0.75 per second, taking about 1.33 s to reach 1.
			// The pending rotation then becomes the target and rotSpeed restarts at 0; after the
			// next climb, NewRandomRot picks another rotation.
			if (isChangingRot) {
				if (rotSpeed < 1) {
					rotSpeed += 0.75f*Time.deltaTime;
				}
				else {
					isChangingRot = false;
					lastTargetRot = targetRot;
					targetRot = nextTargetRot;
					rotSpeed = 0;
				}
			}
			else if (rotSpeed < 1) {
				rotSpeed += 0.75f*Time.deltaTime;
			}
			else {
				NewRandomRot();
			}
			// Slerping from the previous target angle to the current one by rotSpeed gives a
			// smooth wobble.
			myRigidbody.MoveRotation(Quaternion.Slerp(lastTargetRot, targetRot, rotSpeed));
			
			
			ufoMesh.Rotate(0, Time.deltaTime*200, 0);
			if (Time.time > nextShootTime && !isGameEnd) {
				ShootRay();
			}
			if (rayRenderer.enabled) {
				if (Time.time > rayRendererEndTime) {
					audio.Stop();
					rayRenderer.enabled = false;
				}
				else {
					rayRenderer.SetPosition(0, shootPoint.position);
				}
			}
			lifeDisplay.LookAt(mainCamera);
			// The health display scale is twice the camera depth, clamped to 50 to 200; for
			// example, 40 units away gives 80.
			float lifeDisplayScale = Mathf.Clamp(mainCamera.InverseTransformPoint(lifeDisplay.position).z*2, 50, 200);
			lifeDisplay.localScale = Vector3.one * lifeDisplayScale;
		}
		else {
			if (!hasCrashed) {
				// A dead UFO falls at 50 units per second toward the targetPos set by Death, and
				// crashes once it is within 0.01 above it.
				if (myRigidbody.position.y < targetPos.y+0.01f) {
					hasCrashed = true;
					levelSettings lastRoadScript = shoppingCartScript.currentRoadBlockScript.levelSettingsScript;
					// The explosion is placed 5 units from the UFO toward the cart.
					level_a51Script.SpawnExplosion(false, (shoppingCartScript.transform.position - myRigidbody.position).normalized *5 + myRigidbody.position, false, targetRoadBlockScript);
					commandCenterScript.PlaySoundEffects(commandCenterScript.explosionClip[2], 1);
					// If the current road comes before the last fixed activation number, that
					// number is pulled down to the next road.
					if (lastRoadScript.levelRoadNum < lastRoadScript.roadFixedActivationNum[lastRoadScript.roadFixedActivationNum.Length-1]) {
						lastRoadScript.roadFixedActivationNum[lastRoadScript.roadFixedActivationNum.Length-1] = lastRoadScript.levelRoadNum+1;
					}
					Destroy(gameObject);
				}
				else {
					myRigidbody.MovePosition(Vector3.MoveTowards(myRigidbody.position, targetPos, 50*Time.deltaTime));
					myRigidbody.MoveRotation(Quaternion.Slerp(myRigidbody.rotation, targetRot, rotSpeed));
					dyingFlame.transform.position = myRigidbody.position;
				}
			}
		}
	}

	void NewRandomTarget () {
		newTargetNeeded = false;
		targetRoadBlock = commandCenterScript.roadList[targetRoadListIndex];
		targetRoadBlockScript = targetRoadBlock.GetComponent<road>();
		if (isInSight && ufoMesh.renderer.isVisible) {
			isInSight = false;
			// Targets alternate. While the UFO is marked in sight and visible, it picks a random
			// point above the block (x in multiples of 6 from GetRandomRange(-5, 5), y from
			// GetRandomRange(15, 25), z in multiples of 3) and becomes out of sight. Otherwise it
			// picks height 15 at 60 along the block's z.
			nextTargetPos = 
				targetRoadBlock.transform.TransformPoint(randomNumPoolScript.GetRandomRange(-5, 5)*6, randomNumPoolScript.GetRandomRange(15, 25), randomNumPoolScript.GetRandomRange(0, 10)*3);
		}
		else {
			isInSight = true;
			nextTargetPos = 
				targetRoadBlock.transform.TransformPoint(randomNumPoolScript.GetRandomRange(-5, 5)*6, 15, 60);
		}
		isChangingTarget = true;
		// While the UFO slows, the old target is moved to keep the previous travel vector from the
		// current position, so the UFO holds its heading until the new target is committed.
		targetPos = myRigidbody.position + (targetPos-lastUFOPos);
		NewRandomRot();
	}
	
	void NewRandomRot () {
		isChangingRot = true;
		// Uses the same angle on all three axes; for example, a draw of 1 gives Euler (10, 10,
		// 10).
		nextTargetRot = Quaternion.Euler(Vector3.one*randomNumPoolScript.GetRandomRange(-2, 2)*10);
	}
	
	void ShootRay () {
		// Aims at a path target drawn from GetRandomRange(1, Length - 2), offset along its local x
		// by GetRandomRange(-7, 7).
		shootTargetPos = targetRoadBlockScript.pathTargets[randomNumPoolScript.GetRandomRange(1, targetRoadBlockScript.pathTargets.Length-2)].TransformPoint(randomNumPoolScript.GetRandomRange(-7, 7), 0, 0);
		RaycastHit myRaycastHit;
		// A sphere cast of radius 2 and length 0.01 works as an overlap test at the impact point.
		if (Physics.SphereCast(shootTargetPos, 2, Vector3.up, out myRaycastHit, 0.01f, layerMask)) {
			GameObject tempGO = myRaycastHit.collider.gameObject;
			car tempCarScript = tempGO.GetComponent<car>();
			if (!tempCarScript.isDead) {
				tempCarScript.CarDeath();
				// Bikes get half the push given to other cars.
				if (tempCarScript.isBike) {
					myRaycastHit.collider.rigidbody.AddExplosionForce(500, shootTargetPos, 10, 2);
				}
				else {
					myRaycastHit.collider.rigidbody.AddExplosionForce(1000, shootTargetPos, 10, 2);
				}
			}
		}
		// The explosion and beam show whether or not a car was hit. The beam lasts 1 s, and the
		// next shot follows after 0.5 to 1.5 s.
		level_a51Script.SpawnExplosion(true, shootTargetPos, true, targetRoadBlockScript);
		rayRenderer.enabled = true;
		rayRendererEndTime = Time.time + 1;
		rayRenderer.SetPosition(0, shootPoint.position);
		rayRenderer.SetPosition(1, shootTargetPos);
		nextShootTime = Time.time + randomNumPoolScript.GetRandomNormalized(0.5f, 1.5f);
	}
	
	public void Damaged (){
		health--;
		// The bar's x scale is the fraction of health lost; for example, a start of 20 and health
		// of 15 gives 0.25.
		lifeDisplayBar.localScale = new Vector3(1-(float)health/(float)level_a51Script.motherUFOStartHealth, 1, 1);
		commandCenterScript.ShowPowIcon(myRigidbody.position);
	}
	
	public void Death () {
		// Does not check health. The fall then continues in FixedUpdate toward a random point on
		// roadList[5] at local height 0.
		isDead = true;
		GameObject targetRoadBlock = commandCenterScript.roadList[5];
		targetPos = targetRoadBlock.transform.TransformPoint(commandCenterScript.randomNumPoolScript.GetRandomRange(-7, 7), 0, 0);
		audio.Stop();
		level_a51Script.SpawnExplosion(false, transform.TransformPoint(0, -5, 0), false, targetRoadBlockScript);
		commandCenterScript.PlaySoundEffects(commandCenterScript.explosionClip[2], 1);
		rayRenderer.enabled = false;
		dyingFlame.SetActive(true);
		lifeDisplay.gameObject.SetActive(false);
		commandCenterScript.ShowPowIcon(myRigidbody.position);
	}
	
	void OnTriggerEnter (Collider other) {
		// Only the falling wreck destroys cars: layers 13 and 19 always, and layer 16 only when
		// the object has a rigidbody.
		if (isDead) {
			GameObject tempGO = other.gameObject;
			switch (other.gameObject.layer) {
			case 13: //car
			case 19: //street car
				car tempCarScript = tempGO.GetComponent<car>();
				tempCarScript.DisableCar();
				level_a51Script.SpawnExplosion(true, tempGO.transform.position, false, targetRoadBlockScript);
				break;
			case 16:
				if (tempGO.rigidbody != null) {
					car tempScript = tempGO.GetComponent<car>();
					tempScript.DisableCar();
					level_a51Script.SpawnExplosion(true, tempGO.transform.position, false, targetRoadBlockScript);
				}
				break;
			}
		}
	}
}
