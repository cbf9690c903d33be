/*
 * Caches the leaderboard being shown, its last fetched scores and the player's matches, and turns
 * them into UI rows. SetLeaderboardInformation starts a new leaderboard by emptying scores and
 * matches, and AddScores and AddMatches then replace those lists. Both Generate methods clear and
 * refill one shared item list and return it, so a result a caller received earlier changes on the
 * next call. LeaderboardRequestModel, the payload of the request signals, pairs a leaderboard id
 * with a time frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using strange.extensions.command.impl;
using strange.framework.api;
using UnityEngine;

namespace Fentaza.Framework
{
    public class TTLeaderboardRepositoryModel : ITTLeaderboardRepositoryModel
    {
        [Inject]
        public ITTPlayerProfile playerProfile { get; set; }

        public string LeaderboardId { get; set; }
        /// <summary>
        /// These properties need SetLeaderboardInformation to have run first, because until then
        /// _currentLeaderboard is null.
        /// </summary>
        public string LeaderboardName { get { return _currentLeaderboard.Name; } }
        public bool IsMatchmakingEnable { get { return _currentLeaderboard.EnableMatchmaking; } }
        public TTLeaderboardModel CurrentLeaderboard { get { return _currentLeaderboard; } }
        public List<TTMatchModel> Matches { get { return _matches; } }

        private TTLeaderboardModel _currentLeaderboard;
        private List<UILeaderboardItemModel> _leaderboardItems = new List<UILeaderboardItemModel>();
        private List<TTScoreModel> _scores = new List<TTScoreModel>();
        private List<TTMatchModel> _matches = new List<TTMatchModel>();

        public void SetLeaderboardInformation(TTLeaderboardModel leaderboard)
        {
            _currentLeaderboard = leaderboard;
            _matches.Clear();
            _scores.Clear();
        }

        public void AddScores(List<TTScoreModel> scores)
        {
            // Keeps the caller's list object rather than a copy. Clear empties the previous list
            // object before it is dropped.
            _scores.Clear();
            _scores = scores;
        }

        public void AddMatches(List<TTMatchModel> matches)
        {
            _matches.Clear();
            _matches = matches;
        }

        public List<TTScoreModel> Scores
        {
            get { return _scores; }
        }

        public List<UILeaderboardItemModel> GenerateScoreLeaderboardItems()
        {
            _leaderboardItems.Clear();
            // Adds one plain Score row per cached score, in the order the server returned them.
            for (int i = 0; i < _scores.Count; i++)
            {
                _leaderboardItems.Add(new UILeaderboardItemModel(_scores[i]));
            }
            return _leaderboardItems;
        }

        /// <summary>
        /// The player's own score gets a plain row, and every other score gets rows tied to that
        /// player's matches.
        /// </summary>
        public List<UILeaderboardItemModel> GenerateMatchmakingLeaderboardItems()
        {
            _leaderboardItems.Clear();
            TTDebug.Log("Scores : " + _scores.Count);
            for (int i = 0; i < _scores.Count; i++)
            {
                if (_scores[i].Player.ObjectID.Equals(playerProfile.ObjectID))
                {
                    _leaderboardItems.Add(new UILeaderboardItemModel(_scores[i]));
                }
                else
                {
                    var hasMatch = false;
                    // A score's player can appear in more than one match, as attacker or defender.
                    // Each hit adds its own row, so one player may fill several rows.
                    for (int j = 0; j < _matches.Count; j++)
                    {
                        if (_scores[i].Player.ObjectID.Equals(_matches[j].Attacker.ObjectID) || _scores[i].Player.ObjectID.Equals(_matches[j].Defender.ObjectID))
                        {
                            // Every match attached to a row is first given the current leaderboard
                            // through UpdateLeaderboard.
                            _matches[j].UpdateLeaderboard(_currentLeaderboard);
                            _leaderboardItems.Add(new UILeaderboardItemModel(_scores[i], _matches[j]));
                            hasMatch = true;
                        }
                    }

                    if (!hasMatch)
                    {
                        // With no existing match and matchmaking on, a match is built locally, not
                        // added to _matches, with the player as attacker and this score's player
                        // as defender. With matchmaking off, the row is a plain score.
                        if (IsMatchmakingEnable)
                        {
                            var match = new TTMatchModel
                            {
                                Attacker = playerProfile.ToPlayerModel(),
                                Defender = _scores[i].Player
                            };
                            match.UpdateLeaderboard(_currentLeaderboard);
                            _leaderboardItems.Add(new UILeaderboardItemModel(_scores[i], match));
                        }
                        else
                        {
                            _leaderboardItems.Add(new UILeaderboardItemModel(_scores[i]));
                        }
                    }
                }
            }

            return _leaderboardItems;
        }
    }

    public class LeaderboardRequestModel
    {
        /// <summary>
        /// The time frame defaults to AllTime, which the score commands send as timeFrame=alltime.
        /// </summary>
        public LeaderboardRequestModel(string leaderboardId)
        {
            LeaderboardId = leaderboardId;
            TimeFrame = TTLeaderboardTimeFrame.AllTime;
        }

        public LeaderboardRequestModel(string leaderboardId, TTLeaderboardTimeFrame timeFrame)
        {
            LeaderboardId = leaderboardId;
            TimeFrame = timeFrame;
        }

        public string LeaderboardId { get; private set; }
        public TTLeaderboardTimeFrame TimeFrame { get; private set; }
    }
}
