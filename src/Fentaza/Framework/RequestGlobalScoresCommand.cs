/*
 * Fetches the global scores of one leaderboard and caches them. Execute builds a GET URL from the
 * injected request model, sets auth and locale headers, and sends it through a new rest service
 * instance. Retain keeps the command alive until OnRequestComplete or OnError runs. A 200 or 304
 * body is parsed as a JSON array of scores, which is stored in the repository and then dispatched.
 * Any other status, a missing key, bad JSON or a transport error goes to Fail, which raises both
 * fail signals.
 */
using System;
using System.Collections.Generic;
using System.Net;
using LitJson;
using strange.extensions.command.impl;

namespace Fentaza.Framework
{
    public class RequestGlobalScoresCommand : Command
    {
        [Inject]
        public IAuthenticationToken token { get; set; }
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

        /// <summary>
        /// Sent as the limit query parameter, so each request asks for at most 15 scores.
        /// </summary>
        private const int limit = 15;

        public override void Execute()
        {
            Retain();
            TTDebug.Log("[Leaderboard] Requesting Global Scores");
            // Example: id "abc" with TimeFrame AllTime gives
            // .../leaderboards/abc/scores/global?timeFrame=alltime&limit=15, because the enum name
            // is lowercased.
            string rest = FentazaPlatformSettings.SERVER_URL + "/api/player/leaderboards/" + requestModel.LeaderboardId +
                          string.Format("/scores/global?timeFrame={0}&limit={1}", requestModel.TimeFrame.ToString().ToLower(), limit);

            var restService = injectionBinder.GetInstance<ITTRestService>();
            restService.SetRequest(new Uri(rest), TThttpMethod.Get, OnRequestComplete, OnError);
            restService.SetHeader("Authorization", "Bearer " + token.membershipToken);
            restService.SetHeader("Language", TTLocale.Language);
            restService.SetHeader("Country", TTLocale.Country);
            restService.SetHeader("Device-ID" , DeviceInfo.GetUniqueID());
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
                    // Each element of the top-level array becomes one TTScoreModel. A missing
                    // "_id", "player" or "value" key throws KeyNotFoundException, which is caught
                    // below.
                    JsonData scoreData = JsonMapper.ToObject(responseText);
                    for (var i = 0; i < scoreData.Count; i++)
                    {
                        var score = new TTScoreModel(scoreData[i]);
                        scores.Add(score);
                    }

                    // The repository is updated before the dispatch, so listeners that read
                    // leaderboardRepo.Scores see the new list.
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

            // Reached after success and after each handled failure, and it ends the command that
            // Execute retained.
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
