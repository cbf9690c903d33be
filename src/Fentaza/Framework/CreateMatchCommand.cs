using System;
using System.Collections.Generic;

namespace Fentaza.Framework
{
	/// <summary>
	/// Creates a match on a leaderboard between the player and the given opponent; the callback gets the server's
	/// match, or null when it could not be created.
	/// </summary>
	public class CreateMatchCommand : TTServerCommand
	{
		[Inject]
		public string leaderboardId { get; set; }
		[Inject]
		public TTPlayerModel opponent { get; set; }
		[Inject]
		public Action<TTMatchModel> callback { get; set; }

		public override void Execute()
		{
			Request(TThttpMethod.Post, "/api/player/leaderboards/" + leaderboardId + "/matches", new Dictionary<string, object> { { "defender", opponent.ObjectID } },
				answer => callback(new TTMatchModel(answer)), error => callback(null));
		}
	}
}
