/*
 * Moves the object by velocity in world units per scaled second.
 */
using UnityEngine;

public class Scroll : MonoBehaviour
{
    public Vector3 velocity;

	void Update ()
    {
        transform.position += velocity * Time.deltaTime;
	}
}
