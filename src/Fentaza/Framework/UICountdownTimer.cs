/*
 * Shows the time left until a target as days, hours, minutes and seconds, refreshed every 0.2 s,
 * then shows "Expired" and runs the callback.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Fentaza.Framework
{
public class UICountdownTimer : MonoBehaviour 
{
	public Text timer;

	DateTime _targetTime;

	Action callback;

	public void SetTargetTime(DateTime targetTime, Action onTimerEnd)
	{
		_targetTime = targetTime;
		callback = onTimerEnd;

		// A second call replaces any countdown that is still running.
		StopAllCoroutines();
		StartCoroutine(StartCountdown());
	}

	IEnumerator StartCountdown()
	{
		TimeSpan ts;
		do
		{
			// Compares against local DateTime.Now without regard to Kind, so the target should be
			// given in local time.
			ts = _targetTime.Subtract(DateTime.Now);

			timer.text =
				string.Format("{0}d : {1}h : {2}m : {3}s", ts.Days, ts.Hours, ts.Minutes, ts.Seconds);

			yield return new WaitForSeconds(0.2f);
		}
		while (ts.TotalSeconds >= 1);

		timer.text = "Expired";

		if (callback != null)
			callback();
	}

	void OnEnable()
	{
		// Disabling stops the countdown and enabling does not resume it; SetTargetTime must be
		// called again.
		StopAllCoroutines();
	}

	void OnDisable()
	{
		StopAllCoroutines();
	}
}
}
