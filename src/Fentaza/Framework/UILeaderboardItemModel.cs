/*
 * Describes one leaderboard row for the UI: the score it shows, an optional match, and a category
 * derived from them. The one-argument constructor makes a plain Score row. The two-argument
 * constructor derives the category from which side of the match the row's player is on and from
 * the match status.
 */
using System;
using LitJson;
using UnityEngine;

namespace Fentaza.Framework
{
    public class UILeaderboardItemModel
    {
        public TTScoreModel ScoreModel { get { return _scoreModel; } }
        public TTMatchModel MatchModel { get { return _matchModel; } }

        public TTUILeaderboardItemCategory Category { get { return _category; } }


        private TTScoreModel _scoreModel;
        private TTMatchModel _matchModel;
        private TTUILeaderboardItemCategory _category;

        private TTPlayerModel friend;
        private int myScore;
        private int friendScore;

        public UILeaderboardItemModel(TTScoreModel score)
        {
            _scoreModel = score;
            _category = TTUILeaderboardItemCategory.Score;
        }

        public UILeaderboardItemModel(TTScoreModel score , TTMatchModel match)
        {
            _scoreModel = score;
            _matchModel = match;
            SetMatchCategory();
        }

        /// <summary>
        /// Example: if the row's player is the defender and the status is "pending", the category
        /// is MatchSent. As the attacker, the same status gives MatchCreated.
        /// </summary>
        private void SetMatchCategory()
        {
            if (_scoreModel.Player.ObjectID.Equals(_matchModel.Attacker.ObjectID))
            {
                // For an attacker, a status other than created, pending or ended leaves _category
                // at the enum's default value. The same happens when the player is on neither
                // side.
                switch (_matchModel.Status)
                {
                    case "created":
                    case "pending":
                        _category = TTUILeaderboardItemCategory.MatchCreated;
                        break;
                    case "ended":
                        _category = TTUILeaderboardItemCategory.MatchEnded;
                        break;
                }
            }
            else if (_scoreModel.Player.ObjectID.Equals(_matchModel.Defender.ObjectID))
            {
                switch (_matchModel.Status)
                {
                    case "created":
                        _category = TTUILeaderboardItemCategory.MatchCreated;
                        break;
                    case "pending":
                        _category = TTUILeaderboardItemCategory.MatchSent;
                        break;
                    case "ended":
                        _category = TTUILeaderboardItemCategory.MatchReadyToArchive;
                        break;
                    // A defender with any other status, including a null one, gets
                    // MatchOpenForChallenge.
                    default:
                        _category = TTUILeaderboardItemCategory.MatchOpenForChallenge;
                        break;
                }
            }
        }

        public override string ToString()
        {
            return string.Format("[UILeaderboardItemModel: Score={0}, Friend={1}, category={2}, Match={3}]", ScoreModel.Score, ScoreModel.Player, Category,MatchModel);
        }
    }
}
