/*
 * Raises the shopping cart's turnLimit and hitWallLimit to 110 while a collider is inside this
 * trigger. On exit it restores the saved values and disables this component.
 */
using UnityEngine;

public class chi_turnLimit : MonoBehaviour {

    public road roadScript;

    private int originalTurnLimit;
    private int originalHitWallLimit;

    void OnTriggerEnter(Collider other) {
        // Values are saved only when the limit is not already 110, so entering again during the
        // override keeps the earlier values. If it starts at 110, exit writes the fields' default
        // of 0.
        if (roadScript.levelSettingsScript.commandCenterScript.shoppingCartScript.turnLimit != 110) {
            originalTurnLimit = roadScript.levelSettingsScript.commandCenterScript.shoppingCartScript.turnLimit;
            originalHitWallLimit = roadScript.levelSettingsScript.commandCenterScript.shoppingCartScript.hitWallLimit;
        }

        roadScript.levelSettingsScript.commandCenterScript.shoppingCartScript.turnLimit = 110;
        roadScript.levelSettingsScript.commandCenterScript.shoppingCartScript.hitWallLimit = 110;
    }

    void OnTriggerExit(Collider other) {
        roadScript.levelSettingsScript.commandCenterScript.shoppingCartScript.turnLimit = originalTurnLimit;
        roadScript.levelSettingsScript.commandCenterScript.shoppingCartScript.hitWallLimit = originalHitWallLimit;
        enabled = false;
    }
}
