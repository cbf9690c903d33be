/*
 * Turns the first solid collider on this object into a pass-through platform for anything touching
 * one of its trigger colliders, restoring collision once that thing leaves the trigger.
 */
using UnityEngine;
using DG.Tweening;

public class ConditionalPlatform : MonoBehaviour
{
    private Collider2D platform;
    
    void Awake()
    {
        // The first collider with isTrigger off becomes the platform, and any later solid
        // colliders are ignored.
        Collider2D[] colliders = GetComponents<Collider2D>();
        for (int i = 0; i < colliders.Length; ++i)
        {
            Collider2D c = colliders[i];
            if (!c.isTrigger)
            {
                platform = c;
                break;
            }
        }
    }
    
    void OnTriggerStay2D(Collider2D other)
    {
        Physics2D.IgnoreCollision(platform, other, true);
    }
    
    void OnTriggerExit2D(Collider2D other)
    {
        Physics2D.IgnoreCollision(platform, other, false);
    }
}
