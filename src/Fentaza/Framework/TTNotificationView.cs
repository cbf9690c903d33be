using strange.extensions.mediation.impl;

namespace Fentaza.Framework
{
	/// <summary>
	/// The notification inbox: its list of rows.
	/// </summary>
	public class TTNotificationView : TTView
	{
		public UINotificationScrollView scrollView;
	}

	/// <summary>
	/// Lists the inbox when it is updated. A row's buttons: an item request is fulfilled or turned down (the outcome
	/// shows as a toast, and a handled request leaves the list), a match opens its play modal, a reward opens the reward
	/// view or shows its description.
	/// </summary>
	public class TTNotificationMediator : Mediator
	{
		[Inject]
		public TTNotificationView view { get; set; }
		[Inject]
		public ITTNotificationRepositoryModel notificationRepo { get; set; }
		[Inject]
		public NotificationUpdatedSignal notificationUpdated { get; set; }
		[Inject]
		public FulfillNotificationRequestSignal fulfilled { get; set; }
		[Inject]
		public AnswerItemRequestSignal answerItemRequest { get; set; }
		[Inject]
		public ShowMatchModalSignal showMatchModal { get; set; }
		[Inject]
		public ShowViewSignal showView { get; set; }
		[Inject]
		public ShowAlertSignal showAlert { get; set; }
		[Inject]
		public ShowToastSignal showToast { get; set; }

		TTNotificationItemModel answered;

		public override void OnRegister()
		{
			notificationUpdated.AddListener(OnUpdated);
			fulfilled.AddListener(OnFulfilled);
			view.scrollView.OnSubbuttonActionClick += OnAction;
		}

		public override void OnRemove()
		{
			notificationUpdated.RemoveListener(OnUpdated);
			fulfilled.RemoveListener(OnFulfilled);
			view.scrollView.OnSubbuttonActionClick -= OnAction;
		}

		void OnUpdated(bool changed)
		{
			view.scrollView.RefreshScrollViewContent(notificationRepo.notificationItems);
		}

		void OnAction(TTNotificationItemModel item, SubButtonAction action)
		{
			switch (item.NotifCategory)
			{
				case TTNotificationItemCategory.REQUEST:
					answered = item;
					answerItemRequest.Dispatch(item.ItemRequestModel, action == SubButtonAction.NOTIF_OK);
					break;
				case TTNotificationItemCategory.MATCH:
					if (action == SubButtonAction.NOTIF_OK)
						showMatchModal.Dispatch(TTMatchModal.PLAY_MATCH, item.MatchModel);
					break;
				case TTNotificationItemCategory.REWARD:
					if (action == SubButtonAction.NOTIF_REDEEM)
						showView.Dispatch(TTViewType.REWARD);
					else
						showAlert.Dispatch(item.Description, null);
					break;
			}
		}

		void OnFulfilled(bool success, string message)
		{
			showToast.Dispatch(new System.Collections.Generic.List<string> { message }, null);
			if (success && answered != null)
			{
				notificationRepo.notificationItems.Remove(answered);
				view.scrollView.RemoveItem(answered);
			}
			answered = null;
		}
	}
}
