/*
 * Holds the state of one leaderboard: its identity, a matchmaking flag, matches and scores. Only
 * LeaderboardId is settable. The other data arrives through SetLeaderboardInformation, AddScores
 * and AddMatches. The two Generate methods return UILeaderboardItemModel lists, one for scores and
 * one for matchmaking.
 */
using System.Collections.Generic;

namespace Fentaza.Framework
{
    public interface ITTLeaderboardRepositoryModel
    {
        string LeaderboardId { get; set; }

        string LeaderboardName { get; }

        bool IsMatchmakingEnable { get; }

        List<TTMatchModel> Matches { get; }

        List<TTScoreModel> Scores { get; }

        TTLeaderboardModel CurrentLeaderboard { get; }

        void SetLeaderboardInformation(TTLeaderboardModel leaderboard);

        void AddScores(List<TTScoreModel> scores);

        void AddMatches(List<TTMatchModel> matches);

        List<UILeaderboardItemModel> GenerateScoreLeaderboardItems();

        List<UILeaderboardItemModel> GenerateMatchmakingLeaderboardItems();
    }
}
