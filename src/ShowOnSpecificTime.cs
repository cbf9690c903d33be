/*
 * Fades a SpriteRenderer to full alpha in the day or night phases its flags select and to zero in
 * the others, reacting to DayTimeController listeners until destroyed.
 */
using UnityEngine;
using DaikonForge.Tween;

public class ShowOnSpecificTime : MonoBehaviour
{
    public bool onDay;
    public bool onNight;

    void Start()
    {
        // Duration 0 applies the current phase's alpha at once before listening for changes.
        if (DayTimeController.Instance.State == DayTimeController.DayState.Day)
        {
            OnDay(0);
        }
        else
        {
            OnNight(0);
        }

        DayTimeController.Instance.AddListener(OnNight, OnDay);
    }

    /// <summary>
    /// Tweens from the current alpha to 1 when onNight is set, else to 0, over duration t; OnDay
    /// does the same with onDay.
    /// </summary>
    void OnNight(float t)
    {
        Color color = ((SpriteRenderer)GetComponent<Renderer>()).color;
        Color newColor = color;

        if (onNight)
        {
            newColor.a = 1;
        }
        else
        {
            newColor.a = 0;
        }

        Tween.Alpha((SpriteRenderer)GetComponent<Renderer>()).SetStartValue(color.a).SetEndValue(newColor.a).SetDuration(t).SetAutoCleanup(true).Play();
    }

    void OnDay(float t)
    {
        Color color = ((SpriteRenderer)GetComponent<Renderer>()).color;
        Color newColor = color;

        if (onDay)
        {
            newColor.a = 1;
        }
        else
        {
            newColor.a = 0;
        }

        Tween.Alpha((SpriteRenderer)GetComponent<Renderer>()).SetStartValue(color.a).SetEndValue(newColor.a).SetDuration(t).SetAutoCleanup(true).Play();
    }

    void OnDestroy()
    {
        DayTimeController.Instance.RemoveListener(OnNight, OnDay);
    }
}
