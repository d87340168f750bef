using UnityEngine;

/// <summary>
/// Keeps progress values alongside "twin" check numbers. Getters and verified setters compare each
/// pair, and a mismatch calls SpecialDetected, which freezes the game.
/// </summary>
public class gameManager : MonoBehaviour {
	//Ad Network
	public adNetworkManager adNetworkManagerScript;
	//for google play games
	public myGooglePlayGames myGooglePlayGamesScript;
	//info menu
	public infoMenu infoMenuScript;
	//special gui style
	public GUIStyle myGuiStyle;
	
	//pro version
	public bool isProVersion=false;
	
	//special stuff
	public GameObject special;
	public int[] levelCompleteTime;
	public int[] levelLongestTime;
	public int[] levelAttempts;
	public int introAnimationPlayed;
	public int playerLevel;//always show the highest level in which the player has access, not the actual level he is currently challenging
	public int controlMode;//0 tilt, 1 button, 2 touch, 3 drag
	private int playerLevelTwin;//playerlevel
	private int currentLevelTimeTwin;//current level time
	private int levelRoadNumTwin;//level road num
	private int healthTwin;//health
	private int remainingLivesTwin;//remaining lives
	private int checkpointTwin;//checkpoint
	private int nextTimeChangeTwin;//next time change
	private int videoAdStatusTwin;//video ad status
	//scripting
	public int currentLevelTime;
	public float nextTimeChange;
	public int highestLevel;
	public int remainingLives;
	public int health;
	public int checkpoint;
	//android google play blocks PlayerPrefs from saving if at least one mainMenu animation isnt played first
	public bool mainMenuAnimationPlayed;
	
	public randomNumPool randomNumPoolScript;
	public string deviceType="Android";//Android, iOS, Xbox360, PlayStation3, WiiPlayer, Nintendo3DS
	
	//non pro content locations
	public string thisVersion="v1.0";
	public string linkToFree="market://details?id=com.example.RunawayBaby";
	public string linkToProPurchase="market://details?id=com.example.RunawayBabyPro";
	
	public string linkToGalteRixWebsite="http://www.studio.example";
	public string linkToYouTube="https://www.youtube.com/examplestudio";
	public string linkToFacebook="https://facebook.com/examplestudio";
	public string linkToTwitter="https://twitter.com/examplestudio";
	public string inquiryEmail="contact@studio.example";
	
	//video ad
	int videoAdStatus=0;//0 will show video ad below level 6, 1 will stop level 6, 2 will stop level 8, 3 will completely disable
	public bool hasVideoAds=false;
	public int videoDeniedCount=0;
	
	public int playerSound=2;//0 dont play bg nor bgm nor sfx, 1 play bg only, 2 play bgm only, 3 play bg, bgm and sfx
	public int tiltSensitivity=3;//1-5
	public int btnSensitivity=3;//1-5
	
	public int gameMode=0;//0 main menu, 1 play level, 2 play longest level, 3 view intro
	public string lastScene;
	public bool isLargeScreen=false;
	public bool isWideScreen;
	Vector3 screenTrueSize;
	public Vector2 screenReducedSize;
	public float screenReducePercentage=0.75f;
	
	public commandCenter commandCenterScript;
	
	//Android update
	public string saveTheBabyUpdate="0000000000000000000";//mode 0
	public string endlessRunnerUpdate="0000000000000000000";//mode 1
	
	//added securities
	int[] levelCompleteTimeTwin=new int[19];
	int[] levelLongestTimeTwin=new int[19];
	int[] levelAttemptsTwin=new int[19];
	public int randomKey;
	string dummyString;
	int dummyInt;
	public bool hasSpecial=false;
	
	public int levelRoadNum=1;
	public bool isFirstTimeOnMap=true;
	
	
	/// <summary>
	/// Order matters here. The random pool must be initialized before loadPlayerPref and
	/// CalComplexNum use it, and randomKey must be set before the simple setters below compute
	/// their twins.
	/// </summary>
	void Awake(){
		randomNumPoolScript=GetComponent<randomNumPool>();
		randomNumPoolScript.InitializeRandomPool();
		
		// The int overload of Random.Range excludes the max, so the key is 12..60. It changes on
		// every launch, so simple twins are only valid for this session and are never saved.
		randomKey=Random.Range(12,61);
		
		float x=(Screen.width)/(Screen.dpi);
		float y=(Screen.height)/(Screen.dpi);
		screenTrueSize=new Vector3(Screen.width,Screen.height,Mathf.Sqrt(x*x+y*y));
		// When dpi is 0, the size division above is not finite, so the wide and large flags keep
		// their defaults.
		if(Screen.dpi!=0){
			// 1920x1080 gives 1.78 and counts as wide. 1024x768 gives 1.33 and does not.
			if((float)(Screen.width)/((float)Screen.height)<1.56f){
				isWideScreen=false;
			}
			else{
				isWideScreen=true;
			}
			// z is the diagonal in inches, so only screens above 7 inches count as large.
			if(screenTrueSize.z>7.0f){
				isLargeScreen=true;
			}
			else{
				isLargeScreen=false;
			}
		}
		
		// With 0.75, a 1920x1080 screen renders at 1440x810.
		screenReducedSize=new Vector2(screenTrueSize.x*screenReducePercentage,screenTrueSize.y*screenReducePercentage);
		
		
		Screen.SetResolution((int)screenReducedSize.x,(int)screenReducedSize.y,true);
		Time.timeScale=1f;
		DontDestroyOnLoad(gameObject);
		loadPlayerPref();
		gameMode=0;//just in case, this one is for level unlock screen
		// These calls skip verification because a fresh twin of 0 never matches. VertifySimple
		// expects at least randomKey for a value of 0, so a verified first set would call
		// SpecialDetected.
		SetLevelRoadNum(1,false);
		SetCurrentLevelTime(0,false);
		SetCheckpoint(0,false);
		SetHealth(0,false);
		SetRemainingLifes(3,false);
		SetNextTimeChange(0f,false);
		SetVideoAdStatus(0,false);
		
		if(isProVersion){
			inquiryEmail="mailto:"+inquiryEmail+"?subject=Runaway Baby (Pro Version "+deviceType+" "+thisVersion+")";
		}
		else{
			inquiryEmail="mailto:"+inquiryEmail+"?subject=Runaway Baby (Free Version "+deviceType+" "+thisVersion+")";
		}
	}
	
	//new stuff below
	public void loadPlayerPref(){
		//level complete time
		for(int i=1;i<=18;i++){
			// The stored value and its twin are copied in unchanged, then the verified setter
			// checks them. A mismatched pair deletes the value key and blocks later writes.
			if(PlayerPrefs.HasKey("levelCompleteTime"+i)){
				levelCompleteTime[i]=PlayerPrefs.GetInt("levelCompleteTime"+i);
				levelCompleteTimeTwin[i]=PlayerPrefs.GetInt("mfwfmdpnqmfufujnf"+i);
				SetLevelCompleteTime(i,PlayerPrefs.GetInt("levelCompleteTime"+i),true,false);
			}
			else{
				// A missing key is written as 0 with a fresh twin, so the first run ends with a
				// valid pair.
				SetLevelCompleteTime(i,0,false,false);
			}
		}
		
		//level longest time
		for(int i=1;i<=18;i++){
			if(PlayerPrefs.HasKey("levelLongestTime"+i)){
				levelLongestTime[i]=PlayerPrefs.GetInt("levelLongestTime"+i);
				levelLongestTimeTwin[i]=PlayerPrefs.GetInt("mfwmmpohftujnf"+i);
				SetLevelLongestTime(i,PlayerPrefs.GetInt("levelLongestTime"+i),true,false);
			}
			else{
				SetLevelLongestTime(i,0,false,false);
			}
		}
		
		//level attempts
		for(int i=1;i<=18;i++){
			if(PlayerPrefs.HasKey("levelAttempts"+i)){
				levelAttempts[i]=PlayerPrefs.GetInt("levelAttempts"+i);
				levelAttemptsTwin[i]=PlayerPrefs.GetInt("mfwfmbuufnqut"+i);
				SetLevelAttempts(i,PlayerPrefs.GetInt("levelAttempts"+i),true);
			}
			else{
				SetLevelAttempts(i,0,false);
			}
		}
		
		//player level, always show the highest level in which the player has access, not the actual level he is currently challenging
		if(PlayerPrefs.HasKey("playerLevel")){
			playerLevel=PlayerPrefs.GetInt("playerLevel");
			playerLevelTwin=PlayerPrefs.GetInt("qmbzfsmfwfm");
			SetPlayerLevel(PlayerPrefs.GetInt("playerLevel"),true);
		}
		else{
			SetPlayerLevel(1,false);
		}
		
		
		
		//Android update-------------------------------------------------------------------------------
		if(PlayerPrefs.HasKey("saveTheBabyUpdate")){
			saveTheBabyUpdate=PlayerPrefs.GetString("saveTheBabyUpdate");
		}
		else{
			saveTheBabyUpdate="0000000000000000000";
			PlayerPrefs.SetString("saveTheBabyUpdate",saveTheBabyUpdate);
		}
		
		if(PlayerPrefs.HasKey("endlessRunnerUpdate")){
			endlessRunnerUpdate=PlayerPrefs.GetString("endlessRunnerUpdate");
		}
		else{
			endlessRunnerUpdate="0000000000000000000";
			PlayerPrefs.SetString("endlessRunnerUpdate",endlessRunnerUpdate);
		}
		//-------------------------------------------------------------------------------------------------
		
		
		//sensitivity
		if(PlayerPrefs.HasKey("tiltSensitivity")){
			tiltSensitivity=PlayerPrefs.GetInt("tiltSensitivity");
		}
		else{
			tiltSensitivity=3;//default
			PlayerPrefs.SetInt("tiltSensitivity",3);
		}
		if(PlayerPrefs.HasKey("btnSensitivity")){
			btnSensitivity=PlayerPrefs.GetInt("btnSensitivity");
		}
		else{
			btnSensitivity=3;//default
			PlayerPrefs.SetInt("btnSensitivity",3);
		}		
		
		//player sound
		if(PlayerPrefs.HasKey("playerSound")){
			playerSound=PlayerPrefs.GetInt("playerSound");
		}
		else{
			playerSound=2;//default
			PlayerPrefs.SetInt("playerSound",2);
		}
		
		//player control method
		if(PlayerPrefs.HasKey("controlMode")){
			controlMode=PlayerPrefs.GetInt("controlMode");
		}
		else{
			controlMode=0;//default
			PlayerPrefs.SetInt("controlMode",0);
		}
		
		//intro animation
		if(PlayerPrefs.HasKey("introAnimationPlayed")){
			introAnimationPlayed=PlayerPrefs.GetInt("introAnimationPlayed");
		}
		else{
			PlayerPrefs.SetInt("introAnimationPlayed",0);
			introAnimationPlayed=0;
		}
		
		if(PlayerPrefs.HasKey("adNetworkToUse")){
			// The stored network flips between 1 and 2 on every load, so consecutive launches
			// alternate.
			if(PlayerPrefs.GetInt("adNetworkToUse")==1){
				adNetworkManagerScript.adNetworkToUse=2;
			}
			else{
				adNetworkManagerScript.adNetworkToUse=1;
			}
			PlayerPrefs.SetInt("adNetworkToUse",adNetworkManagerScript.adNetworkToUse);
		}
		else{
			adNetworkManagerScript.adNetworkToUse=randomNumPoolScript.GetRandomRange(1,2);
			PlayerPrefs.SetInt("adNetworkToUse",adNetworkManagerScript.adNetworkToUse);
		}
		
		//force update the play pref file
		PlayerPrefs.Save();
	}
	
	public void FindHighestLevel(){
		//get the highest level
		for(int i=1;i<levelCompleteTime.Length;i++){
			if(VertifyComplex(levelCompleteTime[i],levelCompleteTimeTwin[i])){//if this level did not complete, it will have 0 completed time
				if(levelCompleteTime[i]==0){
					highestLevel=i;
					break;
				}
				if(i==levelCompleteTime.Length-1){
					highestLevel=levelCompleteTime.Length;
				}
			}
			else{//cheater detected
				SpecialDetected("levelCompleteTime"+i);
				// When a tampered entry is found, the scan stops and highestLevel keeps its
				// previous value.
				break;
			}
		}
		//If only one rod has been complete, then the playerlevel will be 1, in previous implementation, playerLevel is 0, I will fix this by checking if this is the first time the player open the world map screen
		if(isProVersion){
			// Player level is only taken from the scan while isFirstTimeOnMap holds and the last
			// reachable level (18 for pro, 6 for free) is unfinished.
			if(isFirstTimeOnMap&&levelCompleteTime[18]==0){
				SetPlayerLevel(highestLevel,true);
			}
		}else{
			//last free level is 6
			if(isFirstTimeOnMap&&levelCompleteTime[6]==0){
				SetPlayerLevel(highestLevel,true);
			}
		}
	}
	
	/// <summary>
	/// Valid levels are 0..18. Any other number returns null.
	/// </summary>
	public string GetLevelName(int level){
		string levelName=null;
		switch(level){
			case 0:
				levelName="INTRODUCTION";
				break;
			case 1:
				levelName="CRASH COURSE";
				break;
			case 2:
				levelName="DOWNTOWN";
				break;
			case 3:
				levelName="RIVERSIDE";
				break;
			case 4:
				levelName="ZIGZAG-ITY";
				break;
			case 5:
				levelName="MA' NATURE";
				break;
			case 6:
				levelName="THE BIG LEMON";
				break;
			case 7:
				levelName="ROCK 'N' ROLL";
				break;
			case 8:
				levelName="TEETERING";
				break;
			case 9:
				levelName="BEYOND";
				break;
			case 10:
				levelName="REST-IN-PEACE";
				break;
			case 11:
				levelName="VERTIGO";
				break;
			case 12:
				levelName="ON-TRACK";
				break;
			case 13:
				levelName="WONDERLAND";
				break;
			case 14:
				levelName="LAST RESORT";
				break;
			case 15:
				levelName="ABOMINABLE";
				break;
			case 16:
				levelName="WALLED-IN";
				break;
			case 17:
				levelName="DEATH DROP";
				break;
			case 18:
				levelName="HOMECOMING";
				break;
		}
		return levelName;
	}
	
	public int GetLevelCompleteTime(int theIndex){
		if(VertifyComplex(levelCompleteTime[theIndex],levelCompleteTimeTwin[theIndex])){//Loaded from web player, the levelCompleteTime[level] might be modified by hackers, if so, print "SpecialDetected")
			return levelCompleteTime[theIndex];
		}
		SpecialDetected("levelCompleteTime"+theIndex);
		return 999;
	}
	/// <summary>
	/// With vertify false, the stored pair is overwritten without checking the old one, as
	/// loadPlayerPref does for missing keys. postRequired marks the level in saveTheBabyUpdate.
	/// </summary>
	public void SetLevelCompleteTime(int theIndex, int theTime, bool vertify, bool postRequired){
		if(vertify){
			if(VertifyComplex(levelCompleteTime[theIndex],levelCompleteTimeTwin[theIndex])){
				if(hasSpecial){//evil doer already touched the web player, can't let him continue
					//do nothing
				} else{
					levelCompleteTime[theIndex]=theTime;
					levelCompleteTimeTwin[theIndex]=CalComplexNum(theTime);
					PlayerPrefs.SetInt("levelCompleteTime"+theIndex,levelCompleteTime[theIndex]);
					PlayerPrefs.SetInt("mfwfmdpnqmfufujnf"+theIndex,levelCompleteTimeTwin[theIndex]);//save the twin of levelCompleteTime after going through double complex calculation
					//Android sensitive data
					if(postRequired){
						// Sets the flag at theIndex to "1" while keeping the string at 19
						// characters. theIndex must be below that length or Remove throws.
						saveTheBabyUpdate=saveTheBabyUpdate.Remove(theIndex,1);
						saveTheBabyUpdate=saveTheBabyUpdate.Insert(theIndex,"1");
						PlayerPrefs.SetString("saveTheBabyUpdate",saveTheBabyUpdate);
					}
				}
			}
			else{
				SpecialDetected("levelCompleteTime"+theIndex);
			}
		}
		else{
			if(hasSpecial){//evil doer already touched the web player, can't let him continue
				//do nothing
			} else{
				levelCompleteTime[theIndex]=theTime;
				levelCompleteTimeTwin[theIndex]=CalComplexNum(theTime);
				PlayerPrefs.SetInt("levelCompleteTime"+theIndex,levelCompleteTime[theIndex]);
				PlayerPrefs.SetInt("mfwfmdpnqmfufujnf"+theIndex,levelCompleteTimeTwin[theIndex]);//save the twin of levelCompleteTime after going through double complex calculation
				//Android sensitive data
				if(postRequired){
					saveTheBabyUpdate=saveTheBabyUpdate.Remove(theIndex,1);
					saveTheBabyUpdate=saveTheBabyUpdate.Insert(theIndex,"1");
					PlayerPrefs.SetString("saveTheBabyUpdate",saveTheBabyUpdate);
				}
			}
		}
	}
	
	public int GetLevelLongestTime(int theIndex){
		if(VertifyComplex(levelLongestTime[theIndex],levelLongestTimeTwin[theIndex])){//Loaded from web player, the levelCompleteTime[level] might be modified by hackers, if so, print "SpecialDetected")
			return levelLongestTime[theIndex];
		}
		SpecialDetected("levelLongestTime"+theIndex);
		return 1;
	}
	/// <summary>
	/// Follows the same rules as SetLevelCompleteTime, but flags endlessRunnerUpdate instead.
	/// </summary>
	public void SetLevelLongestTime(int theIndex, int theTime, bool vertify=true, bool postRequired=true){
		if(vertify){
			if(VertifyComplex(levelLongestTime[theIndex],levelLongestTimeTwin[theIndex])){
				if(hasSpecial){//evil doer already touched the web player, can't let him continue
					//do nothing
				} else{
					levelLongestTime[theIndex]=theTime;
					levelLongestTimeTwin[theIndex]=CalComplexNum(theTime);
					PlayerPrefs.SetInt("levelLongestTime"+theIndex,levelLongestTime[theIndex]);
					PlayerPrefs.SetInt("mfwmmpohftujnf"+theIndex,levelLongestTimeTwin[theIndex]);//save the twin of levelCompleteTime after going through double complex calculation
					//Android sensitive data
					if(postRequired){
						endlessRunnerUpdate=endlessRunnerUpdate.Remove(theIndex,1);
						endlessRunnerUpdate=endlessRunnerUpdate.Insert(theIndex,"1");
						PlayerPrefs.SetString("endlessRunnerUpdate",endlessRunnerUpdate);
					}
				}
			}
			else{
				SpecialDetected("levelLongestTime"+theIndex);
			}
		}
		else{
			if(hasSpecial){//evil doer already touched the web player, can't let him continue
				//do nothing
			} else{
				levelLongestTime[theIndex]=theTime;
				levelLongestTimeTwin[theIndex]=CalComplexNum(theTime);
				PlayerPrefs.SetInt("levelLongestTime"+theIndex,levelLongestTime[theIndex]);
				PlayerPrefs.SetInt("mfwmmpohftujnf"+theIndex,levelLongestTimeTwin[theIndex]);//save the twin of levelCompleteTime after going through double complex calculation
				//Android sensitive data
				if(postRequired){
					endlessRunnerUpdate=endlessRunnerUpdate.Remove(theIndex,1);
					endlessRunnerUpdate=endlessRunnerUpdate.Insert(theIndex,"1");
					PlayerPrefs.SetString("endlessRunnerUpdate",endlessRunnerUpdate);
				}
			}
		}
	}

	public int GetLevelAttempts(int theIndex){
		if(VertifyComplex(levelAttempts[theIndex],levelAttemptsTwin[theIndex])){//Loaded from web player, the levelAttempts[level] might be modified by hackers, if so, print "SpecialDetected")
			return levelAttempts[theIndex];
		}
		SpecialDetected("levelAttempts"+theIndex);
		return 1;
	}
	/// <summary>
	/// theTime holds the attempt count. Attempts have no update flag.
	/// </summary>
	public void SetLevelAttempts(int theIndex, int theTime, bool vertify){
		if(vertify){
			if(VertifyComplex(levelAttempts[theIndex],levelAttemptsTwin[theIndex])){
				if(hasSpecial){//evil doer already touched the web player, can't let him continue
					//do nothing
				} else{
					levelAttempts[theIndex]=theTime;
					levelAttemptsTwin[theIndex]=CalComplexNum(theTime);
					PlayerPrefs.SetInt("levelAttempts"+theIndex,levelAttempts[theIndex]);
					PlayerPrefs.SetInt("mfwfmbuufnqut"+theIndex,levelAttemptsTwin[theIndex]);//save the twin of levelAttempts after going through double complex calculation
				}
			}
			else{
				SpecialDetected("levelAttempts"+theIndex);
			}
		}
		else{
			if(hasSpecial){//evil doer already touched the web player, can't let him continue
				//do nothing
			} else{
				levelAttempts[theIndex]=theTime;
				levelAttemptsTwin[theIndex]=CalComplexNum(theTime);
				PlayerPrefs.SetInt("levelAttempts"+theIndex,levelAttempts[theIndex]);
				PlayerPrefs.SetInt("mfwfmbuufnqut"+theIndex,levelAttemptsTwin[theIndex]);//save the twin of levelAttempts after going through double complex calculation
			}
		}
	}
	
	public int GetPlayerLevel(){
		if(VertifyComplex(playerLevel,playerLevelTwin)){//Loaded from web player, the playerLevel might be modified by hackers, if so, print "SpecialDetected")
			return playerLevel;
		}
		SpecialDetected("playerLevel");
		return 1;
	}
	public void SetPlayerLevel(int theNum, bool vertify=true){
		if(vertify&&!VertifyComplex(playerLevel,playerLevelTwin)){
			SpecialDetected("playerLevel");
		}
		else{
			if(hasSpecial){//evil doer already touched the web player, can't let him continue
				//do nothing
			} else{
				playerLevel=theNum;
				playerLevelTwin=CalComplexNum(theNum);
				PlayerPrefs.SetInt("playerLevel",playerLevel);
				PlayerPrefs.SetInt("qmbzfsmfwfm",playerLevelTwin);//save the twin of playerLevel after going through double complex calculation
			}
		}
	}
	
	public int GetLevelRoadNum(){
		if(VertifySimple(levelRoadNum,levelRoadNumTwin)){//Loaded from web player, the levelRoadNum might be modified by hackers, if so, print "SpecialDetected")
			return levelRoadNum;
		}
		SpecialDetected();
		return 1;
	}
	public void SetLevelRoadNum(int theNum, bool vertify=true){
		if(vertify&&!VertifySimple(levelRoadNum,levelRoadNumTwin)){
			SpecialDetected();
		}
		else{
			if(hasSpecial){//evil doer already touched the web player, can't let him continue
				//do nothing
			} else{
				levelRoadNum=theNum;
				levelRoadNumTwin=CalSimpleNum(theNum);
			}
		}
	}
	/// <summary>
	/// Checks the pair stored on the given road component against this session's randomKey.
	/// </summary>
	public int GetLevelRoadNumFromRoadBlock(road roadScript){
		if(VertifySimple(roadScript.levelRoadNum,roadScript.mfwfmspbeovn)){//Loaded from web player, the levelRoadNum might be modified by hackers, if so, print "SpecialDetected")
			return roadScript.levelRoadNum;
		}
		SpecialDetected();
		return 1;
	}
	public void SetLevelRoadNumSpawn(levelSettings levelSettingsScript, int newNum, bool vertify){
		if(vertify&&!VertifySimple(levelSettingsScript.levelRoadNum,levelSettingsScript.mfwfmspbeovntqbxo)){
			SpecialDetected();
		}
		else{
			if(hasSpecial){//evil doer already touched the web player, can't let him continue
				//do nothing
			} else{
				levelSettingsScript.levelRoadNum=newNum;
				levelSettingsScript.mfwfmspbeovntqbxo=CalSimpleNum(newNum);
			}
		}
	}
	public int GetLevelNum(levelSettings levelSettingsScript){
		if(VertifySimple(levelSettingsScript.levelNum,levelSettingsScript.mfwfmovn)){//Loaded from web player, the levelNum might be modified by hackers, if so, print "SpecialDetected")
			return levelSettingsScript.levelNum;
		}
		SpecialDetected();
		return 1;
	}
	/// <summary>
	/// Only recomputes the twin from the level number already on the component. levelNum itself is
	/// never changed.
	/// </summary>
	public void SetLevelNum(levelSettings levelSettingsScript, bool vertify){
		if(vertify&&!VertifySimple(levelSettingsScript.levelNum,levelSettingsScript.mfwfmovn)){
			SpecialDetected();
		}
		else{
			if(hasSpecial){//evil doer already touched the web player, can't let him continue
				//do nothing
			} else{
				levelSettingsScript.mfwfmovn=CalSimpleNum(levelSettingsScript.levelNum);
			}
		}
	}
	
	public int GetCurrentLevelTime(){
		if(VertifySimple(currentLevelTime,currentLevelTimeTwin)){//Loaded from web player, the currentLevelTime might be modified by hackers, if so, print "SpecialDetected")
			return currentLevelTime;
		}
		SpecialDetected();
		return 1;
	}
	public void SetCurrentLevelTime(int theTime, bool verify){
		if(verify){
			if(VertifySimple(currentLevelTime,currentLevelTimeTwin)){
				currentLevelTime=theTime;
				currentLevelTimeTwin=CalSimpleNum(theTime);
			}
			else{
				SpecialDetected();
			}
		}
		else{
			if(hasSpecial){//evil doer already touched the web player, can't let him continue
				//do nothing
			} else{
				currentLevelTime=theTime;
				currentLevelTimeTwin=CalSimpleNum(theTime);
			}
		}
	}
	/// <summary>
	/// The twin is built from the truncated value, so 2.1 and 2.9 share a twin and only the integer
	/// part is checked.
	/// </summary>
	public void SetNextTimeChange(float theTime, bool verify){
		if(verify){
			if(VertifySimple((int)nextTimeChange,nextTimeChangeTwin)){
				nextTimeChange=theTime;
				nextTimeChangeTwin=CalSimpleNum((int)theTime);
			}
			else{
				SpecialDetected();
			}
		}
		else{
			if(hasSpecial){//evil doer already touched the web player, can't let him continue
				//do nothing
			} else{
				nextTimeChange=theTime;
				nextTimeChangeTwin=CalSimpleNum((int)theTime);
			}
		}
	}
	
	public int GetHealth(){
		if(VertifySimple(health,healthTwin)){//Loaded from web player, the max health might be modified by hackers, if so, print "SpecialDetected")
			return health;
		}
		SpecialDetected();
		return 0;
	}
	public void SetHealth(int newHealth, bool verify=true){
		if(verify){
			if(VertifySimple(health,healthTwin)){
				health=newHealth;
				healthTwin=CalSimpleNum(newHealth);
			}
			else{
				SpecialDetected();
			}
		}
		else{
			if(hasSpecial){//evil doer already touched the web player, can't let him continue
				//do nothing
			} else{
				health=newHealth;
				healthTwin=CalSimpleNum(newHealth);
			}
		}
	}
	
	public int GetRemainingLifes(){
		if(VertifySimple(remainingLives,remainingLivesTwin)){//Loaded from web player, the max resource might be modified by hackers, if so, print "SpecialDetected")
			return remainingLives;
		}
		SpecialDetected();
		return 0;
	}
	public void SetRemainingLifes(int newLife, bool verify){
		if(verify){
			if(VertifySimple(remainingLives,remainingLivesTwin)){
				remainingLives=newLife;
				remainingLivesTwin=CalSimpleNum(newLife);
			}
			else{
				SpecialDetected();
			}
		}
		else{
			if(hasSpecial){//evil doer already touched the web player, can't let him continue
				//do nothing
			} else{
				remainingLives=newLife;
				remainingLivesTwin=CalSimpleNum(newLife);
			}
		}
	}
	
	public int GetCheckpoint(){
		if(VertifySimple(checkpoint,checkpointTwin)){//Loaded from web player, the max resource might be modified by hackers, if so, print "SpecialDetected")
			return checkpoint;
		}
		SpecialDetected();
		return 0;
	}
	public void SetCheckpoint(int newCheckpoint, bool verify){
		if(verify){
			if(VertifySimple(checkpoint,checkpointTwin)){
				checkpoint=newCheckpoint;
				checkpointTwin=CalSimpleNum(newCheckpoint);
			}
			else{
				SpecialDetected();
			}
		}
		else{
			if(hasSpecial){//evil doer already touched the web player, can't let him continue
				//do nothing
			} else{
				checkpoint=newCheckpoint;
				checkpointTwin=CalSimpleNum(newCheckpoint);
			}
		}
	}
	
	public int GetVideoAdStatus(){
		if(VertifySimple(videoAdStatus,videoAdStatusTwin)){//Loaded from web player, the max health might be modified by hackers, if so, print "SpecialDetected")
			return videoAdStatus;
		}
		SpecialDetected();
		return 0;
	}
	public void SetVideoAdStatus(int statusNum, bool verify){
		if(verify){
			if(VertifySimple(videoAdStatus,videoAdStatusTwin)){
				videoAdStatus=statusNum;
				videoAdStatusTwin=CalSimpleNum(statusNum);
			}
			else{
				SpecialDetected();
			}
		}
		else{
			if(hasSpecial){//evil doer already touched the web player, can't let him continue
				//do nothing
			} else{
				videoAdStatus=statusNum;
				videoAdStatusTwin=CalSimpleNum(statusNum);
			}
		}
	}
	
	//Securities are here
	private bool VertifyComplex(int theNumber, int theTwin){
		if(theNumber==0){
			return true;
		}
		// For a single digit, the twin is one random leading digit followed by 2n+13. For 4, a
		// twin of 721 passes, because dropping the first digit leaves 21.
		if(theNumber<10){
			dummyInt=theNumber*2+13;
			dummyString=theTwin.ToString();
			dummyString=dummyString.Substring(1,dummyString.Length-1);
			
			if(int.Parse(dummyString)==dummyInt){
				return true;
			} else{
				return false;
			}
		}
		else{
			// For two or more digits, the expected twin is the second digit, then the first digit,
			// then n/2. For 37 that is 7, 3 and 18, which gives 7318.
			bool hasZeroPrefix=false;
			
			dummyInt=int.Parse(theNumber.ToString().Substring(1,1));//first, store the second character
			if(dummyInt==0){
				hasZeroPrefix=true;
			}
			dummyInt=int.Parse(dummyInt.ToString()+theNumber.ToString().Substring(0,1));
			//If "n/2" has more than 5 digits, only its first 5 digits are used when generating the twin number
			if(theNumber/2>99999){
				dummyString=dummyInt.ToString()+(theNumber/2).ToString().Substring(0,5);
			} else{
				dummyString=dummyInt.ToString()+(theNumber/2).ToString();
			}

			dummyInt=int.Parse(dummyString);
			dummyString=theTwin.ToString();
			// If the second digit is 0, the generator put a random digit there, so the twin's
			// first digit is dropped. For 108, "0"+"1" parses to 1, so 154 is expected, and a twin
			// of 5154 matches once the 5 is dropped.
			if(hasZeroPrefix){//39056,39065->9056,9065
				if(dummyInt==int.Parse(dummyString.Substring(1,dummyString.Length-1))){
					return true;
				}else{
					return false;
				}
			}else{
				if(dummyInt==theTwin){
					return true;
				}else{
					return false;
				}
			}
		}
	}

	private int CalComplexNum(int theNumber){
		if(theNumber==0){
			//generate a random number from 0.1~0.9 and multiply with 500
			return (int)(randomNumPoolScript.GetRandomNormalized(0.1f,0.9f)*500);
		}
		if(theNumber<10){
			dummyInt=theNumber*2+13;
			dummyString=randomNumPoolScript.GetRandomRange(1,9).ToString()+dummyInt.ToString();//add a random number with 1 ~ 9 to the front
			dummyInt=int.Parse(dummyString);
			return dummyInt;
		}
		else{
			dummyInt=int.Parse(theNumber.ToString().Substring(1,1));//first, store the second character
			if(dummyInt==0){//this is important, to make sure (1,0,8) can also generate 07208, 05708~08508 but wont generate 00708~04708
				dummyInt=randomNumPoolScript.GetRandomRange(1,9);//the second character cannot be 0
			}
			
			dummyInt=int.Parse(dummyInt.ToString()+theNumber.ToString().Substring(0,1));
			//If "n/2" has more than 5 digits, only its first 5 digits are used when generating the twin number
			if(theNumber/2>99999){
				dummyString=dummyInt.ToString()+(theNumber/2).ToString().Substring(0,5);
			} else{
				dummyString=dummyInt.ToString()+(theNumber/2).ToString();
			}
			
			dummyInt=int.Parse(dummyString);
			return dummyInt;
		}
	}
	
	/// <summary>
	/// The result depends only on randomKey. With a key of 20, the value 3 needs a twin of
	/// 3*20+20=80, and 15 needs 15*2+20=50.
	/// </summary>
	private bool VertifySimple(int theNumber, int theTwin){
		if(theNumber<10){
			dummyInt=theNumber*randomKey+randomKey;
		}else{
			dummyInt=theNumber*2+randomKey;
		}
		
		if(dummyInt==theTwin){
			return true;
		}else{
			return false;
		}
	}
	
	private int CalSimpleNum(int theNumber){
		if(theNumber<10){
			dummyInt=theNumber*randomKey+randomKey;
		}else{
			dummyInt=theNumber*2+randomKey;
		}
		
		return dummyInt;
	}
	
	/// <summary>
	/// Without a key, this only flags and freezes, since the simple values are never saved and
	/// there is no pref to delete. Setters that check hasSpecial ignore every later write.
	/// </summary>
	public void SpecialDetected(string thePrefToDelete=null){
		hasSpecial=true;
		if(thePrefToDelete!=null){//delete detected pref
			PlayerPrefs.DeleteKey(thePrefToDelete);
		}
		special.SetActive(true);
		Time.timeScale=0;//freeze the game as none will know about this bug except me
	}
	
	/// <summary>
	/// Undoes EncodeString. It drops the two trailing random digits, then applies the same
	/// reordering, which is its own inverse. The input needs at least 3 characters.
	/// </summary>
	public string GetStringID(string theString){//entered string should has no "00"
		//add below if using PlayerPref.SetInt();
		int index=theString.Length-2;
		theString=theString.Substring(0,index);
		int part1=index/2;
		int part2=index-part1;
		
		string oneFourPlusFourThree=theString.Substring(index-1,1);
		for(int i=1;i<=part1-1;i++){
			oneFourPlusFourThree=oneFourPlusFourThree+theString.Substring(part1-i,1);
		}
		for(int i=2;i<=part2;i++){
			oneFourPlusFourThree=oneFourPlusFourThree+theString.Substring(index-i,1);
		}
		oneFourPlusFourThree=oneFourPlusFourThree+theString.Substring(0,1);
		
		return oneFourPlusFourThree;
	}
	
	/// <summary>
	/// The output is the last character, then the first half reversed without its first character,
	/// then the second half reversed without its last character, then the first character, then two
	/// random digits. "123456" becomes "632541" plus two digits. An empty string throws.
	/// </summary>
	public string EncodeString(string theString){
		//add below after using PlayerPref.GetInt()
		int index=theString.Length;
		int part1=index/2;
		int part2=index-part1;
		
		string oneFourPlusFourThree=theString.Substring(index-1,1);
		for(int i=1;i<=part1-1;i++){
			oneFourPlusFourThree=oneFourPlusFourThree+theString.Substring(part1-i,1);
		}
		for(int i=2;i<=part2;i++){
			oneFourPlusFourThree=oneFourPlusFourThree+theString.Substring(index-i,1);
		}
		oneFourPlusFourThree=oneFourPlusFourThree+theString.Substring(0,1)+randomNumPoolScript.GetRandomRange(0,9)+randomNumPoolScript.GetRandomRange(0,9);
		
		return oneFourPlusFourThree;
	}
	
	
	//player action command center
	public void ResetGame(){
		// DeleteAll also clears the update strings, sensitivities and sound setting.
		// loadPlayerPref below writes their defaults back.
		PlayerPrefs.DeleteAll();
		isFirstTimeOnMap=true;
		SetupNewGame();
		mainMenuAnimationPlayed=false;
		gameMode=0;//just in case, this one is for level unlock screen
			
		loadPlayerPref();//this will create a playerpre file where file with levelrod has been created with an approprate number, thus, even the player just reset the game, where playerpref file is deleted, this line has to be run to recreate the playerpref but with reset value
		videoDeniedCount=0;
		SetVideoAdStatus(0,false);
		proReminderCount=2;
	}
	
	/// <summary>
	/// These are verified sets, so a mismatch on any of these values calls SpecialDetected here.
	/// </summary>
	public void SetupNewGame(){
		SetRemainingLifes(3,true);
		SetLevelRoadNum(1,true);
		SetCurrentLevelTime(0,true);
		SetCheckpoint(0,true);
		SetVideoAdStatus(0,false);
	}
	
	public int proReminderCount=2;//show the reminder on every 2nd and 4th level
	
	public int levelElementCount=1;//1,2,3, this is uesful for rod 4 and rod 8
}
