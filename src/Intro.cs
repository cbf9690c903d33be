/*
 * When the intro is destroyed for the first time, records whether it was skipped, then saves a
 * flag so later intros record nothing.
 */
using UnityEngine;

public class Intro : MonoBehaviour
{
    private bool m_isSkipped;

    public void Skip()
    {
        m_isSkipped = true;
    }

    private void OnDestroy()
    {
        if (SecurePrefs.GetInt("intro_viewed", 0) == 0)
        {
            WelleFen.RecordCustom(
                AnalyticsEvent.intro_first,
                new AnalyticsParam[] { AnalyticsParam.intro_skipped },
                new object[] { m_isSkipped }
            );

            SecurePrefs.SetInt("intro_viewed", 1);
        }
    }
}
