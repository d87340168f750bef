/*
 * Reacts to this car's detection trigger and updates the linked car script. On entry it branches
 * on the other collider's layer: it flags an obstacle ahead, caps the car's normal speed to a
 * slower car at the same offset, halts it with stopForever, sounds the horn, or at level 11 spins
 * it out under physics. On exit it clears carIsInFront for layers 13, 26 and 16. stopForever is
 * only ever set here, so a halted car stays halted.
 */
using UnityEngine;

public class carDetector : MonoBehaviour {
    public car carScript;

    void OnTriggerEnter(Collider other) {
        switch (other.collider.gameObject.layer) {
        case 13:	//cars layer
            // Layer-13 colliders without a renderer are ignored entirely, and no flag is set.
            if (other.collider.renderer != null) {
                //What kind of car am I behind? If it is one that will provide a level speed then adjust to that.
                car newCarScript = other.GetComponent<car>();

                // A layer-13 object with no car script still counts as an obstacle in the else
                // branch below.
                if (newCarScript != null) { //only do the following stuff if we're behind another car
                    // Only a car at the same carOffset affects this one; cars at other offsets
                    // pass without slowing it.
                    if (newCarScript.carOffset == carScript.carOffset) {
                        // stopForever spreads backward through a queue, since each car halts when
                        // the one it follows is halted.
                        if (newCarScript.stopForever) {
                            carScript.stopForever = true;
                            StopBikeAnimation();
                        }
                        else {
                            // Speed only ratchets down here: a leader at 8 drops our 10 to 8,
                            // while a leader at 12 leaves it at 10.
                            if (newCarScript.carSpeedNormal < carScript.carSpeedNormal) {
                                carScript.carSpeedNormal = newCarScript.carSpeedNormal;
                            }
                        }
                        
                        carScript.carIsInFront = true;

                        // The guard skips the brake light call on cars that have no brake light
                        // objects.
                        if (carScript.brakelights.Length > 0) {
                            carScript.SetBrakeLights(false);
                        }
                    }
                }
                else {
                    carScript.carIsInFront = true;

                    if (carScript.brakelights.Length > 0) {
                        carScript.SetBrakeLights(false);
                    }
                }
            }
            break;
        case 16:	//houses layer
            carScript.carIsInFront = true;
            carScript.stopForever = true;

            if (carScript.brakelights.Length > 0) {
                carScript.SetBrakeLights(false);
            }

            StopBikeAnimation();
            break;
        case 14:	//playerShoppingCart == "PlayerShoppingCart"
            // The horn plays only for a live car whose directionIsForward is false.
            if (!carScript.isDead && !carScript.directionIsForward) {
                carScript.shoppingCartScript.commandCenterScript.PlaySoundEffects(carScript.hornClip, carScript.shoppingCartScript.randomNumPoolScript.GetRandomNormalized(0.8f, 1.0f));
            }
            break;
        case 19:	//ironFence layer
            carScript.carIsInFront = true;
            carScript.stopForever = true;

            if (carScript.brakelights.Length > 0) {
                carScript.SetBrakeLights(false);
            }
            break;
        case 26:	//carChi layer
            // The car script is looked up on the parent, so this layer-26 collider must sit on a
            // child of a car.
            car newGhostCarScript = other.transform.parent.GetComponent<car>();

            // Unlike layer 13, this case does not pass on stopForever.
            if (newGhostCarScript.carOffset == carScript.carOffset) {
                if (newGhostCarScript.carSpeedNormal < carScript.carSpeedNormal) {
                    carScript.carSpeedNormal = newGhostCarScript.carSpeedNormal;
                }

                carScript.carIsInFront = true;

                if (carScript.brakelights.Length > 0) {
                    carScript.SetBrakeLights(false);
                }
            }
            break;
        case 30:	//originalTriggerLayer
            //route all CHN cars through here instead of originaltrigger so collisions can work independent of time for ghosts
            switch (carScript.shoppingCartScript.currentRoadBlockScript.levelSettingsScript.levelNum) {    //creates just right amount of mayhem in CHN
            case 2:
            case 3:
            case 4:
            case 6:
                // DeltaAngle gives the shortest signed difference, so headings of 350 and 10
                // differ by 20 and the car stops, while 190 and 10 differ by 180 and it does not.
                if (Mathf.Abs(Mathf.DeltaAngle(other.transform.eulerAngles.y, transform.eulerAngles.y)) < 70) {   //only stop cars that are driving in the correct lane
                    carScript.carIsInFront = true;
                    carScript.stopForever = true;

                    if (carScript.brakelights.Length > 0) {
                        carScript.SetBrakeLights(false);
                    }

                    StopBikeAnimation();
                }
                break;
            case 11:    //CN1
                carScript.carIsInFront = true;
                if (carScript.brakelights.Length > 0) {
                    carScript.SetBrakeLights(false);
                }

                // The car is handed to physics with no constraints or drag, and the torque makes
                // it spin about the vertical axis.
                carScript.isDead = true;
                carScript.rigidbody.isKinematic = false;
                carScript.rigidbody.constraints = RigidbodyConstraints.None;
                carScript.rigidbody.drag = 0;
                carScript.rigidbody.AddTorque(0, 350, 0);
                break;
            }
            break;
        }
    }



    void OnTriggerExit(Collider other) {
        switch (other.collider.gameObject.layer) {
        case 13:	//cars layer
        case 26:	//carChi layer
            // A car with stopForever keeps carIsInFront set after the obstacle leaves.
            if (!carScript.stopForever) {
                carScript.carIsInFront = false;

                if (carScript.brakelights.Length > 0) {
                    carScript.SetBrakeLights(false);
                }
            }
            break;
        case 16:	//houses layer
            if (!carScript.stopForever) {
                carScript.carIsInFront = false;
            }
            break;
        }
    }


    /// <summary>
    /// The animation is stopped only when it exists and is playing.
    /// </summary>
    void StopBikeAnimation() {
        if (carScript.manOnBikeAnimation != null) {
            if (carScript.manOnBikeAnimation.isPlaying) {
                carScript.manOnBikeAnimation.Stop();
            }
        }
    }
}
