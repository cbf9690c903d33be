/*
 * Serializable tween settings holding an easing type, duration, start and end. delta reads end
 * minus start, and setting it moves end while start stays fixed, e.g. start 2 with delta 3 gives
 * end 5.
 */
using UnityEngine;
using DaikonForge.Tween;

[System.Serializable]
public class TweenData
{
    public EasingType type;
    public float duration;
    public float start;
    public float end;

    public TweenData(float duration, float start, float end, EasingType type)
    {
        this.type = type;
        this.duration = duration;
        this.start = start;
        this.end = end;
    }

    public TweenData() : this(0f, 0f, 0f, EasingType.Linear) { }

    public float delta
    {
        get
        {
            return end - start;
        }
        set
        {
            this.end = this.start + value;
        }
    }
}
