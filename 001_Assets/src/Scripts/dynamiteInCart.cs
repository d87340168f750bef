/*
 * Animates one dynamite stick. After a staggered delay it appears above the camera and glides into
 * its slot in the cart, or, once abominableDestroyed is set, it detaches, floats up above the cart
 * and is destroyed. RebootDynamiteInCart must run first to pick the slot, set the start time and
 * reset the state that FixedUpdate advances each physics step.
 */
using UnityEngine;

public class dynamiteInCart : MonoBehaviour
{
	
    Transform myTransform;
	public shoppingCart shoppingCartScript;
	
	public Transform targetPoint;
	public float lerpPercent;
	public float startTime;
	
	public bool abominableDestroyed;
	
	public Vector3 lastPos;
	public Quaternion lastRot;
	
	private bool parentDisabled;
	
	public AudioSource beepSound;
	bool soundHasPlayed = false;
	
	void Awake(){
		myTransform = transform;
	}
	
	void FixedUpdate(){
		if(!abominableDestroyed){
			if(Time.time > startTime){
				if(!soundHasPlayed){
					beepSound.Play();
					soundHasPlayed = true;
					
					//display charges
					shoppingCartScript.babyIKScript.rayGunDisplayBar.localScale = new Vector3(shoppingCartScript.inputManagerScript.level_abmScript.dynamiteLeft * 1f/shoppingCartScript.inputManagerScript.level_abmScript.dynamiteMax, 1f, 1f);
					shoppingCartScript.babyIKScript.rayGunDisplayTxt.text = "x" + shoppingCartScript.inputManagerScript.level_abmScript.dynamiteLeft.ToString();
				}
				
				
				// At 0.3 per second, the move and turn, driven by twice this value, finish after
				// about 1.7 seconds, and the component disables itself after about 3.3.
				lerpPercent += Time.deltaTime*0.3f;
				if(lerpPercent <= 1f){
					myTransform.localScale = Vector3.Lerp(myTransform.localScale, Vector3.one, lerpPercent);
					// Lerping from the position written on the previous step, rather than a fixed
					// start, makes the motion ease out toward the slot.
					myTransform.position = Vector3.Lerp(lastPos, targetPoint.position, lerpPercent*2f);
					myTransform.rotation = Quaternion.Lerp(lastRot, targetPoint.rotation, lerpPercent*2f);
					
					lastPos = myTransform.position;
					lastRot = myTransform.rotation;
				}else{
					enabled = false;
				}
			}else{
				// Until its start time the stick tracks a point 2 units above the camera, keeping
				// lastPos current for the blend.
				myTransform.position = Camera.main.transform.position + Vector3.up * 2f;
				lastPos = myTransform.position;
			}
		}else{
			if(Time.time > startTime){
				if(!parentDisabled){
					parentDisabled = true;
					//current dynamites, no need to disable parent dynamite, parent is fake dynamite
					if(targetPoint.name == "1"){
						GameObject parentObj = targetPoint.parent.gameObject;
						// The stick's parent is moved to the scene root before any destruction, so
						// it is not removed along with that object.
						myTransform.parent.transform.parent = null;
						Destroy(parentObj);
					}else{
						myTransform.parent.transform.parent = null;
					}
				}
				
				lerpPercent += Time.deltaTime*0.1f;
				// The flight ends early once the stick is no longer visible to any camera,
				// destroying its parent instead of finishing.
				if(lerpPercent <= 1f && renderer.isVisible){
					myTransform.localScale = Vector3.Lerp(myTransform.localScale, Vector3.one*4, lerpPercent);					
					myTransform.position = Vector3.Lerp(lastPos, shoppingCartScript.transform.position + Vector3.up * 10f, lerpPercent);
					lastPos = myTransform.position;
				}else{
					Destroy(myTransform.parent.gameObject);
				}
			}else{
				lastPos = myTransform.position;
			}
		}
	}
	
	public void RebootDynamiteInCart(level_abm level_abmScript, int count){
		shoppingCartScript = level_abmScript.levelSettingsScript.commandCenterScript.shoppingCartScript;
		
		// The slot index is the current dynamiteLeft value, so the caller's update order decides
		// which slot is used.
		targetPoint = level_abmScript.dynamiteSpawnPoint[level_abmScript.dynamiteLeft];
		lerpPercent = 0;
		// Sticks are staggered by 0.1 seconds per count: a count of 3 starts 0.2 seconds after the
		// call.
		startTime = Time.time + (count -1) * 0.1f;
		
		beepSound = level_abmScript.audio;
		soundHasPlayed = false;
		
		enabled = true;
		
		transform.localScale = Vector3.one *4f;
		transform.position = Camera.main.transform.position + Vector3.up *2f;
		
		lastPos = transform.position;
		lastRot = transform.rotation;
		
		gameObject.SetActive(true);
	}
}
