/*
 * Unity view for the reward catalogue that turns toolbar and retry-button input into signals for
 * its mediator. Its setters switch the spinner, retry button, empty icon and cards, and the
 * mediator calls IsLoading, IsFailRequest and RenderContent in that order. Input hooks are
 * attached in OnEnable and detached in OnDisable, so a disabled catalogue raises no signals.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.signal.impl;
using strange.extensions.mediation.impl;

namespace Fentaza.Framework
{
    public class TTRewardCatalogueView : View
    {
        public UIToolbar toolbar;
        public UICatalogueContentCard content;
        public GameObject loading;
        public Button retryButton;
        public GameObject noItemIcon;

        public Signal<string> OnToolbarSelected = new Signal<string>();
        public Signal OnRetryClick = new Signal();

        void OnEnable()
        {
            retryButton.onClick.AddListener(OnRetry);
            toolbar.OnToolbarButtonSelectedName += OnToolbarCategorySelected;
        }

        void OnDisable()
        {
            retryButton.onClick.RemoveListener(OnRetry);
            toolbar.OnToolbarButtonSelectedName -= OnToolbarCategorySelected;
        }

        public bool IsLoading
        {
            // The value only toggles the spinner. Both true and false hide the empty icon and
            // clear the cards, so content must be rendered after loading is switched off.
            set
            {
                loading.SetActive(value);
                noItemIcon.SetActive(false);
                content.ClearItems();
            }
        }

        public bool IsFailRequest
        {
            set
            {
                retryButton.gameObject.SetActive(value);
                noItemIcon.SetActive(false);
            }
        }

        public void RenderContent(List<TTRewardItemModel> rewardList)
        {
            // An empty list shows the no-item icon and leaves the content card untouched. A null
            // list never gets here because the mediator treats it as a failure first.
            if (rewardList.Count == 0)
            {
                noItemIcon.SetActive(true);
                return;
            }

            content.RenderContent(rewardList);
        }

        private void OnToolbarCategorySelected(string toolbarButtonName)
        {
            OnToolbarSelected.Dispatch(toolbarButtonName);
        }

        private void OnRetry()
        {
            OnRetryClick.Dispatch();
        }
    }
}
