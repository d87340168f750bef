/*
 * Walks the whole hierarchy under findContainer at Awake, deactivating every descendant and
 * sorting it into one of 32 lists by its layer. NewParent handles one level. For each child it
 * deactivates the child, appends it to the list for its layer, then recurses into that child's
 * children, so the lists fill in depth-first order with parents before children. For a child that
 * carries a levelChangeTrigger, downHill or pathTargetTrigger component, it also searches up to
 * six ancestors for the nearest one that has a road component or sits on layer 12, and stores the
 * match in a local variable.
 */
using UnityEngine;
using System.Collections.Generic;
public class findAsset : MonoBehaviour
{
	/// <summary>
	/// Root of the search; its own active state and layer are left as they are, and only its
	/// descendants are processed.
	/// </summary>
	public Transform findContainer;
	public List<GameObject> foundObjs;
	/// <summary>
	/// There is one list per layer number from 0 to 31, filled in hierarchy order; the lists must
	/// exist before Awake runs, because NewParent only appends to them.
	/// </summary>
	public List<GameObject> Layer0;
    public List<GameObject> Layer1;
    public List<GameObject> Layer2;
    public List<GameObject> Layer3;
    public List<GameObject> Layer4;
    public List<GameObject> Layer5;
    public List<GameObject> Layer6;
    public List<GameObject> Layer7;
    public List<GameObject> Layer8;
    public List<GameObject> Layer9;
    public List<GameObject> Layer10;
    public List<GameObject> Layer11;
    public List<GameObject> Layer12;
    public List<GameObject> Layer13;
    public List<GameObject> Layer14;
    public List<GameObject> Layer15;
    public List<GameObject> Layer16;
    public List<GameObject> Layer17;
    public List<GameObject> Layer18;
    public List<GameObject> Layer19;
    public List<GameObject> Layer20;
    public List<GameObject> Layer21;
    public List<GameObject> Layer22;
    public List<GameObject> Layer23;
    public List<GameObject> Layer24;
    public List<GameObject> Layer25;
    public List<GameObject> Layer26;
    public List<GameObject> Layer27;
    public List<GameObject> Layer28;
    public List<GameObject> Layer29;
    public List<GameObject> Layer30;
    public List<GameObject> Layer31;
	
	/// <summary>
	/// Shared by all recursion levels; it is reassigned at the top of every pass, and each pass
	/// reads it only before recursing.
	/// </summary>
	private Transform theChild;
	void Awake()
	{
		NewParent(findContainer, findContainer.childCount);
	}
	
	void NewParent(Transform parent, int siblingCount)
	{
		// siblingCount is the parent's child count read at call time; deactivating children does
		// not change it, so each child is visited once.
		for(int i = 0; i < siblingCount; i++)
		{
			theChild = parent.GetChild(i);
			// Deactivated before sorting; the recursion below also deactivates each descendant
			// itself, rather than only hiding it through the parent.
			theChild.gameObject.SetActive(false);
			// A GameObject layer is always between 0 and 31, so every child lands in exactly one
			// list.
			switch(theChild.gameObject.layer)
			{
			case(0):
				Layer0.Add(theChild.gameObject);
				break;
			case(1):
				Layer1.Add(theChild.gameObject);
				break;
			case(2):
				Layer2.Add(theChild.gameObject);
				break;
			case(3):
				Layer3.Add(theChild.gameObject);
				break;
			case(4):
				Layer4.Add(theChild.gameObject);
				break;
			case(5):
				Layer5.Add(theChild.gameObject);
				break;
			case(6):
				Layer6.Add(theChild.gameObject);
				break;
			case(7):
				Layer7.Add(theChild.gameObject);
				break;
			case(8):
				Layer8.Add(theChild.gameObject);
				break;
			case(9):
				Layer9.Add(theChild.gameObject);
				break;
			case(10):
				Layer10.Add(theChild.gameObject);
				break;
			case(11):
				Layer11.Add(theChild.gameObject);
				break;
			case(12):
				Layer12.Add(theChild.gameObject);
				break;
			case(13):
				Layer13.Add(theChild.gameObject);
				break;
			case(14):
				Layer14.Add(theChild.gameObject);
				break;
			case(15):
				Layer15.Add(theChild.gameObject);
				break;
			case(16):
				Layer16.Add(theChild.gameObject);
				break;
			case(17):
				Layer17.Add(theChild.gameObject);
				break;
			case(18):
				Layer18.Add(theChild.gameObject);
				break;
			case(19):
				Layer19.Add(theChild.gameObject);
				break;
			case(20):
				Layer20.Add(theChild.gameObject);
				break;
			case(21):
				Layer21.Add(theChild.gameObject);
				break;
			case(22):
				Layer22.Add(theChild.gameObject);
				break;
			case(23):
				Layer23.Add(theChild.gameObject);
				break;
			case(24):
				Layer24.Add(theChild.gameObject);
				break;
			case(25):
				Layer25.Add(theChild.gameObject);
				break;
			case(26):
				Layer26.Add(theChild.gameObject);
				break;
			case(27):
				Layer27.Add(theChild.gameObject);
				break;
			case(28):
				Layer28.Add(theChild.gameObject);
				break;
			case(29):
				Layer29.Add(theChild.gameObject);
				break;
			case(30):
				Layer30.Add(theChild.gameObject);
				break;
			case(31):
				Layer31.Add(theChild.gameObject);
				break;
			}
			
			GameObject attachedRoadBlock = null;
			// Searches upward for the enclosing road block: step j checks the j-th ancestor for a
			// road component or layer 12, and the search stops at the first match, after six
			// levels, or at the hierarchy root.
			if(theChild.GetComponent<levelChangeTrigger>() != null)
			{
				bool findFlag = false;
				Transform ancestor = theChild;
				for(int j = 1; j <= 6; j ++)
				{
					ancestor = ancestor.parent;
					// The ancestor variable walks one parent per step, and this null check guards
					// the chained parent lookups in that step's case, which read the same
					// transform.
					if(ancestor == null){
						break;
					}
					switch(j)
					{
						case(1):
							// For a trigger whose parent is a plain group under a road, step 1
							// fails on the group and step 2 matches the road two levels up.
							if(theChild.parent.GetComponent<road>() != null || theChild.parent.gameObject.layer == 12)//road or cave end
							{
								attachedRoadBlock = theChild.parent.gameObject;
								findFlag = true;
							}
							break;
						case(2):
							if(theChild.parent.parent.GetComponent<road>() != null || theChild.parent.parent.gameObject.layer == 12)
							{
								attachedRoadBlock = theChild.parent.parent.gameObject;
								findFlag = true;
							}
							break;
						case(3):
							if(theChild.parent.parent.parent.GetComponent<road>() != null || theChild.parent.parent.parent.gameObject.layer == 12)
							{
								attachedRoadBlock = theChild.parent.parent.parent.gameObject;
								findFlag = true;
							}
							break;
						case(4):
							if(theChild.parent.parent.parent.parent.GetComponent<road>() != null || theChild.parent.parent.parent.parent.gameObject.layer == 12)
							{
								attachedRoadBlock = theChild.parent.parent.parent.parent.gameObject;
								findFlag = true;
							}
							break;
						case(5):
							if(theChild.parent.parent.parent.parent.parent.GetComponent<road>() != null || theChild.parent.parent.parent.parent.parent.gameObject.layer == 12)
							{
								attachedRoadBlock = theChild.parent.parent.parent.parent.parent.gameObject;
								findFlag = true;
							}
							break;
						case(6):
							if(theChild.parent.parent.parent.parent.parent.parent.GetComponent<road>() != null || theChild.parent.parent.parent.parent.parent.parent.gameObject.layer == 12)
							{
								attachedRoadBlock = theChild.parent.parent.parent.parent.parent.parent.gameObject;
								findFlag = true;
							}
							break;
					}
					// Leaving on the first match keeps the nearest qualifying ancestor rather than
					// a farther one.
					if(findFlag == true){
						break;
					}
				}
			}
			// Cleared so each component's search starts without a match left over from the
			// previous one.
			attachedRoadBlock = null;
			// The same six-level upward search runs for children that carry a downHill component.
			if(theChild.GetComponent<downHill>() != null)
			{
				bool findFlag = false;
				Transform ancestor = theChild;
				for(int j = 1; j <= 6; j ++)
				{
					ancestor = ancestor.parent;
					if(ancestor == null){
						break;
					}
					switch(j)
					{
						case(1):
							if(theChild.parent.GetComponent<road>() != null || theChild.parent.gameObject.layer == 12)//road or cave end
							{
								attachedRoadBlock = theChild.parent.gameObject;
								findFlag = true;
							}
							break;
						case(2):
							if(theChild.parent.parent.GetComponent<road>() != null || theChild.parent.parent.gameObject.layer == 12)
							{
								attachedRoadBlock = theChild.parent.parent.gameObject;
								findFlag = true;
							}
							break;
						case(3):
							if(theChild.parent.parent.parent.GetComponent<road>() != null || theChild.parent.parent.parent.gameObject.layer == 12)
							{
								attachedRoadBlock = theChild.parent.parent.parent.gameObject;
								findFlag = true;
							}
							break;
						case(4):
							if(theChild.parent.parent.parent.parent.GetComponent<road>() != null || theChild.parent.parent.parent.parent.gameObject.layer == 12)
							{
								attachedRoadBlock = theChild.parent.parent.parent.parent.gameObject;
								findFlag = true;
							}
							break;
						case(5):
							if(theChild.parent.parent.parent.parent.parent.GetComponent<road>() != null || theChild.parent.parent.parent.parent.parent.gameObject.layer == 12)
							{
								attachedRoadBlock = theChild.parent.parent.parent.parent.parent.gameObject;
								findFlag = true;
							}
							break;
						case(6):
							if(theChild.parent.parent.parent.parent.parent.parent.GetComponent<road>() != null || theChild.parent.parent.parent.parent.parent.parent.gameObject.layer == 12)
							{
								attachedRoadBlock = theChild.parent.parent.parent.parent.parent.parent.gameObject;
								findFlag = true;
							}
							break;
					}
					if(findFlag == true){
						break;
					}
				}
			}
			attachedRoadBlock = null;
			// The same search runs again for pathTargetTrigger; a child with several of these
			// components is searched once per component.
			if(theChild.GetComponent<pathTargetTrigger>() != null)
			{
				bool findFlag = false;
				Transform ancestor = theChild;
				for(int j = 1; j <= 6; j ++)
				{
					ancestor = ancestor.parent;
					if(ancestor == null){
						break;
					}
					switch(j)
					{
						case(1):
							if(theChild.parent.GetComponent<road>() != null || theChild.parent.gameObject.layer == 12)//road or cave end
							{
								attachedRoadBlock = theChild.parent.gameObject;
								findFlag = true;
							}
							break;
						case(2):
							if(theChild.parent.parent.GetComponent<road>() != null || theChild.parent.parent.gameObject.layer == 12)
							{
								attachedRoadBlock = theChild.parent.parent.gameObject;
								findFlag = true;
							}
							break;
						case(3):
							if(theChild.parent.parent.parent.GetComponent<road>() != null || theChild.parent.parent.parent.gameObject.layer == 12)
							{
								attachedRoadBlock = theChild.parent.parent.parent.gameObject;
								findFlag = true;
							}
							break;
						case(4):
							if(theChild.parent.parent.parent.parent.GetComponent<road>() != null || theChild.parent.parent.parent.parent.gameObject.layer == 12)
							{
								attachedRoadBlock = theChild.parent.parent.parent.parent.gameObject;
								findFlag = true;
							}
							break;
						case(5):
							if(theChild.parent.parent.parent.parent.parent.GetComponent<road>() != null || theChild.parent.parent.parent.parent.parent.gameObject.layer == 12)
							{
								attachedRoadBlock = theChild.parent.parent.parent.parent.parent.gameObject;
								findFlag = true;
							}
							break;
						case(6):
							if(theChild.parent.parent.parent.parent.parent.parent.GetComponent<road>() != null || theChild.parent.parent.parent.parent.parent.parent.gameObject.layer == 12)
							{
								attachedRoadBlock = theChild.parent.parent.parent.parent.parent.parent.gameObject;
								findFlag = true;
							}
							break;
					}
					if(findFlag == true){
						break;
					}
				}
			}
			
			// Recursion comes after the child's own work, so a child is sorted before its
			// descendants; only the depth of the hierarchy limits it.
			if(theChild.childCount > 0)
			{
				NewParent(theChild, theChild.childCount);
			}
		}
	}
}
