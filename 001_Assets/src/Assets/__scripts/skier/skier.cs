/*
 * Runs a pooled skier that follows each road block's pathTargets, steering toward a
 * sideways-offset copy of the current target, and switches to a ragdoll when hit. Setup puts the
 * reused object into a hidden, kinematic state. It then either enables the skier at once on the
 * earliest blocks or arms preActiveDetectorSkier instead. EnableSkier turns on physics and visuals
 * and lets FixedUpdate move the skier. FixedUpdate advances targetPoint, carries it into the next
 * block, and returns the skier through DisableSkier once it is unseen behind the cart, has fallen,
 * or runs out of road.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class skier : MonoBehaviour 
{
	public Renderer skierNoBones;
	public float skierOffset;
	public int targetPoint;
	public Rigidbody[] myRigidbodies;
	public Transform[] skies;
	public HingeJoint[] hingeJointCom;
	public GameObject hitDetector;
	public GameObject currentRoadBlock;
	public road currentRoadBlockScript;
	public bool isDead;
	public preActiveDetectorSkier preActiveDetectorSkierScript;
	
	private float skierSpeed = 10;	
	private Vector3[] skiesPos = new Vector3[2]; 
	private Quaternion[] skiesRot = new Quaternion[2];
	private Rigidbody myRigidbody;
	public Transform moveHelper;
	public shoppingCart shoppingCartScript;
	public SkinnedMeshRenderer skierRenderer;
	public GameObject skierBones;
	private Quaternion targetRot;
	public MeshRenderer[] skiesRenderer;
	private bool canStartMoving;
	private bool isDisabled;
	public Vector3 targetPointWithOffset;
	private Vector3 relativePosFromTargetPoint;

	void FixedUpdate () 
	{
		if (canStartMoving == true) 
		{
			// On a later cart block, the skier is recycled as soon as both renderers are off
			// screen. On the same block, it must also be more than two markers behind the cart's
			// targetMarkerNum.
			if (shoppingCartScript.currentRoadBlockScript.roadBlock > currentRoadBlockScript.roadBlock) 
			{
				if (skierRenderer.isVisible == false && skierNoBones.isVisible == false) {
					DisableSkier ();
				}
			} 
			else 
			if (shoppingCartScript.currentRoadBlockScript.roadBlock == currentRoadBlockScript.roadBlock) 
			{
					if (skierRenderer.isVisible == false && skierNoBones.isVisible == false)
					{
						if (shoppingCartScript.targetMarkerNum > targetPoint + 2)
						{
							DisableSkier ();
						}
					}
			}

			if (isDisabled == false) 
			{				
				if (currentRoadBlock != null && currentRoadBlock.activeSelf == true) 
				{
					if (isDead == false) 
					{										
						// A target counts as reached once the skier is less than 1.5 units short
						// of it along its forward axis, or past it. Being more than 10 units below
						// the target means the skier fell off the path, so it is disabled.
						relativePosFromTargetPoint = currentRoadBlockScript.pathTargets [targetPoint].InverseTransformPoint (myRigidbody.position);
						
						if (relativePosFromTargetPoint.z > -1.5f) 
						{
							if (relativePosFromTargetPoint.y > -10) 
							{
								// Advances by a random step, and any overflow carries into the
								// next block. E.g. with 8 targets (last index 7), 6 + 2 = 8
								// becomes 8 - 7 = 1 on the next block.
								int addTargetPoint = shoppingCartScript.randomNumPoolScript.GetRandomRange (1, 2);		
								targetPoint += addTargetPoint;
								
								if (targetPoint > currentRoadBlockScript.pathTargets.Length - 1) 
								{
									targetPoint -= (currentRoadBlockScript.pathTargets.Length - 1);
									
									if (currentRoadBlockScript.nextRoadScript != null) 
									{
										currentRoadBlockScript = currentRoadBlockScript.nextRoadScript;
										currentRoadBlock = currentRoadBlockScript.gameObject;
									} 
									else 
									{
										DisableSkier ();
									}
								}
								SetupNewTargetPointWithOffset ();
							} 
							else 
							{
								DisableSkier ();
							}
						}
						
						Quaternion lookRot = Quaternion.LookRotation (targetPointWithOffset - myRigidbody.position, Vector3.up);
						// Cancels the pitch so the skier only turns about the vertical axis, then
						// eases toward that heading.
						lookRot *= Quaternion.Euler (-lookRot.eulerAngles.x, 0, 0);				
						myRigidbody.MoveRotation (Quaternion.Lerp (myRigidbody.rotation, lookRot, Time.deltaTime));
						
						// Moves toward moveHelper, not toward the target itself, at skierSpeed
						// units per second.
						myRigidbody.MovePosition (Vector3.MoveTowards (myRigidbody.position, moveHelper.position, skierSpeed * Time.deltaTime));						
					} 
				} 
				else 
				{
					DisableSkier ();
				}
			}
		}
	}

	public void Setup()
	{
		// Runs on the first call only. It caches the rigidbody and the skis' rest pose so later
		// Setups can restore them after a ragdoll.
		if (myRigidbody == null) 
		{
			myRigidbody = rigidbody;
			skiesPos [0] = skies [0].localPosition;
			skiesPos [1] = skies [1].localPosition;
			skiesRot [0] = skies [0].localRotation;
			skiesRot [1] = skies [1].localRotation;		
			gameObject.SampleAnimation (animation.clip, 0);		
		}
		rigidbody.centerOfMass = new Vector3(0,-0.5f,0);

		// The random draw is doubled, e.g. 4 gives 8 units per second.
		skierSpeed = shoppingCartScript.randomNumPoolScript.GetRandomRange(3,6) * 2;
		myRigidbody.isKinematic = true;
		
		myRigidbody.useGravity = false;
		transform.collider.enabled = false;
		skierRenderer.enabled = false;
		skierBones.SetActive (false);		
		skierNoBones.gameObject.SetActive(false);
		skiesRenderer [0].enabled = false;
		skiesRenderer [1].enabled = false;		
		skies [0].rigidbody.isKinematic = true;
		skies [1].rigidbody.isKinematic = true;
		skies [0].collider.enabled = false;
		skies [1].collider.enabled = false;

		// A skier reused after death gets its skis back under itself at the cached pose, and its
		// limb bodies become kinematic again.
		if (isDead == true) 
		{
			skies[0].parent = transform;
			skies[1].parent = transform;					
			skies [0].localPosition = skiesPos [0];
			skies [0].localRotation = skiesRot [0];					
			skies [1].localPosition = skiesPos [1];
			skies [1].localRotation = skiesRot [1];
			for (int i = 0; i < myRigidbodies.Length; i++) 
			{
				myRigidbodies [i].isKinematic = true;
				myRigidbodies[i].collider.enabled = false;
			}
			gameObject.SampleAnimation (animation.clip, 0);
		}
		isDead = false;

		// ToRagdoll destroys the hinges, so they are rebuilt here. Each ski swings about the left
		// axis, is anchored 0.24 units to either side, and is limited to -40 to 40 degrees.
		if (hingeJointCom [0] == null) 
		{
			hingeJointCom [0] = gameObject.AddComponent<HingeJoint> ();
			hingeJointCom [0].connectedBody = skies [0].rigidbody;
			hingeJointCom [0].axis = Vector3.left;
			hingeJointCom [0].autoConfigureConnectedAnchor = false;
			hingeJointCom [0].connectedAnchor = Vector3.left * 0.24f;
			JointLimits hingeLimits = hingeJointCom[0].limits;
			hingeJointCom[0].useLimits = true;			
			hingeLimits.min = -40;
			hingeLimits.max = 40;
			hingeJointCom [0].limits = hingeLimits;
			
			hingeJointCom [1] = gameObject.AddComponent<HingeJoint> ();
			hingeJointCom [1].connectedBody = skies [1].rigidbody;
			hingeJointCom [1].axis = Vector3.left;		
			hingeJointCom [1].autoConfigureConnectedAnchor = false;
			hingeJointCom [1].connectedAnchor = Vector3.left * -0.24f;
			JointLimits hingeLimits1 = hingeJointCom [1].limits;
			hingeJointCom [1].useLimits = true;
			hingeLimits1.min = -40;
			hingeLimits1.max = 40;
			hingeJointCom [1].limits = hingeLimits1;
		}	

		hitDetector.SetActive (false);
		
		// Skiers on blocks numbered 1 or lower start at once. Later ones arm the pre-activation
		// detector with a 0.5 second delay.
		if (currentRoadBlockScript.roadBlock <= 1) 
		{
			EnableSkier ();
		} 
		else 
		{
			preActiveDetectorSkierScript.activateTime = Time.time + 0.5f;
			preActiveDetectorSkierScript.hitSomething = false;
			preActiveDetectorSkierScript.gameObject.SetActive (true);
		}
		canStartMoving = false;
		isDisabled = false;
	}

	private void SetupNewTargetPointWithOffset()
	{
		// Offsets along the target's local x in steps of 4 units, e.g. a draw of -2 gives -8.
		float offsetX = shoppingCartScript.randomNumPoolScript.GetRandomRange (-4, 4) * 4;
		targetPointWithOffset = currentRoadBlockScript.pathTargets [targetPoint].TransformPoint (offsetX, 0, 0);
	}

	public void DisableSkier()
	{
		if (isDisabled == false) 
		{
			isDisabled = true;
			myRigidbody.isKinematic = true;				
			skies [0].rigidbody.isKinematic = true;
			skies [1].rigidbody.isKinematic = true;			
			// Same slot scheme as the other pooled objects: the parent's sibling index, then this
			// object's index under that parent.
			currentRoadBlockScript.levelSettingsScript.commandCenterScript.movingObjTypeVancant [transform.parent.GetSiblingIndex()].Add (transform.GetSiblingIndex ());
			gameObject.SetActive(false);
		}
	}

	public void EnableSkier()
	{		
		hitDetector.SetActive(true);
		transform.collider.enabled = true;
		myRigidbody.isKinematic = false;
		myRigidbody.useGravity = true;
		skierNoBones.gameObject.SetActive(true);
		skiesRenderer [0].enabled = true;
		skiesRenderer [1].enabled = true;		
		skies [0].rigidbody.isKinematic = false;
		skies [1].rigidbody.isKinematic = false;
		skies [0].collider.enabled = true;
		skies [1].collider.enabled = true;
		canStartMoving = true;
	}
	
	/// <summary>
	/// Swaps the boneless mesh for the boned one and attaches the skis to limb bodies 8 and 10. The
	/// root body goes kinematic so only the limbs simulate.
	/// </summary>
	public void ToRagdoll() 
	{
		isDead = true;
		transform.collider.enabled = false;	
		hitDetector.SetActive (false);
		skierNoBones.gameObject.SetActive(false);
		skierRenderer.enabled = true;
		skierBones.SetActive (true);
		Destroy (hingeJointCom [0]);
		Destroy (hingeJointCom [1]);
		skies [0].parent = myRigidbodies [8].transform;
		skies [1].parent = myRigidbodies [10].transform;
		skies [0].collider.enabled = false;
		skies [1].collider.enabled = false;
		skies [0].rigidbody.isKinematic = true;
		skies [1].rigidbody.isKinematic = true;
		for (int i = 0; i < myRigidbodies.Length; i++) 
		{
			myRigidbodies [i].collider.enabled = true;
			myRigidbodies [i].isKinematic = false;
		}
		myRigidbody.isKinematic = true;
		myRigidbody.useGravity = false;
	}
}
