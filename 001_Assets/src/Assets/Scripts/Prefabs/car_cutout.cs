using UnityEngine;

public class car_cutout : MonoBehaviour {
    public Rigidbody[]              myRigidbodies;
    public Renderer[]               myRenderer;

    private bool                    isdisabled;
    private bool                    isHit;

    public int                      roadBlockNum;
    public shoppingCart             shoppingCartScript;

	
    void FixedUpdate () {
        //if object is after target, and hasn't already been disabled
        if (shoppingCartScript.currentRoadBlockScript.roadBlock > roadBlockNum && !myRenderer[0].isVisible && !myRenderer[1].isVisible &&
            !myRenderer[2].isVisible && !myRenderer[3].isVisible) {
            DisableCutOut();
        }
	}

    public void Reboot() {
        isdisabled = false;
        isHit = false;
        rigidbody.drag = 4;

        //reset rigidbodies
        for (int i = 0; i < myRigidbodies.Length; i++) {
            // Pieces stay kinematic until hit, and their local pose is reset so they line up with
            // the renderer.
            myRigidbodies[i].isKinematic = true;
            myRigidbodies[i].transform.localPosition = Vector3.zero;    //use localized positions for these so when joints get swapped for CHN3/10 they go to a neutral position and not overlapping the renderer to corrupt this script
            myRigidbodies[i].transform.localRotation = Quaternion.identity;
        }

        transform.collider.enabled = true;
    }

    public void BreakApart(Transform hitObject, bool shoppingCartIsDead) {
        //note: This function may be called multiple times
        if (!isHit) {
            isHit = true;
            transform.collider.enabled = false;

            // Explosion origin is 1 up and 2 back in hitObject's space, with a 40-unit radius.
            Vector3 cutOutForce = hitObject.TransformPoint(0, 1, -2);

            for (int i = 0; i < myRigidbodies.Length; i++) {
                myRigidbodies[i].isKinematic = false;

                //feels too soft below, kick hard, we're about to bounce off
                if (shoppingCartIsDead) {
                    // Force is 100 when the cart is dead and 600 while it is still moving.
                    myRigidbodies[i].AddExplosionForce(100, cutOutForce, 40.0f);
                }
                //we're still going, had to have just bounced off of the cutOut to use this script
                else {
                    myRigidbodies[i].AddExplosionForce(600, cutOutForce, 40.0f);
                }
            }
        }
    }

    private void DisableCutOut() {
        if (!isdisabled) {
            isdisabled = true;

            //need to disable static object rather than the parent object, which is what we used to do when everything was pooled
            shoppingCartScript.commandCenterScript.staticObjTypeVancant[transform.parent.GetSiblingIndex()].Add(transform.GetSiblingIndex());
            gameObject.SetActive(false);
        }
    }
}
