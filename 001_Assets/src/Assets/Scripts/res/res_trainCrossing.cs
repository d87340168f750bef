/*
 * Runs a railway crossing that is randomly given a train or left empty on each reboot.
 * RebootTrainCrossing decides, places the toll truck, the engine and four cars, and resets the
 * crossing animations to their first frame. FixedUpdate then waits until the shopping cart reaches
 * startMovingRoadBlockNum. It then starts the train, the animations and the sound flag, and moves
 * the front vehicle toward trainTarget while snapping the others to their connection points.
 */
using UnityEngine;

public class res_trainCrossing : MonoBehaviour {
	
	public Transform	trainTarget;
	public Transform	trainEngineStartPoint;
	public road	roadScript;	// used for unify xpos
	public Transform[]	trains;	// the most front
	public Transform[]	trainConnectionPoint;
	public Material[]	trainMat;
	public GameObject	trainContainer;
	
	public Animation	crossingBar;
	public GameObject[]	crossingOnLight;
	
	public int startMovingRoadBlockNum;
	public Transform	tollTruck;
	
	private	bool	hasTrain;
	private	bool	trainIsMoving;
	/// <summary>
	/// Vehicle currently heading for the target; 0 is the engine, after which the value cycles
	/// through 1 to 4.
	/// </summary>
	private	int	frontTrainNum;
	
	private	Vector3	targetPos;
	private float trainSpeed = 20f;
	
	shoppingCart shoppingCartScript;
	level_res	level_resScript;	// use to check if playframe should play train sound
	
	void Start () {
		shoppingCartScript = roadScript.levelSettingsScript.commandCenterScript.shoppingCartScript;
	}
	
	void FixedUpdate () {
		if(hasTrain){
			if(trainIsMoving == false){
				if(shoppingCartScript.currentRoadBlockScript.roadBlock >= startMovingRoadBlockNum){
					trainIsMoving = true;
					trainContainer.SetActive(true);
					// level_res is looked up once, when the train first starts.
					if(level_resScript == null){
						level_resScript = roadScript.levelSettingsScript.GetComponent<level_res>();
					}
					level_resScript.needSound = true;
					this.animation.Play();
					crossingBar.Play();
				}
			}else{
				targetPos = Vector3.MoveTowards(trains[frontTrainNum].position, trainTarget.position , trainSpeed * Time.deltaTime);
				if(targetPos == trainTarget.position){
					if(frontTrainNum == 0){
						trains[0].gameObject.SetActive(false);						
					}
					
					// When a vehicle arrives, the next one becomes the front; the engine stays
					// hidden, and after car 4 the index wraps to 1, so cars 1 to 4 keep cycling.
					frontTrainNum ++;
					if(frontTrainNum > 4){
						frontTrainNum = 1;
					}
					targetPos = Vector3.MoveTowards(trains[frontTrainNum].position, trainTarget.position , trainSpeed * Time.deltaTime);
					trains[frontTrainNum].position = targetPos;
					// Followers are the next three indices, wrapped in MoveFollowingTrains; for
					// example, after car 2 arrives, front is 3 and cars 4, 1 and 2 snap to their
					// points.
					for(int i = 1; i <= 3; i++){
						MoveFollowingTrains(frontTrainNum + i);
					}
				}
				else{
					trains[frontTrainNum].position = targetPos;
					for(int i = 1; i <= 3; i++){
						MoveFollowingTrains(frontTrainNum + i);
					}
				}
			}
			
			// Once the road is marked for auto destruct, the sound flag is cleared on every step.
			if(roadScript.hasAutoDestruct && level_resScript != null){
				level_resScript.needSound = false;
			}
		}
	}
	
	public void RebootTrainCrossing(){
		if(roadScript.levelSettingsScript.commandCenterScript.randomNumPoolScript.GetRandomBool()){
			hasTrain = true;
			// put tollTruck on a random side
			targetPos = tollTruck.localPosition;
			if(roadScript.levelSettingsScript.commandCenterScript.randomNumPoolScript.GetRandomBool()){
				// Sets the truck's x sign at random, so it stands on either side at the same
				// distance.
				targetPos.x = - Mathf.Abs(targetPos.x);
			}
			else{
				targetPos.x = Mathf.Abs(targetPos.x);
			}
			tollTruck.localPosition = targetPos;
			tollTruck.gameObject.SetActive(true);
			trainContainer.SetActive(false);
			frontTrainNum = 0;
			trainIsMoving = false;
			for(int i = 0; i <= 4; i++){
				trains[i].gameObject.SetActive(true);
				trains[i].renderer.material = trainMat[roadScript.levelSettingsScript.commandCenterScript.randomNumPoolScript.GetRandomRange(0, trainMat.Length-1)];
				if(i==0){
					trains[i].position = trainEngineStartPoint.position;
				}else{
					trains[i].position = trainConnectionPoint[i].position;
				}
			}
			crossingOnLight[0].SetActive(true);
			crossingOnLight[1].SetActive(true);
			roadScript.hasPeopleObjs = false;
		}
		else{
			hasTrain = false;
			tollTruck.gameObject.SetActive(false);
			trainContainer.SetActive(false);
			crossingOnLight[0].SetActive(false);
			crossingOnLight[1].SetActive(false);
			roadScript.hasPeopleObjs = true;
		}
		crossingBar.Stop();
		crossingBar.gameObject.SampleAnimation( crossingBar.clip, 0 );
		this.animation.Stop();
		this.gameObject.SampleAnimation( this.animation.clip, 0 );
	}
	
	private void MoveFollowingTrains(int trainIndexToMove){
		if(trainIndexToMove > 4){
			trainIndexToMove -= 4;
		}
		// After the engine is hidden, car 1 takes connection point 0.
		if((trainIndexToMove == 1) && (trains[0].gameObject.activeSelf == false)){
			trains[1].position = trainConnectionPoint[0].position;
		}
		else{
			trains[trainIndexToMove].position = trainConnectionPoint[trainIndexToMove].position;				
		}
	}
	
}
