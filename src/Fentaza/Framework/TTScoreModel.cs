/*
 * Wraps one score entry from a server JSON object: its id, its player and its numeric value.
 */
using System;
using LitJson;

namespace Fentaza.Framework
{
    public class TTScoreModel
    {
        public string ObjectId { get; set; }
        public TTPlayerModel Player { get; set; }
        public int Score { get; set; }

        public TTScoreModel(JsonData responseData)
        {
            ObjectId = ((string)responseData["_id"]);
            // A JSON null player leaves Player null. A missing "_id", "player" or "value" key
            // throws KeyNotFoundException, which the score commands turn into Fail.
            Player = responseData["player"] == null ? null : new TTPlayerModel(responseData["player"]);
            Score = (int)responseData["value"];
        }

        public override string ToString()
        {
            return String.Format("[TTScoreModel: ObjectId={0}, Player={1}, Score={2}]", ObjectId, Player, Score);
        }
    }
}
