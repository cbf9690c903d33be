/*
 * Analytics service that turns each call into one named event for AnalyticsCollector.Send, with
 * its values in a string-keyed dictionary; Init, session clearing, pause and resume send nothing.
 */
using System.Collections.Generic;

namespace Fentaza.Framework
{
	public class TTAnalyticsService : IAnalyticsService
	{
		public void Init()
		{
		}

		public void SendLoginEvent(string playerId)
		{
			AnalyticsCollector.Send("login", new Dictionary<string, object> { { "playerId", playerId } });
		}

		public void SendLogoutEvent()
		{
			// Sends null as the event data rather than an empty dictionary.
			AnalyticsCollector.Send("logout", null);
		}

		public void SendIAPTransactionEvent(string productId, decimal price, string currency, string receipt = null, string signature = null)
		{
			// Receipt and signature default to null and are still sent under their keys when null.
			AnalyticsCollector.Send("transaction", new Dictionary<string, object> {
				{ "productId", productId }, { "price", price }, { "currency", currency }, { "receipt", receipt }, { "signature", signature }
			});
		}

		public void SendCustomEvent(string customEventName, Dictionary<string, object> eventData)
		{
			// The caller's event name and dictionary are passed straight through, without checks.
			AnalyticsCollector.Send(customEventName, eventData);
		}

		public void StartSessionEvent(string sessionEventName)
		{
			// Start and end send the session name under the same key, differing only in the event
			// name.
			AnalyticsCollector.Send("session_start", new Dictionary<string, object> { { "name", sessionEventName } });
		}

		public void EndSessionEvent(string sessionEventName)
		{
			AnalyticsCollector.Send("session_end", new Dictionary<string, object> { { "name", sessionEventName } });
		}

		public void ClearAllSessionEvent()
		{
		}

		public void SendUserGender(GenderEnum gender)
		{
			// The gender is sent as its enum member's name, not its number.
			AnalyticsCollector.Send("user_gender", new Dictionary<string, object> { { "gender", gender.ToString() } });
		}

		public void SendUserBirthYear(int birthYear)
		{
			AnalyticsCollector.Send("user_birth_year", new Dictionary<string, object> { { "birthYear", birthYear } });
		}

		public void ResumeGameSession()
		{
		}

		public void PauseGameSession()
		{
		}
	}
}
