/*
 * Rotates this object around the screen point of its center while it is dragged. On release, it
 * sends ContinueRotation up the hierarchy when the last drag speed passed the threshold in the
 * threshold's direction.
 */
using UnityEngine;

public class DragToRotate : MonoBehaviour
{
    public float threshold;
    Transform cachedTransform;
    Vector2 center;
    Vector2 lastPos;
    float angularSpeed;

    void Awake()
    {
        cachedTransform = transform;
    }

    void OnPress(bool isDown)
    {
        if (isDown)
        {
            center = UICamera.currentCamera.WorldToScreenPoint(cachedTransform.position);
            lastPos = UICamera.currentTouch.pos;
        }
        else
        {
            // A negative threshold fires on speeds at or below it, and a positive one on speeds at
            // or above it. A zero threshold never fires.
            if ((threshold < 0.0f && angularSpeed <= threshold) || (threshold > 0.0f && angularSpeed >= threshold))
            {
                this.SendMessageUpwards("ContinueRotation", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    void OnDrag(Vector2 delta)
    {
        Vector2 screenPos = UICamera.currentTouch.pos;
        var lastVect = lastPos - center;
        var currentVect = screenPos - center;

        // Vector2.Angle is unsigned; the z of the cross product of the two vectors gives +1 or -1
        // to set the turn direction.
        float angle = Vector2.Angle(lastVect, currentVect);
        angle *= Vector3.Cross(lastVect, currentVect).normalized.z;

        cachedTransform.Rotate(0.0f, 0.0f, angle);
        // Degrees per second from the last drag step; for example, 3 degrees over 0.016 s gives
        // 187.5.
        angularSpeed = angle / Time.deltaTime;

        lastPos = screenPos;
    }

}
