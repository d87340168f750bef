/*
 * Controls a snowman placed on one road. It faces the cart while the cart is on that road, roars
 * at random intervals, and kills the cart when something enters its trigger. Start caches
 * references and poses the model at the first frame of its clip without playing it. FixedUpdate
 * starts the animation when the cart reaches this road and turns toward the cart, or toward the
 * first dead baby rigidbody after the hit. EventHitGround puffs snow at snowDust with an impact
 * sound.
 */
using UnityEngine;
public class abominableStart : MonoBehaviour {
	public road roadScript;
	public Transform snowDust;
	private shoppingCart shoppingCartScript;
	private Transform shoppingCart;
	private Rigidbody myRigidbody;
	private bool animationPlaying;
	private bool hitBaby;
	private AudioSource roar;
	public AudioSource snowHit;
	private randomNumPool randomNumPoolScript;
	private level_vac level_vacScript;
	private Quaternion targetRot;
	private float nextRoarTime;
		
	
	void Start () {
		shoppingCartScript = roadScript.levelSettingsScript.commandCenterScript.shoppingCartScript;
		shoppingCart = shoppingCartScript.transform;
		randomNumPoolScript = shoppingCartScript.commandCenterScript.gameManagerScript.randomNumPoolScript;
		level_vacScript = roadScript.levelSettingsScript.GetComponent ("level_vac") as level_vac;
		myRigidbody = rigidbody;
		gameObject.SampleAnimation(animation.clip, 0f);
		nextRoarTime = Time.time;
	}



	void FixedUpdate () {
		// Matches by road block number, and the animation is started only once thanks to
		// animationPlaying.
		if (shoppingCartScript.currentRoadBlockScript.roadBlock == roadScript.roadBlock) {
			if (!animationPlaying) {
				animationPlaying = true;
				animation.Play();
			}
			if (!hitBaby) {
				targetRot = Quaternion.LookRotation(shoppingCart.position - myRigidbody.position);
				myRigidbody.rotation = targetRot;
			} else {
				targetRot = Quaternion.LookRotation(shoppingCartScript.deadBabyRigidbody[0].position - myRigidbody.position);
				myRigidbody.rotation = targetRot;
			}
		}

		// The inner if is the body of this one. A roar needs the cooldown to have passed and no
		// sound playing, and it stops once the cart is on this exact road past marker 13. Pitch is
		// 0.7..1 and the next roar comes 1..5 seconds later.
		if (Time.time > nextRoarTime && !audio.isPlaying)
		if (shoppingCartScript.currentRoadBlockScript != roadScript || shoppingCartScript.targetMarkerNum <= 13) {
			audio.pitch = randomNumPoolScript.GetRandomNormalized(.7f, 1f);
			audio.Play();
			nextRoarTime = Time.time + randomNumPoolScript.GetRandomRange(1, 5);
		}
	}



	void OnTriggerEnter(Collider other) {
		// Any collider entering the trigger counts, and hitBaby limits the death and effects to
		// the first entry.
		if (!hitBaby) {
		hitBaby = true;
		animation.CrossFade("hitEdit", .2f);
		// The death icon is placed from the cart's position in main-camera space.
		shoppingCartScript.SpawnDeathIcon(shoppingCartScript.commandCenterScript.cameraScript.cameraMain.InverseTransformPoint(shoppingCart.position));
		shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.inputManagerScript.commandCenterScript.metalHitClip[0], 1f);
		shoppingCartScript.Death("noEnergy");
		level_vacScript.snowPuff.gameObject.transform.position = shoppingCart.position;
			level_vacScript.snowPuff.Emit(80);
		shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.metalHitClip[2], randomNumPoolScript.GetRandomNormalized(.8f, 1f));
		}
	}



	void EventHitGround () {
		level_vacScript.snowPuff.gameObject.transform.position = snowDust.position;
		level_vacScript.snowPuff.Emit(80);
		shoppingCartScript.commandCenterScript.PlaySoundEffects(shoppingCartScript.commandCenterScript.metalHitClip[2], randomNumPoolScript.GetRandomNormalized(.8f, 1f));
	}
}
