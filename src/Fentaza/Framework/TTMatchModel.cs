namespace Fentaza.Framework
{
	public class TTMatchModel
	{
		public TTPlayerModel Attacker { get; set; }
		public TTPlayerModel Defender { get; set; }
		public int AttackerScore { get; set; }
		public int DefenderScore { get; set; }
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
