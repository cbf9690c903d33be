/*
 * Looks up localized strings in a JSON text resource chosen by the current game language.
 */
using System;
using LitJson;
using UnityEngine;
using strange.extensions.injector.api;

namespace Fentaza.Framework
{
	[Implements(typeof(ITTLocalization), InjectionBindingScope.SINGLE_CONTEXT)]
	public class TTLocalization : ITTLocalization
	{

		/// <summary>
		/// With language english this yields Localization/TTLocalizedStrings_english, so one
		/// resource is needed per mapped language.
		/// </summary>
		private string resourcePathName { get { return "Localization/TTLocalizedStrings_" + TTLocale.Language; } }

		public TTLocalization ()
		{
		}

		#region TT Localization Implementations

		public string GetString( TTLocalizationKey key ) {
			string ID = key.ToString().ToLower();
			// The resource is loaded and parsed again on every call; a missing ID returns the
			// lowercased key name itself.
			JsonData stringTable = JsonMapper.ToObject( Resources.Load<TextAsset>( resourcePathName ).text );
			return (stringTable.Keys.Contains( ID ) ) ? (string)stringTable[ID] : ID;
		}

		#endregion
	}
}
