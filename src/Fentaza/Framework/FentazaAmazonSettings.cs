/*
 * Holds the Amazon identity pool ID, app ID, per-platform application ARNs and Google console
 * project ID as a ScriptableObject asset. Runtime code reads these values through the static
 * upper-case properties, which all go through one lazily loaded shared instance. Editing code uses
 * the instance properties, whose setters call DirtyEditor only when a value actually changes.
 */
using UnityEngine;

namespace Fentaza.Framework
{
	public class FentazaAmazonSettings : ScriptableObject
	{
		const string fentazaAmazonSettingsAssetName = "FentazaAmazonSettings";
		const string fentazaAmazonSettingsPath = "Fentaza Configuration/Resources";
		const string fentazaPlatformSettingsAssetExtension = ".asset";

		public const string ACCESS_KEY = "YOUR_ACCESS_KEY";
		public const string ACCESS_SECRET = "YOUR_ACCESS_SECRET";

		static FentazaAmazonSettings _instance;

		[SerializeField] string _identityPoolId = string.Empty;
		[SerializeField] string _appId = string.Empty;
		[SerializeField] string _AndroidApplicationArn = string.Empty;
		[SerializeField] string _iOSApplicationArn = string.Empty;
		[SerializeField] string _googleConsoleProjectId = string.Empty;

		/// <summary>
		/// On first use this loads the asset named "FentazaAmazonSettings" from any Resources
		/// folder and caches it. If no such asset exists, it creates a blank instance whose fields
		/// are all string.Empty, so the static getters return "" instead of throwing. The null
		/// check uses Unity's overloaded ==, so a destroyed instance also causes a reload.
		/// </summary>
		static FentazaAmazonSettings Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = Resources.Load(fentazaAmazonSettingsAssetName) as FentazaAmazonSettings;

					if (_instance == null)
					{
						_instance = ScriptableObject.CreateInstance<FentazaAmazonSettings>();
					}
				}

				return _instance;
			}
		}

		public static string IDENTITY_POOL_ID
		{
			get { return Instance._identityPoolId; }
		}

		public static string APP_ID
		{
			get { return Instance._appId; }
		}

		/// <summary>
		/// Returns the Android ARN field only; the iOS ARN is reachable only through the instance
		/// property iOSArn.
		/// </summary>
		public static string APPLICATION_ARN
		{
			get { return Instance._AndroidApplicationArn; }
		}

		public static string GOOGLE_CONSOLE_PROJECT_ID
		{
			get { return Instance._googleConsoleProjectId; }
		}

		public string IdentityPoolID
		{
			get { return _identityPoolId; }
			set
			{
				if (_identityPoolId != value)
				{
					_identityPoolId = value;
					DirtyEditor();
				}
			}
		}

		public string AppId
		{
			get { return _appId; }
			set
			{
				if (_appId != value)
				{
					_appId = value;
					DirtyEditor();
				}
			}
		}

		public string AndroidArn
		{
			get { return _AndroidApplicationArn; }
			set
			{
				if (_AndroidApplicationArn != value)
				{
					_AndroidApplicationArn = value;
					DirtyEditor();
				}
			}
		}

		public string iOSArn
		{
			get { return _iOSApplicationArn; }
			set
			{
				if (_iOSApplicationArn != value)
				{
					_iOSApplicationArn = value;
					DirtyEditor();
				}
			}
		}

		public string GoogleConsoleProjectId
		{
			get { return _googleConsoleProjectId; }
			set
			{
				if (_googleConsoleProjectId != value)
				{
					_googleConsoleProjectId = value;
					DirtyEditor();
				}
			}
		}

		/// <summary>
		/// Has an empty body, so a changed value is held only in memory here.
		/// </summary>
		static void DirtyEditor()
		{
		}
	}
}
