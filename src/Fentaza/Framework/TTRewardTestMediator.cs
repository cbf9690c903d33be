/*
 * Test mediator that wires a test view's buttons to the reward signals and logs their results. The
 * get-list buttons dispatch GetRewardListSignal with category None and
 * GetRewardTransactionListSignal, and each callback prints every reward name with TTDebug.Log. The
 * close button dispatches the hide signal, and listeners are added on registration and removed on
 * removal through paired helpers.
 */
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Fentaza.Framework
{
    public class TTRewardTestMediator : Mediator
    {
        private const string rewardDistributionId = "000000000000000000000fd1";
        private const string rewardTransactionId = "54b4e12575f75e997b35eaac";

        [Inject]
        public TTRewardTestView view { get; set; }

        [Inject]
        public HideFentazaViewSignal hideFentazaView { get; set; }

        [Inject]
        public GetRewardListSignal getRewardListSignal { get; set; }

        [Inject]
        public GetRewardTransactionListSignal getRewardTransactionListSignal { get; set; }

        [Inject]
        public RedeemRewardSignal redeemRewardSignal { get; set; }

        [Inject]
        public ClaimRewardSignal claimRewardSignal { get; set; }

        public override void OnRegister()
        {
            AddListeners();
        }

        public override void OnRemove()
        {
            RemoveListeners();
        }

        private void AddListeners()
        {
            view.onCloseSignal.AddListener(OnHideClicked);
            view.onGetRewardListSignal.AddListener(GetRewardList);
            view.onGetRewardTransactionListSignal.AddListener(GetRewardTransactionList);
            view.onRedeemRewardSignal.AddListener(RedeemReward);
            view.onClaimRewardSignal.AddListener(ClaimReward);
        }

        /// <summary>
        /// Must mirror AddListeners one for one, so no handler stays attached to the view after
        /// removal.
        /// </summary>
        private void RemoveListeners()
        {
            view.onCloseSignal.RemoveListener(OnHideClicked);
            view.onGetRewardListSignal.RemoveListener(GetRewardList);
            view.onGetRewardTransactionListSignal.RemoveListener(GetRewardTransactionList);
            view.onRedeemRewardSignal.RemoveListener(RedeemReward);
            view.onClaimRewardSignal.RemoveListener(ClaimReward);
        }

        private void GetRewardList()
        {
            // Passes None instead of a toolbar category, and the result is logged by
            // OnRewardListCompleted.
            getRewardListSignal.Dispatch(TTRewardCategory.None, OnRewardListCompleted);
        }

        private void GetRewardTransactionList()
        {
            getRewardTransactionListSignal.Dispatch(OnRewardTransactionCompleted);
        }

        private void RedeemReward()
        {
            SurveyAnswers s = new SurveyAnswers();
            s.AddAnswer("Jordan");
            s.AddAnswer(new List<string>() { "red" });
        }

        private void ClaimReward()
        {
        }

        private void OnHideClicked()
        {
            TTDebug.Log("Hide Fentaza View, Back to GAME view");
            // Leaving goes through the same hide signal that the root reward mediator uses for its
            // close button.
            hideFentazaView.Dispatch();
        }

        private void OnRewardListCompleted(List<TTRewardItemModel> rewardItems)
        {
            TTDebug.Log("=== [Reward List] ===");
            // There is no null check here, unlike the catalogue mediator where null marks a
            // failure, so a null result makes this loop throw NullReferenceException.
            for (int i = 0; i < rewardItems.Count; i++)
            {
                TTDebug.Log(rewardItems[i].RewardInfo.Name);
            }
        }

        private void OnRewardTransactionCompleted(List<TTRewardTransactionModel> rewardTransactionItems)
        {
            TTDebug.Log("=== [Reward Transaction List] ===");

            // Prints one line per transaction, taken from its RewardInfo name; an empty list logs
            // only the header line.
            for (int i = 0; i < rewardTransactionItems.Count; i++)
            {
                TTDebug.Log(rewardTransactionItems[i].RewardInfo.Name);
            }
        }
    }
}
