/*
 * Jitters the object's local position on each axis, and its rotation around z, once at start,
 * within the configured offsets.
 */
using System;
using UnityEngine;

public class TransformRandomizer : MonoBehaviour {

    public Vector3 positionOffset = Vector3.zero;
    public float rotationOffset = 0f;

	// Use this for initialization
	void Start () {
        Vector3 pos = transform.localPosition;
        // Only positive offsets apply. An offset of 2 on x moves the object by a random amount
        // between -2 and 2, while a zero or negative offset leaves that axis as it was.
        if(positionOffset.x > 0f){
            pos.x += UnityEngine.Random.Range(-positionOffset.x, positionOffset.x);
        }
        if(positionOffset.y > 0f){
            pos.y += UnityEngine.Random.Range(-positionOffset.y, positionOffset.y);
        }
        if(positionOffset.z > 0f){
            pos.z += UnityEngine.Random.Range(-positionOffset.z, positionOffset.z);
        }
        transform.localPosition = pos;
        if(rotationOffset > 0f){
            float rot = UnityEngine.Random.Range(-rotationOffset, rotationOffset);
            transform.Rotate(0f, 0f, rot);
        }
    }
	
}
