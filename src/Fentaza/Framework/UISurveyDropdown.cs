/*
 * Single-choice survey question. It loads the model's Options into a UIAnswerDropdown and reports
 * its chosen answer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Fentaza.Framework
{
    public class UISurveyDropdown : UISurvey
    {
        public UIAnswerDropdown answerDropdown;

        public override List<string> UserAnswers
        {
            get
            {
                return answerDropdown.UserAnswers;
            }
        }

        public override void SetModel(TTSurveyQuestionModel model)
        {
            base.SetModel(model);
            // The dropdown preselects the first option, so an empty Options list throws.
            answerDropdown.LoadAnswers(model.Options);
        }
    }
}
