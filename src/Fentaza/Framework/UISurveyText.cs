/*
 * Free-text survey question. It keeps the base SetModel and reports the input field's text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Fentaza.Framework
{
    public class UISurveyText : UISurvey
    {
        public InputField inputField;
        public override List<string> UserAnswers
        {
            get
            {
                // Always returns one element, even when the field is empty.
                var answers = new List<string>();
                answers.Add(inputField.text);
                return answers;
            }
        }
    }
}
