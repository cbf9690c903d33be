/*
 * Maps item name keys to a Facebook item ID and an inventory ID, using a serialized list of
 * records stored in a ScriptableObject asset. The static Try methods search the lazily loaded
 * shared instance. They report success as a bool and never let a lookup exception escape.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Fentaza.Framework
{
	public class FentazaGiftingSettings : ScriptableObject
	{
		const string fentazaGiftingSettingsAssetName = "FentazaGiftingSettings";
		const string fentazaGiftingSettingsPath = "Fentaza Configuration/Resources";
		const string fentazaGiftingSettingsAssetExtension = ".asset";

		static FentazaGiftingSettings _instance;

		[SerializeField] List<FentazaGiftingRecord> _fentazaGifting = new List<FentazaGiftingRecord>();

		/// <summary>
		/// Single with a case-insensitive current-culture comparison needs exactly one matching
		/// record. For example, records "Coins" and "coins" both match "COINS", so Single throws,
		/// the catch sets "" and the method returns false. A missing key, or a record whose key is
		/// null, also ends in false. A match whose facebookItemId is null returns true with null.
		/// </summary>
		public static bool TryGetFacebookItemId(string itemNameKey, out string facebookItemId)
		{
			try
			{
				facebookItemId = Instance._fentazaGifting.Single(item => item.itemNameKey.Equals(itemNameKey, StringComparison.CurrentCultureIgnoreCase)).facebookItemId;
			}
			catch
			{
				facebookItemId = string.Empty;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Follows the same lookup rules as TryGetFacebookItemId, but returns the inventory ID from
		/// the single matching record.
		/// </summary>
		public static bool TryGetFentazaInventoryId(string itemNameKey, out string fentazaInvetoryId)
		{
			try
			{
				fentazaInvetoryId = Instance._fentazaGifting.Single(item => item.itemNameKey.Equals(itemNameKey, StringComparison.CurrentCultureIgnoreCase)).fentazaInventoryId;
			}
			catch
			{
				fentazaInvetoryId = string.Empty;
				return false;
			}
			return true;
		}

		static FentazaGiftingSettings Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = Resources.Load(fentazaGiftingSettingsAssetName) as FentazaGiftingSettings;

					if (_instance == null)
					{
						_instance = ScriptableObject.CreateInstance<FentazaGiftingSettings>();
					}
				}
				return _instance;
			}
		}

		/// <summary>
		/// Returns the live list itself rather than a copy, so edits made through it change the
		/// lookups.
		/// </summary>
		public List<FentazaGiftingRecord> fentazaGifting
		{
			get { return _fentazaGifting; }
		}

		static void DirtyEditor()
		{
		}
	}

	[System.Serializable]
	public class FentazaGiftingRecord
	{
		public string itemNameKey;
		public string facebookItemId;
		public string fentazaInventoryId;
	}
}
