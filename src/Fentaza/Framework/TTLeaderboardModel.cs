/*
 * Holds one leaderboard's settings parsed from a server JSON object. The constructor throws
 * KeyNotFoundException when "_id" is missing and fills in defaults for every other absent key.
 */
using System;
using LitJson;

namespace Fentaza.Framework
{
    public class TTLeaderboardModel
    {
        public string ObjectID { get; set; }
        public string Name { get; set; }
        public bool EnableMatchmaking { get; set; }
        public string Status { get; set; }
        public int Sort { get; set; }

        public TTLeaderboardModel(JsonData responseData)
        {
            ObjectID = (string)responseData["_id"];
            // Absent optional keys default to an empty name and status, matchmaking off and sort
            // 1. For example, {"_id":"a"} alone gives EnableMatchmaking false and Sort 1.
            Name = !responseData.Keys.Contains("name") ? string.Empty : (string)responseData["name"];
            Status = !responseData.Keys.Contains("status") ? string.Empty : (string)responseData["status"];
            // The && short-circuits, so the bool cast runs only when the key exists.
            EnableMatchmaking = responseData.Keys.Contains("enableMatchmaking") && (bool)responseData["enableMatchmaking"];
            Sort = !responseData.Keys.Contains("sort") ? 1 : (int)responseData["sort"];
        }

        public override string ToString()
        {
            return String.Format("[TTLeaderboardModel: ObjectID={0}, Name={1}, EnableMatchmaking={2}, Status={3}, Sort={4}]", ObjectID, Name, EnableMatchmaking, Status, Sort);
        }
    }
}
