/*
 * Plays the door's animation and its parent's sound once, on the first trigger entry.
 */
using UnityEngine;

public class fun_door : MonoBehaviour
{
    private bool doorActivated = false;

    void OnTriggerEnter(Collider other)
    {
        if (!doorActivated)
        {
            doorActivated = true;
            animation.Play();
            transform.parent.audio.Play();
        }
    }

}
