/*
 * Base for quick-time events. StartQTE stores the callback, runs the subclass's OnStart and
 * launches a countdown coroutine of qteDuration seconds. Timing out or calling EndQTE runs OnEnd,
 * and EndQTE then hands the subclass's result to the callback. ForceEndQTE ends the event without
 * calling back.
 */
using UnityEngine;
using System;
using System.Collections;

public abstract class QTE
{
	public float qteDuration {
		get;
		set;
	}

	public bool isStarted {
		get;
		private set;
	}

	protected Action<object> callback;
	protected object result;

	float _qteDuration;
	System.Collections.IEnumerator countDown;

	System.Collections.IEnumerator CountDown() {
		// Read when the coroutine starts, so qteDuration must be set before StartQTE. Calling
		// ResetDuration mid-run restarts the full time.
		ResetDuration();

		while(_qteDuration > 0) {
			yield return null;
			_qteDuration -= Time.deltaTime;
		}

		// Cleared before EndQTE so that ForceEndQTE does not try to stop this coroutine while it
		// is finishing.
		countDown = null;
		EndQTE();
	}

	public void ResetDuration() {
		_qteDuration = qteDuration;
	}

	public void StartQTE(Action<object> callback) {
		this.callback = callback;

		OnStart();

		countDown = CountDown();
		Coroutiner.StartCoroutineDelegate(countDown);

		isStarted = true;
	}

	public void ForceEndQTE() {
		if(countDown != null) Coroutiner.StopCoroutineDelegate(countDown);

		OnEnd();

		isStarted = false;
	}

	public void EndQTE() {
		ForceEndQTE();

		if(callback != null) callback(result);
	}

	protected abstract void OnStart();
	protected abstract void OnEnd();
}
