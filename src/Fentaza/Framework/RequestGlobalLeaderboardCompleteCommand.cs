/*
 * Command run after a global leaderboard request completes. It builds UI item models from the
 * injected leaderboard repository and dispatches that list on the injected success signal.
 */
namespace Fentaza.Framework
{

using System.Collections.Generic;
    using strange.extensions.command.impl;

    public class RequestGlobalLeaderboardCompleteCommand : Command
	{

        [Inject]
        public ITTLeaderboardRepositoryModel leaderboardRepo { get; set; }

        [Inject]
        public GetLeaderboardSuccessSignal leaderboardRequestSuccessSignal { get; set; }

		/// <summary>
		/// Holds the generated list between generation and dispatch, and listeners receive this
		/// same list reference.
		/// </summary>
		private List<UILeaderboardItemModel> leaderboardItems;


        public override void Execute()
        {
            TTDebug.Log("[Leaderboard] Request Global Complete");

            leaderboardItems = leaderboardRepo.GenerateScoreLeaderboardItems();

            leaderboardRequestSuccessSignal.Dispatch(leaderboardItems);
        }
    }
}
