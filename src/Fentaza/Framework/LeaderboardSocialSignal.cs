/*
 * Declares the typed signals that start leaderboard requests and report their results. Each class
 * only fixes a payload type, so its Dispatch takes, and its listeners get, exactly those
 * arguments: request signals carry a LeaderboardRequestModel, success signals carry parsed data,
 * and fail signals carry nothing.
 */
using System;
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace Fentaza.Framework
{
    public class GetLeaderboardInfoSignal : Signal<LeaderboardRequestModel>
    {
    }

    public class LeaderboardInfoRequestSuccessSignal : Signal<TTLeaderboardModel>
    {
    }

    public class LeaderboardInfoRequestFailSignal : Signal
    {
    }

    public class GetGlobalScoresSignal : Signal<LeaderboardRequestModel>
    {

    }

    public class GetSocialScoresSignal : Signal<LeaderboardRequestModel>
    {

    }

    public class GetScoreSuccessSignal : Signal<List<TTScoreModel>>
    {
    }

    public class GetScoreFailSignal : Signal
    {
    }

    public class GetGlobalLeaderboardSignal : Signal<LeaderboardRequestModel>
    {
    }

    public class GetSocialLeaderboardSignal : Signal<LeaderboardRequestModel>
    {
    }

    public class GetLeaderboardSuccessSignal : Signal<List<UILeaderboardItemModel>>
    {
    }

    public class GetLeaderboardFailSignal : Signal
    {
    }

    /// <summary>
    /// Payload order is leaderboard id, score and completion callback, the same types that
    /// SubmitScoreCommand injects.
    /// </summary>
    public class SubmitScoreSignal : Signal<string, int, Action<bool>>
    {

    }

    public class RefreshLeaderboardSignal : Signal
    {

    }
}
