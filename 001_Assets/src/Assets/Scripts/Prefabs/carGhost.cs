using UnityEngine;

/// <summary>
/// Steers toward a "rabbit" target placed on the current road block's pathTargets, walking them
/// upward for "forward" cars and downward otherwise.
/// </summary>
public class carGhost : MonoBehaviour {

    public float        carSpeed;
    public float        carChangeLaneSpeed;
    public GameObject[] brakelights;
    public GameObject[] frontlights;

    //private stuff
    private RaycastHit  hit;
    private Vector3     roadDirection;
    private float       carSpeedNormal;
    private float       carSpeedSlow;
    private float       startMovingTime;

    //communication stuff
    public GameObject   currentRoadBlock;
    public road         currentRoadBlockScript;
    public int          targetPoint;
    public string       direction;
    public float        carOffset;
    private Transform   rabbit;
    public bool         carIsInFront;
    private bool        isDead;

    void Awake() {
        // Inspector speed becomes the cruising speed; slow is 70% of it, e.g. 10 gives 7.
        carSpeedNormal = carSpeed;
        carSpeedSlow = carSpeedNormal * 0.7f;
    }

    /// <summary>
    /// Must run after direction, currentRoadBlockScript, targetPoint and carOffset are set, since
    /// PositionRabbit reads them. Each call creates a new rabbit, which DisableCar destroys, so
    /// call it again before reactivating.
    /// </summary>
    public void Setup() {
        carSpeed = carSpeedNormal;
        isDead = false;
        carIsInFront = false;

        if (direction == "backward") {	//backward-going cars have headlights on
            foreach (GameObject lightObj in frontlights) {
                lightObj.SetActive(true);
            }
        }
        else {
            foreach (GameObject lightObj in frontlights) {
                lightObj.SetActive(false);
            }
        }

        foreach (GameObject stopLightObj in brakelights) {	//brakelights start off
            stopLightObj.SetActive(false);
        }

        //Place carGhost we're following always ahead of us (default; instead of behind us).
        //That way, we will still follow them around turns and the player will not lose sight of us
        GameObject rabbitCarrot = new GameObject();
        rabbitCarrot.name = "rabbit";
        rabbit = rabbitCarrot.transform;

        PositionRabbit();
    }

    void FixedUpdate() {
        //if we've been disabled because we ran out the time limit
        if (currentRoadBlock != null && currentRoadBlock.activeSelf) {
            //check if we need to move to the next path target
            CheckTargetProximity();
            
            Vector3 rabbitDirection = Vector3.zero;
            float atan = 0;

            rabbitDirection = transform.InverseTransformPoint(rabbit.position);
            rabbitDirection.y = 0;
            atan = Vector3.Angle(Vector3.forward, rabbitDirection);	//the angle difference between the forward vector and the normalized rabbit direction
    
            // Turn rate is a fixed 0.3 degrees per step whatever the angle, with a 0.2-unit
            // sideways dead zone.
            if (rabbitDirection.x > 0.2f) {	//rabbit is to my right by more than a fudge factor; Turn to the right!
                atan = 0.3f;	//Angle of turn per fixed update; should not be greater than "imperceptible" for visual reasons
            }
            else if (rabbitDirection.x < -0.2f) {	//rabbit is to my left by more than a fudge factor; Turn to the left!
                atan = -0.3f;
            }
            else {	//rabbit is nearly straight ahead of us; Go straight!
                atan = 0;
            }

            //This amount of rotation per second has a negligible visual effect, just enough to keep the cars pointed down the road
            Quaternion turnQuat = Quaternion.Euler(new Vector3(0.0f, atan, 0.0f));
            rigidbody.MoveRotation(rigidbody.rotation * turnQuat);

            //check to see if there's a car in front of us
            if (!isDead) {
                if (!carIsInFront) {    //check to see if there's a car in front of us
                    if (currentRoadBlockScript.roadOriginalTurnAngle == 40 || currentRoadBlockScript.roadOriginalTurnAngle == -40) {    //if car is heading into a turn
                        // Decays 1% per step toward the 70% floor; the check runs before
                        // multiplying, so it can end just below it.
                        if (carSpeed > carSpeedSlow) { carSpeed = carSpeed * 0.99f; }
                    }
                    else {  //else if car has a clear path
                        // Grows 4% per step and can overshoot carSpeedNormal by up to 4%.
                        if (carSpeed < carSpeedNormal) { carSpeed = carSpeed * 1.04f; }
                    }
                }
                else {  //car is in front of us, slow
                    // No floor here, so speed keeps shrinking while a car stays in front.
                    if (!isDead) { carSpeed = carSpeed * 0.9f; }
                }
            }
            //us being dead takes top precedence over all other options
            else {
                if (carSpeed > 0) {
                    carSpeed = carSpeed * 0.9f; //we're dead, slow to a stop
                }
            }

            //move forward
            Vector3 nextPos = transform.TransformPoint(Vector3.forward * Time.deltaTime * carSpeed);
            // Drop is 20% of the forward step, e.g. a 0.5 step lowers y by 0.1.
            nextPos.y = nextPos.y - Time.deltaTime * carSpeed * 0.2f;	//small downward translation that maintains model contact with ground floor instead of drifting upward with angular intertia
            rigidbody.MovePosition(nextPos);
        }
        else {
            DisableCar();
        }
    }


    void CheckTargetProximity() {
        //if we're close to the target then set next target.	//two meters was before 3.05
        if (rabbit.InverseTransformPoint(transform.position).z >= -2) {	//In CHN, primarily, cars never officially reached targets
            if (direction == "forward") {
                //send the current target along the path
                if (targetPoint < currentRoadBlockScript.pathTargets.Length-1) {
                    targetPoint ++;
                    PositionRabbit();
                }
            }
            //when user is biking away, use the pooled cars logic for killPoint
            else {
                //send the current target back along the path
                if (targetPoint > 0) {
                    targetPoint --;
                    PositionRabbit();
                }
                else {
                    // At index 0 a backward car disappears only on auto-destruct roads or the
                    // first road in roadList; otherwise it keeps chasing the first target.
                    if (currentRoadBlockScript.hasAutoDestruct || currentRoadBlock == currentRoadBlockScript.levelSettingsScript.commandCenterScript.roadList[0]) {
                        DisableCar();
                    }
                }
            }
        }
    }

    void DisableCar() {
        Destroy(rabbit.gameObject);
        gameObject.SetActive(false);
    }

    void PositionRabbit() {
        if (direction == "forward") {
            // Backward cars use the negated offset and a rabbit turned 180 degrees, so both
            // directions sit on the same side relative to their own heading.
            rabbit.position = currentRoadBlockScript.pathTargets[targetPoint].TransformPoint(carOffset, 0, 0);
            rabbit.rotation = currentRoadBlockScript.pathTargets[targetPoint].rotation;
        }
        else {
            rabbit.position = currentRoadBlockScript.pathTargets[targetPoint].TransformPoint(-carOffset, 0, 0);
            rabbit.rotation = currentRoadBlockScript.pathTargets[targetPoint].rotation;
            rabbit.Rotate(0, 180, 0);
        }
    }

    //If we are going through a turn, then turn on brakelights
    //else if going straight, turn off brakelights
    public void ChangeCarSpeed() {
        // Matches both +40 and -40. Only forward cars change brakelights here.
        if (Mathf.Abs(currentRoadBlockScript.roadOriginalTurnAngle) == 40) {    //path is 40
            if (direction == "forward") {	//add brakelights
                foreach (GameObject brl in brakelights) {
                    brl.SetActive(true);
                }
            }
        }
        else if (direction == "forward") {	//remove brakelights
            foreach (GameObject brl in brakelights) {
                brl.SetActive(false);
            }
        }
    }
}
