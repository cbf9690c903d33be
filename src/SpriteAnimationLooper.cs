/*
 * Plays the sprite animation on enable and then again every interval seconds by rescheduling
 * itself.
 */
using UnityEngine;

public class SpriteAnimationLooper : MonoBehaviour
{
    public UISpriteAnimation spriteAnimation;
    public float interval;

    void OnEnable() { Play(); }

    void Play()
    {
        spriteAnimation.Play();
        CoroutineHelper.DoAfter(this, interval, Play);
    }
}
