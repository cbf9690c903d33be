/*
 * Once the DisableButtonWaitingModule on this object is destroyed, releases the UILock's id and
 * removes this component.
 */
using UnityEngine;

public class ForceOpenUILock : MonoBehaviour {

    DisableButtonWaitingModule dbwm;
    UILock uiLock;
    
    void Awake() {
        dbwm = GetComponent<DisableButtonWaitingModule>();
        uiLock = GetComponent<UILock>();
    }

    void Update() {
        if (dbwm == null) {

            if (uiLock != null) {
                UILock.Unlock(uiLock.lockId);
            }

            Destroy(this);
        }
    }
}
