/*
 * Runs a butterfly hazard on level 5. When the cart strays more than 6 units sideways from its
 * target and is not on a level-change road, the butterfly appears above the cart, homes in and
 * bites on a timer. It flies off and hides once the cart is back in range or dead. babyInRange,
 * set on each physics step, picks between the two movement branches below.
 */
using UnityEngine;

public class level_fun : MonoBehaviour {
	private Transform shoppingCart;
	private shoppingCart shoppingCartScript;
	
	public Transform butterFly;
	public GameObject worm;
	public SkinnedMeshRenderer butterflyRenderer;
	private bool butterflyIsActive;
	private float nextBiteTime;
	public AudioSource butterflyFlapping;
	public AudioSource bigFootSound;
	private float lerpSpeed;
	private bool babyInRange;
	
	void Start () 
	{
		levelSettings levelSettingsScript = transform.GetComponent<levelSettings>();
		shoppingCartScript = levelSettingsScript.commandCenterScript.shoppingCartScript;
		shoppingCart = shoppingCartScript.transform;
		
		butterFly.gameObject.SetActive(false);
	}
	
	void FixedUpdate () 
	{
		if (!shoppingCartScript.isDead && shoppingCartScript.currentRoadBlockScript.levelSettingsScript.levelNum == 5)
		{
			if (Mathf.Abs(shoppingCartScript.relativePosFromTarget.x) > 6 && !shoppingCartScript.currentRoadBlockScript.isLevelChangeRoad)
			{
				babyInRange = true;
				
				// Spawning only while inactive keeps a butterfly that is still around from being
				// reset, and the first bite waits 1.5 s.
				if (!butterflyIsActive)
				{
					butterFly.position = shoppingCart.position + Vector3.up * 10;
					butterFly.gameObject.SetActive(true);
					butterflyIsActive = true;
					lerpSpeed = 0.05f;
					nextBiteTime = Time.time + 1.5f;
				}
			}
			else
			{
				babyInRange = false;
			}
		}
		
		if (butterflyIsActive)
		{
			if (!babyInRange) // butterfly moving away
			{
				butterFly.position = Vector3.Lerp(butterFly.position, shoppingCart.position + Vector3.up * 10, 0.01f);
				
				// The butterfly is hidden only once it is off-screen. Speed and bite delay are
				// reset so the next approach starts slow.
				if (!butterflyRenderer.isVisible)
				{
					butterFly.gameObject.SetActive(false);
					butterflyIsActive = false;
				}
				
				lerpSpeed = 0.05f;
				nextBiteTime = Time.time + 1.5f;
			}
			else // Butterfly biting
			{
				butterFly.position = Vector3.Lerp(butterFly.position, shoppingCart.position + Vector3.up * 3, lerpSpeed);
				butterFly.rotation = Quaternion.Lerp(butterFly.rotation, shoppingCartScript.transform.rotation, 0.1f);
				// lerpSpeed grows 5% per step and caps at 1. From 0.05 it needs about 62 steps to
				// reach 1, at which point the butterfly snaps onto the spot.
				lerpSpeed = Mathf.Clamp(lerpSpeed * 1.05f, 0,1);
				
				if (Time.time > nextBiteTime)
				{	
					// Only horizontal distance counts, since the butterfly hovers 3 units above
					// the cart.
					if (Vector2.Distance(new Vector2(shoppingCart.position.x, shoppingCart.position.z), 
						new Vector2(butterFly.position.x, butterFly.position.z)) < 0.5f)
					{
						butterFly.animation.Play();
						nextBiteTime = Time.time + 1; // duration of animation
						
						shoppingCartScript.inputManagerScript.StopAllForces();
						
						// An airborne cart is pushed down, and a grounded one is thrown up.
						if (shoppingCartScript.isAirborne)
						{
							shoppingCart.rigidbody.AddForce(Vector3.down * 1160); // Push down cart			
						}
						else
						{
							shoppingCart.rigidbody.AddForce(Vector3.up * 1500); // Push cart upwards	
						}
						
						shoppingCartScript.shoppingCartMesh.rigidbody.AddTorque(Vector3.up * 300);
						
						butterFly.audio.Play();
						
						if (!shoppingCartScript.isDead)
						{
							shoppingCartScript.commandCenterScript.DeductHealth(shoppingCart.transform.position, true, false);	
						}
					}
				}
				
				// The range check above is skipped once the cart is dead, so this line is what
				// sends the butterfly away.
				if (shoppingCartScript.isDead)
				{
					babyInRange = false;
				}
			}
		}
	}
}
