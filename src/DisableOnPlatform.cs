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
    /// Disables the object when the game runs on the platform set.
    /// </summary>
    private void Awake()
    {
        #if UNITY_IOS
        if (platform == Platform.iOS)
            gameObject.SetActive(false);
        #elif UNITY_ANDROID
        if (platform == Platform.Android)
            gameObject.SetActive(false);
        #endif
    }
}
