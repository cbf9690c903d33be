/*
 * Rebuilds the notification list from scratch on each execution. It empties the notification
 * repository, then walks the injected matches, reward transactions and item requests in that
 * order. Each entry in an open state is wrapped in a TTNotificationItemModel and appended, so the
 * repository holds matches first, then rewards, then requests. Once all three passes finish,
 * NotificationUpdatedSignal is dispatched with true so listeners can read the finished list.
 */
using System;
using UnityEngine;
using strange.extensions.command.impl;
using FentazaJson;

namespace Fentaza.Framework {
	public class GenerateNotificationItemsCommand : Command {

		#region Injection

		[Inject]
		public ITTLeaderboardRepositoryModel leaderboardRepo { get; set;}

		[Inject]
		public ITTItemRequestRepositoryModel itemRequestRepo { get; set; }

		[Inject]
		public ITTRewardRepositoryModel rewardRepo { get; set; }

		[Inject]
		public ITTPlayerProfile playerProfile { get; set; }

		[Inject]
		public ITTNotificationRepositoryModel notificationRepo { get; set; }

		[Inject]
		public NotificationUpdatedSignal notificationUpdatedSignal { get; set; }

		#endregion

		#region Override Executes

		public override void Execute()
		{
			TTDebug.Log("[Notification] Generating Notification Item");

			// Clearing first keeps repeated executions from piling up duplicate items for the same
			// matches, rewards and requests.
			notificationRepo.clearItems();

			// The call order fixes the item order in the repository; reordering these three calls
			// reorders the list that listeners see.
			GenerateNotificationFromMatch();
			GenerateNotificationFromRewardTransaction();
			GenerateNotificationFromRequest();

			//Dispatch a signal that notificators changed/updated
			notificationUpdatedSignal.Dispatch(true);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Generates the notification from match model.
		/// </summary>
		private void GenerateNotificationFromMatch()
		{
			TTDebug.Log("[Notification] Generate Match Notification");

			for(int i = 0; i < leaderboardRepo.Matches.Count; i++)
			{
				TTMatchModel match = leaderboardRepo.Matches[i];

				// Only the exact, case-sensitive status strings "created" and "pending" produce an
				// item; a match with status "Pending" or "finished" is skipped.
				if(match.Status.Equals("created") || match.Status.Equals("pending"))
				{
					// The player's object ID lets the item title show the other player's name
					// rather than the local player's.
					TTNotificationItemModel notifItem = new TTNotificationItemModel(match, playerProfile.ObjectID);
					notificationRepo.AddItem(notifItem);
				}
			}
		}

		/// <summary>
		/// Generates the notification from reward transaction model.
		/// </summary>
		private void GenerateNotificationFromRewardTransaction()
		{
			TTDebug.Log("[Notification] Generate Reward Notification");

			for(int i = 0; i < rewardRepo.RewardTransactionList.Count; i++)
			{
				TTRewardTransactionModel rewardTransaction = rewardRepo.RewardTransactionList[i];

				// Only pending reward transactions become notifications; any other status is
				// skipped.
				if(rewardTransaction.Status.Equals(TTRewardStatus.Pending))
				{
					TTNotificationItemModel notifItem = new TTNotificationItemModel(rewardTransaction);
					notificationRepo.AddItem(notifItem);
				}
			}
		}

		/// <summary>
		/// Generates the notification from item request model.
		/// </summary>
		private void GenerateNotificationFromRequest()
		{
			TTDebug.Log("[Notification] Generate Request Notification");
			
			for(int i = 0; i < itemRequestRepo.ItemRequests.Count; i++)
			{
				TTItemRequestModel requestItem = itemRequestRepo.ItemRequests[i];
				
				// Unlike the other two sources, requests are kept in two states, Pending and
				// Ended.
				if(requestItem.Status.Equals(TTItemRequestStatus.Pending) || requestItem.Status.Equals(TTItemRequestStatus.Ended))
				{
					// The player's object ID decides whether the title shows the giver or the
					// sender.
					TTNotificationItemModel notifItem = new TTNotificationItemModel(requestItem, playerProfile.ObjectID);
					notificationRepo.AddItem(notifItem);
				}
			}
		}

		#endregion
	}
}
