/*
 * Switches a fixed set of GameObjects on or off together. FeverManager activates them when the
 * fall begins and deactivates them on landing.
 */
using UnityEngine;

public class FeverObject : MonoBehaviour {

    public GameObject[] feverObjects;

    public void Activate() {
        for (int i = 0; i < feverObjects.Length; i++) {
            feverObjects[i].SetActive(true);
        }
    }

    public void Deactivate() {
        for (int i = 0; i < feverObjects.Length; i++) {
            feverObjects[i].SetActive(false);
        }
    }
}
