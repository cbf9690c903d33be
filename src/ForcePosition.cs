/*
 * Overwrites the chosen position axes with fixed values every frame. isLocal chooses local or
 * world space for both the read and the write, and axes left unchecked keep their current value.
 */
using UnityEngine;

public class ForcePosition : MonoBehaviour {

    public bool x;
    public bool y;
    public bool z;
    public float xPos;
    public float yPos;
    public float zPos;
    public bool isLocal;

    void Update() {
        Vector3 pos;

        if (isLocal)
            pos = transform.localPosition;
        else
            pos = transform.position;

        if (x)
            pos.x = xPos;
        if (y)
            pos.y = yPos;
        if (z)
            pos.z = zPos;

        if (isLocal)
            transform.localPosition = pos;
        else
            transform.position = pos;
    }

}
