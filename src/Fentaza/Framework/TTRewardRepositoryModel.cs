using System.Collections.Generic;
using LitJson;

namespace Fentaza.Framework
{
	public class TTRewardRepositoryModel : ITTRewardRepositoryModel
	{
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

	// The item request server answers are not known: a list is kept but nothing fills it.
	public class TTItemRequestRepositoryModel : ITTItemRequestRepositoryModel
	{
		readonly List<TTItemRequestModel> _itemRequests = new List<TTItemRequestModel>();

		public List<TTItemRequestModel> ItemRequests { get { return _itemRequests; } }

		public void CreateList(JsonData jsonData)
		{
			_itemRequests.Clear();
		}
	}
}
