/*
 * Counts a duration in seconds down every frame and writes it to a label. Above the threshold the
 * label shows whole days plus a suffix, localized if isLocalized is set. At or below it, the label
 * shows hours, minutes and seconds.
 */
using UnityEngine;

public class CountDownLabel : MonoBehaviour
{
    public UILabel targetLabel;
    public bool isScaled = false;
    public bool isLocalized = false;
    public float duration { get; set; }
    public float threshold;
    public string suffix;

    void Awake()
    {
        if (targetLabel == null)
        {
            targetLabel = GetComponent<UILabel>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // With isScaled false, the countdown uses unscaled time, so it keeps running while game
        // time is paused or slowed.
        float elapsed = isScaled ? Time.deltaTime : Time.unscaledDeltaTime;

        // Clamped so the countdown stops at zero and never goes negative.
        duration = Mathf.Max(0.0f, duration - elapsed);

        if (targetLabel != null)
        {
            // update label
            if (duration > threshold)
            {
                float days = duration / 86400f;
                // The "0" format rounds to the nearest day, so 130000 seconds, which is 1.50 days,
                // shows as "2".
                string dayStr = days.ToString("0"); // no decimals
                string suff = isLocalized ? Localization.Get(suffix) : suffix;
                targetLabel.text = dayStr + suff;
            }
            else
            {
                // Example: 5000 seconds gives 1 hour, 1400 seconds left over, 23 minutes and 20
                // seconds, shown as "01h 23m 20s".
                float hours = Mathf.Floor(duration / 3600f);
                string hourStr = hours.ToString("00");
                float minutes = Mathf.Floor(duration % 3600f / 60f);
                string minuteStr = minutes.ToString("00");
                float seconds = Mathf.Floor(duration % 3600f % 60f);
                string secondStr = seconds.ToString("00");
                targetLabel.text = hourStr + "h " + minuteStr + "m " + secondStr + "s";
            }
        }
    }

}
