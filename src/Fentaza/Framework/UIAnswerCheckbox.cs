/*
 * Builds a list of checkbox options from pooled copies of a prefab and keeps UserAnswers equal to
 * the labels of the options that are currently ticked. LoadAnswers replaces any earlier options
 * and empties the answers. Each option's change event leads to a rebuild of the whole selection.
 */
using System.Collections.Generic;
using System.Linq;
using TT.Utilities;
using UnityEngine;

namespace Fentaza.Framework
{
    public class UIAnswerCheckbox : MonoBehaviour
    {
        public UIAnswerOptionCheckbox answerOptionPrefab;
        private RectTransform myRectTransform;

        private List<UIAnswerOptionCheckbox> _answerOptions = new List<UIAnswerOptionCheckbox>();
        private List<string> _userAnswers = new List<string>();

        public List<string> UserAnswers
        {
            get { return _userAnswers; }
        }

        void Awake()
        {
            // The pool is set up before the template is hidden, and each spawned copy is switched
            // on explicitly in LoadAnswers.
            answerOptionPrefab.CreatePool();
            myRectTransform = GetComponent<RectTransform>();
            answerOptionPrefab.gameObject.SetActive(false);
        }

        public void LoadAnswers(List<string> answers)
        {
            if (_answerOptions.Count > 0)
            {
                RecycleAll();
            }

            // A fresh list is assigned rather than cleared, so a reference taken earlier from
            // UserAnswers keeps the old contents. The same holds after every change, so read
            // UserAnswers again when it is needed.
            _userAnswers = new List<string>();

            for (int i = 0; i < answers.Count; i++)
            {
                var ansOpt = answerOptionPrefab.Spawn();
                ansOpt.gameObject.SetActive(true);
                ansOpt.transform.SetParent(myRectTransform);
                ansOpt.SetLabel(answers[i]);
                ansOpt.transform.localScale = Vector3.one;
                ansOpt.onValueChangedEvent += OnAnswerOptionsValueChanged;
                _answerOptions.Add(ansOpt);
            }
        }

        public void RecycleAll()
        {
            for (int i = 0; i < _answerOptions.Count; i++)
            {
                // Unsubscribes before recycling, so a pooled instance that is reused elsewhere no
                // longer calls back into this component.
                _answerOptions[i].onValueChangedEvent -= OnAnswerOptionsValueChanged;
                _answerOptions[i].Recycle();
            }

            _answerOptions.Clear();
        }

        void OnAnswerOptionsValueChanged()
        {
            // Rebuilds from scratch instead of adding or removing single entries. For example,
            // with options A, B and C, ticking C and then A gives [A, C], in option order rather
            // than click order.
            _userAnswers = CheckSelectedAnswers();
        }

        private List<string> CheckSelectedAnswers()
        {
            var answers = (from ans in _answerOptions
                where ans.isSelected == true
                select ans.AnswerText)
                .ToList();

            return answers;
        }
    }
}
