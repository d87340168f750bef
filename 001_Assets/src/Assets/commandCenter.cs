/*
 * Runs one play session. Awake finds or creates the persistent game manager and info menu, shares
 * the random pool with the cart scripts, and freezes game time. Start builds one container and one
 * vacancy list per pooled prefab type, and pre-fills the balloon and animated-icon pools. It then
 * loads the current level (and, in mode 0, the next one) and generates the starting roads. During
 * play, the public methods change health through the balloon-on-baby pool, show pooled icons,
 * advance the timer, play pooled sounds and swap in the preloaded level. Health is shared state:
 * it indexes both the balloon script slots and the balloon targets.
 */
using UnityEngine;
using System.Collections.Generic;

public class commandCenter : MonoBehaviour {
		public GameObject gameManagerPrefab;
		public GameObject[] levels;
		public road previousRoadScript;
		public shoppingCart shoppingCartScript;
		public roadManager roadManagerScript;
		public randomNumPool randomNumPoolScript;
		public camera cameraScript;
		public GameObject shoppingCart;
		public Camera CameraUI;
		public skybox skyboxScript;
		public Transform brickWall;
		public GameObject[] brickWallElements;
		public int currentBrickWallNum;
		
		//Info menu
		public GameObject infoMenuPrefab;
		
		//Power up material changes
		public Material[] powerUpMaterials;
		
		//Sound effects
		public AudioSource[] soundEffectsPool;
		
		public Transform movingObjContainer;
		public GameObject[] movingObjPrefab;
		public Transform[] movingObjTypeParent;
		/// <summary>
		/// Holds one inner list per prefab type, created in Start in the same order as the matching
		/// parent array. For animated icons, each inner list holds the child indices under that
		/// type's parent that can be reused.
		/// </summary>
		public List<List<int>> movingObjTypeVancant = new List<List<int>>();
		public Transform staticObjContainer;
		public GameObject[] staticObjPrefab;
		public Transform[] staticObjTypeParent;
		public List<List<int>> staticObjTypeVancant = new List<List<int>>();
		public Transform peopleObjContainer;
		public GameObject[] peoplePrefab;
		public Transform[] peopleTypeParent;
		public List<List<int>> peopleTypeVancant = new List<List<int>>();
		public Transform crossingContainer;
		public GameObject[] crossingPrefab;
		public Transform[] crossingTypeParent;
		public List<List<int>> crossingTypeVancant = new List<List<int>>();
		public Transform miscObjContainer;
		public GameObject[] miscPrefab;
		public Transform[] miscTypeParent;
		public List<List<int>> miscObjTypeVancant = new List<List<int>>();
		public Transform powerUpContainer;
		public GameObject[] powerUpPrefab;
		public Transform[] powerUpTypeParent;
		public List<List<int>> powerUpTypeVancant = new List<List<int>>();
		public Transform animatedIconsContainer;
		public GameObject[] animatedIconsPrefab;
		public Transform[] animatedIconsTypeParent;
		public List<List<int>> animatedIconsTypeVancant = new List<List<int>>();
		/// <summary>
		/// Indexed by health value: slot h holds the balloon that became active when health reached
		/// h. RelocateBalloonOnBaby writes a slot after raising health, and DeductHealth reads the
		/// slot before lowering it. Health can reach 10, so the array needs room for index 10.
		/// </summary>
		public balloonOnBaby[] balloonOnBabyScript;
		/// <summary>
		/// Entry h+1 gives the position and rotation for the balloon that brings health from h to
		/// h+1.
		/// </summary>
		public Transform[] balloonOnBabyTarget;
		public Transform balloonOnBabyContainer;
		public GameObject[] balloonOnBabyPrefab;
		/// <summary>
		/// One list of balloon instances per balloon prefab type. Entries before that type's
		/// activation cursor are the ones in use.
		/// </summary>
		public List<List<GameObject>> balloonOnBabyTypeGameObject =  new List<List<GameObject>>();
		/// <summary>
		/// Per-type cursor into the instance list. RelocateBalloonOnBaby activates the entry at the
		/// cursor and then increments it; DeductHealth decrements it when a balloon of that type is
		/// lost.
		/// </summary>
		public List<int> balloonTypeNextActivationNum = new List<int>();
		public GameObject pylonPrefab;
		public GameObject barrierPrefab;
		
		//Sounds
		public AudioClip[] rollingClips;
		public AudioClip[] trafficLightSound;
		public AudioClip[] manScream;
		public AudioClip[] monkeySound;
		public AudioClip[] powerUpSound;
		public AudioClip[] deathSoundClip;
		public AudioClip[] metalHitClip;
		public AudioClip jumpSoundClip;
		public AudioClip cannotDoClip;
		public AudioClip[] explosionClip;
		public AudioClip[] explosionClipFar;
		public AudioClip rayGunOutOfAmmoClip;
		public AudioClip levelChangeClip;
		public AudioClip cameraFlashClip;
		
		//Level control
		public int activeLevel = 0;
		public int currentRoadBlockNum = 1;
		public Transform previousRoad;
		public List<GameObject> roadList;
		public int lastRoadBlockNum;
		public levelSettings currentLevelScript;
		public levelSettings nextLevelScript;
		public int currentSlope;
		
		public int lastActivatedDistance;
		public gameManager gameManagerScript;
		public infoMenu infoMenuScript;
		/// <summary>
		/// Number of digits the time display is currently sized for. The font size changes only
		/// when this value changes, so it is set once per threshold rather than every second.
		/// </summary>
		private int timeDigit = 3;
		
		//lvl indemination indicator
		private float iconDist = 7.0f;
		/// <summary>
		/// Set to 0.7 seconds after each health loss that happens while health is above zero.
		/// </summary>
		public float nextDeductHealthTime;
		
		/// <summary>
		/// Slot in soundEffectsPool where the next round-robin search for a free source starts.
		/// </summary>
		private int nextAudioIndex = 0;
		
		/// <summary>
		/// Set only at the end of GenereateStartingRoads, once the roads, cart and timer are ready.
		/// </summary>
		public bool readyToStart;
		/// <summary>
		/// Chooses the death reason passed to Death when health is already zero: "hitPeople" if
		/// true, otherwise "noEnergy".
		/// </summary>
		public bool useSmallForceDeath;
		
		/// <summary>
		/// Set when an endless-mode run first beats the stored longest time for the player's level.
		/// </summary>
		public bool newLongestTime = false;

		/// <summary>
		/// Must run before Start, so the game manager, random pool and info menu references exist
		/// before any pooling or level setup uses them.
		/// </summary>
		void Awake() {
			GameObject gameManagerObj = GameObject.Find("_gameManager");
			
			// A manager created here, rather than carried over from an earlier scene, is marked as
			// having already played its main menu animation.
			if(gameManagerObj == null) {
				gameManagerObj = Instantiate(gameManagerPrefab) as GameObject;
				gameManagerObj.name = "_gameManager";
				gameManagerScript = gameManagerObj.GetComponent<gameManager>();
				gameManagerScript.mainMenuAnimationPlayed = true;
			}else {
				gameManagerScript = gameManagerObj.GetComponent<gameManager>();
			}
			
			gameManagerScript.commandCenterScript = this;
			
			//Initialised here when wanting to make changes
			randomNumPoolScript = gameManagerScript.randomNumPoolScript;
			// The pool is initialized before its reference is handed to the cart, road manager and
			// wall detector, so they all draw from the same prepared pool.
			randomNumPoolScript.InitializeRandomPool();
			
			//Pass randomNumPoolScript reference to objects
			shoppingCartScript.roadManagerScript.randomNumPoolScript = randomNumPoolScript;
			shoppingCartScript.randomNumPoolScript = randomNumPoolScript;
			shoppingCartScript.wallDetectorScript.randomNumPoolScript = randomNumPoolScript;
			
			//Initialise info menu
			GameObject infoMenuObj = GameObject.Find("infoMenu");
			// A freshly created info menu gets its traffic light set up with status 2 and is
			// registered with the game manager; an existing one is only re-linked to this
			// instance.
			if(infoMenuObj == null) {
				infoMenuObj = Instantiate(infoMenuPrefab) as GameObject;
				infoMenuObj.name = "infoMenu";
				infoMenuScript = infoMenuObj.GetComponent<infoMenu>();
				infoMenuScript.commandCenterScript = this;
				infoMenuScript.bgPlaneScript.gameObject.SetActive(true);
				infoMenuScript.trafficLightScript.TrafficLightIn(false);
				infoMenuScript.trafficLightScript.status = 2;
				gameManagerScript.infoMenuScript = infoMenuScript;
			}else {
				infoMenuScript = infoMenuObj.GetComponent<infoMenu>();
				infoMenuScript.commandCenterScript = this;
			}
			// Game time stays frozen from here. UpdateTime's one-second ticks use Time.time, which
			// does not advance while timeScale is 0.
			Time.timeScale = 0;
			infoMenuScript.cameraUI = CameraUI;
			
			shoppingCartScript.balloon_onBabyString.renderer.enabled = true;
			
		}
		
		// Use this for initialization
		void Start () {
			
			// Keeps the device screen from dimming or locking during play.
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			
			// The saved player level becomes the index into levels for the level loaded below.
			activeLevel = gameManagerScript.GetPlayerLevel();
			
			
			//Moving object parent
			movingObjTypeParent = new Transform[movingObjPrefab.Length];
			
			// For each prefab type, an empty object named after the prefab becomes that type's
			// parent under the shared container. The parent array and the vacancy list share the
			// index i.
			for(int i=0;i<movingObjPrefab.Length;i++){
				GameObject movingObjContainerObj = new GameObject();
				movingObjContainerObj.name = movingObjPrefab[i].name;
				movingObjTypeParent[i] = movingObjContainerObj.transform;
				movingObjContainerObj.transform.parent = movingObjContainer;
				
				movingObjTypeVancant.Add(new List<int>());
			}
			
			//Crossing parent
			crossingTypeParent = new Transform[crossingPrefab.Length];
			
			for(int i=0;i<crossingPrefab.Length;i++){
				GameObject crossingContainerObj = new GameObject();
				crossingContainerObj.name = crossingPrefab[i].name;
				crossingTypeParent[i] = crossingContainerObj.transform;
				crossingContainerObj.transform.parent = crossingContainer;
				
				crossingTypeVancant.Add(new List<int>());
			}
			
			//Static parent
			staticObjTypeParent = new Transform[staticObjPrefab.Length];
			
			for(int i=0;i<staticObjPrefab.Length;i++){
				GameObject staticObjContainerObj = new GameObject();
				staticObjContainerObj.name = staticObjPrefab[i].name;
				staticObjTypeParent[i] = staticObjContainerObj.transform;
				staticObjContainerObj.transform.parent = staticObjContainer;
				
				staticObjTypeVancant.Add(new List<int>());
			}
			
			//People parent
			peopleTypeParent = new Transform[peoplePrefab.Length];
			
			for(int i=0;i<peoplePrefab.Length;i++){
				GameObject peopleObjContainerObj = new GameObject();
				peopleObjContainerObj.name = peoplePrefab[i].name;
				peopleTypeParent[i] = peopleObjContainerObj.transform;
				peopleObjContainerObj.transform.parent = peopleObjContainer;
				
				peopleTypeVancant.Add(new List<int>());
			}
			
			//Popwer up parent
			powerUpTypeParent = new Transform[powerUpPrefab.Length];
			
			for(int i=0;i<powerUpPrefab.Length;i++){
				GameObject powerUpContainerObj = new GameObject();
				powerUpContainerObj.name = powerUpPrefab[i].name;
				powerUpTypeParent[i] = powerUpContainerObj.transform;
				powerUpContainerObj.transform.parent = powerUpContainer;
				
				powerUpTypeVancant.Add(new List<int>());
			}
			
			//Misc parent
			miscTypeParent = new Transform[miscPrefab.Length];
			
			for(int i=0;i<miscPrefab.Length;i++){
				GameObject miscObjContainerObj = new GameObject();
				miscObjContainerObj.name = miscPrefab[i].name;
				miscTypeParent[i] = miscObjContainerObj.transform;
				miscObjContainerObj.transform.parent = miscObjContainer;
				
				miscObjTypeVancant.Add(new List<int>());
			}
			
			//balloon parent
			for(int i=0;i<balloonOnBabyPrefab.Length;i++) {
				balloonOnBabyTypeGameObject.Add(new List<GameObject>());
				balloonTypeNextActivationNum.Add(0);
				if(i>0) {
					for(int j=1;j<=10;j++) {
						SpawnBalloonOnBabyObjToPool(i);
						balloonOnBabyTypeGameObject[i][balloonOnBabyTypeGameObject[i].Count-1].transform.parent = balloonOnBabyContainer;
					}
				}
			}
			
			//animated icons parent
			animatedIconsTypeParent = new Transform[animatedIconsPrefab.Length];
			
			// Type 0 gets a single instance because of the break below; every other type gets 5.
			// Each new instance is the last child of its parent, so childCount-1 is its index. For
			// example, type 2 ends with vacancy list [0,1,2,3,4], and DeductHealth takes index 4
			// first.
			for(int i=0;i<animatedIconsPrefab.Length;i++){
				GameObject animIconContainerObj = new GameObject();
				animIconContainerObj.name = animatedIconsPrefab[i].name;
				animatedIconsTypeParent[i] = animIconContainerObj.transform;
				animIconContainerObj.transform.parent = animatedIconsContainer;
				
				animatedIconsTypeVancant.Add(new List<int>());
				
				for(int j=1;j<=5;j++) {
					SpawnAnimatedIconToPool(i);
					animatedIconsTypeVancant[i].Add(animatedIconsTypeParent[i].childCount-1);
					
					if(i == 0) {
						break;//only icon0 will use more than 1 for the small bird
					}
				}
			}
			
			//Enable 1st baby balloon
			gameManagerScript.SetHealth(0, true);
			
			//Pre spawn balloon on baby for pool
			for(int i=1;i<=5;i++)
			{
			    // Five passes raise health from 0 to 5, each adding a balloon of a randomly chosen
			    // type.
			    int theRandomNumber = randomNumPoolScript.GetRandomRange(1, 5);
			    RelocateBalloonOnBaby(theRandomNumber);
			}

			//Pre spawn 1st road
			if(activeLevel != 18 && gameManagerScript.gameMode == 0)
				preloadNextLevel(true);
			
			// The current level is wired to this instance, the camera and the road manager. It is
			// handed to the road manager before GenereateStartingRoads spawns its first roads.
			GameObject currentLevelObj = Instantiate(levels[activeLevel]) as GameObject;
			currentLevelScript = currentLevelObj.GetComponent<levelSettings>();
			currentLevelScript.commandCenterScript = this;
			currentLevelScript.cameraScript = cameraScript;
			currentLevelScript.roadManagerScript = roadManagerScript;
			gameManagerScript.SetLevelNum(currentLevelScript, false);
			currentLevelScript.SpawnPool(false);
			
			ChangeBrickWall(activeLevel);
			
			skyboxScript.ChangeMaterial(gameManagerScript.GetPlayerLevel(),0);
			
			roadManagerScript.levelSettingsRoadScript = currentLevelScript;//pass initial current level script reference
			
			GenereateStartingRoads();


			//Shader warning for changing material
			Shader.WarmupAllShaders();


			//Memory
			System.GC.Collect();
		}
		
		/// <summary>
		/// Instantiates level activeLevel+1 into nextLevelScript and spawns its pool, passing false
		/// at game start and true otherwise. When that slot is empty and the next level number is
		/// above 8 on a non-pro version, the game manager is notified instead. For example,
		/// activeLevel 8 gives next level 9, which is above 8.
		/// </summary>
		public void preloadNextLevel(bool isStartOfGame){
			
			if(levels[activeLevel + 1] != null) {
				GameObject nextLevelObj = Instantiate(levels[activeLevel+1]) as GameObject;
				nextLevelScript = nextLevelObj.GetComponent<levelSettings>();
				nextLevelScript.commandCenterScript = this;	
				nextLevelScript.cameraScript = cameraScript;
				nextLevelScript.roadManagerScript = roadManagerScript;		
				gameManagerScript.SetLevelNum(nextLevelScript, false);	
				
				if(isStartOfGame) {
					nextLevelScript.SpawnPool(false);
				}else {
					nextLevelScript.SpawnPool(true);
				}
			}else {
				//you've reached level 9, and is not the pro version
				if((activeLevel + 1) > 8 && !gameManagerScript.isProVersion) {
					gameManagerScript.SpecialDetected(null);
				}
			}
		}
		
		/// <summary>
		/// Needs nextLevelScript from an earlier preloadNextLevel. The outgoing level gets a
		/// levelAutoDestruct that targets two road blocks past the last one; for example,
		/// lastRoadBlockNum 40 gives 42. Afterwards nextLevelScript still points at the now-current
		/// level until preloadNextLevel runs again.
		/// </summary>
		public void ChangeLevel(){
			levelAutoDestruct levelAutoDestructScript = currentLevelScript.gameObject.AddComponent<levelAutoDestruct>();
			levelAutoDestructScript.levelSettingsScript = currentLevelScript;
			levelAutoDestructScript.roadBlockToDestruct = lastRoadBlockNum + 2;
			levelAutoDestructScript.commanCenterScript = this;
			
			activeLevel ++;

			
			// The new level keeps a reference to the one it replaces.
			nextLevelScript.previousLevelScript = currentLevelScript;//this reference is used to changesurface
			currentLevelScript = nextLevelScript;
			
			roadManagerScript.levelSettingsRoadScript = currentLevelScript;//pass latest current level script reference
			currentLevelScript.SpawnRoadInitial();
		}
		
		/// <summary>
		/// With health above zero, this removes one balloon (or, for a black balloon, all but one)
		/// and optionally shows the type-2 icon. At zero health, a normal hit kills the cart once,
		/// while a black balloon only plays a sound.
		/// </summary>
		public void DeductHealth(Vector3 hitPos, bool showIcon, bool isBlackBalloon=false){
			if(gameManagerScript.GetHealth() > 0){
				
				
				if(showIcon) {
					int indeminationVancant = animatedIconsTypeVancant[2].Count;
					GameObject iconObj;
					
					// Reuses the last vacant child index if one exists. Otherwise it spawns a new
					// icon, which becomes the last child of the type parent.
					if(indeminationVancant > 0) {//there is a vancant slot
						iconObj = animatedIconsTypeParent[2].GetChild(animatedIconsTypeVancant[2][indeminationVancant-1]).gameObject;
						animatedIconsTypeVancant[2].RemoveAt(indeminationVancant-1);
					}else {
						SpawnAnimatedIconToPool(2);
						iconObj = animatedIconsTypeParent[2].GetChild(animatedIconsTypeParent[2].childCount-1).gameObject;
					}
					
					Vector2 screenPos = Camera.main.WorldToScreenPoint(hitPos);
					
					// A hit point above or below the screen is projected back onto that screen
					// edge at the same camera-space depth, so the icon direction stays within the
					// vertical screen bounds.
					if(screenPos.y < 0) {
						hitPos = Camera.main.ScreenToWorldPoint(new Vector3(screenPos.x,0,Camera.main.transform.InverseTransformPoint(hitPos).z));
					}else if(screenPos.y > Screen.height) {
						hitPos = Camera.main.ScreenToWorldPoint(new Vector3(screenPos.x,Screen.height,Camera.main.transform.InverseTransformPoint(hitPos).z));
					}
					
					// Places the icon iconDist units along the camera-space direction to a point
					// one unit above the hit.
					iconObj.transform.localPosition = Camera.main.transform.InverseTransformPoint(hitPos.x,hitPos.y+1,hitPos.z).normalized * iconDist;
					
					iconObj.SetActive(true);
					Animation iconAnimation = iconObj.transform.GetChild(0).animation;
					iconAnimation.enabled = true;
					iconAnimation.renderer.enabled = true;
					iconAnimation.Play();
				}
				
				if(!isBlackBalloon) {
					
					// The balloon in the slot for the current health is removed, its type cursor
					// steps back, and health drops by one.
					balloonOnBabyScript[gameManagerScript.health].DisableBalloon(false, false);
					balloonTypeNextActivationNum[balloonOnBabyScript[gameManagerScript.health].balloonType]--;
					gameManagerScript.SetHealth(gameManagerScript.health-1, true);
				}else {
					
					//blackballon
					for(int i=gameManagerScript.health;i>1;i--) {
						balloonOnBabyScript[gameManagerScript.health].deathRotation = new Vector3(randomNumPoolScript.GetRandomRange(-2, 2), 0, randomNumPoolScript.GetRandomRange(-6, 6));
						balloonOnBabyScript[gameManagerScript.health].targetPos = new Vector3(randomNumPoolScript.GetRandomRange(-3, 3), -2, -1);
						balloonOnBabyScript[gameManagerScript.health].DisableBalloon(false, true);
						balloonTypeNextActivationNum[balloonOnBabyScript[gameManagerScript.health].balloonType]--;
						gameManagerScript.SetHealth(gameManagerScript.health-1, true);
					}
					PlaySoundEffects(powerUpSound[1], 1.0f);
				}
				
				// With no balloons left, the balloon string is hidden; AddHealth shows it again
				// when health returns to 1.
				if(gameManagerScript.health == 0) {
					shoppingCartScript.balloon_onBabyString.renderer.enabled = false;
				}
				
				nextDeductHealthTime = Time.time + 0.7f;
			}else {
				if(!isBlackBalloon) {
					// The isDead check means the death icon and Death call happen only once,
					// however many further hits arrive.
					if(!shoppingCartScript.isDead) {					
						shoppingCartScript.audio.Stop();
						
						shoppingCartScript.SpawnDeathIcon(Camera.main.transform.InverseTransformPoint(hitPos.x,hitPos.y+1,hitPos.z).normalized * iconDist);
						shoppingCartScript.balloon_onBabyString.renderer.enabled = false;
						
						if(useSmallForceDeath) {
							shoppingCartScript.Death("hitPeople");
						}else {
							shoppingCartScript.Death("noEnergy");
						}
					}
				}else {
					PlaySoundEffects(powerUpSound[1], 1.0f);
				}
			}
		}
		
		/// <summary>
		/// Health is capped at 10. Below the cap, a balloon of type materialNum is added; at the
		/// cap, the "full" icon is shown instead.
		/// </summary>
		public void AddHealth(Vector3 hitPos, int materialNum, bool spawnIcon){
			if(gameManagerScript.GetHealth() < 10) {
				if(spawnIcon) {
					ShowYesIcon(hitPos);
				}
				
				RelocateBalloonOnBaby(materialNum);
				shoppingCartScript.ChangeSpecialAction(2);
				
				// Health was 0 before this call, so the string that DeductHealth hid is shown
				// again.
				if(gameManagerScript.health == 1) {
					shoppingCartScript.balloon_onBabyString.renderer.enabled = true;
				}
			}else {
				ShowFullIcon(hitPos);
			}
		}
		
		/// <summary>
		/// Plays a random power-up sound, then shows a type-1 icon using the same
		/// take-vacant-or-spawn pooling as DeductHealth.
		/// </summary>
		public void ShowYesIcon(Vector3 iconPos) {
			PlaySoundEffects(powerUpSound[randomNumPoolScript.GetRandomRange(2, 4)], 1.0f);
			
			int indeminationVancant = animatedIconsTypeVancant[1].Count;
			GameObject iconObj;
			
			if(indeminationVancant > 0) {//there is a vancant slot
				iconObj = animatedIconsTypeParent[1].GetChild(animatedIconsTypeVancant[1][indeminationVancant-1]).gameObject;
				animatedIconsTypeVancant[1].RemoveAt(indeminationVancant-1);
			}else {
				SpawnAnimatedIconToPool(1);
				iconObj = animatedIconsTypeParent[1].GetChild(animatedIconsTypeParent[1].childCount-1).gameObject;
			}
			
			iconObj.transform.localPosition = Camera.main.transform.InverseTransformPoint(iconPos).normalized * iconDist;
			iconObj.SetActive(true);
			Animation iconAnimation = iconObj.transform.GetChild(0).animation;
			iconAnimation.enabled = true;
			iconAnimation.renderer.enabled = true;
			iconAnimation.Play();
		}
		
		/// <summary>
		/// Shows a type-3 icon with the same pooling and plays powerUpSound[0].
		/// </summary>
		public void ShowFullIcon(Vector3 iconPos) {
			int indeminationVancant = animatedIconsTypeVancant[3].Count;
			GameObject iconObj;
			
			if(indeminationVancant > 0) {//there is a vancant slot
				iconObj = animatedIconsTypeParent[3].GetChild(animatedIconsTypeVancant[3][indeminationVancant-1]).gameObject;
				animatedIconsTypeVancant[3].RemoveAt(indeminationVancant-1);
			}else {
				SpawnAnimatedIconToPool(3);
				iconObj = animatedIconsTypeParent[3].GetChild(animatedIconsTypeParent[3].childCount-1).gameObject;
			}
			
			iconObj.transform.localPosition =  Camera.main.transform.InverseTransformPoint(iconPos).normalized * iconDist;
			
			iconObj.SetActive(true);
			Animation iconAnimation = iconObj.transform.GetChild(0).animation;
			iconAnimation.enabled = true;
			iconAnimation.renderer.enabled = true;
			iconAnimation.Play();
			PlaySoundEffects(powerUpSound[0], 1.0f);
		}
		
		/// <summary>
		/// Shows a type-4 icon with the same pooling and no sound.
		/// </summary>
		public void ShowPowIcon(Vector3 iconPos) {
			int turboIconType = 4;
			
			int indeminationVancant = animatedIconsTypeVancant[turboIconType].Count;
			GameObject iconObj;
			
			if(indeminationVancant > 0) {//there is a vancant slot
				iconObj = animatedIconsTypeParent[turboIconType].GetChild(animatedIconsTypeVancant[turboIconType][indeminationVancant-1]).gameObject;
				animatedIconsTypeVancant[turboIconType].RemoveAt(indeminationVancant-1);
			}else {
				SpawnAnimatedIconToPool(turboIconType);
				iconObj = animatedIconsTypeParent[turboIconType].GetChild(animatedIconsTypeParent[turboIconType].childCount-1).gameObject;
			}
			
			iconObj.transform.localPosition = Camera.main.transform.InverseTransformPoint(iconPos).normalized * iconDist;
			iconObj.SetActive(true);
			Animation iconAnimation = iconObj.transform.GetChild(0).animation;
			iconAnimation.enabled = true;
			iconAnimation.renderer.enabled = true;
			iconAnimation.Play();
		}
		
		/// <summary>
		/// Advances the level time by one each time Time.time passes the stored change time. The
		/// next change is set from the current time rather than the previous deadline, so a late
		/// call moves the schedule instead of catching up. For example, a deadline of 10 checked at
		/// 10.3 sets the next one to 11.3.
		/// </summary>
		public void UpdateTime(){
			if(Time.time >= gameManagerScript.nextTimeChange) {
				gameManagerScript.SetNextTimeChange(Time.time + 1, true);
				gameManagerScript.SetCurrentLevelTime(gameManagerScript.currentLevelTime+1, true);
				
				// Above 999 the display shrinks for four digits, and above 9999 for five. Neither
				// branch restores the three-digit size.
				if(gameManagerScript.currentLevelTime > 999) {
					if(gameManagerScript.currentLevelTime > 9999) {
						if(timeDigit != 5) {
							timeDigit = 5;
							shoppingCartScript.UI_ingameScript.timeDisplay.characterSize = 0.022f;
						}
					}else {
						if(timeDigit != 4) {
							timeDigit = 4;
							shoppingCartScript.UI_ingameScript.timeDisplay.characterSize = 0.026f;
						}
					}
				}
				
				if(gameManagerScript.gameMode == 1) {
					// In endless mode, the active check mark stops this block from running again
					// once the record has been beaten in this run.
					if(!shoppingCartScript.UI_ingameScript.endlessRunnderCheck.activeSelf) {
						if(gameManagerScript.currentLevelTime > gameManagerScript.levelLongestTime[gameManagerScript.playerLevel]) {
							gameManagerScript.SetLevelLongestTime(gameManagerScript.GetPlayerLevel(), gameManagerScript.currentLevelTime, true, true);
							newLongestTime = true;
							
							shoppingCartScript.UI_ingameScript.endlessRunnerTimeToBeatTxt.gameObject.SetActive(false);
							shoppingCartScript.UI_ingameScript.endlessRunnderCheck.SetActive(true);
							shoppingCartScript.UI_ingameScript.endlessRunnderCheck.animation.Play();
							
							PlaySoundEffects(levelChangeClip, 1.0f);
						}
					}
				}

				shoppingCartScript.UI_ingameScript.timeDisplay.text = gameManagerScript.currentLevelTime.ToString();
			}
		}
		
		/// <summary>
		/// Mutes or unmutes all audio globally, based on the player's sound setting.
		/// </summary>
		public void UpdateSound(){
			if(gameManagerScript.playerSound == 0){
				AudioListener.volume = 0;
			}else{
				AudioListener.volume = 1;
			}
		}
		
		/// <summary>
		/// Scans the pool round-robin from nextAudioIndex and plays on the first idle source, then
		/// points nextAudioIndex at the slot after it. If a full pass finds none idle, the source
		/// at nextAudioIndex is overridden. Example: with 4 sources, nextAudioIndex 1, sources 1
		/// and 2 busy and 3 idle, the clip plays on 3 and nextAudioIndex wraps to 0. An empty pool
		/// plays nothing.
		/// </summary>
		public void PlaySoundEffects(AudioClip clipToPlay, float thePitch=1f ){
		
			int tempAudioIndex = nextAudioIndex;
			
			//Through the whole array
			for(int i=1;i<=soundEffectsPool.Length;i++){

				//If it's playing, check the next one in the array
				if(!soundEffectsPool[tempAudioIndex].isPlaying){
					
					soundEffectsPool[tempAudioIndex].clip = clipToPlay;
					soundEffectsPool[tempAudioIndex].pitch = thePitch;
					soundEffectsPool[tempAudioIndex].Play();
					
					nextAudioIndex = tempAudioIndex + 1;
					if(nextAudioIndex >= soundEffectsPool.Length){
						nextAudioIndex = 0;
					}
					break;
				}
				
				tempAudioIndex ++;
				if(tempAudioIndex >= soundEffectsPool.Length){
					tempAudioIndex = 0;
				}
				
				//No audio are avaliable to play, so play the next index
				if(i == soundEffectsPool.Length){
					soundEffectsPool[nextAudioIndex].clip = clipToPlay;
					soundEffectsPool[nextAudioIndex].pitch = thePitch;
					soundEffectsPool[nextAudioIndex].Play();
					
					nextAudioIndex = nextAudioIndex + 1;
					if(nextAudioIndex >= soundEffectsPool.Length){
						nextAudioIndex = 0;
					}
				}
			}
		}
		
		/// <summary>
		/// Appends a new instance to the type's list. The name suffix is the count before adding,
		/// so the third instance ends in "2".
		/// </summary>
		private void SpawnBalloonOnBabyObjToPool(int balloonType){
			GameObject newBalloonOnBabyObj = Instantiate(balloonOnBabyPrefab[balloonType]) as GameObject;
			newBalloonOnBabyObj.name = balloonOnBabyPrefab[balloonType].name + balloonOnBabyTypeGameObject[balloonType].Count.ToString();
			balloonOnBaby balloonOnBabyScript = newBalloonOnBabyObj.GetComponent<balloonOnBaby>();
			balloonOnBabyScript.balloonOnBabyContainer = balloonOnBabyContainer;
			balloonOnBabyScript.gameCamera = Camera.main.transform;
			balloonOnBabyTypeGameObject[balloonType].Add(newBalloonOnBabyObj);
		}
		
		//Code to make sure 1st on baby used is always the 1st balloon on baby
		private void RelocateBalloonOnBaby(int balloonOnBabyType){
			
			// Keeps the list ordered so the entry at the cursor is the one to activate next, even
			// when that instance is still active.
			GameObject tempBalloonOnBabyToUseObj = null;
			
			if(balloonTypeNextActivationNum[balloonOnBabyType] < balloonOnBabyTypeGameObject[balloonOnBabyType].Count) {
				tempBalloonOnBabyToUseObj = balloonOnBabyTypeGameObject[balloonOnBabyType][balloonTypeNextActivationNum[balloonOnBabyType]];
				
				//is being used
				if(tempBalloonOnBabyToUseObj.activeSelf) {
					
					GameObject tempObj = balloonOnBabyTypeGameObject[balloonOnBabyType][balloonTypeNextActivationNum[balloonOnBabyType]];
					
					// When the active instance sits in the last slot, a new one is spawned and
					// swapped into the cursor slot, and the active instance moves to the end.
					if(balloonTypeNextActivationNum[balloonOnBabyType] == (balloonOnBabyTypeGameObject[balloonOnBabyType].Count-1)) {
						//I'm is the last balloon
						
						SpawnBalloonOnBabyObjToPool(balloonOnBabyType);
						balloonOnBabyTypeGameObject[balloonOnBabyType][balloonTypeNextActivationNum[balloonOnBabyType]] = balloonOnBabyTypeGameObject[balloonOnBabyType][balloonOnBabyTypeGameObject[balloonOnBabyType].Count-1];
						tempBalloonOnBabyToUseObj = balloonOnBabyTypeGameObject[balloonOnBabyType][balloonTypeNextActivationNum[balloonOnBabyType]];
						balloonOnBabyTypeGameObject[balloonOnBabyType][balloonOnBabyTypeGameObject[balloonOnBabyType].Count-1] = tempObj;
					}else {
						// Otherwise the active instance swaps places with the one after it. If
						// that one is also active, its balloonOnBaby component is disabled before
						// use.
						balloonOnBabyTypeGameObject[balloonOnBabyType][balloonTypeNextActivationNum[balloonOnBabyType]] = balloonOnBabyTypeGameObject[balloonOnBabyType][balloonTypeNextActivationNum[balloonOnBabyType]+1];
						tempBalloonOnBabyToUseObj = balloonOnBabyTypeGameObject[balloonOnBabyType][balloonTypeNextActivationNum[balloonOnBabyType]];
						
						if(tempBalloonOnBabyToUseObj.activeSelf) {
							balloonOnBaby tempBalloonOnBaby = tempBalloonOnBabyToUseObj.GetComponent<balloonOnBaby>();
							tempBalloonOnBaby.enabled = false;
						}
						
						
						balloonOnBabyTypeGameObject[balloonOnBabyType][balloonTypeNextActivationNum[balloonOnBabyType]+1] = tempObj;
					}
				}
			}else {//create a new one
				// Here the cursor equals the list count, so the newly appended instance lands
				// exactly at the cursor index.
				SpawnBalloonOnBabyObjToPool(balloonOnBabyType);
				tempBalloonOnBabyToUseObj = balloonOnBabyTypeGameObject[balloonOnBabyType][balloonTypeNextActivationNum[balloonOnBabyType]];
			}
			
			 balloonTypeNextActivationNum[balloonOnBabyType]++;
				
			// The balloon goes to the target for the health it is about to create and is parented
			// to the cart's rotation pivot.
			tempBalloonOnBabyToUseObj.transform.position = balloonOnBabyTarget[gameManagerScript.health+1].position;
			tempBalloonOnBabyToUseObj.transform.rotation = balloonOnBabyTarget[gameManagerScript.health+1].rotation;
			tempBalloonOnBabyToUseObj.transform.parent = shoppingCartScript.balloonRotPivot;
			
			tempBalloonOnBabyToUseObj.SetActive(true);
			
			// Health rises before the script is stored, so the slot matches the new health. For
			// example, health 3 places at target 4, raises health to 4 and fills slot 4.
			gameManagerScript.SetHealth(gameManagerScript.health+1, true);
			
			balloonOnBabyScript[gameManagerScript.health] = tempBalloonOnBabyToUseObj.GetComponent<balloonOnBaby>();
			
			balloonOnBabyScript[gameManagerScript.health].balloonType = balloonOnBabyType;
			
			balloonOnBabyScript[gameManagerScript.health].BalloonIn();
		}
		
		/// <summary>
		/// Order matters: the level's first roads come first, then cart setup (which spawns the
		/// starting barriers), then the timer starts one second ahead, and finally input is enabled
		/// and the start speed is set.
		/// </summary>
		public void GenereateStartingRoads() {
			
			currentLevelScript.SpawnRoadInitial();
			
			shoppingCartScript.InitializeShoppingCart();//spawn barriers for the start
		
			gameManagerScript.SetNextTimeChange(Time.time + 1, true);

			shoppingCartScript.UI_ingameScript.timeDisplay.text = gameManagerScript.currentLevelTime.ToString();
			
			//Enable command center script for ui touch controls
			readyToStart = true;
			restartSpeedControl  restartSpeedControlScript = shoppingCartScript.inputManagerScript.GetComponent<restartSpeedControl>();
			restartSpeedControlScript.SetupStartSpeed();
		}
		
		/// <summary>
		/// The new icon is always the last child of its type parent, and callers rely on that
		/// through childCount-1. Scale is 0.7 on large wide screens, 0.65 on large non-wide
		/// screens, 0.9 on small non-wide screens, and the prefab's own scale on small wide
		/// screens.
		/// </summary>
		public void SpawnAnimatedIconToPool(int iconType){
			
			GameObject newIconObj = Instantiate(animatedIconsPrefab[iconType]) as GameObject;
			newIconObj.name = animatedIconsPrefab[iconType].name;
			newIconObj.transform.parent = animatedIconsTypeParent[iconType];
			pointSystem pointSystemScript = newIconObj.transform.GetChild(0).GetComponent<pointSystem>();
			pointSystemScript.commandCenterScript = this;
			
			if(gameManagerScript.isLargeScreen) {
				if(gameManagerScript.isWideScreen) {
					newIconObj.transform.localScale = Vector3.one * 0.7f;
				}else {
					newIconObj.transform.localScale = Vector3.one * 0.65f;
				}
			}else {
				if(!(gameManagerScript.isWideScreen)){
					newIconObj.transform.localScale = Vector3.one * 0.9f;
				}
			}
		}
		
		public void DisableAllAnimatedIcons() {
			// Type 0 is skipped, so its icon is left running. Every other icon whose animation is
			// enabled has its point system disabled.
			for(int i=1;i<animatedIconsTypeParent.Length;i++) {//0 is the small bird who chirps
				
				for(int j=0;j<animatedIconsTypeParent[i].childCount;j++) {
					
					if(animatedIconsTypeParent[i].GetChild(j).GetChild(0).animation.enabled) {
						pointSystem pointSystemScript = animatedIconsTypeParent[i].GetChild(j).GetChild(0).GetComponent<pointSystem>();
						pointSystemScript.DisablePointSystem();
					}
				}
			}
		}
		
		public void ChangeBrickWall(int levelNum) {
			
			// The element shown for the previous level is hidden before a new one is chosen.
			brickWallElements[currentBrickWallNum].SetActive(false);
			
			switch (levelNum) {
				case 1:
				case 2:
				case 4:
				case 9:
				case 10:
				case 13:
				case 14:
				case 18:
					brickWallElements[0].SetActive(true);
					currentBrickWallNum = 0;
					
					if(!brickWall.gameObject.activeSelf) {
						brickWall.gameObject.SetActive(true);
					}
					break;
				
				case 5:
				case 6:
				case 7:
					brickWallElements[1].SetActive(true);
					currentBrickWallNum = 1;
					
					if(!brickWall.gameObject.activeSelf) {
						brickWall.gameObject.SetActive(true);
					}
					break;
				
				case 3:
				case 8:
				case 11:
				case 12:
				case 16:
					brickWallElements[2].SetActive(true);
					currentBrickWallNum = 2;
					
					if(!brickWall.gameObject.activeSelf) {
						brickWall.gameObject.SetActive(true);
					}
					break;
					
				// Level numbers outside every case hide the whole wall. currentBrickWallNum keeps
				// its old value, so the next call hides that element again.
				default:
					brickWall.gameObject.SetActive(false);
					break;
			}
		}
}
