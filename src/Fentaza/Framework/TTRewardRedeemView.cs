/*
 * Unity view for one catalogue reward that forwards its content card's login and redeem clicks as
 * signals while enabled, and renders a reward with the login and funds flags it is given.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.signal.impl;
using strange.extensions.mediation.impl;

namespace Fentaza.Framework
{
    public class TTRewardRedeemView : View
    {
        public UIRedeemContentCard redeemContentCard;
        public Signal OnRedeemClickSignal = new Signal();
        public Signal OnLoginClickSignal = new Signal();

        public TTRewardItemModel RewardItemModel { get; private set; }

        void OnEnable()
        {
            redeemContentCard.onLoginClickEvent += OnLoginClick;
            redeemContentCard.onRedeemClickEvent += OnRedeemClick;
        }

        void OnDisable()
        {
            redeemContentCard.onLoginClickEvent -= OnLoginClick;
            redeemContentCard.onRedeemClickEvent -= OnRedeemClick;
        }

        private void OnRedeemClick()
        {
            OnRedeemClickSignal.Dispatch();
        }

        private void OnLoginClick()
        {
            OnLoginClickSignal.Dispatch();
        }

        public void Render(TTRewardItemModel model, bool isLogin, bool isSufficientFund)
        {
            // The last rendered model stays readable through RewardItemModel before the card draws
            // it.
            RewardItemModel = model;
            redeemContentCard.Render(model, isLogin, isSufficientFund);
        }
    }
}
