/*
 * Shows a single-choice dropdown. A main button displays the current answer, and a set of pooled
 * sub buttons, one per option, stays hidden until the main button is clicked. Picking a sub button
 * stores its text as the only answer, relabels the main button through the UserAnswers setter and
 * hides the list again. While the list is open, a blocker button is also shown, and clicking it
 * closes the list without changing the answer. Listeners are attached in OnEnable and removed in
 * OnDisable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Fentaza.Framework
{
    public class UIAnswerDropdown : MonoBehaviour
    {
        public Button blockerButton;
        public UIButtonDropdown mainButton;
        
        public UIButtonDropdown subButtonPrefab;
        private RectTransform myRectTransform;

		private bool isShown;

        private List<UIButtonDropdown> subButtons = new List<UIButtonDropdown>();
        private List<string> _userAnswers = new List<string>();

        void Awake()
        {
            subButtonPrefab.CreatePool();
            myRectTransform = GetComponent<RectTransform>();
            subButtonPrefab.gameObject.SetActive(false);
        }

        void OnEnable()
        {
			// Starts each enable in the closed state, so the first main-button click always opens
			// the list.
			isShown = false;
            blockerButton.onClick.AddListener(OnBlockerButtonClick);
            mainButton.onButtonClickEvent += OnMainButtonClick;
        }

        void OnDisable()
        {
            blockerButton.onClick.RemoveListener(OnBlockerButtonClick);
            mainButton.onButtonClickEvent -= OnMainButtonClick;
        }

        public void LoadAnswers(List<string> answers)
        {
            if (subButtons.Count > 0)
            {
                RecycleAll();
            }
			// Preselects the first option and shows it on the main button. An empty list throws
			// here, before any buttons are spawned.
			UserAnswers = new List<string>{answers[0]};

            for (int i = 0; i < answers.Count; i++)
            {
                var button = subButtonPrefab.Spawn();
                button.gameObject.SetActive(true);
                button.transform.SetParent(myRectTransform);
                button.Text = answers[i];
                // Sub buttons are created hidden. ShowSubButtons reveals them.
                button.gameObject.SetActive(false);
                button.transform.localScale = Vector3.one;
                button.onButtonClickEvent += OnSubButtonClick;
                subButtons.Add(button);
            }
        }

        public void RecycleAll()
        {
            for (int i = 0; i < subButtons.Count; i++)
            {
                subButtons[i].Recycle();
                subButtons[i].onButtonClickEvent -= OnSubButtonClick;
            }

            subButtons.Clear();
        }

        public List<string> UserAnswers
        {
            get
            {
                return _userAnswers; 
            }
            set
            {
                _userAnswers = value;
                // Every assignment relabels the main button with element 0, so an empty list
                // throws.
                mainButton.Text = _userAnswers[0];
            }
        }

        private void OnBlockerButtonClick()
        {
            if (isShown)
            {
                HideSubButtons();
            }
        }

        /// <summary>
        /// When the list is closed, a click opens it. When it is open, a click re-selects the main
        /// button's own text and closes the list. For example, with answers A, B and C, a click
        /// opens the list, a click on B sets [B] and relabels the main button to B, and the next
        /// main-button click keeps [B] and closes the list.
        /// </summary>
        public void OnMainButtonClick(string ansValue)
        {
            if (isShown)
            {
				OnSubButtonClick(ansValue);
            }
            else
            {
                ShowSubButtons();
            }
        }

        public void OnSubButtonClick(string ansValue)
        {
			UserAnswers = new List<string> {ansValue};
            
            HideSubButtons();
        }

        public void ShowSubButtons()
        {
            for (int i = 0; i < subButtons.Count; i++)
            {
                subButtons[i].gameObject.SetActive(true);
            }

            // The blocker is shown only while the list is open, so clicks land on it only in that
            // state.
            blockerButton.gameObject.SetActive(true);

            isShown = true;
        }

        public void HideSubButtons()
        {
            for (int i = 0; i < subButtons.Count; i++)
            {
                subButtons[i].gameObject.SetActive(false);
            }

            blockerButton.gameObject.SetActive(false);
            isShown = false;
        }
    }
}
