using strange.extensions.mediation.impl;

namespace Fentaza.Framework
{
	/// <summary>
	/// Fills the leaderboard screen's rows when a leaderboard request completes; a failed request shows an alert.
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
		public ShowAlertSignal showAlert { get; set; }

		[Inject]
		public ITTLocalization localization { get; set; }

		public override void OnRegister()
		{
			leaderboardSuccess.AddListener(view.RefreshScrollViewContent);
			leaderboardFail.AddListener(OnFail);
		}

		public override void OnRemove()
		{
			leaderboardSuccess.RemoveListener(view.RefreshScrollViewContent);
			leaderboardFail.RemoveListener(OnFail);
		}

		void OnFail()
		{
			if (view.gameObject.activeInHierarchy)
				showAlert.Dispatch(localization.GetString(TTLocalizationKey.REQUEST_LEADERBOARD_FAIL), null);
		}
	}
}
