using System;
using System.Collections.Generic;
using LitJson;

namespace Fentaza.Framework
{
	/// <summary>
	/// Fetches the player's matches on the leaderboard into the leaderboard repository; a failure stops the sequence.
	/// </summary>
	public class RequestMatchListCommand : TTServerCommand
	{
		[Inject]
		public ITTLeaderboardRepositoryModel leaderboardRepo { get; set; }
		[Inject]
		public LeaderboardRequestModel requestModel { get; set; }

		public override void Execute()
		{
			Request(TThttpMethod.Get, "/api/player/leaderboards/" + requestModel.LeaderboardId + "/matches", null, answer =>
			{
				var matches = new List<TTMatchModel>();
				for (int i = 0; i < answer.Count; i++)
					matches.Add(new TTMatchModel(answer[i]));
				leaderboardRepo.AddMatches(matches);
			}, error => Fail());
		}
	}

	/// <summary>
	/// Fetches the rest of what the notification inbox lists: the player's reward transactions and item requests, into
	/// their repositories, handing the two lists to the callbacks; a failure stops the sequence.
	/// </summary>
	public class RequestNotificationCommand : TTServerCommand
	{
		[Inject]
		public ITTRewardRepositoryModel rewardRepo { get; set; }
		[Inject]
		public ITTItemRequestRepositoryModel itemRequestRepo { get; set; }
		[Inject]
		public Action<List<TTRewardTransactionModel>> onRewardTransactions { get; set; }
		[Inject]
		public Action<List<TTItemRequestModel>> onItemRequests { get; set; }

		public override void Execute()
		{
			Request(TThttpMethod.Get, "/api/player/rewards/transactions", null, OnTransactions, error => Fail());
		}

		void OnTransactions(JsonData answer)
		{
			rewardRepo.CreateRewardTransactionList(answer);
			if (onRewardTransactions != null)
				onRewardTransactions(rewardRepo.RewardTransactionList);
			Request(TThttpMethod.Get, "/api/player/requests", null, OnRequests, error => Fail());
		}

		void OnRequests(JsonData answer)
		{
			itemRequestRepo.CreateList(answer);
			if (onItemRequests != null)
				onItemRequests(itemRequestRepo.ItemRequests);
		}
	}

	/// <summary>
	/// Fulfils (accept) or turns down an item request that the player was asked for, then reports the outcome with
	/// FulfillNotificationRequestSignal.
	/// </summary>
	public class FulfillItemRequestCommand : TTServerCommand
	{
		[Inject]
		public TTItemRequestModel itemRequest { get; set; }
		[Inject]
		public bool accept { get; set; }
		[Inject]
		public FulfillNotificationRequestSignal fulfilled { get; set; }
		[Inject]
		public ITTLocalization localization { get; set; }

		public override void Execute()
		{
			Request(TThttpMethod.Put, "/api/player/requests/" + itemRequest.ObjectID, new Dictionary<string, object> { { "status", accept ? "Ended" : "Cancelled" } }, answer =>
			{
				itemRequest.Status = accept ? TTItemRequestStatus.Ended : TTItemRequestStatus.Cancelled;
				fulfilled.Dispatch(true, localization.GetString(accept ? TTLocalizationKey.ACCEPT_ITEM_SUCCESS : TTLocalizationKey.CANCEL_ITEM_SUCCESS));
			}, error => fulfilled.Dispatch(false, localization.GetString(accept ? TTLocalizationKey.ACCEPT_ITEM_FAIL : TTLocalizationKey.CANCEL_ITEM_FAIL)));
		}
	}
}
