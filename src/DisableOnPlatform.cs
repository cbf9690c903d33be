using UnityEngine;

public class DisableOnPlatform : MonoBehaviour
{
    public enum Platform
    {
        iOS,
        Android,
    }

    public Platform platform;

    /// <summary>
    /// Only the Android value disables the object, on any platform it runs on; iOS does nothing.
    /// </summary>
    private void Awake()
    {
        if (platform == Platform.Android)
            gameObject.SetActive(false);
    }
}
