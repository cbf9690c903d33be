/*
 * Loads one leaderboard's settings and makes it the current leaderboard in the repository. Execute
 * sends an authenticated GET to the leaderboard's URL and retains the command. OnRequestComplete
 * parses a 200 or 304 body into a TTLeaderboardModel and stores it, which also empties the cached
 * scores and matches, and then dispatches the info success signal. Each failure dispatches the
 * info, score and leaderboard fail signals together.
 */
using System;
using System.Collections.Generic;
using System.Net;
using LitJson;
using strange.extensions.command.impl;
using strange.framework.api;
using UnityEngine;

namespace Fentaza.Framework
{
    public class RequestLeaderboardInfoCommand : Command
    {
        [Inject]
        public ITTLeaderboardRepositoryModel leaderboardRepo { get; set; }

        [Inject]
        public IAuthenticationToken token { get; set; }

        [Inject]
        public LeaderboardInfoRequestSuccessSignal infoRequestSuccess { get; set; }

        [Inject]
        public LeaderboardInfoRequestFailSignal infoRequestFail { get; set; }

        [Inject]
        public GetScoreFailSignal scoreFailSignal { get; set; }

        [Inject]
        public GetLeaderboardFailSignal leaderboardFailSignal { get; set; }

        [Inject]
        public LeaderboardRequestModel requestModel { get; set; }

        public override void Execute()
        {
            Retain();
            TTDebug.Log("[Leadeboard] Requesting Leadeboard Info");
            var rest = FentazaPlatformSettings.SERVER_URL + "/api/player/leaderboards/" + requestModel.LeaderboardId;
            TTDebug.Log("Rest : " + rest);
            // Logs only whether a token is present, never the token itself.
            TTDebug.Log("Membership Token : " + (string.IsNullOrEmpty(token.membershipToken) ? "none" : "set"));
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
                try
                {
                    JsonData leaderboardData = JsonMapper.ToObject(responseText);
                    // A missing "_id" (KeyNotFoundException) or a body that is not JSON
                    // (JsonException) is turned into Fail.
                    var leaderboard = new TTLeaderboardModel(leaderboardData);
                    // SetLeaderboardInformation clears the cached scores and matches, so rows from
                    // a previously shown leaderboard cannot mix into this one.
                    leaderboardRepo.SetLeaderboardInformation(leaderboard);
                    infoRequestSuccess.Dispatch(leaderboard);
                }
                catch(KeyNotFoundException)
                {
                    Fail();
                }
                catch(JsonException)
                {
                    Fail();
                }


            }
            else
            {
                var errorMessage = statusCode + "-" + responseText;
                TTDebug.LogWarning("[Leaderboard] Cannot get leaderboard! : " + errorMessage);
                Fail();
            }

            // Reached after success and after each handled failure, and it releases the command
            // that Execute retained.
            Release();
        }

        void OnError(string errorMessage)
        {
            Fail();
        }

        public override void Fail()
        {
            // Besides the info fail signal, this raises the score and leaderboard fail signals, so
            // listeners waiting on any of them are notified.
            base.Fail();
            infoRequestFail.Dispatch();
            scoreFailSignal.Dispatch();
            leaderboardFailSignal.Dispatch();
        }
    }
}
