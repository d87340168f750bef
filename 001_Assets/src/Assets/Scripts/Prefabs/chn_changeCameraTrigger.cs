/*
 * Any entry restarts the camera's change toward its very high position, with time and progress
 * reset. The object then deactivates, so it fires once.
 */
using UnityEngine;

public class chn_changeCameraTrigger : MonoBehaviour {
    public road      roadScript;

    void OnTriggerEnter(Collider other) {
        camera cameraScript = roadScript.levelSettingsScript.commandCenterScript.cameraScript;

        cameraScript.camChangeStartTime = Time.time;
        cameraScript.camChangePercent = 0;
        cameraScript.changingCamPos = true;
        cameraScript.isChangingToVeryHighPos = true;

        gameObject.SetActive(false);
    }
}
