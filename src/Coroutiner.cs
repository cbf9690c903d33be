/*
 * Provides one scene object that runs coroutines and delayed callbacks for code without a
 * MonoBehaviour of its own. Every static method goes through the Instance set in Awake, so none
 * can be called before Awake has run. The WaitAndDo overloads forward to CoroutineHelper.DoAfter
 * on this object. WaitAndDoRealtime instead queues a RealtimeDelegate that Update polls each frame
 * against unscaled time, so it still fires when the time scale is zero.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Coroutiner : MonoBehaviour
{
  static Coroutiner Instance;

  List<RealtimeDelegate> realtimeDelegates;

  // Used for deleting after calculation to avoid crashing
  List<RealtimeDelegate> toBeDeleted;
  /// <summary>
  /// Holds a callback together with the unscaled time it was queued and the delay before it may
  /// run.
  /// </summary>
  class RealtimeDelegate
  {
    Action callback;

    public RealtimeDelegate(float start, float duration, Action callback)
    {
      this.start = start;
      this.duration = duration;
      this.callback = callback;
    }

    public float start { get; private set; }
    public float duration { get; private set; }

    public bool DoWhenValid()
    {
      // Example: queued at 12.0 with duration 1.5, it fires on the first frame at or after 13.5
      // and reports true so Update drops it.
      if (Time.unscaledTime - start >= duration)
      {
        callback();
        return true;
      }
      return false;
    }
  }

  void Awake()
  {
    if (Instance == null)
      Instance = this;
    else
      Debug.LogError("More than one instance of " + GetType());

    realtimeDelegates = new List<RealtimeDelegate>();
    toBeDeleted = new List<RealtimeDelegate>();
  }

  void Update()
  {
    // Iterating a copy lets a callback queue another realtime delegate without breaking the loop;
    // the new one is first checked on the next frame.
    foreach (var dl in realtimeDelegates.ToArray())
      if (dl.DoWhenValid())
        toBeDeleted.Add(dl);

    foreach (var dl in toBeDeleted)
      realtimeDelegates.Remove(dl);

    toBeDeleted.Clear();
  }

  public static Coroutine StartCoroutineDelegate(IEnumerator coroutineDelegate)
  {
    return Instance.StartCoroutine(coroutineDelegate);
  }

  public static void StopCoroutineDelegate(IEnumerator coroutineDelegate)
  {
    Instance.StopCoroutine(coroutineDelegate);
  }

  public static void WaitAndDo(float time, Action callback)
  {
    CoroutineHelper.DoAfter(Instance, time, callback);
  }

  public static void WaitAndDo<T>(float time, Action<T> callback, T argument)
  {
    CoroutineHelper.DoAfter<T>(Instance, time, callback, argument);
  }

  public static void WaitAndDo<T, U>(float time, Func<T, U> callback, T argument)
  {
    CoroutineHelper.DoAfter<T, U>(Instance, time, callback, argument);
  }

  public static void WaitAndDoRealtime(float time, Action callback)
  {
    Instance.realtimeDelegates.Add(new RealtimeDelegate(Time.unscaledTime, time, callback));
  }
}
