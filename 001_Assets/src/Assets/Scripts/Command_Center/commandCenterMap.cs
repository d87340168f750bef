using UnityEngine;
using System;

/// <summary>
/// Runs the map scene. The cart clip time equals the level number, and the camera clip time trails
/// it. mapPhase 0 is idle until something sets 2 or 3.
/// </summary>
public class commandCenterMap : MonoBehaviour {

	public string status = "cartMoving"; // pause, animating, active
	public GameObject gameManagerPrefab, cameraMain, infoMenuPrefab;
	public float currentCameraAniPos;
	public Camera cameraUI;
	public Transform skyBox, shoppingCart, shoppignCartMesh, blogShadow, babyLookAtTarget;
	public Animation shoppingCartAni;
	public shoppingCartMap shoppingCartMapScript;
	private float shoppingCartTargetSpeed;
	[HideInInspector] public float shoppingCartSpeed;

	private float brakingDistance = 10f; // when shopping cart is going to reach its target, how far away from target is it when it starts slowing down

	public GameObject[] powerUpPrefab;
	public Transform powerUpContainer;
	public int[] powerUpLevelPathTargetRef;
	[HideInInspector] public GameObject[] levelPowerUp; // match with the shoppingCartPathTargets position, used to animate when baby first come in

	public UI_map UI_mapScript;
	public roadSign roadSignScript;
	public Animator babyAnimator;
	[HideInInspector] public gameManager gameManagerScript;
	[HideInInspector] public infoMenu infoMenuScript;

	public int mapPhase; // 1. road select in, 2. main map phase, 3. playing camera animation. 4. road select out

	public Transform[] cameraLevelTargets; // used for camera position during its animation
	[HideInInspector] public int shoppingCartCurrentLevel; // I need to update this as shopping cart passes every target
	public Transform[] shoppingCartPathTargets; // each target are for each of the 19 levels
	public int[] levelPathTarget; // match the array of the targets with the level number

	public float cameraAniStartTime; // count the duration of animation
	private float cameraAniStartPos;  // starting point on the animation clip
	private float cameraAniDuration = 2f; // the whole animation takes 2 seconds to complete

	public float shoppingCartChangeSpeedStartTime;
	private float shoppingCartAniPos, lerpPercent;

	void Awake()
	{
		//Call the Garbage Collector Function to Collect Garbage of Unity Engine
		System.GC.Collect();

		// create game manager if there is not one
		GameObject gameManager = GameObject.Find ("_gameManager");
		if(gameManager == null){
			gameManager = (GameObject)Instantiate(gameManagerPrefab);
			gameManager.name = "_gameManager";
		}
		gameManagerScript = gameManager.GetComponent<gameManager>();
		gameManagerScript.FindHighestLevel();

		// adjust sign and map postions
		roadSignScript.offScreenPos = new Vector3(0f, cameraUI.ScreenToWorldPoint(new Vector3(0f, 0f, UI_mapScript.transform.position.z)).y - roadSignScript.offScreenHelper.localPosition.y * roadSignScript.transform.localScale.y, roadSignScript.transform.position.z);
		roadSignScript.onScreenPos = new Vector3(0f, 0f, roadSignScript.transform.position.z);
		roadSignScript.gameObject.SetActive(false);

		UI_mapScript.offScreenPos = new Vector3(cameraUI.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f + Screen.width, 0f, UI_mapScript.transform.position.z)).x, 0f, UI_mapScript.transform.position.z);
		UI_mapScript.onScreenPos = new Vector3(0f, 0f, UI_mapScript.transform.position.z);
		UI_mapScript.transform.position = UI_mapScript.offScreenPos;

		// create infoMenu if there is not one
		GameObject infoMenu = GameObject.Find ("infoMenu");
		if(infoMenu == null){
			infoMenu = (GameObject)Instantiate(infoMenuPrefab);
			infoMenu.name = "infoMenu";
			infoMenuScript = infoMenu.GetComponent<infoMenu>();
			gameManagerScript.infoMenuScript = infoMenuScript;
		}
		else{ infoMenuScript = infoMenu.GetComponent<infoMenu>(); }
		infoMenuScript.commandCenterMapScript = this;
		infoMenuScript.cameraUI = cameraUI;
		if(!infoMenuScript.bgPlaneScript.gameObject.activeSelf){ infoMenuScript.bgPlaneScript.gameObject.SetActive(true); }

		// adjust camera's position accordingly
		if(!gameManagerScript.isFirstTimeOnMap)
		{ 
			// if this scene is not called from newgame screen, then the camera should already set its position somewhere in at least level one
			// but if it's from level1 ending, it should be at level 0 which can only happen in this scene
			// so if it's called from level 1 ending screen, it should align to the 1/2 position
			if(infoMenuScript.gameManagerScript.lastScene == "animation0"){
				shoppingCartCurrentLevel = 1;
			}
			else{ shoppingCartCurrentLevel = gameManagerScript.GetPlayerLevel(); }

			if(shoppingCartCurrentLevel == 1){

				currentCameraAniPos = 0.5f; // now align the cameraAniPos with the level number
				cameraAniStartPos = 0.5f;

			}else{

				// Camera time is level minus one, but 0.5 for level 1. For example, level 5
				// samples the camera at 4 and the cart at 5.
				currentCameraAniPos = shoppingCartCurrentLevel - 1; // now align the cameraAniPos with the level number
				cameraAniStartPos = shoppingCartCurrentLevel - 1;

			}
			shoppingCartAni["baby"].time = shoppingCartCurrentLevel;
			shoppingCartAniPos = shoppingCartCurrentLevel;

			UI_mapScript.currentLevel = shoppingCartCurrentLevel;

		}else{

			shoppingCartMapScript.rollingSound.Play ();
			shoppingCartMapScript.rollingSound.volume = 0f;

			shoppingCartCurrentLevel = 0;

			UI_mapScript.currentLevel = gameManagerScript.highestLevel;
			if(gameManagerScript.isProVersion){
				// The UI shows the player level instead of highestLevel once every level is done
				// (pro), or once highestLevel is 7 (otherwise).
				if(gameManagerScript.highestLevel == gameManagerScript.levelCompleteTime.Length){ 
					UI_mapScript.currentLevel = gameManagerScript.GetPlayerLevel(); }
			}
			else if(gameManagerScript.highestLevel == 7){ UI_mapScript.currentLevel = gameManagerScript.GetPlayerLevel(); }

			currentCameraAniPos = 0.5f;
			cameraAniStartPos = 0.5f;

			// On the first visit the speed starts at the level 0 target (0.3) instead of easing up
			// from zero.
			ChangeShoppingCartSpeed();
			shoppingCartSpeed = shoppingCartTargetSpeed;

			shoppingCartAni[shoppingCartAni.clip.name].time = 0.5f; // hard cut to the baby active canmera position
			shoppingCartAniPos = 0.5f;
		}

		// sampling the camera and cart animation to align to the current level
		shoppingCart.gameObject.SampleAnimation(shoppingCartAni.clip, shoppingCartAniPos);
		cameraMain.SampleAnimation(cameraMain.gameObject.animation.clip, currentCameraAniPos);
		// Phase 1 slides the road select in on the first Update, then drops to 0.
		mapPhase = 1;

		// preparing UI elements
		if(gameManagerScript.isLargeScreen){
			if(gameManagerScript.isWideScreen){
				roadSignScript.transform.localScale = Vector3.one * 1.2f;
			}
			else
			{
				Camera.main.fieldOfView = 70f;
				UI_mapScript.transform.localScale = Vector3.one * 0.85f;
				roadSignScript.transform.localScale = Vector3.one;
			}
		}
	}

	void Start()
	{
		// initilize arrays
		levelPowerUp = new GameObject[levelPathTarget.Length];

		int startPowerUpLevel = 0;
		if (gameManagerScript.isFirstTimeOnMap) { startPowerUpLevel = 1; } else { startPowerUpLevel = gameManagerScript.highestLevel; }
		// Levels below startPowerUpLevel get no power-up, and their levelPowerUp slots stay null.
		// powerUpLevelPathTargetRef must not be longer than levelPathTarget.
		for (int i = startPowerUpLevel; i < powerUpLevelPathTargetRef.Length; i++) 
		{
			// Prefabs repeat in turn. With 3 prefabs, level 4 uses prefab 1.
			int prefabIndex = i%powerUpPrefab.Length;
			GameObject newPowerUp = (GameObject)Instantiate (powerUpPrefab [prefabIndex], shoppingCartPathTargets [powerUpLevelPathTargetRef [i]].TransformPoint(0f, 10f, 0f), Quaternion.identity);
			newPowerUp.transform.parent = powerUpContainer;
			newPowerUp.SetActive(true);
			newPowerUp.AddComponent<powerUp>();
			levelPowerUp[i] = newPowerUp;
			if( i == 1){ newPowerUp.transform.localScale = Vector3.one * 3f; }
			else{ newPowerUp.transform.localScale = Vector3.one * 5f; }
		}
	}

	void Update()
	{
		skyBox.Rotate(Vector3.down * Time.deltaTime * 3f);
		if (shoppignCartMesh.renderer.isVisible) { shoppignCartMesh.Rotate (Vector3.down * Time.deltaTime * 300f); }
		blogShadow.position = shoppingCart.position + Vector3.up * 60f;
		blogShadow.eulerAngles = Vector3.up * shoppignCartMesh.eulerAngles.y;
		babyAnimator.SetLookAtWeight (0.5f);
		babyAnimator.SetLookAtPosition (babyLookAtTarget.position);


		switch (mapPhase) { // 1. road select in, 2. main map phase, 3. playing camera animation. 4. road select out

		case 1: // roadSelect slide in
			infoMenuScript.roadSelectScript.RoadSelectIn ();
			mapPhase = 0;
			break;

		case 2: // main map, far away shot, kart animation

		        // update shopping cart target level as soon as it overjump the current target level
		if(shoppingCartAniPos > shoppingCartCurrentLevel + 1){ shoppingCartCurrentLevel++; ChangeShoppingCartSpeed(); }

		// detect when the shopping cart is reaching the end
		if(shoppingCartCurrentLevel >= gameManagerScript.playerLevel - 1){ 
			float distanceToEnd = Vector3.Distance (shoppingCartPathTargets [levelPathTarget [gameManagerScript.playerLevel]].position, shoppingCart.position);
			if(distanceToEnd < brakingDistance){
				
				// ease-out the shopping cart speed
				lerpPercent = (brakingDistance - distanceToEnd) / brakingDistance;
				shoppingCartMapScript.rollingSound.volume = 1f - lerpPercent;
				// The step shrinks toward 0.001 so the cart keeps crawling instead of stalling.
				// MoveTowards never passes playerLevel.
				shoppingCartAniPos = Mathf.MoveTowards(shoppingCartAniPos, gameManagerScript.playerLevel, Mathf.Lerp(shoppingCartSpeed * Time.deltaTime, 0.001f, lerpPercent));

				if(!UI_mapScript.gameObject.activeSelf){
					gameManagerScript.adNetworkManagerScript.bannerIdleCheckerScript.EnableBannerIdleChecker ();
					UI_mapScript.UIMapIn(true);
				}

				// Within 0.001 of the target, the cart snaps to the exact level and mapPhase 0
				// stops further movement.
				if(shoppingCartAniPos > gameManagerScript.playerLevel  - 0.001f){
						shoppingCartCurrentLevel = gameManagerScript.GetPlayerLevel();
						shoppingCartAniPos = shoppingCartCurrentLevel;
						mapPhase = 0;
						shoppingCartMapScript.rollingSound.Stop ();

						infoMenuScript.backBtnScript.BackBtnIn();
						infoMenuScript.animatingScript.AnimatingOut (); // animating button fade out
						infoMenuScript.gameManagerScript.isFirstTimeOnMap = false;
				  }
			} else {

				// ease-in the shopping cart speed
				shoppingCartSpeed = Mathf.Lerp (shoppingCartSpeed, shoppingCartTargetSpeed, Time.deltaTime);
				shoppingCartAniPos = shoppingCartAniPos + Time.deltaTime * shoppingCartSpeed;

			}
		} else {
			
			// ease-in the shopping cart speed
			shoppingCartSpeed = Mathf.Lerp (shoppingCartSpeed, shoppingCartTargetSpeed, Time.deltaTime);
			shoppingCartAniPos = shoppingCartAniPos + Time.deltaTime * shoppingCartSpeed;

		}
					
				// increase shopping cart animation position
				shoppingCart.gameObject.SampleAnimation(shoppingCartAni.clip, shoppingCartAniPos);
				// During this phase the camera uses the cart's clip time, not level minus one as
				// in Awake.
				currentCameraAniPos = shoppingCartAniPos;

				// update the camera position
				if(currentCameraAniPos != 0f){
					cameraMain.SampleAnimation(cameraMain.gameObject.animation.clip, currentCameraAniPos);
				}
			
			break;

		case 3: // when user tap on a new location between levels, camera animation is playing

				// Runs from 0 to 1 over cameraAniDuration. One second in, it is 0.5. SmoothStep
				// eases both ends of the move.
				lerpPercent = (Time.time - cameraAniStartTime) / cameraAniDuration;
				if(lerpPercent <= 1){ // if still animating camera
					
					currentCameraAniPos = Mathf.SmoothStep(cameraAniStartPos,shoppingCartCurrentLevel,lerpPercent);
					cameraMain.SampleAnimation(cameraMain.gameObject.animation.clip, currentCameraAniPos);

					// With a 2 second duration, the map UI comes in after 1.6 seconds, and only
					// once.
					if(lerpPercent > 0.8f && !UI_mapScript.gameObject.activeSelf){ 
						gameManagerScript.adNetworkManagerScript.bannerIdleCheckerScript.EnableBannerIdleChecker ();
						UI_mapScript.UIMapIn(true);
					}
				}
				else{
					mapPhase = 0;
					infoMenuScript.backBtnScript.BackBtnIn();
				}
			
			break;

		}
	}

	/// <summary>
	/// Target speeds are in clip seconds per second, indexed by the level just entered. A level
	/// outside 0 to 18 keeps the previous target.
	/// </summary>
	void ChangeShoppingCartSpeed()
	{
		switch(shoppingCartCurrentLevel){
		case 0: shoppingCartTargetSpeed = 0.3f; break;
		case 1: shoppingCartTargetSpeed = 0.48f; break;
		case 2: shoppingCartTargetSpeed = 0.6f; break;
		case 3: shoppingCartTargetSpeed = 0.5f; break;
		case 4: shoppingCartTargetSpeed = 0.4f; break;
		case 5: shoppingCartTargetSpeed = 0.5f; break;
		case 6: shoppingCartTargetSpeed = 0.6f; break;
		case 7: shoppingCartTargetSpeed = 0.6f; break;
		case 8: shoppingCartTargetSpeed = 0.4f; break;
		case 9: shoppingCartTargetSpeed = 0.6f; break;
		case 10: shoppingCartTargetSpeed = 0.6f; break;
		case 11: shoppingCartTargetSpeed = 0.6f; break;
		case 12: shoppingCartTargetSpeed = 0.3f; break;
		case 13: shoppingCartTargetSpeed = 0.5f; break;
		case 14: shoppingCartTargetSpeed = 0.4f; break;
		case 15: shoppingCartTargetSpeed = 0.3f; break;
		case 16: shoppingCartTargetSpeed = 0.2f; break;
		case 17: shoppingCartTargetSpeed = 0.4f; break;
		case 18: shoppingCartTargetSpeed = 0.1f; break;
			
		}
	}
}
