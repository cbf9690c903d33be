/*
 * Stores one project API key in a ScriptableObject asset. The key is read through a static
 * property backed by a lazily loaded shared instance, and edited through an instance property with
 * a change-checked setter, the same pattern as the other settings classes.
 */
using UnityEngine;

namespace Fentaza.Framework
{
	public class FentazaCrashlyticsSettings : ScriptableObject
	{
		const string fentazaCrashlyticsSettingsAssetName = "FentazaCrashlyticsSettings";
		const string fentazaCrashlyticsSettingsPath = "Fentaza Configuration/Resources";
		const string fentazaCrashlyticsSettingsAssetExtension = ".asset";

		static FentazaCrashlyticsSettings _instance;

		[SerializeField] string _projectAPIkey = string.Empty;

		/// <summary>
		/// Loads "FentazaCrashlyticsSettings" from Resources once and caches it. If the asset is
		/// missing it falls back to an empty instance, so PROJECT_API_KEY yields "".
		/// </summary>
		static FentazaCrashlyticsSettings Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = Resources.Load(fentazaCrashlyticsSettingsAssetName) as FentazaCrashlyticsSettings;

					if (_instance == null)
					{
						_instance = ScriptableObject.CreateInstance<FentazaCrashlyticsSettings>();
					}
				}

				return _instance;
			}
		}

		public static string PROJECT_API_KEY
		{
			get { return Instance._projectAPIkey; }
		}

		public string ProjectAPIkey
		{
			get { return _projectAPIkey; }
			set
			{
				if (_projectAPIkey != value)
				{
					_projectAPIkey = value;
					DirtyEditor();
				}
			}
		}

		static void DirtyEditor()
		{
		}
	}
}
