// Stands in for the Bugsnag crash-reporting component: sends nothing; it records its key, whether it was started, and each error it is told of.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Bugsnag : MonoBehaviour
{
	public static readonly List<Exception> notified = new List<Exception>();

	public string BugsnagApiKey;
	public bool started;

	public void Init()
	{
		started = true;
	}

	public static void Notify(Exception exception)
	{
		notified.Add(exception);
	}
}
