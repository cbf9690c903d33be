/*
 * Reads the device language and country by calling static Java methods on an Android helper class,
 * so both calls depend on the Android player.
 */
using UnityEngine;

namespace Fentaza.Framework
{
	public class DetectLocale : MonoBehaviour
	{
		public DetectLocale ()
		{
		}

		public static string DetectLanguage() {
			string language;
			// The using block disposes the Java class reference as soon as the string has been
			// read.
			using (AndroidJavaClass LocalesDetector = new AndroidJavaClass("com.fentaza.util.LocaleDetector")) {
				language = LocalesDetector.CallStatic<string>("GetLanguage");
			}
			return language;
		}

		public static string DetectCountry() {
			string locale;
			using (AndroidJavaClass LocalesDetector = new AndroidJavaClass("com.fentaza.util.LocaleDetector")) {
				locale = LocalesDetector.CallStatic<string>("GetLocale");
			}
			return locale;
		}
	}
}
