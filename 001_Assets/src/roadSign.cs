using UnityEngine;

/// <summary>
/// Shows one level on a road sign and moves it off screen; status drives the steps in FixedUpdate.
/// </summary>
public class roadSign : MonoBehaviour {

	public commandCenterMap commandCenterMapScript;
	public Renderer myRenderer;
	public Vector3 offScreenPos;
	public Vector3 onScreenPos;
	
	public Transform offScreenHelper;
	
	public TextMesh text_Level;
	public TextMesh text_Time;
	public TextMesh text_Name;
	
	private Transform myTransform;
	
	public bool closeForGood;
	
	//status 0 - rest
	//status 1 - play animation
	//status 2 - move off screen to opposite location
	public int status = 0;
	
	public Vector3[] roadSignPos;
	
	public int currentLevel;
	
	
	void Awake(){
	
		myTransform = transform;	
	
	}
	
	void FixedUpdate () {
		
		
		
		//switch by status type
		switch(status){
		
		case 0:
		//rest, does nothing
		break;
		
		case 1:
		//animation is playing
		if(!animation.isPlaying){
			//animation has completed
			//end animation
			status = 0;
		}
		break;
		
		case 2:
		//move off screen to opposite location
		
		myTransform.position = Vector3.Lerp(myTransform.position, offScreenPos, Time.deltaTime * 10);
		
		
			// Because Lerp never arrives, the move ends within 0.01 above the target height or as
			// soon as the sign leaves view.
			if(myTransform.position.y < (offScreenPos.y + 0.01f) || !myRenderer.isVisible){
				//if sign is close enough to inded position
				
					//get player level
					if(commandCenterMapScript.gameManagerScript.isProVersion){
						//if player is pro version player
						
						if(commandCenterMapScript.gameManagerScript.highestLevel == 19){
							//player has accomplished all levels
							//hide road sign for good
							
							if( (currentLevel + 1) == commandCenterMapScript.gameManagerScript.GetPlayerLevel() ){
								//this road sign LED to the last pro level before cup level (invisible level of cup event)
								
								gameObject.SetActive(false);
								
							} else {
								//keep showing the road sign for level menu page
								RoadSignIn();
							}
						} else {
							
							// The next sign would show currentLevel + 1; that level is hidden when
							// it equals highestLevel.
							if( (currentLevel + 1) == commandCenterMapScript.gameManagerScript.highestLevel){
								//road sign would point to undiscovered level
								//disable this road sign
								
								gameObject.SetActive(false);
								
							} else {
								//keep showing road sign for level menu page
								RoadSignIn();
							}
						}
					} else {
						//if player is regular user
						
						if(commandCenterMapScript.gameManagerScript.highestLevel == 7){
							//player has accomplished all levels
							//hide road sign for good
							
							if( (currentLevel + 1) == commandCenterMapScript.gameManagerScript.GetPlayerLevel() ){
								//this road sign led to the last free level
								
								gameObject.SetActive(false);
								
							} else {
								//keep showing the road sign for level menu page
								RoadSignIn();
							}
						} else {
							
							if( (currentLevel + 1) == commandCenterMapScript.gameManagerScript.highestLevel){
								//road sign would point to undiscovered level
								//disable this road sign
								
								gameObject.SetActive(false);
								
							} else {
								//keep showing road sign for level menu page
								RoadSignIn();
							}
						}
					}
			}
			
		break;
		}
		
		
	}//end funciton fixedupate
	
	
	public void RoadSignIn(){
	//get sign ready to move on screen
	
		//how high is current road sign
		currentLevel++;
		
		UpdateText();
		
		//sign starts right above screen, so that raycast camera can detect it
		myTransform.position = onScreenPos;
		
		//set up random angle for sign
		if(myRenderer.transform.rotation.eulerAngles.z > 0){
			myRenderer.transform.rotation = Quaternion.Euler(0f, 180f, commandCenterMapScript.infoMenuScript.randomNumPoolScript.GetRandomRange(-6, -1));
		} else {
			myRenderer.transform.rotation = Quaternion.Euler(0f, 180f, commandCenterMapScript.infoMenuScript.randomNumPoolScript.GetRandomRange(1, 6));
		}
		
		//show road sign
		myRenderer.enabled = true;
		
		animation.Play();
		
		// Case 1 then waits until the animation stops and returns to rest.
		status = 1;
		
	}//end function roadsign in
	
	/// <summary>
	/// Only sets the state; the movement and the choice to show the next sign or hide happen in
	/// FixedUpdate.
	/// </summary>
	public void RoadSignOut(){
		
		//this road sign is no longer visible, move out
		status = 2;
	}
	
	private void UpdateText(){
	//update road sign text
	
		//update level
		text_Level.text = currentLevel.ToString();
		//update level name
		text_Name.text = commandCenterMapScript.gameManagerScript.GetLevelName(currentLevel);
		
		// Levels 1 and 10 get a smaller font so their names fit on the sign.
		switch(currentLevel){
		
			case 1:
			//shorten level name text, or it will be out of sign boundary
			text_Name.characterSize = 0.075f;
			break;
			
			case 10:
			//shorten level name text, or it will be out of sign boundary
			text_Name.characterSize = 0.068f;
			break;
			
			default:
				//default sign text size
				text_Name.characterSize = 0.08f;
			break;
		}
		
		
		//update level endtime
		if( commandCenterMapScript.gameManagerScript.GetLevelCompleteTime(currentLevel) <= 999){
			//3 digit time, use 3 digit text size
			text_Time.characterSize = 0.125f;
		} else {
		
			// A time of 1000 to 9999 takes the four-digit size; 10000 and above take the smallest.
			if(commandCenterMapScript.gameManagerScript.levelCompleteTime[currentLevel] <= 9999){
				//4 digit text
				text_Time.characterSize = 0.115f;
			} else {
				//5 digit time
				text_Time.characterSize = 0.095f;
			}
		}
		
		text_Time.text = commandCenterMapScript.gameManagerScript.levelCompleteTime[currentLevel].ToString();
		
		
	}//end function update text
	
	
}//end class
