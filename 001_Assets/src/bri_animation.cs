/*
 * Sets up and triggers collapsing bridge pieces for several road layouts. InitializeBridge caches
 * the transform, each body's hinge, the road and the command center, and it must run before the
 * other methods. Reboot makes the pieces kinematic at their rest poses and randomly picks a hinge
 * setup or actionSelected. ActivateRigidbody then releases the pieces, with forces chosen by
 * myRoadType and actionSelected. ExplosionSpray takes an effect from the shared pool, or spawns
 * one, and detonates it at a point.
 */
using UnityEngine;

public class bri_animation : MonoBehaviour
{
	/// <summary>
	/// Reboot resets pieces only when this is set, and it re-enables it.
	/// </summary>
	public GameObject activateTrigger;
	public Rigidbody[] myRigidbodies;
	/// <summary>
	/// Cases 0 to 6 are handled. Case 6 does nothing in either Reboot or ActivateRigidbody.
	/// </summary>
	public int myRoadType;
	public Transform myTransform;
	/// <summary>
	/// Shares indices with myRigidbodies. Entry i is the hinge on body i, or null when it has none.
	/// Missing hinges are added on demand.
	/// </summary>
	public HingeJoint[] myHingeJoints;
	public road roadScript;
	/// <summary>
	/// Chosen in Reboot for road types 2, 3 and 4, and read by ActivateRigidbody to pick how the
	/// pieces are thrown.
	/// </summary>
	public int actionSelected;
	/// <summary>
	/// Only read for road type 5, where it gives a chance that all four pieces drop together.
	/// </summary>
	public bool babyIsOnTop;
	public commandCenter commandCenterScript;
	
	public void InitializeBridge()
	{
		myTransform=transform;
		// Sized to match myRigidbodies so both arrays use the same index. A body without a hinge
		// leaves null.
		myHingeJoints = new HingeJoint[myRigidbodies.Length];
		for(int i=0; i<myRigidbodies.Length; i++)
		{
			myHingeJoints[i]=myRigidbodies[i].hingeJoint;
		}
		roadScript=transform.GetComponent<road>();
		commandCenterScript=roadScript.levelSettingsScript.commandCenterScript;
	}
	
	
	public void Reboot()
	{
		// Stops anything scheduled with Invoke on this component before the reuse, so it can't
		// fire afterwards.
		CancelInvoke();
		if(activateTrigger!=null)
		{
			activateTrigger.SetActive(true);
			// Every case puts the pieces back at their rest local pose and makes them kinematic,
			// so they hold still until ActivateRigidbody.
			switch(myRoadType)
			{
			case 0:
				myRigidbodies[0].isKinematic=true;
				myRigidbodies[0].transform.localPosition=Vector3.forward*1.5f;
				myRigidbodies[0].transform.localRotation=Quaternion.identity;
				// The piece sits at local z 1.5 and is hinged at a random end. At the far end,
				// anchor z 59.4 plus 1.5 gives the connected z of 60.9. At the near end, anchor 0
				// plus 1.5 gives 1.5. Either way the joint starts with no offset.
				if(commandCenterScript.randomNumPoolScript.GetRandomBool())
				{
					if(myHingeJoints[0]==null)
					{
						myHingeJoints[0]=myRigidbodies[0].gameObject.AddComponent<HingeJoint>();
						// Turning auto-configuration off keeps the connected anchor set below from
						// being recomputed.
						myHingeJoints[0].autoConfigureConnectedAnchor=false;
					}
					myHingeJoints[0].anchor=new Vector3(0,-2.75f,59.4f);
					myHingeJoints[0].connectedAnchor=myTransform.TransformPoint(0,-2.75f,60.9f);
					// Infinite break limits mean this hinge never snaps.
					myHingeJoints[0].breakForce=Mathf.Infinity;
					myHingeJoints[0].breakTorque=Mathf.Infinity;
				}
				else
				{
					if(myHingeJoints[0]==null)
					{
						myHingeJoints[0]=myRigidbodies[0].gameObject.AddComponent<HingeJoint>();
						myHingeJoints[0].autoConfigureConnectedAnchor=false;
					}
					myHingeJoints[0].anchor=Vector3.down*2.75f;
					myHingeJoints[0].connectedAnchor=myTransform.TransformPoint(0,-2.75f,1.5f);
					myHingeJoints[0].breakForce=Mathf.Infinity;
					myHingeJoints[0].breakTorque=Mathf.Infinity;
				}
				break;
			case 1:
				myRigidbodies[0].isKinematic=true;
				myRigidbodies[0].transform.localPosition=Vector3.forward*1.5f;
				myRigidbodies[0].transform.localRotation=Quaternion.identity;
				if(commandCenterScript.randomNumPoolScript.GetRandomBool())
				{
					if(myHingeJoints[0]==null)
					{
						myHingeJoints[0]=myRigidbodies[0].gameObject.AddComponent<HingeJoint>();
						myHingeJoints[0].autoConfigureConnectedAnchor=false;
					}
					myHingeJoints[0].anchor=new Vector3(0,-2.75f,59.4f);
					myHingeJoints[0].connectedAnchor=myTransform.TransformPoint(0,-2.75f,60.9f);
					myHingeJoints[0].breakForce=Mathf.Infinity;
					myHingeJoints[0].breakTorque=Mathf.Infinity;
				}
				else
				{
					if(myHingeJoints[0]==null)
					{
						myHingeJoints[0]=myRigidbodies[0].gameObject.AddComponent<HingeJoint>();
						myHingeJoints[0].autoConfigureConnectedAnchor=false;
					}
					myHingeJoints[0].anchor=Vector3.down*2.75f;
					myHingeJoints[0].connectedAnchor=myTransform.TransformPoint(0,-2.75f,1.5f);
					myHingeJoints[0].breakForce=Mathf.Infinity;
					myHingeJoints[0].breakTorque=Mathf.Infinity;
				}
				break;
			case 2:
				myRigidbodies[0].isKinematic=true;
				// Both halves rest at local z 21.5.
				myRigidbodies[0].transform.localPosition=Vector3.forward*21.5f;
				myRigidbodies[0].transform.localRotation=Quaternion.identity;
				myRigidbodies[1].isKinematic=true;
				myRigidbodies[1].transform.localPosition=Vector3.forward*21.5f;
				myRigidbodies[1].transform.localRotation=Quaternion.identity;
				// For road type 2, ActivateRigidbody reads 0 as the first piece, 1 as the second
				// and 2 as both.
				actionSelected=commandCenterScript.randomNumPoolScript.GetRandomRange(0,2);
				break;
			case 3:
				myRigidbodies[0].isKinematic=true;
				myRigidbodies[0].transform.localPosition=Vector3.zero;
				myRigidbodies[0].transform.localRotation=Quaternion.identity;
				// Results 0 and 1 zero the break limits of an existing hinge so the piece comes
				// loose. Result 2 keeps an unbreakable hinge, and result 3 keeps one that breaks
				// at 400.
				switch(commandCenterScript.randomNumPoolScript.GetRandomRange(0,3))
				{
				case 0:
					if(myHingeJoints[0]!=null)
					{
						// Puts the connected point at the anchor's current world position, so the
						// joint starts with no offset.
						myHingeJoints[0].connectedAnchor=myTransform.TransformPoint(myHingeJoints[0].anchor);
						myHingeJoints[0].breakForce=0;
						myHingeJoints[0].breakTorque=0;
					}
					actionSelected=0;
					break;
				case 1:
					if(myHingeJoints[0]!=null)
					{
						myHingeJoints[0].connectedAnchor=myTransform.TransformPoint(myHingeJoints[0].anchor);
						myHingeJoints[0].breakForce=0;
						myHingeJoints[0].breakTorque=0;
					}
					actionSelected=1;
					break;
				case 2:
					if(myHingeJoints[0]==null)
					{
						myHingeJoints[0]=myRigidbodies[0].gameObject.AddComponent<HingeJoint>();
						myHingeJoints[0].autoConfigureConnectedAnchor=false;
						// Only a newly added hinge has its anchor z moved to 60, while x and y
						// keep their defaults. A reused hinge keeps its earlier anchor.
						myHingeJoints[0].anchor=new Vector3(myHingeJoints[0].anchor.x,myHingeJoints[0].anchor.y,60);
					}
					myHingeJoints[0].connectedAnchor=myTransform.TransformPoint(myHingeJoints[0].anchor);
					myHingeJoints[0].breakForce=Mathf.Infinity;
					actionSelected=2;
					break;
				case 3:
					if(myHingeJoints[0]==null)
					{
						myHingeJoints[0]=myRigidbodies[0].gameObject.AddComponent<HingeJoint>();
						myHingeJoints[0].autoConfigureConnectedAnchor=false;
						myHingeJoints[0].anchor=new Vector3(myHingeJoints[0].anchor.x,myHingeJoints[0].anchor.y,60);
					}
					myHingeJoints[0].connectedAnchor=myTransform.TransformPoint(myHingeJoints[0].anchor);
					myHingeJoints[0].breakForce=400;
					actionSelected=3;
					break;
				}
				break;
			case 4:
				myRigidbodies[0].isKinematic=true;
				myRigidbodies[0].transform.localPosition=Vector3.zero;
				myRigidbodies[0].transform.localRotation=Quaternion.identity;
				// Set up the same way as road type 3. ActivateRigidbody blasts it from the
				// opposite side in x.
				switch(commandCenterScript.randomNumPoolScript.GetRandomRange(0,3))
				{
				case 0:
					if(myHingeJoints[0]!=null)
					{
						myHingeJoints[0].connectedAnchor=myTransform.TransformPoint(myHingeJoints[0].anchor);
						myHingeJoints[0].breakForce=0;
						myHingeJoints[0].breakTorque=0;
					}
					actionSelected=0;
					break;
				case 1:
					if(myHingeJoints[0]!=null)
					{
						myHingeJoints[0].connectedAnchor=myTransform.TransformPoint(myHingeJoints[0].anchor);
						myHingeJoints[0].breakForce=0;
						myHingeJoints[0].breakTorque=0;
					}
					actionSelected=1;
					break;
				case 2:
					if(myHingeJoints[0]==null)
					{
						myHingeJoints[0]=myRigidbodies[0].gameObject.AddComponent<HingeJoint>();
						myHingeJoints[0].autoConfigureConnectedAnchor=false;
						myHingeJoints[0].anchor=new Vector3(myHingeJoints[0].anchor.x,myHingeJoints[0].anchor.y,60);
					}
					myHingeJoints[0].connectedAnchor=myTransform.TransformPoint(myHingeJoints[0].anchor);
					myHingeJoints[0].breakForce=Mathf.Infinity;
					actionSelected=2;
					break;
				case 3:
					if(myHingeJoints[0]==null)
					{
						myHingeJoints[0]=myRigidbodies[0].gameObject.AddComponent<HingeJoint>();
						myHingeJoints[0].autoConfigureConnectedAnchor=false;
						myHingeJoints[0].anchor=new Vector3(myHingeJoints[0].anchor.x,myHingeJoints[0].anchor.y,60);
					}
					myHingeJoints[0].connectedAnchor=myTransform.TransformPoint(myHingeJoints[0].anchor);
					myHingeJoints[0].breakForce=400;
					actionSelected=3;
					break;
				}
				break;
			case 5:
				myRigidbodies[0].isKinematic=true;
				myRigidbodies[0].transform.localPosition=Vector3.zero;
				myRigidbodies[0].transform.localRotation=Quaternion.identity;
				myRigidbodies[1].isKinematic=true;
				myRigidbodies[1].transform.localPosition=Vector3.zero;
				myRigidbodies[1].transform.localRotation=Quaternion.identity;
				myRigidbodies[2].isKinematic=true;
				// The first two pieces rest at the local origin and the last two rest 30 units
				// forward.
				myRigidbodies[2].transform.localPosition=Vector3.forward*30f;
				myRigidbodies[2].transform.localRotation=Quaternion.identity;
				myRigidbodies[3].isKinematic=true;
				myRigidbodies[3].transform.localPosition=Vector3.forward*30f;
				myRigidbodies[3].transform.localRotation=Quaternion.identity;
				break;
			case 6:
				break;
			}
		}
	}
	
	/// <summary>
	/// Releases the pieces prepared by Reboot by turning off isKinematic. For most types it also
	/// adds an explosion force of radius 100 at a point in road space.
	/// </summary>
	public void ActivateRigidbody()
	{
		switch(myRoadType)
		{
		case 0:
			myRigidbodies[0].isKinematic=false;
			break;
		case 1:
			myRigidbodies[0].isKinematic=false;
			break;
		case 2:
			switch(actionSelected)
			{
			case 0:
				myRigidbodies[0].isKinematic=false;
				// Each piece is blasted from a random point 5 below and 30 along the road: piece 0
				// from x -5 to -2, piece 1 from x 2 to 5.
				myRigidbodies[0].AddExplosionForce(4000,myTransform.TransformPoint(commandCenterScript.randomNumPoolScript.GetRandomRange(-5,-2),-5,30),100);
				break;
			case 1:
				myRigidbodies[1].isKinematic=false;
				myRigidbodies[1].AddExplosionForce(4000,myTransform.TransformPoint(commandCenterScript.randomNumPoolScript.GetRandomRange(2,5),-5,30),100);
				break;
			case 2:
				myRigidbodies[0].isKinematic=false;
				myRigidbodies[1].isKinematic=false;
				myRigidbodies[0].AddExplosionForce(4000,myTransform.TransformPoint(commandCenterScript.randomNumPoolScript.GetRandomRange(-5,-2),-5,30),100);
				myRigidbodies[1].AddExplosionForce(4000,myTransform.TransformPoint(commandCenterScript.randomNumPoolScript.GetRandomRange(2,5),-5,30),100);
				break;
			}
			break;
		case 3:
			switch(actionSelected)
			{
			case 0:
				myRigidbodies[0].isKinematic=false;
				// Blasts with 7000 from 5 above at x 3, at either the start (z 0) or the end (z
				// 60) of the span.
				if(commandCenterScript.randomNumPoolScript.GetRandomBool())
				{
					myRigidbodies[0].AddExplosionForce(7000,myTransform.TransformPoint(3f,5,0),100);
				}
				else
				{
					myRigidbodies[0].AddExplosionForce(7000,myTransform.TransformPoint(3f,5,60),100);
				}
				break;
			case 1:
				myRigidbodies[0].isKinematic=false;
				// Cases 1 to 3 blast from 20 above a random point with z from 25 to 34. Case 1
				// uses 3000. Cases 2 and 3 use 5000 and differ only in the hinge Reboot built.
				myRigidbodies[0].AddExplosionForce(3000,myTransform.TransformPoint(commandCenterScript.randomNumPoolScript.GetRandomRange(-4,0),20,commandCenterScript.randomNumPoolScript.GetRandomRange(25,34)),100);
				break;
			case 2:
				myRigidbodies[0].isKinematic=false;
				myRigidbodies[0].AddExplosionForce(5000,myTransform.TransformPoint(commandCenterScript.randomNumPoolScript.GetRandomRange(-4,0),20,commandCenterScript.randomNumPoolScript.GetRandomRange(25,34)),100);
				break;
			case 3:
				myRigidbodies[0].isKinematic=false;
				myRigidbodies[0].AddExplosionForce(5000,myTransform.TransformPoint(commandCenterScript.randomNumPoolScript.GetRandomRange(-4,0),20,commandCenterScript.randomNumPoolScript.GetRandomRange(25,34)),100);
				break;
			}
			break;
		case 4:
			switch(actionSelected)
			{
			case 0:
				myRigidbodies[0].isKinematic=false;
				if(commandCenterScript.randomNumPoolScript.GetRandomBool())
				{
					// The mirror of road type 3, blasting from x -3.
					myRigidbodies[0].AddExplosionForce(7000,myTransform.TransformPoint(-3f,5,0),100);
				}
				else
				{
					myRigidbodies[0].AddExplosionForce(7000,myTransform.TransformPoint(-3f,5,60),100);
				}
				break;
			case 1:
				myRigidbodies[0].isKinematic=false;
				myRigidbodies[0].AddExplosionForce(3000,myTransform.TransformPoint(commandCenterScript.randomNumPoolScript.GetRandomRange(0,4),20,commandCenterScript.randomNumPoolScript.GetRandomRange(25,34)),100);
				break;
			case 2:
				myRigidbodies[0].isKinematic=false;
				myRigidbodies[0].AddExplosionForce(5000,myTransform.TransformPoint(commandCenterScript.randomNumPoolScript.GetRandomRange(0,4),20,commandCenterScript.randomNumPoolScript.GetRandomRange(25,34)),100);
				break;
			case 3:
				myRigidbodies[0].isKinematic=false;
				myRigidbodies[0].AddExplosionForce(5000,myTransform.TransformPoint(commandCenterScript.randomNumPoolScript.GetRandomRange(0,4),20,commandCenterScript.randomNumPoolScript.GetRandomRange(25,34)),100);
				break;
			}
			break;
		case 5:
			// With the baby on top, a draw from GetRandomRange(0,2) that gives 0 drops all four
			// pieces and breaks any hinge. Otherwise each piece gets its own draw.
			if(babyIsOnTop && commandCenterScript.randomNumPoolScript.GetRandomRange(0,2)==0)
			{
				for(int i=0; i<4; i++)
				{
					myRigidbodies[i].isKinematic=false;
					if(myHingeJoints[i]!=null)
					{
						myHingeJoints[i].breakForce=0;
						// The connected point is set to the anchor's world position in the piece's
						// own space.
						myHingeJoints[i].connectedAnchor=myRigidbodies[i].transform.TransformPoint(myHingeJoints[i].anchor);
					}
				}
			}
			else
			{
				for(int i=0; i<4; i++)
				{
					if(commandCenterScript.randomNumPoolScript.GetRandomRange(0,2)==0)
					{
						myRigidbodies[i].isKinematic=false;
						// A released piece either keeps a weak hinge that breaks at 20 or has its
						// existing hinge broken.
						if(commandCenterScript.randomNumPoolScript.GetRandomBool())
						{
							if(myHingeJoints[i]==null)
							{
								myHingeJoints[i]=myRigidbodies[i].gameObject.AddComponent<HingeJoint>();
								myHingeJoints[i].autoConfigureConnectedAnchor=false;
								// New hinges are anchored at z 31.39656 along the piece. Existing
								// hinges keep their anchor.
								myHingeJoints[i].anchor=new Vector3(myHingeJoints[i].anchor.x,myHingeJoints[i].anchor.y,31.39656f);
							}
							myHingeJoints[i].connectedAnchor=myRigidbodies[i].transform.TransformPoint(myHingeJoints[i].anchor);
							myHingeJoints[i].breakForce=20;
						}
						else
						{
							if(myHingeJoints[i]!=null)
							{
								myHingeJoints[i].breakForce=0;
								myHingeJoints[i].connectedAnchor=myRigidbodies[i].transform.TransformPoint(myHingeJoints[i].anchor);
							}
						}
						// Pieces 0 and 1 are blasted from the negative-x side and pieces 2 and 3
						// from the positive-x side, each point taken in the piece's own space.
						if(i<2)
						{
							myRigidbodies[i].AddExplosionForce(5000,myRigidbodies[i].transform.TransformPoint(commandCenterScript.randomNumPoolScript.GetRandomRange(-4,0),20,commandCenterScript.randomNumPoolScript.GetRandomRange(25,34)),100);						}
						else
						{
							myRigidbodies[i].AddExplosionForce(5000,myRigidbodies[i].transform.TransformPoint(commandCenterScript.randomNumPoolScript.GetRandomRange(0,4),20,commandCenterScript.randomNumPoolScript.GetRandomRange(25,34)),100);
						}
					}
				}
			}
			break;
		case 6:
			break;
		}
	}
	
	/// <summary>
	/// Uses pool type 0 from the command center. When no index is vacant, it spawns a new object
	/// and takes the last child of miscTypeParent[0].
	/// </summary>
	public void ExplosionSpray(Vector3 hitPos)
	{
		GameObject tempGO=null;
		int vacantCount = commandCenterScript.miscObjTypeVancant[0].Count;
		if(vacantCount>0)
		{
			tempGO=commandCenterScript.miscTypeParent[0].GetChild(commandCenterScript.miscObjTypeVancant[0][vacantCount-1]).gameObject;
			// Taking from the end removes the used index without shifting the rest of the list.
			commandCenterScript.miscObjTypeVancant[0].RemoveAt(vacantCount-1);
		}
		else
		{
			roadScript.levelSettingsScript.SpawnMiscObjToPool(0);
			tempGO=commandCenterScript.miscTypeParent[0].GetChild(commandCenterScript.miscTypeParent[0].childCount-1).gameObject;
		}
		Detonator tempDet=tempGO.GetComponent<Detonator>();
		// The detonator gets the command center before it is placed, activated and exploded.
		tempDet.commandCenterScript=commandCenterScript;
		tempGO.transform.position=hitPos;
		tempGO.SetActive(true);
		tempDet.Explode();
	}
}
