/*
 * Converts a small HTML subset into Unity rich text on the attached Text: strong and em become b
 * and i, p tags are dropped, and lists become plain lines. Setting text runs both passes and
 * writes the result.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;
using System.Text.RegularExpressions;

namespace Fentaza.Framework
{
	[RequireComponent( typeof (Text) )]
	public class UIhtmlText : MonoBehaviour
	{
		private Text textObject;
		private string _text;
		/// <summary>
		/// The backreference makes the closing tag match the opening one, and each li must follow
		/// the previous with nothing in between; dot does not match newlines, so a list split
		/// across lines stays as it is.
		/// </summary>
		private string listPattern = @"<(ul|ol)>(<li>.*?</li>)+?</\1>" ;
		void Awake() {
			textObject = GetComponent<Text>();
		}
		/// <summary>
		/// Set this only after Awake, because rendering writes to the Text cached there.
		/// </summary>
		public string text {
			get {
				return _text;
			}
			set {
				_text = value;
				RenderText();
				RenderList();
			}
		}

		void RenderText() {
			// Each replacement reads text, which returns the updated _text, so the three passes
			// chain.
			_text = Regex.Replace(text,"<strong>(.*?)</strong>","<b>$1</b>");
			_text = Regex.Replace(text,"<em>(.*?)</em>","<i>$1</i>");
			_text = Regex.Replace(text,"<p>(.*?)</p>","$1");

			textObject.text = _text;
		}
		void RenderList() {

			MatchEvaluator renderListItem = delegate(Match param) {

				string result = string.Empty;
				
				if ( param.Groups[1].Value.Equals("ol") ) {
					// Ordered items are numbered from 1, e.g. <ol><li>A</li><li>B</li></ol> gives
					// 1. A and 2. B, each on its own line; unordered items get a dash instead.
					int counter = 1;
					foreach( Capture capture in param.Groups[2].Captures ) {
						result += string.Format("{0}. {1}\n",counter++,Regex.Replace(capture.Value,"<li>(.*?)</li>","$1"));	
					}
				} else {
					foreach( Capture capture in param.Groups[2].Captures ) {
						result += string.Format("{0} {1}\n","-",Regex.Replace(capture.Value,"<li>(.*?)</li>","$1"));
					}
				}
				return result;
			};
			string replaceResult = Regex.Replace(text, listPattern, renderListItem);
			_text = replaceResult;
			textObject.text = _text;
		}
	}
}
