/*
 * Plays the ending sequence. ShootRay draws a beam from rayGuy to the ufo with its sound,
 * EventExplosion detonates at the ufo and hides it, and EventblowPylons kicks dust and blasts the
 * pylons away from the ufo. EventExplosion schedules StartPanel two seconds later; StartPanel
 * starts the ending music, fades in the background, sets the ending status to 2, shows and
 * animates the success panel, and starts the overall timer half a second ahead.
 */
using UnityEngine;
public class animaitionEnding : MonoBehaviour {
	public commandCenterEnding commandCenterEndingScript;
	public GameObject explosion;
	public Transform ufo;
	public ParticleEmitter ufoDust;
	public Rigidbody[] pylons;
	public LineRenderer gunray;
	public Transform rayGuy;



	public void ShootRay () {
		// Both beam ends are set once, so the line does not follow rayGuy or the ufo if they move
		// afterwards.
		gunray.SetPosition(0, rayGuy.position);
		gunray.SetPosition(1, ufo.position);
		gunray.enabled = true;
		audio.Play();
	}



	public void EventExplosion () {
		Detonator explosionDetonatorScript = explosion.GetComponent("Detonator") as Detonator;
		explosion.transform.position = ufo.position;
		explosion.SetActive(true);
		explosionDetonatorScript.Explode();
		ufo.gameObject.SetActive(false);
		gunray.enabled = false;
		audio.Stop();
		Invoke ("StartPanel", 2f);
	}



	void EventblowPylons () {
		ufoDust.Emit(15);
		// Explosion force 400 centred on the ufo with radius 30; pylons farther than 30 units get
		// no push.
		for (int i = 0; i < pylons.Length; i ++)
			pylons[i].AddExplosionForce(400f, ufo.position, 30f);
	}



	void StartPanel () {
		commandCenterEndingScript.musicEndingScript.musicClip.Play();
		infoMenu infoMenuScript = commandCenterEndingScript.infoMenuScript;
		infoMenuScript.bgPlaneScript.loading.gameObject.SetActive(false);
		infoMenuScript.bgPlaneScript.FadeIn();
		commandCenterEndingScript.status = 2;
		commandCenterEndingScript.successPanel.SetActive(true);
		commandCenterEndingScript.panel.animation.Play("successPanelDown");
		commandCenterEndingScript.overallTimeStartTime = Time.time + .5f;
		commandCenterEndingScript.audio.Play();
		commandCenterEndingScript.sparkles.emit = true;
	}
}
