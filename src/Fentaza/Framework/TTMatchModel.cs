/*
 * Holds one match between two players, either empty or read from the server's JSON. JoinMatchModel
 * later fills the leaderboard and players that are still null from a local match.
 */
using LitJson;

namespace Fentaza.Framework
{
	public class TTMatchModel
	{
		public TTMatchModel()
		{
		}

		// A match as the server sends it: both players, their scores, its leaderboard and status.
		public TTMatchModel(JsonData data)
		{
			ObjectID = (string)data["_id"];
			Attacker = new TTPlayerModel(data["attacker"]);
			Defender = new TTPlayerModel(data["defender"]);
			AttackerScore = (int)data["attackerScore"];
			DefenderScore = (int)data["defenderScore"];
			Leaderboard = new TTLeaderboardModel(data["leaderboard"]);
			Status = (string)data["status"];
			// Only "winner" is checked before it is read, since a match may have none yet; Winner
			// then stays null.
			Winner = data.Keys.Contains("winner") ? (string)data["winner"] : null;
		}

		public string ObjectID { get; set; }
		public TTPlayerModel Attacker { get; set; }
		public TTPlayerModel Defender { get; set; }
		public int AttackerScore { get; set; }
		public int DefenderScore { get; set; }
		/// <summary>
		/// Outside this class, it changes only through UpdateLeaderboard.
		/// </summary>
		public TTLeaderboardModel Leaderboard { get; private set; }
		public string Status { get; set; }
		public string Winner { get; set; }

		public void UpdateLeaderboard(TTLeaderboardModel leaderboard)
		{
			Leaderboard = leaderboard;
		}

		// Fills what the server's answer left out from the match the player started from.
		public void JoinMatchModel(TTMatchModel localMatch)
		{
			// Only null fields are taken from localMatch, so values already set keep priority.
			if (Leaderboard == null)
				Leaderboard = localMatch.Leaderboard;
			if (Attacker == null)
				Attacker = localMatch.Attacker;
			if (Defender == null)
				Defender = localMatch.Defender;
		}

		public override string ToString()
		{
			return string.Format("[TTMatchModel: Attacker={0}, Defender={1}, Status={2}, Winner={3}]", Attacker, Defender, Status, Winner);
		}
	}
}
