/*
 * Holds one road segment's settings, its links to neighbouring segments and the pooled objects
 * spawned on it, and recycles the segment once the cart has left it behind. Start caches a
 * renderer, which DestructNow uses to test visibility. While the cart is alive, DestructNow either
 * retries every 0.05 s or, once the segment is off screen or the cart is more than one block
 * ahead, moves the brick wall, unlinks the segment, returns its pooled objects to the command
 * center's vacancy lists and deactivates it. Non-fixed segments also reset their barriers, pylons,
 * signs and level-7 animations, and turn off their renderers and colliders.
 */
using System.Collections.Generic;
using UnityEngine;

public class road : MonoBehaviour {

	public levelSettings levelSettingsScript;
	public road previousRoadScript;
	public road nextRoadScript;

	public bool isLevelChangeRoad;
	public bool isFixedRoad;
	
	public Vector3 nextRoadConnectionPoint;
	public float nextRoadRotation;
	
	public float roadOriginalTurnAngle;

	/// <summary>
	/// Index of this segment; DestructNow compares it with the index of the cart's current segment.
	/// </summary>
	public int roadBlock;
	/// <summary>
	/// Position within the level; a next road with value 1 makes DestructNow change the brick wall.
	/// </summary>
	public int levelRoadNum;
	public roadSpecs roadSpecsScript;
	public GameObject[] differentSideObjs;
	
	public int mfwfmspbeovn;
	public int slope;
	
	public bool hasPowerUps;
	public bool raycastPowerUps;
	public bool checkOffRoad;
	public bool hasMovingObj;
	public bool hasStaticObjs;
	public int maxStaticObjs;
	public bool hasPeopleObjs;
	public bool hasCrossingObjs;
	public bool isFixedIntervalRoad;
	public bool isTransRoad;
	
	public bool overrideTurnLimit;
	
	public int jumpHeightNormal=40000;
	public int jumpHeightOnTop=40000;
	
	/// <summary>
	/// Pooled objects placed on this segment; DestructNow hands each one back to a vacancy list
	/// using its parent's and its own sibling index.
	/// </summary>
	public List<GameObject> powerUpSpawnedList=new List<GameObject>();
	public List<GameObject> deadVehicleSpawnedList=new List<GameObject>();
	public List<GameObject> crossingSpawnedList=new List<GameObject>();
	public List<Rigidbody> peopleSpawnedList=new List<Rigidbody>();
	public List<GameObject> flameSpawnedList=new List<GameObject>();
	
	public Renderer mainRenderer;
	
	public Transform[] decoPoints;
	public Transform[] pathTargets;
	public Transform[] pathTargetsCart;
	
	public Transform[] obsticleCrossingPoints;
	public Transform[] pylonPoints;
	public Transform[] barrierPoints;
	public Transform[] signObjs;
	public GameObject specialLevelGO;
	public GameObject underWater;
	
	public specialCarPath specialCarPathScript;
	
	/// <summary>
	/// Turned off one by one when a non-fixed segment is recycled.
	/// </summary>
	public Renderer[] myRenderers;
	/// <summary>
	/// Collider objects switched on and off as a group; null entries are skipped.
	/// </summary>
	public GameObject[] myColliders;
	
	public bool hasAutoDestruct;
	public bool isActivated;
	
	void Start () {
		// Falls back to the first child's renderer when the root has none, and then needs at least
		// one child.
		mainRenderer=renderer;
		if (mainRenderer==null){
			mainRenderer=transform.GetChild(0).renderer;
		}
	}
	public void EnableRoadColliders(){
		
		for (int i = 0; i < myColliders.Length; i++) {
			if (myColliders[i]!=null)
				myColliders[i].SetActive(true);
		}
	}
	public void DisableRoadColliders(){
		for (int i = 0; i < myColliders.Length; i++) {
			if (myColliders[i]!=null)
				myColliders[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// Runs through Invoke by name and keeps rescheduling itself until the segment is recycled or
	/// the cart dies.
	/// </summary>
	void DestructNow(){
		// A dead cart cancels pending retries and leaves the segment as it is.
		if (!levelSettingsScript.commandCenterScript.shoppingCartScript.isDead ){
			// Recycles when the renderer is off screen or the cart is at least two blocks ahead;
			// for example, this block is 4 and the cart is on 6.
			if(!mainRenderer.isVisible || levelSettingsScript.commandCenterScript.shoppingCartScript.currentRoadBlockScript.roadBlock>roadBlock+1){
				if (nextRoadScript.levelRoadNum==1){
					levelSettingsScript.commandCenterScript.ChangeBrickWall(nextRoadScript.levelSettingsScript.levelNum);
				}
				
				// The wall is placed on the next road's pose, so this must run before
				// nextRoadScript is cleared below.
				if (levelSettingsScript.commandCenterScript.brickWall.gameObject.activeSelf){
					levelSettingsScript.commandCenterScript.brickWall.position=nextRoadScript.transform.position;
					levelSettingsScript.commandCenterScript.brickWall.rotation=nextRoadScript.transform.rotation;
				}
				
				// Clears the next segment's back link and both of this segment's own links.
				nextRoadScript.previousRoadScript=null;
				previousRoadScript=null;
				
				nextRoadScript=null;
				
				for (int i = 0; i < powerUpSpawnedList.Count; i++) {
					// The vacancy list is picked by the pool parent's sibling index and receives
					// the object's own sibling index, so that slot can be handed out again.
					levelSettingsScript.commandCenterScript.powerUpTypeVancant[powerUpSpawnedList[i].transform.parent.GetSiblingIndex()].Add(powerUpSpawnedList[i].transform.GetSiblingIndex());
					powerUpSpawnedList[i].SetActive(false);
				}
				
				if (powerUpSpawnedList.Count!=0)
					powerUpSpawnedList.Clear();
					
				if (peopleSpawnedList.Count!=0)	
					peopleSpawnedList.Clear();
				
				// Each listed level returns only the pool kinds it spawns; other levels return
				// nothing beyond power-ups.
				switch (levelSettingsScript.levelNum){
					case 7 : 
						for (int i = 0; i < deadVehicleSpawnedList.Count; i++) {
							// Made kinematic so physics stops moving it before deactivation.
							deadVehicleSpawnedList[i].rigidbody.isKinematic=true;
							levelSettingsScript.commandCenterScript.staticObjTypeVancant[deadVehicleSpawnedList[i].transform.parent.GetSiblingIndex()].Add(deadVehicleSpawnedList[i].transform.GetSiblingIndex());
							deadVehicleSpawnedList[i].SetActive(false);
						}
						
						for (int i = 0; i < crossingSpawnedList.Count; i++) {
							crossingSpawnedList[i].rigidbody.isKinematic=true;
							levelSettingsScript.commandCenterScript.crossingTypeVancant[crossingSpawnedList[i].transform.parent.GetSiblingIndex()].Add(crossingSpawnedList[i].transform.GetSiblingIndex());
							crossingSpawnedList[i].SetActive(false);
						}
						
						if (deadVehicleSpawnedList.Count!=0)
							deadVehicleSpawnedList.Clear();
						
						if (crossingSpawnedList.Count!=0)
							crossingSpawnedList.Clear();
					
					break;
					case 8 : 
						for (int i = 0; i < deadVehicleSpawnedList.Count; i++) {
							deadVehicleSpawnedList[i].rigidbody.isKinematic=true;
							levelSettingsScript.commandCenterScript.staticObjTypeVancant[deadVehicleSpawnedList[i].transform.parent.GetSiblingIndex()].Add(deadVehicleSpawnedList[i].transform.GetSiblingIndex());
							deadVehicleSpawnedList[i].SetActive(false);
						}
						
						if (deadVehicleSpawnedList.Count!=0)
							deadVehicleSpawnedList.Clear();
						
						for (int i = 0; i < flameSpawnedList.Count; i++) {
							levelSettingsScript.commandCenterScript.miscObjTypeVancant[flameSpawnedList[i].transform.parent.GetSiblingIndex()].Add(flameSpawnedList[i].transform.GetSiblingIndex());
							flameSpawnedList[i].SetActive(false);
						}
						
						if (flameSpawnedList.Count!=0)
							flameSpawnedList.Clear();
					
					
					break;
					case 9 : 
						for (int i = 0; i < flameSpawnedList.Count; i++) {
							levelSettingsScript.commandCenterScript.miscObjTypeVancant[flameSpawnedList[i].transform.parent.GetSiblingIndex()].Add(flameSpawnedList[i].transform.GetSiblingIndex());
							flameSpawnedList[i].SetActive(false);
						}
						
						if (flameSpawnedList.Count!=0)
							flameSpawnedList.Clear();
						
					break;
					
					case 18: 
						for (int i = 0; i < deadVehicleSpawnedList.Count; i++) {
							deadVehicleSpawnedList[i].rigidbody.isKinematic=true;
							// Drag 11 marks which objects carry a press component on child index
							// 2; that press's person is disabled before pooling.
							if (deadVehicleSpawnedList[i].rigidbody.drag==11){
								press pressScript=deadVehicleSpawnedList[i].transform.GetChild(2).GetComponent<press>();
								pressScript.DisablePerson();
							}
							levelSettingsScript.commandCenterScript.staticObjTypeVancant[deadVehicleSpawnedList[i].transform.parent.GetSiblingIndex()].Add(deadVehicleSpawnedList[i].transform.GetSiblingIndex());
							deadVehicleSpawnedList[i].SetActive(false);
						}
						
						if (deadVehicleSpawnedList.Count!=0)
							deadVehicleSpawnedList.Clear();
					break;
				}
				
				// Fixed roads skip the reset, cancel their retries and deactivate.
				if (!isFixedRoad){
					if (barrierPoints.Length!=0){
						for (int i = 0; i < barrierPoints.Length; i++) {
							// Each point's first child is the movable barrier; moving ones are
							// stopped and made kinematic, then all of them are put back on the
							// point with drag 2.
							Transform barrierTrans=barrierPoints[i].GetChild(0);
							if (!barrierTrans.rigidbody.isKinematic){
								barrierTrans.rigidbody.velocity=Vector3.zero;
								barrierTrans.rigidbody.angularVelocity=Vector3.zero;
								barrierTrans.rigidbody.isKinematic=true;
							}
							barrierTrans.rigidbody.drag=2;
							barrierTrans.localPosition=Vector3.zero;
							barrierTrans.localRotation=Quaternion.identity;
						}
					}
					
					if (pylonPoints.Length!=0){
						for (int i = 0; i < pylonPoints.Length; i++) {
							Transform pylonTrans=pylonPoints[i].GetChild(0);
							if (!pylonTrans.rigidbody.isKinematic){
								pylonTrans.rigidbody.velocity=Vector3.zero;
								pylonTrans.rigidbody.angularVelocity=Vector3.zero;
								pylonTrans.rigidbody.isKinematic=true;
								// Only pylons that were moving are made triggers again; pylons
								// that were already kinematic keep their collider mode.
								pylonTrans.collider.isTrigger=true;
							}
							pylonTrans.rigidbody.drag=1;
							pylonTrans.localPosition=Vector3.zero;
							pylonTrans.localRotation=Quaternion.identity;
						}
					}
					
					if (signObjs!=null){
						for (int i = 0; i < signObjs.Length; i++) {
							signObjs[i].rigidbody.isKinematic=true;
							signObjs[i].rigidbody.drag=6;
							signObjs[i].localPosition=Vector3.zero;
							signObjs[i].localRotation=Quaternion.identity;
						}
					}
					
					switch(levelSettingsScript.levelNum){
						case 7 :
							dia_animation dia_animationScript=specialLevelGO.GetComponent<dia_animation>();
							dia_animationScript.CancelInvoke();
							dia_animationScript.myAnimation.Stop();
							dia_animationScript.myAnimation.enabled=false;
							// Sampling each clip at time 0 rewinds the animated objects to their
							// first pose before the animations are stopped and the side road is
							// hidden.
							dia_animationScript.myAnimation.gameObject.SampleAnimation(dia_animationScript.myAnimation.clip,0);
							GameObject sideroad=dia_animationScript.sideRoadAnimationObj[dia_animationScript.sideRoadAnimationChosen];
								sideroad.SampleAnimation(sideroad.animation.clip,0);
							sideroad.animation.Stop();
							sideroad.animation.enabled=false;
							sideroad.SetActive(false);
						break;
					}
					for (int i = 0; i < myRenderers.Length; i++) {
						myRenderers[i].enabled=false;
					}
					
					// Cancels any Invoke still pending on this component before deactivation.
					CancelInvoke();
					DisableRoadColliders();
					gameObject.SetActive(false);
				}
				else{
					CancelInvoke();
					gameObject.SetActive(false);	
				}
			}
			else{
				// Not ready yet, so it checks again in 0.05 s.
				Invoke("DestructNow",0.05f);
			}
		}
		else{
			CancelInvoke();
		}
	}
	
}
