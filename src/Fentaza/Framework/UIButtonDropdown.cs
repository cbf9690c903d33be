/*
 * Forwards a Button click as onButtonClickEvent, carrying the label's current text. The listener
 * is attached only while the object is enabled.
 */
using System;
using TT.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Fentaza.Framework
{
    public class UIButtonDropdown : MonoBehaviour
    {
        public Text label;
        public Button button;

        public string Text
        {
            get { return label.text; }
            set { label.text = value; }
        }

        void OnEnable()
        {
            button.onClick.AddListener(OnButtonClick);
        }

        void OnDisable()
        {
            button.onClick.RemoveListener(OnButtonClick);
        }

        private void OnButtonClick()
        {
            var handler = this.onButtonClickEvent;
            if (handler != null)
            {
                // Listeners receive the text shown on the button, which is how the dropdown learns
                // which answer was chosen.
                handler(label.text);
            }
        }

        public event Action<string> onButtonClickEvent;
    }
}
