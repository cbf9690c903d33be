/*
 * Passes the repository's current score list to an injected callback, and does nothing when the
 * callback is null. The work is synchronous, so there is no Retain or Release.
 */
using System;
using System.Collections.Generic;
using strange.extensions.command.impl;
using UnityEngine;

namespace Fentaza.Framework
{
    public class RequestScoreCompleteCommand : Command
    {
        [Inject]
        public ITTLeaderboardRepositoryModel leaderboardRepo { get; set; }
        [Inject]
        public Action<List<TTScoreModel>> callback { get; set; }

        public override void Execute()
        {
            if (callback != null)
            {
                callback(leaderboardRepo.Scores);
            }
        }

    }
}
