/*
 * Unity view for the survey screen that forwards its content card's submitted answers as a signal
 * while enabled, and renders either a catalogue reward or a reward transaction through two Render
 * overloads.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.signal.impl;
using strange.extensions.mediation.impl;

namespace Fentaza.Framework
{
    public class TTRewardSurveyView : View
    {
        public UISurveyContentCard surveyContentCard;
        public Signal<SurveyAnswers> OnSubmitSignal = new Signal<SurveyAnswers>();

        void OnEnable()
        {
            surveyContentCard.onSubmitClickEvent += OnSubmitClick;
        }

        void OnDisable()
        {
            surveyContentCard.onSubmitClickEvent -= OnSubmitClick;
        }

        private void OnSubmitClick(SurveyAnswers surveyAnswers)
        {
            OnSubmitSignal.Dispatch(surveyAnswers);
        }

        public void Render(TTRewardItemModel model)
        {
            surveyContentCard.Render(model);
        }

        public void Render(TTRewardTransactionModel model)
        {
            surveyContentCard.Render(model);
        }
    }
}
