/*
 * Fetches the player's reward transaction list and drives the history view's loading, retry and
 * content states. The first registration, each later re-enable and each retry all call
 * GetRewardTransactionList, which dispatches GetRewardTransactionListSignal with a callback that
 * ends in RenderContent. The isRequesting flag is set before dispatch and cleared in
 * RenderContent, so at most one request is in flight and calls made in between are dropped.
 */
using System;
using System.Collections.Generic;
using strange.extensions.mediation.impl;

namespace Fentaza.Framework
{
    public class TTRewardHistoryMediator : Mediator
    {
        private bool isBindingDone;

        // HTTP Lock
        private bool isRequesting;

        [Inject]
        public TTRewardHistoryView view { get; set; }

        [Inject]
        public GetRewardTransactionListSignal s_getRewardTransactionList { get; set; }

        public override void OnRegister()
        {
            view.OnRetryClick.AddListener(OnRetry);

            if (!isBindingDone)
            {
                GetRewardTransactionList();
                isBindingDone = true;
            }
        }

        public override void OnRemove()
        {
            view.OnRetryClick.RemoveListener(OnRetry);
        }

        void OnEnable()
        {
            // isBindingDone is false during the first enable, so only OnRegister loads then; later
            // enables reload.
            if (isBindingDone)
            {
                GetRewardTransactionList();
            }
        }

        private void OnRetry()
        {
            TTDebug.Log("retry");
            GetRewardTransactionList();
        }

        private void GetRewardTransactionList()
        {
            if (isRequesting)
                return;

            view.IsLoading = true;
            view.IsFailRequest = false;
            isRequesting = true;
            s_getRewardTransactionList.Dispatch(rewardTransactionList =>
            {
                // A null list marks a failed request, so only a real list is counted.
                if (rewardTransactionList != null)
                    TTDebug.Log(rewardTransactionList.Count);
                RenderContent(rewardTransactionList);
            });
        }

        private void RenderContent(List<TTRewardTransactionModel> rewardTransactionList)
        {
            // Turning loading off also clears the history cards, so it must come before the new
            // list is rendered.
            view.IsLoading = false;
            isRequesting = false;

            if (rewardTransactionList != null)
            {
                view.IsFailRequest = false;
                view.RenderContent(rewardTransactionList);
            }
            else
                view.IsFailRequest = true;
        }
    }
}
