/*
 * Tints this object's sprite toward a day or night color that follows the shared day/time
 * controller's state. Start sets the current state's color with a zero duration, then registers
 * the night and day handlers so later changes fade over the duration the controller supplies.
 * OnDestroy unregisters the same pair.
 */
using UnityEngine;
using DaikonForge.Tween;

public class ColorOnSpecificTime : MonoBehaviour
{
    public Color dayColor = Color.white;
    public Color nightColor = Color.white;

    void Start()
    {
        if (DayTimeController.Instance.State == DayState.Day) {
            OnDay(0);
        } else {
            OnNight(0);
        }
        
        // Night handler comes first, then day, and RemoveListener in OnDestroy uses the same
        // order.
        DayTimeController.Instance.AddListener(OnNight, OnDay);
    }

    void OnNight(float t){
        // Starting from the sprite's current color means a switch begins from whatever is shown,
        // not from the other preset.
        Color fromColor = ((SpriteRenderer)GetComponent<Renderer>()).color;
        Color toColor = nightColor;
        Tween.Color((SpriteRenderer)GetComponent<Renderer>())
            .SetStartValue(fromColor)
            .SetEndValue(toColor)
            .SetDuration(t)
            .SetAutoCleanup(true)
            .Play();
    }

    void OnDay(float t)
    {
        Color fromColor = ((SpriteRenderer)GetComponent<Renderer>()).color;
        Color toColor = dayColor;
        Tween.Color((SpriteRenderer)GetComponent<Renderer>())
            .SetStartValue(fromColor)
            .SetEndValue(toColor)
            .SetDuration(t)
            .SetAutoCleanup(true)
            .Play();
    }
    
    void OnDestroy()
    {
        DayTimeController.Instance.RemoveListener(OnNight, OnDay);
    }
}
