/*
 * Holds the reward item and reward transaction lists, each with a Create method that takes LitJson
 * JsonData. It also keeps settable selections of the current reward item, transaction, survey
 * action and address.
 */
using System.Collections.Generic;
using LitJson;

namespace Fentaza.Framework
{
    public interface ITTRewardRepositoryModel
    {
        List<TTRewardItemModel> RewardList { get; }

        List<TTRewardTransactionModel> RewardTransactionList { get; }

        TTRewardItemModel SelectedRewardItem { get; set; }

        TTRewardTransactionModel SelectedRewardTransactionItem { get; set; }

        TTSurveyAction SurveyAction { get; set; }

        TTAddressModel SelectedAddress { get; set; }

        void CreateRewardList(JsonData jsonData);

        void CreateRewardTransactionList(JsonData jsonData);
    }
}
