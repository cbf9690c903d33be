/*
 * Loads the scene named by to once after seconds have passed, through CoroutineHelper.DoAfter;
 * with after at zero or less the scene never changes.
 */
using UnityEngine;

[AddComponentMenu("Common/Scene Changer")]
public class SceneChanger : MonoBehaviour
{
    public string to;
    public float after;

    void Start()
    {
        if (after > 0)
        {
            CoroutineHelper.DoAfter(this, after, ChangeScene);
        }
    }

    void ChangeScene()
    {
        Application.LoadLevel(to);
    }
}
