/*
 * Maps leaderboard keys to leaderboard IDs, and those IDs to a scene name, using records stored in
 * a ScriptableObject asset. The two static Try methods search the lazily loaded shared instance.
 * Each method catches any exception and turns it into a false result with an empty out value.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Fentaza.Framework
{
	public class FentazaLeaderboardSettings : ScriptableObject
	{
		const string fentazaLeaderboardSettingsAssetName = "FentazaLeaderboardSettings";
		const string fentazaLeaderboardSettingsPath = "Fentaza Configuration/Resources";
		const string fentazaLeaderboardSettingsAssetExtension = ".asset";

		static FentazaLeaderboardSettings _instance;

		[SerializeField] List<FentazaLeaderboardRecord> _fentazaLeaderboard = new List<FentazaLeaderboardRecord>();

		public List<FentazaLeaderboardRecord> fentazaLeaderboard
		{
			get { return _fentazaLeaderboard; }
		}

		static FentazaLeaderboardSettings Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = Resources.Load(fentazaLeaderboardSettingsAssetName) as FentazaLeaderboardSettings;

					if (_instance == null)
					{
						_instance = ScriptableObject.CreateInstance<FentazaLeaderboardSettings>();
					}
				}

				return _instance;
			}
		}

		/// <summary>
		/// FirstOrDefault takes the first case-insensitive match, so duplicate keys do not fail;
		/// the earliest record wins. With no match it returns null, reading leaderboardID then
		/// throws NullReferenceException, and the catch returns false.
		/// </summary>
		public static bool TryGetLeaderboardId(string leaderboardKey, out string leaderboardId)
		{
			try
			{
				leaderboardId = Instance._fentazaLeaderboard.FirstOrDefault(item => item.leaderboardKey.Equals(leaderboardKey, StringComparison.CurrentCultureIgnoreCase)).leaderboardID;
			}
			catch
			{
				leaderboardId = string.Empty;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Searches by ID rather than key, and uses Single. Both zero matches and two records
		/// sharing one ID (case-insensitively) therefore return false, even though
		/// TryGetLeaderboardId tolerates duplicate keys.
		/// </summary>
		public static bool TryGetMatchmakingScene(string leaderboardId, out string sceneName)
		{
			try
			{
				sceneName = Instance._fentazaLeaderboard.Single(item => item.leaderboardID.Equals(leaderboardId, StringComparison.CurrentCultureIgnoreCase)).leaderboardMatchmakingLoadedSceneName;
			}
			catch
			{
				sceneName = string.Empty;
				return false;
			}

			return true;
		}
	}

	[System.Serializable]
	public class FentazaLeaderboardRecord
	{
		public string leaderboardKey;
		public string leaderboardID;
		public string leaderboardMatchmakingLoadedSceneName;
	}
}
