/*
 * Shows the selected reward transaction and routes a claim click to the address screen, the survey
 * screen or a direct claim, reading the selection from the shared reward repository. Before it
 * leaves for the address or survey screen, it sets the repository's SurveyAction to Claim so that
 * the survey mediator later dispatches ClaimRewardSignal rather than a redeem. A direct claim
 * sends empty survey answers and re-renders only on success.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Fentaza.Framework
{
    public class TTRewardClaimMediator : Mediator
    {
        private bool isBindingDone;

        [Inject]
        public TTRewardClaimView view { get; set; }

        [Inject]
        public ITTRewardRepositoryModel rewardRepo { get; set; }

        [Inject]
        public ClaimRewardSignal claimReward { get; set; }

        public override void OnRegister()
        {
            view.OnClaimClickSignal.AddListener(OnClaimClick);
            view.OnLinkClickedSignal.AddListener(OnLinkClicked);

            if (!isBindingDone)
            {
                RenderView();
                isBindingDone = true;
            }
        }

        public override void OnRemove()
        {
            view.OnClaimClickSignal.RemoveListener(OnClaimClick);
            view.OnLinkClickedSignal.RemoveListener(OnLinkClicked);
        }

        void OnEnable()
        {
            if (isBindingDone)
                RenderView();
        }

        private void OnClaimClick()
        {
            // An address is asked for only when the distribution needs one and the transaction has
            // none yet. Once ShippingAddress is set, the flow moves on to the survey check.
            if (rewardRepo.SelectedRewardTransactionItem.RewardDistribution.AddressType != TTRewardAddressType.NoAddressRequired && rewardRepo.SelectedRewardTransactionItem.ShippingAddress == null)
            {
                rewardRepo.SurveyAction = TTSurveyAction.Claim;
                UIRewardEvents.GotoAddress();
            }
            else
            {
                if (rewardRepo.SelectedRewardTransactionItem.Survey != null)
                {
                    rewardRepo.SurveyAction = TTSurveyAction.Claim;
                    UIRewardEvents.GotoSurvey();
                }
                else
                {
                    ClaimItem();
                }
            }


        }

        private void OnLinkClicked()
        {
            TTDebug.Log("Open Link : " + rewardRepo.SelectedRewardTransactionItem.Link);
            Application.OpenURL(rewardRepo.SelectedRewardTransactionItem.Link);
        }

        private void ClaimItem()
        {
            // No survey applies on this path, so an empty answer set is sent.
            SurveyAnswers surveyAnswers = new SurveyAnswers();
            claimReward.Dispatch(surveyAnswers, OnClaimCompleted);
        }

        private void OnClaimCompleted(bool isSuccess)
        {
            // A failed claim leaves the view as it was. On success the view renders the selected
            // transaction again, read fresh from the repository.
            if (isSuccess)
            {
                RenderView();
            }
        }

        private void RenderView()
        {
            view.Render(rewardRepo.SelectedRewardTransactionItem);
        }
    }
}
