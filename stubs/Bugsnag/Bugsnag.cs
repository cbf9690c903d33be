// Stands in for the Bugsnag crash reporting plug-in: it keeps the reports in memory and sends nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Bugsnag : MonoBehaviour
{
	public static readonly List<Exception> Reports = new List<Exception>();

	public string BugsnagApiKey;

	public void Init()
	{
	}

	public static void Notify(Exception exception)
	{
		Reports.Add(exception);
	}
}
