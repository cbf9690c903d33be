/*
 * Builds UI rows from the cached scores and matches with GenerateMatchmakingLeaderboardItems and
 * dispatches them on the leaderboard success signal, all in one synchronous step.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;
using UnityEngine;

namespace Fentaza.Framework
{
    public class RequestSocialLeaderboardCompleteCommand : Command
    {
        /// <summary>
        /// Points at the repository's shared item list, which the repository clears and refills on
        /// its next Generate call.
        /// </summary>
        private List<UILeaderboardItemModel> leaderboardItems;
        [Inject]
        public ITTLeaderboardRepositoryModel leaderboardRepo { get; set; }
        [Inject]
        public GetLeaderboardSuccessSignal leaderboardRequestSuccessSignal { get; set; }

        public override void Execute()
        {
            TTDebug.Log("[Leaderboard] Request Social Complete");

            leaderboardItems = leaderboardRepo.GenerateMatchmakingLeaderboardItems();
            leaderboardRequestSuccessSignal.Dispatch(leaderboardItems);
        }

    }
}
