/*
 * Base for survey question views. SetModel stores the question model and shows its Question text.
 * Subclasses override SetModel to load the option controls and expose the chosen answers through
 * UserAnswers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Fentaza.Framework
{
    public abstract class UISurvey : MonoBehaviour
    {
        public Text questionLabel;

        protected TTSurveyQuestionModel _model;

        /// <summary>
        /// Each subclass reads this value live from its own input control.
        /// </summary>
        public abstract List<string> UserAnswers { get; }

        public TTSurveyQuestionModel Model
        {
            get
            {
                return _model;
            }
        }

        public virtual void SetModel(TTSurveyQuestionModel model)
        {
            _model = model;
            questionLabel.text = model.Question;
        }
    }
}
