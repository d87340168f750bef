/*
 * Shows blackBox when a "baby"-tagged collider enters, then destroys this component.
 */
using UnityEngine;

public class blackBoxTrigger : MonoBehaviour
{
	public GameObject blackBox;
	
	private void OnTriggerEnter(Collider other)
	{
		if(other.collider.CompareTag("baby"))
		{
			blackBox.SetActive(true);
			GameObject.Destroy(this);
		}
	}
}
