/*
 * Parses survey data from LitJson objects into two shapes. One is a survey to answer, made of a
 * detail with typed questions and their options. The other is a survey record whose questions are
 * plain strings, paired with the player's answers. Required keys are read directly and throw when
 * missing, while options and answers default to empty lists.
 */
using System;
using LitJson;
using System.Collections.Generic;

namespace Fentaza.Framework {
	public class TTSurveyDetailModel {
		public TTSurveyDetailModel(JsonData responseData) {
			ObjectId = (string) responseData["_id"];
			Questions = new List<TTSurveyQuestionModel> ();
			JsonData questions = responseData ["questions"];
			for (int index = 0; index < questions.Count; index++) {
				TTSurveyQuestionModel model = new TTSurveyQuestionModel (questions [index]);
				Questions.Add (model);
			}
			Language = (string) responseData["language"];
		}

		public string ObjectId { get; private set; }
		public List<TTSurveyQuestionModel> Questions { get; private set; }
		public string Language { get; private set; }
	}

	public class TTSurveyModel {
		public TTSurveyModel (JsonData responseData) {
			ObjectId = (string) responseData["_id"];
			QuestionCount = (int)responseData ["questionsCount"];
			// The nested surveyDetail object is required here; it is also the key
			// TTRewardTransactionModel checks to choose this model.
			SurveyDetail = new TTSurveyDetailModel (responseData ["surveyDetail"]);
		}

		public string ObjectId { get; private set; }
		public int QuestionCount { get; private set; }
		public TTSurveyDetailModel SurveyDetail { get; private set; }
	}

	public class TTSurveyQuestionModel {

		public TTSurveyQuestionModel(JsonData responseData) {
			QuestionType = (string) responseData["type"];
			Question = (string) responseData["question"];
			Options = new List<string>();
			// A question without an options key gets an empty list.
			if (responseData.Keys.Contains ("options")) {
				JsonData options = responseData ["options"];
				for (int index = 0; index < options.Count; index++) {
					Options.Add ((string)options [index]);
				}
			}
		}
		public List<string> Options { get; private set; }
		public string Question { get; private set; }
		public string QuestionType { get; private set; }
	}

	public class TTSurveyRecordModel {
		public TTSurveyRecordModel(JsonData responseData) {
			ObjectId = (string) responseData["_id"];
			QuestionsCount = (int) responseData["questionsCount"];
			Questions = new List<string>();
			JsonData questions = responseData ["questions"];
			for (int i = 0; i < questions.Count; i++) {
				Questions.Add ((string)questions [i]);
			}
			Answers = new List<List<string>>();
			if (responseData.Keys.Contains ("answers")) {
				JsonData answers = responseData ["answers"];
				// Each answers entry is an object whose answer array becomes one inner list. For
				// example, [{answer:[a,b]},{answer:[c]}] gives [[a,b],[c]], the same shape
				// SurveyAnswers builds.
				for (int i = 0; i < answers.Count; i++) {
					List<string> list = new List<string> ();
					JsonData answer = answers [i];
					for (int j = 0; j < answer ["answer"].Count; j++) {
						list.Add ((string)answer ["answer"][j]);
					}
					Answers.Add (list);
				}
			}
		}

		public string ObjectId { get; private set; }
		public int QuestionsCount { get; private set; }
		public List<string> Questions { get; private set; }
		public List<List<string>> Answers { get; private set; }
	}
}
