// Stands in for Unity 4's Standard Assets image effect Vignetting (camera post effect): the game only holds a reference to it.
using UnityEngine;

public class Vignetting : MonoBehaviour {
}
