/*
 * Fills the attached Text, once at Start, with the localized string for the key set on the
 * component. The string comes from the injected localization.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;

namespace Fentaza.Framework
{
	[RequireComponent( typeof( Text ) )]
	public class LocalizationConverter : View
	{
		public string key;

		[Inject]
		public ITTLocalization localization { get; set; }

		private Text localizedText;

		protected override void Awake() {
			base.Awake();
			// Caching the Text in Awake means Localize can write to it in Start without another
			// lookup.
			localizedText = GetComponent<Text>();
		}

		protected override void Start() {
			base.Start();
			Localize();
		}

		private void Localize() {
			if( string.IsNullOrEmpty( key ) ) {
				return;
			}

			// Parsing ignores case but throws for a name that is not a TTLocalizationKey member.
			TTLocalizationKey targetKey = (TTLocalizationKey)System.Enum.Parse( typeof(TTLocalizationKey), key, true );
			localizedText.text = localization.GetString( targetKey );
		}
	}
}
