/*
 * Builds a reward card that shows an item's name and image above a list of survey question
 * widgets, and gathers their answers when the submit button is clicked. Each Render call first
 * returns the widgets from the previous render to their pools. It then spawns one pooled widget
 * per question, chosen by question type, under the layout group, and moves the submit button to
 * the end. The pools are created in Awake, so Render needs Awake to have run. Submitting raises
 * onSubmitClickEvent with the answers in the order the widgets were added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Fentaza.Framework
{
	public class UISurveyContentCard : UIContentCard
	{
		public Text itemName;
		public UISurvey surveyTextPrefab;
		public UISurvey surveyCheckboxPrefab;
		public UISurvey surveyDropdownPrefab;
		public RectTransform cardLayoutGroup;
		public UIImageLoader itemImage;
		public Button submitButton;

		/// <summary>
		/// Spawned widgets in the order they were added; OnSubmitClick reads answers from this
		/// list, and RecycleAll empties it.
		/// </summary>
		private List<UISurvey> surveyItems = new List<UISurvey> ();

		public event Action<SurveyAnswers> onSubmitClickEvent;

		protected override void Awake ()
		{
			base.Awake ();
			surveyTextPrefab.CreatePool ();
			surveyCheckboxPrefab.CreatePool ();
			surveyDropdownPrefab.CreatePool ();

			// Spawned instances are switched on in SetSurveyGameObject, so hiding the prefab
			// templates here does not hide them.
			surveyTextPrefab.gameObject.SetActive (false);
			surveyCheckboxPrefab.gameObject.SetActive (false);
			surveyDropdownPrefab.gameObject.SetActive (false);
		}

		protected override void OnEnable ()
		{
			base.OnEnable ();
			// Adding the listener here and removing it in OnDisable keeps one listener per enable,
			// so re-enabling the card never makes one click submit twice.
			submitButton.onClick.AddListener (OnSubmitClick);
		}

		void OnDisable ()
		{
			submitButton.onClick.RemoveListener (OnSubmitClick);
		}

		void OnSubmitClick ()
		{
			SurveyAnswers surveyAnswers = new SurveyAnswers ();
			for (int i = 0; i < surveyItems.Count; i++) {
				surveyAnswers.AddAnswer (surveyItems [i].UserAnswers);
			}
			// With no subscribers the collected answers are simply dropped.
			if (onSubmitClickEvent != null) {
				onSubmitClickEvent (surveyAnswers);
			}
		}

		public void Render (TTRewardItemModel model)
		{
			RenderItemName (model.RewardInfo.Name);
			// Only the first photo URL is shown; an empty photoURL collection throws here.
			RenderImage (model.RewardInfo.photoURL [0]);
			RenderSurveys (model.Survey);
			RenderButton ();
		}

		public void Render (TTRewardTransactionModel model)
		{
			RenderItemName (model.RewardInfo.Name);
			RenderImage (model.RewardInfo.photoURL [0]);
			RenderSurveys (model.Survey);
			RenderButton ();
		}

		void RenderItemName (string name)
		{
			itemName.text = name;
		}

		void RenderImage (string photoURL)
		{
			Sprite imagePlaceholder = Resources.Load<Sprite> ("TT Placeholder Image/Reward Placeholder Image");
			itemImage.Load (photoURL, imagePlaceholder);
		}

		void RenderSurveys (TTSurveyModel survey)
		{
			RecycleAll ();

			// Question types must match these strings exactly; any other type gets no widget and
			// so gives no answer on submit.
			for (int i = 0; i < survey.QuestionCount; i++) {
				TTSurveyQuestionModel surveyModel = survey.SurveyDetail.Questions [i];
				string questionType = surveyModel.QuestionType;
				switch (questionType) {
				case "text":
					AddSurveyText (surveyModel);
					break;
				case "checkbox":
					AddSurveyCheckbox (surveyModel);
					break;
				case "dropdown":
					AddSurveyDropdown (surveyModel);
					break;
				}
			}
		}

		void RenderButton ()
		{
			// This moves the button last among its parent's children, after any widgets that share
			// that parent.
			submitButton.transform.SetAsLastSibling ();
		}

		void AddSurveyText (TTSurveyQuestionModel surveyModel)
		{
			UISurvey UISurveyTextInstance = surveyTextPrefab.Spawn ();
			SetSurveyGameObject(UISurveyTextInstance.GetComponent<RectTransform>(), surveyModel);
			surveyItems.Add (UISurveyTextInstance);
			UISurveyText UISurveyText = UISurveyTextInstance as UISurveyText;
			UISurveyText.SetModel (surveyModel);
		}

		void AddSurveyCheckbox (TTSurveyQuestionModel surveyModel)
		{
			UISurvey UISurveyCheckboxInstance = surveyCheckboxPrefab.Spawn ();
			SetSurveyGameObject(UISurveyCheckboxInstance.GetComponent<RectTransform>(), surveyModel);
			surveyItems.Add (UISurveyCheckboxInstance);
			UISurveyCheckbox UISurveyCheckbox = UISurveyCheckboxInstance as UISurveyCheckbox;
			UISurveyCheckbox.SetModel (surveyModel);
		}

		void AddSurveyDropdown (TTSurveyQuestionModel surveyModel)
		{
			UISurvey UISurveyDropdownInstance = surveyDropdownPrefab.Spawn ();
			SetSurveyGameObject(UISurveyDropdownInstance.GetComponent<RectTransform>(), surveyModel);
			surveyItems.Add (UISurveyDropdownInstance);
			UISurveyDropdown UISurveyDropdown = UISurveyDropdownInstance as UISurveyDropdown;
			UISurveyDropdown.SetModel (surveyModel);
		}

		void SetSurveyGameObject (RectTransform survey, TTSurveyQuestionModel surveyModel)
		{
			survey.SetParent (cardLayoutGroup);
			// SetParent keeps world scale by default, so local scale is reset to one under a
			// scaled layout group.
			survey.localScale = Vector3.one;
			survey.gameObject.SetActive (true);
		}

		void RecycleAll ()
		{
			if (surveyItems.Count > 0) {
				// Each widget goes back to its pool, and clearing the list keeps stale widgets out
				// of the next submit.
				for (int i = 0; i < surveyItems.Count; i++) {
					surveyItems [i].Recycle ();
				}
				surveyItems.Clear ();
			}
		}
	}
}
