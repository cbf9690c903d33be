/*
 * Collects survey answers in the order they are added, one Answer per AddAnswer call. Each Answer
 * holds a list of strings, so single and multiple answers share one shape.
 */
using LitJson;
using System.Collections.Generic;

namespace Fentaza.Framework
{
    public class Answer
    {
        public Answer()
        {
        }
        public List<string> answer { get; set; }
    }

    public class SurveyAnswers
    {
        private List<Answer> _surveyAnswers = new List<Answer>();
        public SurveyAnswers()
        {
        }
        public List<Answer> surveyAnswers
        {
            get
            {
                return _surveyAnswers;
            }
            set
            {
                _surveyAnswers = value;
            }
        }
        public void AddAnswer(string answer)
        {
            // A single answer is wrapped in a one-element list.
            _surveyAnswers.Add(new Answer { answer = new List<string> { answer } });
        }
        public void AddAnswer(List<string> multipleAnswer)
        {
            // The caller's list is stored as is, so later changes to it show up in the answers.
            _surveyAnswers.Add(new Answer { answer = multipleAnswer });
        }
    }
}
