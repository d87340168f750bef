/*
 * Every physics step it checks whether its road block is missing or inactive. If so, it
 * deactivates itself, restores the drag saved in Awake and records its slot as vacant in the
 * command center.
 */
using UnityEngine;

public class staticObj : MonoBehaviour 
{
	public GameObject currentRoadBlock;
	private float originalDrag;
	public commandCenter commandCenterScript;
	
	private void Awake () 
	{
		originalDrag = rigidbody.drag; 
	}
	
	private void FixedUpdate () 
	{
		if (currentRoadBlock != null)
		{
			if (!currentRoadBlock.activeSelf)
			{
				DisableStaticObj();
			}
		}
		else
		{
			DisableStaticObj();
		}
	}
	
	private void DisableStaticObj ()
	{
		gameObject.SetActive(false);
		rigidbody.drag = originalDrag;
		// The vacancy list is chosen by the parent's sibling index and receives this object's own
		// sibling index, so both depend on hierarchy order.
		commandCenterScript.staticObjTypeVancant[transform.parent.GetSiblingIndex()].Add(transform.GetSiblingIndex());
	}
}
