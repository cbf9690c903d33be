/*
 * Builds the reward item and reward transaction models from LitJson response objects. Each
 * constructor reads fixed keys and hands nested objects to the smaller models' constructors. A
 * missing required key or a wrong value type stops parsing with an exception, while keys checked
 * with Keys.Contains fall back to a default. The transaction model can also pick between a full
 * survey and a survey record, and offers a copy that shares the nested models.
 */
using System;
using LitJson;
using UnityEngine;

namespace Fentaza.Framework {
	public class TTRewardItemModel {
		public TTRewardItemModel(JsonData responseData) {
			Reward = new TTRewardModel (responseData["reward"]);
			RewardInfo = new TTRewardInfoModel (responseData ["rewardInfo"]);
			RewardDistribution = new TTRewardDistributionModel (responseData ["rewardDistribution"]);
			RewardDistributionInfo = new TTRewardDistributionInfoModel (responseData ["rewardDistributionInfo"]);
			RewardCode = new TTRewardCodeModel (responseData ["rewardCode"]);
			// Survey is the only optional part of an item. It stays null when the key is absent,
			// and the address mediator uses that null to skip the survey screen.
			Survey = !responseData.Keys.Contains ("survey") ? null : new TTSurveyModel (responseData ["survey"]);
			// Unlike in the transaction model, localPrice is required here.
			LocalPrice = (int) responseData ["localPrice"];
		}
			
		public TTRewardModel Reward { get; private set; }
		public TTRewardInfoModel RewardInfo { get; private set; }
		public TTRewardDistributionModel RewardDistribution { get; private set; }
		public TTRewardDistributionInfoModel RewardDistributionInfo { get; private set; }
		public TTRewardCodeModel RewardCode { get; private set; }
		public TTSurveyModel Survey { get; private set; }
		public int LocalPrice { get; set; }

		public override string ToString ()
		{
			return string.Format ("[TTRewardItemModel: Reward={0},\nRewardInfo={1},\nRewardDistribution={2},\nRewardDistributionInfo={3},\nRewardCode={4},\nSurvey={5},\nLocalPrice={6}]", Reward, RewardInfo, RewardDistribution, RewardDistributionInfo, RewardCode, Survey, LocalPrice);
		}
	}

	public class TTRewardTransactionModel {
		/// <summary>
		/// Leaves every property at its default; Copy uses it and then fills the fields itself.
		/// </summary>
		public TTRewardTransactionModel () {
		}

		public TTRewardTransactionModel (JsonData responseData) {
			ObjectId = (string) responseData["_id"];
			Player = new TTPlayerModel(responseData["player"]);
			App = new TTAppModel(responseData["app"]);
			Campaign = new TTCampaignModel(responseData["campaign"]);
			// Parsing ignores letter case; a name with no matching TTRewardStatus member throws.
			Status = (TTRewardStatus) Enum.Parse(typeof(TTRewardStatus), (string) responseData["status"], true);
			// A missing timer is stored as DateTime.MinValue; a present one is parsed by
			// Convert.ToDateTime using the current culture's formats.
			Timer = !responseData.Keys.Contains ("timer") ? DateTime.MinValue : Convert.ToDateTime ((string) responseData["timer"]);
			PlayerCreditBefore = (int) responseData["playerCreditBefore"];
			PlayerCreditAfter = (int) responseData["playerCreditAfter"];
			Created = new TTRecordModel(responseData["created"]);
			Modified = new TTRecordModel(responseData["modified"]);
			Reward = new TTRewardModel(responseData["reward"]);
			RewardInfo = new TTRewardInfoModel (responseData ["rewardInfo"]);
			RewardDistribution = new TTRewardDistributionModel (responseData ["rewardDistribution"]);
			RewardDistributionInfo = new TTRewardDistributionInfoModel (responseData ["rewardDistributionInfo"]);
			// Code, localPrice and linkURL are optional and default to an empty string, 0 and an
			// empty string respectively.
			Code = !responseData.Keys.Contains ("code") ? string.Empty : (string) responseData["code"];
			LocalPrice = !responseData.Keys.Contains ("localPrice") ? 0 : (int) responseData["localPrice"];
			Link = !responseData.Keys.Contains ("linkURL") ? string.Empty : (string) responseData["linkURL"];

			// ShippingAddress ends up null both when the key is absent and when its value is JSON
			// null; only a non-null object is parsed.
			if (responseData.Keys.Contains("shippingAddress")) {
				if (responseData ["shippingAddress"] != null) {
					ShippingAddress = new TTAddressModel (responseData ["shippingAddress"]);
				}
			} else {
				ShippingAddress = null;
			}
			if (responseData.Keys.Contains ("survey")) {
				// Will do both Surve Record and Detail parsing...
				SetSurvey (responseData ["survey"]);
			}

		}

		public string ObjectId { get; private set; }
		public TTPlayerModel Player { get; private set; }
		public TTAppModel App { get; private set; }
		public TTCampaignModel Campaign { get; private set; }
		public TTRewardStatus Status { get; private set; }
		public DateTime Timer { get; private set; }
		public int PlayerCreditBefore { get; private set; }
		public int PlayerCreditAfter { get; private set; }
		public TTRecordModel Created { get; private set; }
		public TTRecordModel Modified { get; private set; }
		public TTRewardModel Reward { get; private set; }
		public TTRewardInfoModel RewardInfo { get; private set; }
		public TTRewardDistributionModel RewardDistribution { get; private set; }
		public TTRewardDistributionInfoModel RewardDistributionInfo { get; private set; }
		public string Code { get; private set; }
		public int LocalPrice { get; private set; }
		public string Link { get; private set; }
		public TTSurveyRecordModel SurveyRecord { get; private set; }
		public TTSurveyModel Survey { get; private set; }
		public TTAddressModel ShippingAddress { get; private set; }

		private void SetSurvey(JsonData responseData) {
			// Both are cleared first, so at most one of them is set after the call.
			Survey = null;
			SurveyRecord = null;
			if (responseData == null) {
				return;
			}
			// The object is treated as a full survey when it carries surveyDetail, otherwise as an
			// answered record when it carries questions. With neither key both stay null. The
			// surveyDetail test comes first, so an object with both keys is parsed as a survey.
			if (responseData.Keys.Contains ("surveyDetail")) {
				Survey = new TTSurveyModel (responseData);
			}
			else if (responseData.Keys.Contains ("questions")) {
				SurveyRecord = new TTSurveyRecordModel (responseData);
			}
		}

		public override string ToString ()
		{
			return string.Format ("[TTRewardTransactionModel: ObjectId={0}]", ObjectId);
		}

		public TTRewardTransactionModel Copy() {
			// Builds a new instance holding the same values. Nested models such as Player, Reward
			// and ShippingAddress are the same object references, not copies.
			var result = new TTRewardTransactionModel();
			result.ObjectId = this.ObjectId;
			result.Player = this.Player;
			result.App = this.App;
			result.Campaign = this.Campaign;
			result.Status = this.Status;
			result.Timer = this.Timer;
			result.PlayerCreditBefore = this.PlayerCreditBefore;
			result.PlayerCreditAfter = this.PlayerCreditAfter;
			result.Created = this.Created;
			result.Modified = this.Modified;
			result.Reward = this.Reward;
			result.RewardInfo = this.RewardInfo;
			result.RewardDistribution = this.RewardDistribution;
			result.RewardDistributionInfo = this.RewardDistributionInfo;
			result.Code = this.Code;
			result.LocalPrice = this.LocalPrice;
			result.Link = this.Link;
			result.ShippingAddress = this.ShippingAddress;
			result.Survey = this.Survey;

			return result;
		}
	}
}
