/*
 * Unity view for the reward history that forwards retry-button clicks as a signal while enabled
 * and exposes setters for its loading spinner and retry button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.signal.impl;
using strange.extensions.mediation.impl;

namespace Fentaza.Framework
{
    public class TTRewardHistoryView : View
    {
        public UIHistoryContentCard content;
        public GameObject loading;
        public Button retryButton;
        public Signal OnRetryClick = new Signal();

        void OnEnable()
        {
            retryButton.onClick.AddListener(OnRetry);
        }

        void OnDisable()
        {
            retryButton.onClick.RemoveListener(OnRetry);
        }

        public bool IsLoading
        {
            // The spinner follows the value, but the history cards are cleared on both true and
            // false, so the mediator sets this before each render.
            set
            {
                loading.SetActive(value);
                content.ClearItems();
            }
        }

        public bool IsFailRequest
        {
            set
            {
                retryButton.gameObject.SetActive(value);
            }
        }

        public void RenderContent(List<TTRewardTransactionModel> rewardTransactionList)
        {
            // Unlike the catalogue, this view passes an empty list straight to the content card
            // and shows no empty-state icon.
            content.RenderContent(rewardTransactionList);
        }

        private void OnRetry()
        {
            OnRetryClick.Dispatch();
        }
    }
}
