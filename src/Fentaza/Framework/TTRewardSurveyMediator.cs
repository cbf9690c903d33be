/*
 * Runs the survey step shared by the claim and redeem flows. The screen that navigated here sets
 * the repository's SurveyAction, and that value decides which model is rendered and which signal
 * receives the submitted answers. Claim renders the selected transaction and dispatches
 * ClaimRewardSignal, while Redeem renders the selected catalogue item and dispatches
 * RedeemRewardSignal; either success moves to the claim screen, and a failure leaves the survey in
 * place.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Fentaza.Framework
{
    public class TTRewardSurveyMediator : Mediator
    {
        private bool isBindingDone;
        private SurveyAnswers surveyAnswers;

        [Inject]
        public TTRewardSurveyView view { get; set; }

        [Inject]
        public ITTRewardRepositoryModel rewardRepo { get; set; }

        [Inject]
        public RedeemRewardSignal redeemReward { get; set; }

        [Inject]
        public ClaimRewardSignal claimReward { get; set; }

        public override void OnRegister()
        {
            view.OnSubmitSignal.AddListener(SubmitSurvey);

            if (!isBindingDone)
            {
                RenderView();
                isBindingDone = true;
            }
        }

        public override void OnRemove()
        {
            view.OnSubmitSignal.RemoveListener(SubmitSurvey);
        }

        void OnEnable()
        {
            if (isBindingDone)
                RenderView();
        }

        private void SubmitSurvey(SurveyAnswers surveyAnswers)
        {
            // A SurveyAction value that matches neither case sends no answers.
            switch (rewardRepo.SurveyAction)
            {
                case TTSurveyAction.Claim:
                    claimReward.Dispatch(surveyAnswers, OnProcessFinished);
                    break;
                
                case TTSurveyAction.Redeem:
                    redeemReward.Dispatch(surveyAnswers, OnProcessFinished);
                    break;
            }
        }

        private void OnProcessFinished(bool isSuccess)
        {
            if (isSuccess)
            {
                UIRewardEvents.GotoClaim();
            }
        }

        private void RenderView()
        {
            // With any SurveyAction other than Claim or Redeem, nothing is rendered and the view
            // keeps its previous content.
            switch (rewardRepo.SurveyAction)
            {
                case TTSurveyAction.Claim:
                    view.Render(rewardRepo.SelectedRewardTransactionItem);
                    break;
                
                case TTSurveyAction.Redeem:
                    view.Render(rewardRepo.SelectedRewardItem);
                    break;
            }
        }
    }
}
