/*
 * Shows the selected catalogue reward together with the player's login state and whether their
 * credits cover its price, and handles the login and redeem clicks. A redeem click routes to the
 * address screen, the survey screen or a direct redeem; before it leaves, it sets SurveyAction to
 * Redeem so the survey mediator dispatches RedeemRewardSignal. A login click waits once on the
 * login success or cancel signal, and success re-renders so the view follows the new login state.
 * A successful redeem moves on to the claim screen.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Fentaza.Framework
{
    public class TTRewardRedeemMediator : Mediator
    {
        private bool isBindingDone = false;

        [Inject]
        public TTRewardRedeemView view { get; set; }

        [Inject]
        public ITTRewardRepositoryModel rewardRepo { get; set; }

        [Inject]
        public IFentazaSDKConfig fentazaSDKconfig { get; set; }

        [Inject]
        public ITTPlayerProfile playerProfile { get; set; }

        [Inject]
        public RedeemRewardSignal redeemReward { get; set; }

        /// Login Signal
        [Inject]
        public ShowLoginModalSignal showLogin { get; set; }

        [Inject]
        public LoginSuccessSignal loginSuccessSignal { get; set; }

        [Inject]
        public CancelLoginSignal loginCancelledSignal { get; set; }

        private bool isLogin
        {
            get
            {
                return fentazaSDKconfig.isLoggedin;
            }
        }

        /// <summary>
        /// True when credits reach at least the item's local price. With a price of 100, 100
        /// credits gives true and 99 gives false.
        /// </summary>
        private bool isSufficientfFund
        {
            get
            {
                if (playerProfile.Credits >= rewardRepo.SelectedRewardItem.LocalPrice)
                    return true;
                else
                    return false;
            }
        }

        public override void OnRegister()
        {
            view.OnLoginClickSignal.AddListener(LoginClick);
            view.OnRedeemClickSignal.AddListener(RedeemClick);

            if (!isBindingDone)
            {
                TTDebug.Log("register");
                RenderView();
                isBindingDone = true;
            }
        }

        public override void OnRemove()
        {
            view.OnLoginClickSignal.RemoveListener(LoginClick);
            view.OnRedeemClickSignal.RemoveListener(RedeemClick);
        }

        void OnEnable()
        {
            if (isBindingDone)
            {
                RenderView();
            }
        }

        private void LoginClick()
        {
            // AddOnce removes each handler after its first call, because these handlers only
            // concern the login started by this click.
            loginSuccessSignal.AddOnce(OnCompleteLogin);
            loginCancelledSignal .AddOnce(OnLoginCancelled);
            // This mediator does not open the login itself; it hands that to UIRewardEvents and
            // only reacts to the outcome through the two signals above.
            UIRewardEvents.OnLoginClick();
        }

        private void OnCompleteLogin()
        {
            UIRewardEvents.OnLoginCompleted();
            // Re-rendering picks up the new login state and the current credits.
            RenderView();
        }

        private void OnLoginCancelled()
        {
            UIRewardEvents.OnLoginCancelled();
        }

        private void RedeemClick()
        {
            // Unlike the claim flow, any distribution that needs an address goes to the address
            // screen without checking for an address that already exists.
            if (rewardRepo.SelectedRewardItem.RewardDistribution.AddressType != TTRewardAddressType.NoAddressRequired)
            {
                rewardRepo.SurveyAction = TTSurveyAction.Redeem;
                UIRewardEvents.GotoAddress();
            }
            else
            {
                if (rewardRepo.SelectedRewardItem.Survey != null)
                {
                    rewardRepo.SurveyAction = TTSurveyAction.Redeem;
                    UIRewardEvents.GotoSurvey();
                }
                else
                {
                    RedeemItem();
                }
            }
        }

        private void RedeemItem()
        {
            // No survey applies on this path, so empty answers are sent.
            SurveyAnswers surveyAnswers = new SurveyAnswers();

            redeemReward.Dispatch(surveyAnswers, OnItemRedeemed);
        }

        private void OnItemRedeemed(bool isSuccess)
        {
            // A failed redeem keeps the user on this screen.
            if (isSuccess)
            {
                UIRewardEvents.GotoClaim();
            }
        }

        private void RenderView()
        {
            view.Render(rewardRepo.SelectedRewardItem, isLogin, isSufficientfFund);
        }
    }
}
