/*
 * Handles physics contacts for a falling object on a road piece. Collisions on layers 8 and 9 play
 * a metal hit sound, while layer 19 pushes the other rigidbody away horizontally and, when hit
 * hard, sprays an explosion and plays a sound. On road types 3 or 4 with action 2 selected,
 * triggers from layers 14 or 15 let the cart climb: entering or staying while not jumping reverses
 * the push-down speed and turns off the cart's gravity, while jumping or leaving restores both.
 * Start resolves the shared scripts through the grandparent road, and the input manager is fetched
 * on the first trigger that needs it.
 */
using UnityEngine;

public class bri_fallingObj : MonoBehaviour {
    private commandCenter commandCenterScript;
    private inputManager inputManagerScript;
    private bri_animation bri_animationScript;
    private float climbAmount = 1;

    // Use this for initialization
    void Start () {
        // The grandparent must carry a road component, or the next line throws and no other
        // reference gets set.
        var myRoad = transform.parent.parent.GetComponent<road>();
        commandCenterScript = myRoad.levelSettingsScript.commandCenterScript;
        bri_animationScript = myRoad.transform.GetComponent<bri_animation>();
    }

    void OnCollisionEnter(Collision collision) {
        switch (collision.collider.gameObject.layer) {
            case 8: //metalTransformTag
                commandCenterScript.PlaySoundEffects(commandCenterScript.metalHitClip[1], commandCenterScript.randomNumPoolScript.GetRandomNormalized(0.4f, 0.6f));
            break;

            case 9: //car tag
                commandCenterScript.PlaySoundEffects(commandCenterScript.metalHitClip[1], commandCenterScript.randomNumPoolScript.GetRandomNormalized(0.4f, 0.6f));
            break;

            case 19: //handcart tag
                //need to know the normal of the thing and apply force in that direction.
                //this is only for handcarts cause the rest of the stuff for cart is done with the bri_animation script.
                var collisionNormal = collision.contacts[0].normal;
                // Reverses the contact normal and drops its vertical part so the push stays flat,
                // e.g. (0.6, 0.8, 0) becomes (-0.6, 0, 0), then (-1, 0, 0) after normalizing.
                collisionNormal = new Vector3(-collisionNormal.x, 0, -collisionNormal.z);
                collisionNormal.Normalize();
                // Force grows with impact speed: a relative speed of 5 gives a push of magnitude
                // 500.
                collision.rigidbody.AddForce(collisionNormal * collision.relativeVelocity.magnitude * 100);
                // Only impacts faster than 10 units per second add the spray and explosion sound.
                if (collision.relativeVelocity.magnitude > 10) {
                    bri_animationScript.ExplosionSpray(collision.contacts[0].point); //contact is all the point where this objs rigid and the other one are touching
                    commandCenterScript.PlaySoundEffects(commandCenterScript.explosionClip[commandCenterScript.randomNumPoolScript.GetRandomRange(0, 1)], 1);
                }
            break;
        }
    }

    void OnTriggerEnter(Collider other) {
        if (bri_animationScript.myRoadType == 3 || bri_animationScript.myRoadType == 4) {
            if (bri_animationScript.actionSelected == 2) { //cart
                if (other.gameObject.layer == 15 || other.gameObject.layer == 14) {
                    if (inputManagerScript == null) {
                        inputManagerScript = commandCenterScript.shoppingCartScript.inputManagerScript;
                    }
                    if (!inputManagerScript.isJumping) {
                        // climbAmount is 1, so a normal push-down speed of 5 becomes -5, and with
                        // gravity off the cart rises along the object.
                        inputManagerScript.cartPushDownSpeed = -inputManagerScript.normalCartPushDownSpeed * climbAmount;
                        commandCenterScript.shoppingCart.rigidbody.useGravity = false;
                    }
                }
            }
        }
    }

    void OnTriggerStay(Collider other) {
        if (bri_animationScript.myRoadType == 3 || bri_animationScript.myRoadType == 4) {
            if (bri_animationScript.actionSelected == 2) { //cart
                if (other.gameObject.layer == 15 || other.gameObject.layer == 14) {
                    if (inputManagerScript == null) {
                        inputManagerScript = commandCenterScript.shoppingCartScript.inputManagerScript;
                    }
                    if (!inputManagerScript.isJumping) {
                        inputManagerScript.cartPushDownSpeed = -inputManagerScript.normalCartPushDownSpeed * climbAmount;
                        commandCenterScript.shoppingCart.rigidbody.useGravity = false;
                    } else {
                        // While jumping, the normal push-down and gravity come back so the climb
                        // does not hold the cart up mid-jump.
                        inputManagerScript.cartPushDownSpeed = inputManagerScript.normalCartPushDownSpeed;
                        commandCenterScript.shoppingCart.rigidbody.useGravity = true;
                    }
                }
            }
        }
    }

    void OnTriggerExit(Collider other) {
        if (bri_animationScript.myRoadType == 3 || bri_animationScript.myRoadType == 4) {
            if (bri_animationScript.actionSelected == 2) { //cart
                // All three trigger handlers share this lazily cached input manager.
                if (inputManagerScript == null) {
                    inputManagerScript = commandCenterScript.shoppingCartScript.inputManagerScript;
                }
                if (other.gameObject.layer == 15 || other.gameObject.layer == 14) {
                    // Leaving the trigger ends the climb by restoring the normal push and gravity.
                    inputManagerScript.cartPushDownSpeed = inputManagerScript.normalCartPushDownSpeed;
                    commandCenterScript.shoppingCart.rigidbody.useGravity = true;
                }
            }
        }
    }
}
