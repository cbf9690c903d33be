/*
 * Repositories that keep the latest lists parsed from server JSON. Each Create method clears its
 * list and then adds one model per array element, so a call replaces the contents rather than
 * appending, and callers holding the list reference see the new items. The reward repository also
 * keeps the player's current selections.
 */
using System;
using System.Collections.Generic;
using LitJson;

namespace Fentaza.Framework
{
	public class TTRewardRepositoryModel : ITTRewardRepositoryModel
	{
		/// <summary>
		/// Readonly and handed out by reference, so the same list object lives as long as the
		/// repository.
		/// </summary>
		readonly List<TTRewardItemModel> _rewardList = new List<TTRewardItemModel>();
		readonly List<TTRewardTransactionModel> _rewardTransactionList = new List<TTRewardTransactionModel>();

		public List<TTRewardItemModel> RewardList { get { return _rewardList; } }

		public List<TTRewardTransactionModel> RewardTransactionList { get { return _rewardTransactionList; } }

		public TTRewardItemModel SelectedRewardItem { get; set; }

		public TTRewardTransactionModel SelectedRewardTransactionItem { get; set; }

		public TTSurveyAction SurveyAction { get; set; }

		public TTAddressModel SelectedAddress { get; set; }

		public void CreateRewardList(JsonData jsonData)
		{
			_rewardList.Clear();
			// An empty array leaves the list empty; if parsing fails partway, the items parsed so
			// far stay in the list.
			for (int i = 0; i < jsonData.Count; i++)
			{
				_rewardList.Add(new TTRewardItemModel(jsonData[i]));
			}
		}

		public void CreateRewardTransactionList(JsonData jsonData)
		{
			_rewardTransactionList.Clear();
			for (int i = 0; i < jsonData.Count; i++)
			{
				_rewardTransactionList.Add(new TTRewardTransactionModel(jsonData[i]));
			}
		}
	}

	public class TTItemRequestRepositoryModel : ITTItemRequestRepositoryModel
	{
		readonly List<TTItemRequestModel> _itemRequests = new List<TTItemRequestModel>();

		public List<TTItemRequestModel> ItemRequests { get { return _itemRequests; } }

		// The server's requests: their id, the player who asks, the one asked, the item and the status.
		public void CreateList(JsonData jsonData)
		{
			_itemRequests.Clear();
			for (int i = 0; i < jsonData.Count; i++)
			{
				// Every field is required: a missing key or a non-string value throws and stops
				// the loop, keeping the earlier items. The status string is matched to a
				// TTItemRequestStatus member name ignoring case, and an unknown name throws.
				_itemRequests.Add(new TTItemRequestModel
				{
					ObjectID = (string)jsonData[i]["_id"],
					Sender = new TTPlayerModel(jsonData[i]["sender"]),
					Giver = new TTPlayerModel(jsonData[i]["giver"]),
					Item = new TTItemModel { Name = (string)jsonData[i]["item"]["name"] },
					Status = (TTItemRequestStatus)Enum.Parse(typeof(TTItemRequestStatus), (string)jsonData[i]["status"], true)
				});
			}
		}
	}
}
