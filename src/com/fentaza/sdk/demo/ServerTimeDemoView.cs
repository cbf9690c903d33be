/*
 * Demo screen that asks the Fentaza SDK for the server's UTC time and writes the results to the
 * Unity log. Each button makes its own GetServerTime call and does its work inside the callback,
 * because the time arrives through it. The reset buttons then log the time left until the next
 * month, week or day boundary. A null result logs an error and nothing else.
 */
using System;
using com.fentaza.sdk.demo;
using Fentaza.Framework;
using UnityEngine;

namespace com.fentaza.sdk.demo
{
public class ServerTimeDemoView : BaseDemoView {

	public ServerTimeDemoView () : base( DemoViewType.ServerTime )
	{
	}

	public override void Render ()
	{
		if ( GUILayout.Button ( "Get Server Time", Fentaza.Framework.TTUIUtility.buttonLayoutOption ) )
		{
			GetServerTime ();
		}

		if ( GUILayout.Button ( "Get Monthly Reset", Fentaza.Framework.TTUIUtility.buttonLayoutOption ) )
		{
			GetMonthlyReset ();
		}

		if ( GUILayout.Button ( "Get Weekly Reset", Fentaza.Framework.TTUIUtility.buttonLayoutOption ) )
		{
			GetWeeklyReset ();
		}

		if ( GUILayout.Button ( "Get Daily Reset", Fentaza.Framework.TTUIUtility.buttonLayoutOption ) )
		{
			GetDailyReset ();
		}

		GUILayout.Space ( 20 );

		if ( GUILayout.Button ( "Goto Main", Fentaza.Framework.TTUIUtility.buttonLayoutOption ) )
		{
			GotoMain ();
		}
	}

	void GetServerTime ()
	{
		Fentaza.Framework.FentazaSDK.GetServerTime ( utcTime => 
			{
				if ( utcTime != null && utcTime.HasValue )
				{
					Debug.Log ( utcTime.ToString() );
				}
				else
				{
					Debug.LogError ( "Cannot Retrieve Server Time" );
				}
			});
	}

	void GetMonthlyReset ()
	{
		Fentaza.Framework.FentazaSDK.GetServerTime ( utcTime => 
			{
				if ( utcTime != null && utcTime.HasValue )
				{
					Debug.Log ( utcTime.ToString() );
					DateTime now = utcTime.HasValue ? utcTime.Value : DateTime.UtcNow;

					// The time is midnight at the start of the next month, the end of the
					// month's last day. For 2024-02-10 12:00 the
					// target is 2024-03-01 00:00, giving "19d 12h 0m 0s".
					DateTime endOfMonth = new DateTime ( now.Year, now.Month, 1 ).AddMonths ( 1 );
					Debug.Log ( "End Of Month : " + endOfMonth );
					// Subtracting the current server time from the start of the next month gives
					// the remaining span, which is positive because that boundary always lies
					// after now.
					TimeSpan t = endOfMonth.Subtract ( now );
					// Prints the span's components, not totals: a span of 1 day, 2 h, 3 min and
					// 4.5 s prints "1d 2h 3m 4s", with hours kept within 0–23 and the fraction of
					// a second dropped.
					Debug.Log ( string.Format ( "{0}d {1}h {2}m {3}s", t.Days, t.Hours, t.Minutes, t.Seconds ) );
				}
				else
				{
					Debug.LogError ( "Cannot Retrieve Server Time" );
				}
			});
	}

	void GetWeeklyReset ()
	{
		Fentaza.Framework.FentazaSDK.GetServerTime ( utcTime => 
			{
				if ( utcTime != null && utcTime.HasValue )
				{
					Debug.Log ( utcTime.ToString() );
					DateTime now = utcTime.HasValue ? utcTime.Value : DateTime.UtcNow;

					// Next and AbsoluteStart are DateTime extension methods from the
					// Fentaza.Framework namespace imported above. Their result is the weekly reset
					// time that the remaining span is measured to.
					DateTime nextMonday = now.Next( DayOfWeek.Monday ).AbsoluteStart();
					Debug.Log ( "End Of Week : " + nextMonday );
					TimeSpan t = nextMonday.Subtract ( now );
					Debug.Log ( string.Format ( "{0}d {1}h {2}m {3}s", t.Days, t.Hours, t.Minutes, t.Seconds ) );
				}
				else
				{
					Debug.LogError ( "Cannot Retrieve Server Time" );
				}
			});
	}

	void GetDailyReset ()
	{
		Fentaza.Framework.FentazaSDK.GetServerTime ( utcTime => 
			{
				if ( utcTime != null && utcTime.HasValue )
				{
					Debug.Log ( utcTime.ToString() );
					DateTime now = utcTime.HasValue ? utcTime.Value : DateTime.UtcNow;

					// AbsoluteEnd, also a Fentaza.Framework extension, gives the daily reset time.
					// The log uses the same component format as the monthly case.
					DateTime endOfDay = now.AbsoluteEnd ();
					Debug.Log ( "End Of Day : " + endOfDay );
					TimeSpan t = endOfDay.Subtract ( now );
					Debug.Log ( string.Format ( "{0}d {1}h {2}m {3}s", t.Days, t.Hours, t.Minutes, t.Seconds ) );
				}
				else
				{
					Debug.LogError ( "Cannot Retrieve Server Time" );
				}
			});
	}

	void GotoMain ()
	{
		DemoViewManager.Instance.ChangeView ( DemoViewType.Main );
	}

	public override void OnEnter ()
	{
	}

	public override void OnExit ()
	{
	}
}
}
