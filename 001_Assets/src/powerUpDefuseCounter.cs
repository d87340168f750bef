/*
 * Clears its particles and deactivates the object duration seconds after each Reboot; a second
 * Reboot restarts the countdown.
 */
using UnityEngine;

public class powerUpDefuseCounter : MonoBehaviour {
	public int duration = 1;

	public void Reboot () {
		CancelInvoke();
		gameObject.particleEmitter.ClearParticles();
		Invoke("TurnOff", duration);
	}
	
	private void TurnOff () {
		CancelInvoke();
		gameObject.SetActive(false);
	}
}
