/*
 * Unity view for a single reward transaction that forwards its content card's claim and link
 * clicks as signals while enabled and renders a given transaction model.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.signal.impl;
using strange.extensions.mediation.impl;

namespace Fentaza.Framework
{
    public class TTRewardClaimView : View
    {
        public UIClaimContentCard claimContentCard;
        public Signal OnClaimClickSignal = new Signal();
        public Signal OnLinkClickedSignal = new Signal();

        public TTRewardTransactionModel RewardTransactionModel { get; private set; }

        void OnEnable()
        {
            claimContentCard.onClaimClickedEvent += OnClaimClick;
            claimContentCard.onLinkClickedEvent += OnLinkClicked;
        }

        void OnDisable()
        {
            claimContentCard.onClaimClickedEvent -= OnClaimClick;
            claimContentCard.onLinkClickedEvent -= OnLinkClicked;
        }

        private void OnClaimClick()
        {
            OnClaimClickSignal.Dispatch();
        }

        private void OnLinkClicked()
        {
            OnLinkClickedSignal.Dispatch();
        }

        public void Render(TTRewardTransactionModel model)
        {
            // The last rendered model stays readable through RewardTransactionModel before it is
            // handed to the card.
            RewardTransactionModel = model;
            claimContentCard.Render(model);
        }

    }
}
