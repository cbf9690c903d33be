/*
 * Wraps a UI Toggle and its label for one answer option. It mirrors the toggle state into
 * isSelected and then raises onValueChangedEvent without arguments.
 */
using System;
using TT.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Fentaza.Framework
{
    public class UIAnswerOptionCheckbox : MonoBehaviour
    {
        public Text label;

        public Toggle toggle;
        public bool isSelected;

        public string AnswerText
        {
            get { return label.text; }
        }

        void OnEnable()
        {
            // Listens only while enabled, so toggle changes made while disabled do not update
            // isSelected.
            toggle.onValueChanged.AddListener(OnToggleValueChanged);
        }

        void OnDisable()
        {
            toggle.onValueChanged.RemoveListener(OnToggleValueChanged);
        }

        public void SetLabel(string message)
        {
            label.text = message;
        }

        private void OnToggleValueChanged(bool toggleValue)
        {
            isSelected = toggleValue;
            // Copies the event to a local first, so a listener removed between the check and the
            // call cannot cause a null invocation.
            var handler = this.onValueChangedEvent;
            if (handler != null)
            {
                handler();
            }
        }

        public event Action onValueChangedEvent;
    }
}
