using System;
using System.Collections.Generic;
using LitJson;

namespace Fentaza.Framework
{
	/// <summary>
	/// The reward catalogue of a category (None: all of it); the callback gets the list, or null when it could not be had.
	/// </summary>
	public class GetRewardListCommand : TTServerCommand
	{
		[Inject]
		public ITTRewardRepositoryModel rewardRepo { get; set; }
		[Inject]
		public TTRewardCategory category { get; set; }
		[Inject]
		public Action<List<TTRewardItemModel>> callback { get; set; }

		public override void Execute()
		{
			Request(TThttpMethod.Get, "/api/player/rewards?category=" + category, null, answer =>
			{
				rewardRepo.CreateRewardList(answer);
				callback(rewardRepo.RewardList);
			}, error => callback(null));
		}
	}

	/// <summary>
	/// The player's reward history; the callback gets the list, or null.
	/// </summary>
	public class GetRewardTransactionListCommand : TTServerCommand
	{
		[Inject]
		public ITTRewardRepositoryModel rewardRepo { get; set; }
		[Inject]
		public Action<List<TTRewardTransactionModel>> callback { get; set; }

		public override void Execute()
		{
			Request(TThttpMethod.Get, "/api/player/rewards/transactions", null, answer =>
			{
				rewardRepo.CreateRewardTransactionList(answer);
				callback(rewardRepo.RewardTransactionList);
			}, error => callback(null));
		}
	}

	/// <summary>
	/// Redeems the selected reward with the survey's answers (and the selected address, for an item sent by post), paying
	/// its price: the new transaction becomes the selected one and the player's credits are updated (GetPlayerCreditSuccesSignal).
	/// </summary>
	public class RedeemRewardCommand : TTServerCommand
	{
		[Inject]
		public ITTRewardRepositoryModel rewardRepo { get; set; }
		[Inject]
		public ITTPlayerProfile playerProfile { get; set; }
		[Inject]
		public GetPlayerCreditSuccesSignal creditUpdated { get; set; }
		[Inject]
		public SurveyAnswers surveyAnswers { get; set; }
		[Inject]
		public Action<bool> callback { get; set; }

		public override void Execute()
		{
			var body = new Dictionary<string, object> { { "surveyAnswers", surveyAnswers.surveyAnswers } };
			if (rewardRepo.SelectedAddress != null && rewardRepo.SelectedRewardItem.RewardDistribution.AddressType != TTRewardAddressType.NoAddressRequired)
				body.Add("shippingAddress", rewardRepo.SelectedAddress.ObjectID);
			Request(TThttpMethod.Post, "/api/player/rewards/" + rewardRepo.SelectedRewardItem.RewardDistribution.ObjectId + "/redeem", body, answer =>
			{
				rewardRepo.SelectedRewardTransactionItem = new TTRewardTransactionModel(answer);
				playerProfile.Credits = rewardRepo.SelectedRewardTransactionItem.PlayerCreditAfter;
				creditUpdated.Dispatch();
				callback(true);
			}, error => callback(false));
		}
	}

	/// <summary>
	/// Claims the selected transaction, to the selected address when there is one, with the survey's answers.
	/// </summary>
	public class ClaimRewardCommand : TTServerCommand
	{
		[Inject]
		public ITTRewardRepositoryModel rewardRepo { get; set; }
		[Inject]
		public SurveyAnswers surveyAnswers { get; set; }
		[Inject]
		public Action<bool> callback { get; set; }

		public override void Execute()
		{
			var body = new Dictionary<string, object> { { "surveyAnswers", surveyAnswers.surveyAnswers } };
			if (rewardRepo.SelectedAddress != null)
				body.Add("shippingAddress", rewardRepo.SelectedAddress.ObjectID);
			Request(TThttpMethod.Post, "/api/player/rewards/transactions/" + rewardRepo.SelectedRewardTransactionItem.ObjectId + "/claim", body, answer =>
			{
				rewardRepo.SelectedRewardTransactionItem = new TTRewardTransactionModel(answer);
				callback(true);
			}, error => callback(false));
		}
	}

	/// <summary>
	/// The player's addresses, into the profile.
	/// </summary>
	public class GetAddressListCommand : TTServerCommand
	{
		[Inject]
		public ITTPlayerProfile playerProfile { get; set; }
		[Inject]
		public Action<bool> callback { get; set; }

		public override void Execute()
		{
			Request(TThttpMethod.Get, "/api/player/addresses", null, answer =>
			{
				playerProfile.Addresses.Clear();
				for (int i = 0; i < answer.Count; i++)
					playerProfile.Addresses.Add(new TTAddressModel(answer[i]));
				callback(true);
			}, error => callback(false));
		}
	}

	/// <summary>
	/// A new address of the player's; the callback gets it with its id, or null.
	/// </summary>
	public class CreateAddressCommand : TTServerCommand
	{
		[Inject]
		public ITTPlayerProfile playerProfile { get; set; }
		[Inject]
		public TTAddressModel address { get; set; }
		[Inject]
		public Action<TTAddressModel> callback { get; set; }

		public override void Execute()
		{
			Request(TThttpMethod.Post, "/api/player/addresses", address.ToRequest(), answer =>
			{
				var created = new TTAddressModel(answer);
				playerProfile.Addresses.Add(created);
				callback(created);
			}, error => callback(null));
		}
	}

	/// <summary>
	/// Changes one of the player's addresses (PUT) or deletes it (DELETE).
	/// </summary>
	public abstract class ChangeAddressCommand : TTServerCommand
	{
		[Inject]
		public ITTPlayerProfile playerProfile { get; set; }
		[Inject]
		public TTAddressModel address { get; set; }
		[Inject]
		public Action<bool> callback { get; set; }

		protected void Change(TThttpMethod method)
		{
			Request(method, "/api/player/addresses/" + address.ObjectID, method == TThttpMethod.Put ? address.ToRequest() : null, answer =>
			{
				playerProfile.Addresses.RemoveAll(a => a.ObjectID == address.ObjectID);
				if (method == TThttpMethod.Put)
					playerProfile.Addresses.Add(address);
				callback(true);
			}, error => callback(false));
		}
	}

	public class UpdateAddressCommand : ChangeAddressCommand
	{
		public override void Execute()
		{
			Change(TThttpMethod.Put);
		}
	}

	public class DeleteAddressCommand : ChangeAddressCommand
	{
		public override void Execute()
		{
			Change(TThttpMethod.Delete);
		}
	}
}
