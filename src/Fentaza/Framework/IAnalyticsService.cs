/*
 * Declares an analytics contract, with a provider enum and a gender enum that has an Undefined
 * member. Implementations receive login and logout events, purchase events priced as decimal,
 * custom events as name-to-object dictionaries, named session start and end events, user
 * demographics, and pauses and resumes of the game session.
 */
using System.Collections.Generic;

namespace Fentaza.Framework
{
    public enum AnalyticsProvider
    {
        Unity,
        Amazon
    }

    public enum GenderEnum
    {
        Male,
        Female,
        Undefined
    }

    public interface IAnalyticsService
    {
        void Init();

        void SendLoginEvent(string playerId);

        void SendLogoutEvent();

        /// <summary>
        /// receipt and signature default to null, so callers may leave them out.
        /// </summary>
        void SendIAPTransactionEvent(string productId, decimal price, string currency, string receipt = null, string signature = null);

        void SendCustomEvent(string customEventName, Dictionary<string, object> eventData);

        void StartSessionEvent(string sessionEventName);

        void EndSessionEvent(string sessionEventName);

        void ClearAllSessionEvent();

        void SendUserGender(GenderEnum gender);

        void SendUserBirthYear(int birthYear);

        void ResumeGameSession();

        void PauseGameSession();
    }
}
