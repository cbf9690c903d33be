/*
 * Connects the leaderboard scroll view to injected signals. OnRegister subscribes the view and the
 * handlers, and OnRemove undoes exactly the same set, so any listener added in one must also be
 * added in the other. The mediator watches every global or social leaderboard request that goes
 * out and keeps the latest one, which a refresh sends again on the matching signal.
 */
using strange.extensions.mediation.impl;

namespace Fentaza.Framework
{
	/// <summary>
	/// Fills the leaderboard screen's rows when a leaderboard request completes (a failed request shows an alert), opens
	/// a match row's modal, and asks again for the last leaderboard when a refresh is requested.
	/// </summary>
	public class UILeaderboardScrollViewMediator : Mediator
	{
		[Inject]
		public UILeaderboardScrollView view { get; set; }

		[Inject]
		public GetLeaderboardSuccessSignal leaderboardSuccess { get; set; }

		[Inject]
		public GetLeaderboardFailSignal leaderboardFail { get; set; }

		[Inject]
		public GetGlobalLeaderboardSignal getGlobalLeaderboard { get; set; }

		[Inject]
		public GetSocialLeaderboardSignal getSocialLeaderboard { get; set; }

		[Inject]
		public RefreshLeaderboardSignal refreshLeaderboard { get; set; }

		[Inject]
		public ShowMatchModalSignal showMatchModal { get; set; }

		[Inject]
		public ShowAlertSignal showAlert { get; set; }

		[Inject]
		public ITTLocalization localization { get; set; }

		/// <summary>
		/// Holds the latest request seen on either request signal, and lastSocial records which
		/// signal carried it; it stays null until one is dispatched.
		/// </summary>
		LeaderboardRequestModel lastRequest;
		bool lastSocial;

		public override void OnRegister()
		{
			leaderboardSuccess.AddListener(view.RefreshScrollViewContent);
			leaderboardFail.AddListener(OnFail);
			getGlobalLeaderboard.AddListener(OnGlobal);
			getSocialLeaderboard.AddListener(OnSocial);
			refreshLeaderboard.AddListener(OnRefresh);
			view.OnLeaderboardItemClick += OnItemClick;
		}

		public override void OnRemove()
		{
			leaderboardSuccess.RemoveListener(view.RefreshScrollViewContent);
			leaderboardFail.RemoveListener(OnFail);
			getGlobalLeaderboard.RemoveListener(OnGlobal);
			getSocialLeaderboard.RemoveListener(OnSocial);
			refreshLeaderboard.RemoveListener(OnRefresh);
			view.OnLeaderboardItemClick -= OnItemClick;
		}

		void OnFail()
		{
			// The failure signal is shared, so the alert appears only while this view is active in
			// the hierarchy; a hidden leaderboard stays silent.
			if (view.gameObject.activeInHierarchy)
				showAlert.Dispatch(localization.GetString(TTLocalizationKey.REQUEST_LEADERBOARD_FAIL), null);
		}

		void OnGlobal(LeaderboardRequestModel request)
		{
			lastRequest = request;
			lastSocial = false;
		}

		void OnSocial(LeaderboardRequestModel request)
		{
			lastRequest = request;
			lastSocial = true;
		}

		void OnRefresh()
		{
			// No request has been seen yet, so there is nothing to repeat.
			if (lastRequest == null)
				return;
			// Dispatching again also reaches OnGlobal or OnSocial on this mediator, which store
			// the same request again.
			if (lastSocial)
				getSocialLeaderboard.Dispatch(lastRequest);
			else
				getGlobalLeaderboard.Dispatch(lastRequest);
		}

		void OnItemClick(UILeaderboardItemModel item)
		{
			// Each match category opens the modal in its own mode with the row's match; any
			// category not listed falls through, and the click does nothing.
			switch (item.Category)
			{
				case TTUILeaderboardItemCategory.MatchOpenForChallenge:
					showMatchModal.Dispatch(TTMatchModal.START_MATCH, item.MatchModel);
					break;
				case TTUILeaderboardItemCategory.MatchCreated:
					showMatchModal.Dispatch(TTMatchModal.PLAY_MATCH, item.MatchModel);
					break;
				case TTUILeaderboardItemCategory.MatchSent:
					showMatchModal.Dispatch(TTMatchModal.MATCH_SENT, item.MatchModel);
					break;
				case TTUILeaderboardItemCategory.MatchEnded:
					showMatchModal.Dispatch(TTMatchModal.END_MATCH, item.MatchModel);
					break;
				case TTUILeaderboardItemCategory.MatchReadyToArchive:
					showMatchModal.Dispatch(TTMatchModal.ARCHIVE_MATCH, item.MatchModel);
					break;
			}
		}
	}
}
