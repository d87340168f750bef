/*
 * Handles two jump sections, chosen by myFunction, each running through three phases in
 * FixedUpdate. The phases are: while the cart is jumping, the first step after landing, and a
 * short camera recovery that ends by disabling the component. Case 0 blends the push-down speed,
 * forward speed and camera toward drop values. Case 1 tilts the camera and limits the cart's turn
 * during the jump, then checks its heading against the road on landing. lerpStartTime must be set
 * when the jump starts, and hasLanded links the phases.
 */
using UnityEngine;

public class level_mtn : MonoBehaviour {
	
	public camera cameraScript;
	/// <summary>
	/// These are the drop camera offset and tilt. The recovery phase starts its tilt from 30, which
	/// matches this angle.
	/// </summary>
	private Vector3 dropCameraTargetPos = new Vector3(0, 3, -4.5f);
	private float dropCameraMainRot = 30;
	public inputManager inputManagerScript;
	public float lerpStartTime;
	public int myFunction;
	
	public float dropSpeed;
	public float dropForwardSpeed;
	public bool hasLanded;
	
	public road detourRoadScript;
	public float shoppingCartStartRot;
	public shoppingCart shoppingCartScript;
	public Transform shoppingCart;

	void Start () 
	{
		levelSettings levelSettingsScript = transform.GetComponent<levelSettings>();
		cameraScript = levelSettingsScript.commandCenterScript.cameraScript;
		inputManagerScript = levelSettingsScript.commandCenterScript.shoppingCartScript.inputManagerScript;
		shoppingCartScript = levelSettingsScript.commandCenterScript.shoppingCartScript;
		shoppingCart = shoppingCartScript.transform;
	}
	
	void FixedUpdate ()
	{
		switch (myFunction)
		{
			case 0: // Trigger for camera change
				if (shoppingCartScript.inputManagerScript.isJumping && !hasLanded)
				{
					// The input reaches 1 after 2 s. At 1 s the input is 0.5, and SmoothStep
					// returns 0.5.
					float percent = Mathf.SmoothStep(0,1, (Time.time - lerpStartTime) * 0.5f);
					
					if (percent <= 1)
					{
						inputManagerScript.cartPushDownSpeed = Mathf.Lerp(inputManagerScript.normalCartPushDownSpeed, dropSpeed, percent);
						inputManagerScript.cartForwardSpeed = Mathf.Lerp(inputManagerScript.normalCartForwardSpeed, dropForwardSpeed, percent);	
						
						cameraScript.cameraTarget.localPosition = Vector3.Lerp(cameraScript.cameraHighPos, dropCameraTargetPos, percent);
						cameraScript.cameraMain.localRotation = Quaternion.Lerp(Quaternion.Euler(Vector3.right * cameraScript.cameraMainRot_highPos), 
							Quaternion.Euler(Vector3.right * dropCameraMainRot), percent);
					}
				}
				else if (!hasLanded)
				{
					// This runs once on landing: speeds and camera height go back to normal, the
					// cart gets a bounce and a spin, and the timer restarts for recovery.
					hasLanded = true;
					inputManagerScript.cartPushDownSpeed = inputManagerScript.normalCartPushDownSpeed;
					inputManagerScript.cartForwardSpeed = inputManagerScript.normalCartForwardSpeed;
					
					cameraScript.cameraTarget.localPosition = cameraScript.cameraHighPos;
					inputManagerScript.StopAllForces();
					shoppingCart.rigidbody.AddForce(Vector3.up * 500);
					
					shoppingCartScript.shoppingCartMesh.rigidbody.AddTorque(Vector3.up * 600);
					
					lerpStartTime = Time.time;
				}
				else
				{
					// At 3.33 per second the tilt back ends in about 0.3 s. Resetting hasLanded
					// lets a later enable start over.
					float percent = (Time.time - lerpStartTime) * 3.33f;
					
					cameraScript.cameraMain.localRotation = Quaternion.Euler(Mathf.SmoothStep(30, cameraScript.cameraMainRot_highPos, percent),0,0);
			
					if (percent > 1)
					{
						hasLanded = false;
						this.enabled = false;
					}
				}
				break;
			case 1: // Invisible forward barrier
				if (inputManagerScript.isJumping && !hasLanded)
				{
					
					// The third argument clamps at 1, so the tilt finishes one second after
					// lerpStartTime.
					cameraScript.cameraMain.localRotation = Quaternion.Lerp(Quaternion.Euler(Vector3.right * cameraScript.cameraMainRot_highPos), 
						Quaternion.Euler(Vector3.right * dropCameraMainRot), Time.time - lerpStartTime);
					
					// Holds the yaw within 135 degrees of the starting rotation. At 150 the cart
					// rotates by -15, and at -140 by +5.
					float posDif = Mathf.DeltaAngle(shoppingCartStartRot, shoppingCart.eulerAngles.y);
					
					if (Mathf.Abs(posDif) > 135)
					{
						if (posDif < 0)
						{
							shoppingCart.Rotate(0, -135 - posDif, 0);
						}
						else
						{
							shoppingCart.Rotate(0, 135 - posDif, 0);
						}
					}
				}
				else if (!hasLanded)
				{	
					// On the detour road, the target marker is the first marker the cart is still
					// behind, searched from a start index chosen by the cart's local x and z. In
					// the far zone it defaults to the last marker if none matches.
					if (shoppingCartScript.currentRoadBlockScript == detourRoadScript)
					{
						Vector3 relPos = detourRoadScript.transform.InverseTransformPoint(shoppingCart.position);
						
						if (relPos.x < -78)
						{
							if (relPos.z > 42)
							{
								shoppingCartScript.targetMarkerNum = detourRoadScript.pathTargets.Length-1;
								
								for (int i=37; i<detourRoadScript.pathTargets.Length; i++)
								{
									if (detourRoadScript.pathTargets[i].InverseTransformPoint(shoppingCart.position).z < 0)
									{
										shoppingCartScript.targetMarkerNum = i;
										break;
									}
								}
							}
							else
							{
								for (int i=27; i<detourRoadScript.pathTargets.Length; i++)
								{
									if (detourRoadScript.pathTargets[i].InverseTransformPoint(shoppingCart.position).z < 0)
									{
										shoppingCartScript.targetMarkerNum = i;
										break;
									}
								}
							}
						}
						else
						{
							for (int i=13; i<detourRoadScript.pathTargets.Length; i++)
							{
								if (detourRoadScript.pathTargets[i].InverseTransformPoint(shoppingCart.position).z < 0)
								{
									shoppingCartScript.targetMarkerNum = i;
									break;
								}
							}
						}
					}
					
					// If the cart lands facing further from the marker's direction than turnLimit,
					// it dies. Otherwise it bounces.
					if (Mathf.Abs(Mathf.DeltaAngle(shoppingCartScript.currentRoadBlockScript.pathTargets[shoppingCartScript.targetMarkerNum].eulerAngles.y, shoppingCart.eulerAngles.y)) 
					> shoppingCartScript.turnLimit) 
					{
						shoppingCartScript.Death("hitObsticle");
					}
					else
					{
						inputManagerScript.StopAllForces();
						shoppingCart.rigidbody.AddForce(Vector3.up * 1500);
						shoppingCartScript.shoppingCartMesh.rigidbody.AddTorque(Vector3.up * 600);
					}
					
					hasLanded = true;
					lerpStartTime = Time.time;
				}
				else
				{
					float percent = (Time.time - lerpStartTime) * 3.33f;
					
					cameraScript.cameraMain.localRotation = Quaternion.Euler(Mathf.SmoothStep(30, cameraScript.cameraMainRot_highPos, percent),0,0);
			
					if (percent > 1)
					{
						hasLanded = false;
						this.enabled = false;
					}
				}
				break;
		}
	}
	
}
