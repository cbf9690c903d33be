/*
 * Runs a callback after a delay on a coroutine owned by the given MonoBehaviour. Each DoAfter
 * overload looks for a Pausable component on the behaviour's GameObject. If one is found, the wait
 * is handed to that Pausable's own WaitForSeconds coroutine; otherwise Unity's scaled-time
 * WaitForSeconds is used. The coroutine belongs to the behaviour, so it ends without calling back
 * if that behaviour's GameObject is deactivated or destroyed.
 */
using UnityEngine;
using System;
using System.Collections;

public static class CoroutineHelper
{
  static IEnumerator WaitAndDo(float time, Action callback)
  {
    yield return new WaitForSeconds(time);

    callback();
  }

  static IEnumerator WaitAndDo(Pausable p, float time, Action callback)
  {
    // Started on the Pausable rather than the caller, so the wait runs as that component's
    // coroutine.
    yield return p.StartCoroutine(p.WaitForSeconds(time));

    callback();
  }

  static IEnumerator WaitAndDo<T>(float time, Action<T> callback, T argument)
  {
    yield return new WaitForSeconds(time);

    callback(argument);
  }

  static IEnumerator WaitAndDo<T>(Pausable p, float time, Action<T> callback, T argument)
  {
    yield return p.StartCoroutine(p.WaitForSeconds(time));

    callback(argument);
  }

  static IEnumerator WaitAndDo<T, U>(float time, Func<T, U> callback, T argument)
  {
    yield return new WaitForSeconds(time);

    // The callback's return value is discarded.
    callback(argument);
  }

  static IEnumerator WaitAndDo<T, U>(Pausable p, float time, Func<T, U> callback, T argument)
  {
    yield return p.StartCoroutine(p.WaitForSeconds(time));

    callback(argument);
  }

  public static void DoAfter(this MonoBehaviour behavior, float time, Action callback)
  {
    var pausable = behavior.GetComponent<Pausable>();
    if (pausable)
      behavior.StartCoroutine(WaitAndDo(pausable, time, callback));
    else
      behavior.StartCoroutine(WaitAndDo(time, callback));
  }

  public static void DoAfter<T>(this MonoBehaviour behavior, float time, Action<T> callback, T argument)
  {
    var pausable = behavior.GetComponent<Pausable>();
    if (pausable)
      behavior.StartCoroutine(WaitAndDo<T>(pausable, time, callback, argument));
    else
      behavior.StartCoroutine(WaitAndDo<T>(time, callback, argument));
  }

  public static void DoAfter<T, U>(this MonoBehaviour behavior, float time, Func<T, U> callback, T argument)
  {
    var pausable = behavior.GetComponent<Pausable>();
    if (pausable)
      behavior.StartCoroutine(WaitAndDo<T, U>(pausable, time, callback, argument));
    else
      behavior.StartCoroutine(WaitAndDo<T, U>(time, callback, argument));
  }
}
