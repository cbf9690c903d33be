/*
 * Every frame, switches each target off and back on, so its enable logic runs again each frame.
 */
using UnityEngine;

public class ForceActiveWidget : MonoBehaviour
{
    public GameObject[] targets;

    void Update()
    {
        foreach (var target in targets)
        {
            NGUITools.SetActive(target, false);
            NGUITools.SetActive(target, true);
        }
    }
}
