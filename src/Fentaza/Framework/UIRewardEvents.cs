/*
 * A static hub of reward-screen events. Cards and buttons call the static methods, which raise the
 * matching event only if something has subscribed. Because the events are static, subscribers
 * outlive any single screen and must unsubscribe themselves, or destroyed objects stay referenced.
 */
using System;

namespace Fentaza.Framework
{
	public static class UIRewardEvents
	{
		public static event Action<UICatalogueCard> onCatalogueCardClickedEvent;
		public static event Action<UIHistoryCard> onHistoryCardClickedEvent;
		public static event Action onLoginClickEvent;
		public static event Action onLoginCompletedEvent;
		public static event Action onLoginCancelledEvent;
		public static event Action goToSurveyEvent;
		public static event Action goToClaimEvent;
		public static event Action goToAddressEvent;

		public static void CatalogueCardClicked(UICatalogueCard card)
		{
			if (onCatalogueCardClickedEvent != null)
				onCatalogueCardClickedEvent(card);
		}

		public static void HistoryCardClicked(UIHistoryCard card)
		{
			if (onHistoryCardClickedEvent != null)
				onHistoryCardClickedEvent(card);
		}

		public static void OnLoginClick()
		{
			Raise(onLoginClickEvent);
		}

		public static void OnLoginCompleted()
		{
			Raise(onLoginCompletedEvent);
		}

		public static void OnLoginCancelled()
		{
			Raise(onLoginCancelledEvent);
		}

		public static void GotoSurvey()
		{
			Raise(goToSurveyEvent);
		}

		public static void GotoClaim()
		{
			Raise(goToClaimEvent);
		}

		public static void GotoAddress()
		{
			Raise(goToAddressEvent);
		}

		/// <summary>
		/// The delegate arrives as an argument, so the null check and the call use the same value
		/// even if a subscription changes the field in between.
		/// </summary>
		static void Raise(Action action)
		{
			if (action != null)
				action();
		}
	}
}
