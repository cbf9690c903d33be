/*
 * Fetches the scores of the player's friends on one leaderboard. Execute serializes the ids from
 * the cached friend list into a JSON body, POSTs it with auth, content-type and locale headers,
 * and retains the command until a callback runs. Parsing and failure handling follow the global
 * scores command: a 200 or 304 array becomes TTScoreModels that are stored in the repository and
 * dispatched. Anything else calls Fail, which raises both fail signals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using LitJson;
using strange.extensions.command.impl;
using strange.framework.api;
using UnityEngine;

namespace Fentaza.Framework
{
    public class RequestSocialScoresCommand : Command
    {
        /// <summary>
        /// Sent as the limit query parameter, so at most 15 rows are requested.
        /// </summary>
        private const int limit = 15;

        [Inject]
        public IAuthenticationToken token { get; set; }
        [Inject]
        public ITTPlayerFriends friends { get; set; }
        [Inject]
        public ITTLeaderboardRepositoryModel leaderboardRepo { get; set; }
        [Inject]
        public GetScoreSuccessSignal scoreSuccessSignal { get; set; }
        [Inject]
        public GetScoreFailSignal scoreFailSignal { get; set; }
        [Inject]
        public GetLeaderboardFailSignal leaderboardFailSignal { get; set; }
        [Inject]
        public LeaderboardRequestModel requestModel { get; set; }

        public override void Execute()
        {
            Retain();
            TTDebug.Log("[Leaderboard] Requesting Social Scores");
            var characterStatusData = new Dictionary<string, object>();
            // Reads the list that RequestPlayerFriendsCommand last stored. With an empty list, the
            // body carries an empty array.
            var friendIds = friends.PlayerFriends.Select(x => x.ObjectID).ToArray();
            TTDebug.Log("Friend Count : " + friendIds.Length);
            // This loop only logs each id and has no effect on the request.
            for (var i = 0; i < friendIds.Length; i++)
            {
                TTDebug.Log(friendIds[i]);
            }
            characterStatusData.Add("friendsList" , friendIds);

            // Example: friends with ids "1" and "2" give the UTF-8 bytes of
            // {"friendsList":["1","2"]}.
            var data = Encoding.UTF8.GetBytes(JsonMapper.ToJson(characterStatusData));
            // Differs from the global URL only in the facebook path segment, and timeFrame is
            // lowercased the same way.
            string rest = FentazaPlatformSettings.SERVER_URL + "/api/player/leaderboards/" + requestModel.LeaderboardId +
                          string.Format("/scores/facebook?timeFrame={0}&limit={1}", requestModel.TimeFrame.ToString().ToLower(), limit);

            var restService = injectionBinder.GetInstance<ITTRestService>();
            // The request is a POST rather than a GET because the friend ids travel in the body
            // that is set on RawData below.
            restService.SetRequest(new Uri(rest), TThttpMethod.Post, OnRequestComplete, OnError);
            restService.SetHeader("Authorization", "Bearer " + token.membershipToken);
            restService.SetHeader("Content-Type", "application/json");
            restService.SetHeader("Device-ID" , DeviceInfo.GetUniqueID());
            restService.SetHeader("Language", TTLocale.Language);
            restService.SetHeader("Country", TTLocale.Country);
            // The body is attached before Send, so the request goes out with the friend list.
            restService.RawData = data;
            restService.Send();
        }

        void OnRequestComplete(HttpStatusCode statusCode, string responseText)
        {
            if (statusCode == HttpStatusCode.OK || statusCode == HttpStatusCode.NotModified)
            {
                TTDebug.Log("[Leaderboard] Request Complete");
                var scores = new List<TTScoreModel>();
                try
                {
                    JsonData scoreData = JsonMapper.ToObject(responseText);
                    for (var i = 0; i < scoreData.Count; i++)
                    {
                        var score = new TTScoreModel(scoreData[i]);
                        scores.Add(score);
                    }

                    // Replaces the repository's score list, which
                    // GenerateMatchmakingLeaderboardItems later reads to build rows.
                    leaderboardRepo.AddScores(scores);
                    scoreSuccessSignal.Dispatch(scores);
                }
                catch (KeyNotFoundException)
                {
                    Fail();
                }
                catch (JsonException)
                {
                    Fail();
                }
            }
            else
            {
                var errorMessage = statusCode + "-" + responseText;
                TTDebug.LogWarning("[Leaderboard] Cannot get scores! : " + errorMessage);
                Fail();
            }

            Release();
        }

        void OnError(string errorMessage)
        {
            Fail();
        }

        public override void Fail()
        {
            base.Fail();
            scoreFailSignal.Dispatch();
            leaderboardFailSignal.Dispatch();
        }
    }
}
