/*
 * Sets the Audio2D.Instance background music volume, sound effect volume or both to volumeOnAwake
 * when the object wakes, and to volumeOnDestroy when it is destroyed.
 */
using UnityEngine;

public class VolumeControlOnAwake : MonoBehaviour
{
    public enum VolumeType
    {
        BGM,
        SFX,
        Both
    }
    public VolumeType volumeType;
    public float volumeOnAwake = 0.5f;
    public float volumeOnDestroy = 1f;

    void Awake ()
    {
        switch (volumeType) {
        case VolumeType.BGM:
            Audio2D.Instance.bgmVol = volumeOnAwake;
            break;
        case VolumeType.SFX:
            Audio2D.Instance.sfxVol = volumeOnAwake;
            break;
        case VolumeType.Both:
            Audio2D.Instance.bgmVol = volumeOnAwake;
            Audio2D.Instance.sfxVol = volumeOnAwake;
            break;
        }
    }

    /// <summary>
    /// The volume is set to volumeOnDestroy, which defaults to 1, rather than restored to whatever
    /// it was before Awake.
    /// </summary>
    void OnDestroy ()
    {
        switch (volumeType) {
        case VolumeType.BGM:
            Audio2D.Instance.bgmVol = volumeOnDestroy;
            break;
        case VolumeType.SFX:
            Audio2D.Instance.sfxVol = volumeOnDestroy;
            break;
        case VolumeType.Both:
            Audio2D.Instance.bgmVol = volumeOnDestroy;
            Audio2D.Instance.sfxVol = volumeOnDestroy;
            break;
        }
    }
}
