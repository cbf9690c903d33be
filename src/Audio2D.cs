/*
 * Plays game audio through AudioSource components it adds to its own GameObject: one looping music
 * source, one shared source for one-shot effects, and a pool of maxChannels effect sources. The
 * pool is a linked list kept in order of most recent use. Awake registers the static Instance,
 * builds the sources and loads saved volume and mute settings, so every other member, including
 * the AudioClip extension methods, needs Awake to have run first. Play takes a channel from the
 * pool and PlayBGM crossfades between music clips. Both Play and PlayOneShot stamp the clip's
 * unscaled time in intervalMap, which PlayOneShot uses to throttle repeats.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DaikonForge.Tween;
using DaikonForge.Tween.Easing;
using DaikonForge.Tween.EventArgs;

public class Audio2D : MonoBehaviour
{
  public static Audio2D Instance { get; private set; }

  public AudioClip[] bgm;
  /// <summary>
  /// Seconds of unscaled time that must pass since a clip was last played before PlayOneShot will
  /// play it again without forcePlay.
  /// </summary>
  public float minInterval;

  /// <summary>
  /// Read once in Awake to size the pool; changing it later does not resize the pool.
  /// </summary>
  public int maxChannels = 32;

  private float _bgmVol = 1f;
  private float _sfxVol = 1f;
  private bool _bgmMute;
  private bool _sfxMute;
  private AudioClip activeBgm;
  private AudioSource bgmChannel;
  private AudioSource oneShotChannel;
  /// <summary>
  /// Pooled effect sources, most recently handed out first; GetFreeChannel relies on this order.
  /// </summary>
  private LinkedList<AudioSource> channels;
  /// <summary>
  /// Last unscaled play time per clip, written by both Play and PlayOneShot.
  /// </summary>
  private Dictionary<AudioClip, float> intervalMap;

  public float bgmVol
  {
    get { return _bgmVol; }
    set
    {
      _bgmVol = value;
      // Applies to the music source at once, but a crossfade already running keeps overwriting the
      // volume until it reaches the value it started with.
      bgmChannel.volume = value;
    }
  }
  public float sfxVol
  {
    get { return _sfxVol; }
    set
    {
      _sfxVol = value;
      // Updates the pooled sources only; the one-shot source gets sfxVol passed in on each
      // PlayOneShot call.
      foreach (var channel in channels)
        channel.volume = value;
    }
  }
  public bool bgmMute
  {
    get { return _bgmMute; }
    set
    {
      _bgmMute = value;
      bgmChannel.mute = value;
    }
  }
  public bool sfxMute
  {
    get { return _sfxMute; }
    set
    {
      _sfxMute = value;
      foreach (var channel in channels)
        channel.mute = value;
    }
  }

  void Awake()
  {
    if (Instance == null)
      Instance = this;
    else
      Debug.LogError("More than one instance of " + GetType());

    oneShotChannel = gameObject.AddComponent<AudioSource>();
    channels = new LinkedList<AudioSource>();
    for (int i = 0; i < maxChannels; i++)
      channels.AddLast(gameObject.AddComponent<AudioSource>());
    bgmChannel = gameObject.AddComponent<AudioSource>();
    bgmChannel.loop = true;
    intervalMap = new Dictionary<AudioClip, float>();

    // Saved settings go only into the backing fields; the sources pick them up when Play starts a
    // clip or PlayBGM switches clips.
    _bgmVol = (float)SecurePrefs.GetFloat("bgm_vol", 1f);
    _bgmMute = Convert.ToBoolean((int)SecurePrefs.GetInt("bgm_mute", 0));
    _sfxVol = (float)SecurePrefs.GetFloat("sfx_vol", 1f);
    _sfxMute = Convert.ToBoolean((int)SecurePrefs.GetInt("sfx_mute", 0));
  }

  /// <summary>
  /// Moving the node to the head keeps the list ordered from most to least recently used, so the
  /// last node is always the oldest.
  /// </summary>
  void SortChannel(LinkedListNode<AudioSource> current)
  {
    if (current == channels.First)
      return;

    channels.Remove(current);
    channels.AddFirst(current);
  }

  AudioSource GetFreeChannel()
  {
    // Scans from the head for an idle source without testing the last node; if every earlier
    // source is playing, it returns the last, least recently used node, which Play then stops.
    // With three channels where the first two are playing, the third is returned whether or not it
    // is busy.
    var node = channels.First;
    do
    {
      if (!node.Value.isPlaying)
      {
        SortChannel(node);
        return node.Value;
      }
      node = node.Next;
    }
    while (node != channels.Last);

    SortChannel(node);
    return node.Value;
  }

  public AudioSource PlayBGM(AudioClip bgmClip)
  {
    // Only a new, non-null clip crossfades; null or the clip already active falls through to
    // resuming the current music.
    if (bgmClip != null && bgmClip != activeBgm)
    {
      activeBgm = bgmClip;
      // A temporary source continues the old clip from its current position while the music source
      // switches, so the old track fades out instead of cutting off.
      var tempChannel = gameObject.AddComponent<AudioSource>();
      tempChannel.clip = bgmChannel.clip;
      tempChannel.time = bgmChannel.time;
      tempChannel.volume = bgmVol;
      tempChannel.mute = bgmMute;
      tempChannel.Play();

      bgmChannel.clip = bgmClip;
      bgmChannel.volume = 0f;
      bgmChannel.mute = bgmMute;
      bgmChannel.Play();

      // Both 0.5 second fades run at once and ignore time scale, so the crossfade completes even
      // while the game is paused; the fade-out destroys the temporary source when it finishes.
      TweenGroup.Obtain()
        .AppendTween(
          Tween<float>.Obtain()
          .SetStartValue(bgmVol)
          .SetEndValue(0f)
          .SetDuration(0.5f)
          .SetAutoCleanup(true)
          .OnExecute((currentValue) => tempChannel.volume = currentValue)
          .OnCompleted((sender) => Destroy(tempChannel)),
          Tween<float>.Obtain()
          .SetStartValue(0f)
          .SetEndValue(bgmVol)
          .SetDuration(0.5f)
          .SetAutoCleanup(true)
          .OnExecute((currentValue) => bgmChannel.volume = currentValue)
        )
        .SetMode(TweenGroupMode.Concurrent)
        .SetAutoCleanup(true)
        .SetUpdateType(TweenUpdateType.TimeScaleIndependent)
        .Play();
    }
    else
    {
      if (!bgmChannel.isPlaying)
        bgmChannel.Play();
    }

    return bgmChannel;
  }

  public AudioSource PlayBGM(int index)
  {
    // An index past the end becomes null, which only resumes the current music.
    return PlayBGM(index >= bgm.Length ? null : bgm[index]);
  }

  public void PlayBGM()
  {
    bgmChannel.Play();
  }

  public void PauseBGM()
  {
    bgmChannel.Pause();
  }

  public AudioSource Play(AudioClip clip, float vol = -1f, float pitch = 1.0f, bool isLoop = false)
  {
    var channel = GetFreeChannel();
    channel.Stop();
    channel.clip = clip;
    // A negative vol, the default, means the current sfxVol.
    channel.volume = (vol < 0f) ? sfxVol : vol;
    channel.pitch = pitch;
    channel.loop = isLoop;
    channel.mute = sfxMute;
    channel.Play();

    // Recorded here too, so PlayOneShot throttles a clip that Play has just started.
    intervalMap[clip] = Time.unscaledTime;

    return channel;
  }

  public void Stop(AudioClip clip)
  {
    foreach (var channel in channels)
      if (channel.clip == clip)
        channel.Stop();
  }

  public AudioSource PlayOneShot(AudioClip clip, bool forcePlay = false)
  {
    float time = Time.unscaledTime;
    // Example with minInterval 0.2: a clip last played at 10.0 is refused at 10.1, returning null,
    // and played at 10.3.
    if (forcePlay
        || !intervalMap.ContainsKey(clip)
        || time - intervalMap[clip] > minInterval)
    {
      oneShotChannel.PlayOneShot(clip, sfxVol);
      // Mute is set on the shared source itself, so it affects every one-shot sound playing on it.
      oneShotChannel.mute = sfxMute;
      intervalMap[clip] = Time.unscaledTime;
      return oneShotChannel;
    }

    return null;
  }
}

/// <summary>
/// Forwards clip and clip-array calls to Audio2D.Instance.
/// </summary>
public static class Audio2DExtension
{
  #region Play
  public static AudioSource Play(this AudioClip clip, float vol = -1f, float pitch = 1f, bool isLoop = false)
  {
    return Audio2D.Instance.Play(clip, vol, pitch, isLoop);
  }

  public static AudioSource Play(this AudioClip[] clips, float vol = -1f, float pitch = 1f, bool isLoop = false)
  {
    // Random.Range with int arguments excludes the upper bound, so the modulo maps 0 to n*100-1
    // onto 0 to n-1; with three clips, a roll of 250 gives index 1.
    int idx = UnityEngine.Random.Range(0, clips.Length * 100) % clips.Length;
    return Play(clips[idx], vol, pitch, isLoop);
  }

  public static AudioSource[] PlayAll(this AudioClip[] clips, float vol = -1f, float pitch = 1f, bool isLoop = false)
  {
    var channels = new AudioSource[clips.Length];
    for (int i = 0; i < clips.Length; i++)
      channels[i] = Play(clips[i], vol, pitch, isLoop);
    return channels;
  }
  #endregion Play

  #region Stop
  public static void Stop(this AudioClip clip)
  {
    Audio2D.Instance.Stop(clip);
  }
  #endregion Stop

  #region OneShot
  public static AudioSource PlayOneShot(this AudioClip clip, bool forcePlay = false)
  {
    return Audio2D.Instance.PlayOneShot(clip, forcePlay);
  }

  public static AudioSource PlayOneShot(this AudioClip[] clips, bool forcePlay = false)
  {
    int idx = UnityEngine.Random.Range(0, clips.Length * 100) % clips.Length;
    return PlayOneShot(clips[idx], forcePlay);
  }

  /// <summary>
  /// Entries are null for clips that PlayOneShot throttled.
  /// </summary>
  public static AudioSource[] PlayAllOneShot(this AudioClip[] clips, bool forcePlay = false)
  {
    var channels = new AudioSource[clips.Length];
    for (int i = 0; i < clips.Length; i++)
      channels[i] = PlayOneShot(clips[i], forcePlay);
    return channels;
  }
  #endregion OneShot
}
