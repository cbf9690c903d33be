/*
 * Checkbox survey question. It loads the model's Options into a UIAnswerCheckbox and reports its
 * ticked labels.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Fentaza.Framework
{
    public class UISurveyCheckbox : UISurvey
    {
        public UIAnswerCheckbox answerCheckbox;

        public override List<string> UserAnswers
        {
            get
            {
                return answerCheckbox.UserAnswers;
            }
        }

        public override void SetModel(TTSurveyQuestionModel model)
        {
            base.SetModel(model);
            // The base class runs first, so the question text is set before the options are built.
            answerCheckbox.LoadAnswers(model.Options);
        }
    }
}
