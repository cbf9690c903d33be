/*
 * Posts one score for the current player to a leaderboard and reports the outcome through an
 * injected Action<bool>. The body is JSON holding the player's object id and the score value, and
 * the command stays retained until a callback runs. Only a 200 counts as success and calls back
 * true. Any other status, or a transport error, goes through Fail, which calls back false.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using LitJson;
using strange.extensions.command.impl;
using strange.framework.api;
using UnityEngine;

namespace Fentaza.Framework
{
    public class SubmitScoreCommand : Command
    {
        [Inject]
        public IAuthenticationToken token { get; set; }
        [Inject]
        public ITTPlayerProfile playerProfile { get; set; }
        /// <summary>
        /// The id, score and callback are injected by type, matching the string, int and
        /// Action&lt;bool&gt; payload of SubmitScoreSignal.
        /// </summary>
        [Inject]
        public string leaderboardId { get; set; }
        [Inject]
        public int score { get; set; }
        [Inject]
        public Action<bool> callback { get; set; }

        public override void Execute()
        {
            Retain();
            TTDebug.Log("[Leadeboard] Submitting Score");
            var characterStatusData = new Dictionary<string, object>();
            characterStatusData.Add("player", playerProfile.ObjectID);
            characterStatusData.Add("value", score);
            // Example: player "p1" with score 300 serializes to {"player":"p1","value":300}.
            var data = Encoding.UTF8.GetBytes(JsonMapper.ToJson(characterStatusData));

            string rest = FentazaPlatformSettings.SERVER_URL + "/api/player/leaderboards/" + leaderboardId + "/scores";
            var restService = injectionBinder.GetInstance<ITTRestService>();
            restService.SetRequest(new Uri(rest), TThttpMethod.Post, OnRequestComplete, OnError);
            restService.SetHeader("Authorization", "Bearer " + token.membershipToken);
            restService.SetHeader("Content-Type", "application/json");
            restService.SetHeader("Device-ID" , DeviceInfo.GetUniqueID());
            restService.SetHeader("Language", TTLocale.Language);
            restService.SetHeader("Country", TTLocale.Country);
            restService.RawData = data;
            restService.Send();
        }

        void OnRequestComplete(HttpStatusCode statusCode, string responseText)
        {
            // Unlike the score fetches, this check does not accept 304, so a 304 is treated as a
            // failure.
            if (statusCode == HttpStatusCode.OK)
            {
                TTDebug.Log("[Leaderboard] Submit Complete");
                if (callback != null)
                {
                    callback(true);
                }
            }
            else
            {
                var errorMessage = statusCode + "-" + responseText;
                TTDebug.LogWarning("[Leaderboard] Cannot Submit Scores! : " + errorMessage);
                Fail();
            }

            Release();
        }

        void OnError(string errorMessage)
        {
            // Fail calls back with false, and Release then ends the command that Execute retained.
            Fail();
            Release();
        }

        public override void Fail()
        {
            base.Fail();
            if (callback != null)
            {
                callback(false);
            }
        }
    }
}
