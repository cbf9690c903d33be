/*
 * Loads the reward list for the selected catalogue category and drives the catalogue view's
 * loading, retry, empty and content states. The first registration, each later re-enable, retry
 * clicks and toolbar picks all call GetRewardList, which dispatches GetRewardListSignal with the
 * current category and a callback that lands in RenderContent. The isRequesting flag links the
 * two: it is set before dispatch and cleared only when the callback arrives, so at most one
 * request is in flight.
 */
using System;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Fentaza.Framework
{
    public class TTRewardCatalogueMediator : Mediator
    {
        private bool isBindingDone = false;

        // HTTP Lock
        private bool isRequesting = false;
        /// <summary>
        /// Starts on Featured until the toolbar reports another selection.
        /// </summary>
        private TTRewardCategory rewardCategory = TTRewardCategory.Featured;

        [Inject]
        public TTRewardCatalogueView view { get; set; }

        [Inject]
        public GetRewardListSignal s_getRewardList { get; set; }

        public override void OnRegister()
        {
            view.OnRetryClick.AddListener(OnRetry);
            view.OnToolbarSelected.AddListener(OnToolbarSelected);

            if (!isBindingDone)
            {
                TTDebug.Log("register");
                GetRewardList();
                isBindingDone = true;
            }
        }

        public override void OnRemove()
        {
            view.OnRetryClick.RemoveListener(OnRetry);
            view.OnToolbarSelected.RemoveListener(OnToolbarSelected);
        }

        void OnEnable()
        {
            // isBindingDone stays false until OnRegister has done the first load, so OnEnable does
            // not load at that point; each later re-enable reloads.
            if (isBindingDone)
            {
                TTDebug.Log("enable");
                GetRewardList();
            }
        }

        private void OnRetry()
        {
            TTDebug.Log("retry");
            GetRewardList();
        }

        private void OnToolbarSelected(string toolbarItemName)
        {
            // Toolbar labels map to enum names by dropping spaces and ignoring case, so "featured"
            // parses to Featured. A label that matches no member makes Enum.Parse throw
            // ArgumentException before any request. The category is stored even while a request is
            // pending, so the next request uses the latest pick.
            rewardCategory = (TTRewardCategory)Enum.Parse(typeof(TTRewardCategory), toolbarItemName.Replace(" ", string.Empty), true);

            if (isBindingDone)
            {
                TTDebug.Log("toolbar");
                GetRewardList();
            }
        }

        private void GetRewardList()
        {
            // A call made while a request is pending is dropped, and the view stays in its loading
            // state until the pending callback arrives.
            if (isRequesting)
                return;

            view.IsLoading = true;
            view.IsFailRequest = false;
            isRequesting = true;
            // A null list in the callback marks a failed request, and RenderContent handles both
            // outcomes.
            s_getRewardList.Dispatch(rewardCategory, rewardList =>
            {
                RenderContent(rewardList);
            });
        }

        private void RenderContent(List<TTRewardItemModel> rewardList)
        {
            view.IsLoading = false;
            // The lock is released here, so a retry from the fail state can start a new request.
            isRequesting = false;

            if (rewardList != null)
            {
                TTDebug.Log(rewardList.Count);
                // IsFailRequest must be set before view.RenderContent because its setter hides the
                // no-item icon, which RenderContent may then show for an empty list.
                view.IsFailRequest = false;
                view.RenderContent(rewardList);
                return;
            }

            view.IsFailRequest = true;
        }
    }
}
