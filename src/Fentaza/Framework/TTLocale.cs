/*
 * Resolves the country and the game language from the device locale, falling back to platform
 * defaults.
 */
using System;
using Fentaza.Framework;
using System.Collections.Generic;

namespace Fentaza.Framework
{
	public class TTLocale
	{
		public TTLocale ()
		{
		}

		/* Definition of language mapping */
		private static Dictionary<string,string> languageDictionary = new Dictionary<string,string>(){
			{"id","indonesian"},
			{"indonesian","indonesian"},
			{"en","english"},
			{"eng","english"},
			{"English","english"}
		};
		
		public static string Country {
			get {
				// The device is queried on every read; a null or empty result falls back to the
				// default country.
				string country = DetectLocale.DetectCountry();
				if (string.IsNullOrEmpty (country)) {
					country = FentazaPlatformSettings.GAME_DEFAULT_COUNTRY;
				}
				return country;
			}
		}
		public static string Language {
			get {
				string language = DetectLocale.DetectLanguage(); 
				string defaultLanguage = FentazaPlatformSettings.GAME_DEFAULT_LANGUAGE;

				string mappedLanguage;

				// Lookup is case-sensitive: en maps to english, but an unmapped code such as fr
				// keeps the default language, which is then lowercased.
				if( languageDictionary.TryGetValue(language, out mappedLanguage) ) {
					defaultLanguage = mappedLanguage;
				}

				return defaultLanguage.ToLower();
			}
		}
	}
}
