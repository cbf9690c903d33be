// Stands in for the company's REST server (continued): the player's profile, the reward catalogue, redeeming and claiming, addresses, matches and item requests.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

public static partial class RestServer
{
	static void AddPlayerRoutes()
	{
		Route("GET", "/api/player/profile", (Match p, JsonNode body, string player, Func<string, string> q, out JsonNode answer) =>
		{
			JsonObject me = Find("players", "_id", player);
			if (me == null) return Error(401, "Not logged in", out answer);
			answer = Copy(me);
			return 200;
		});

		// The catalogue: every item, or one category's ("Featured": the globally featured ones).
		Route("GET", "/api/player/rewards", (Match p, JsonNode body, string player, Func<string, string> q, out JsonNode answer) =>
		{
			string category = q("category") ?? "None";
			answer = new JsonArray(Table("rewards").Where(r => category == "None" || (string)r["reward"]["category"] == category
				|| category == "Featured" && r["reward"]["isGloballyFeatured"] != null && (bool)r["reward"]["isGloballyFeatured"]).Select(Copy).ToArray());
			return 200;
		});

		Route("GET", "/api/player/rewards/transactions", (Match p, JsonNode body, string player, Func<string, string> q, out JsonNode answer) =>
		{
			if (player == null) return Error(401, "Not logged in", out answer);
			answer = new JsonArray(Table("transactions").Where(t => (string)t["player"] == player).Select(t => Transaction(t.AsObject())).ToArray());
			return 200;
		});

		// Redeeming pays the item's price in credits, within its limit per player: a code or link is given at once
		// (processed); an item sent by post waits for its claim (pending).
		Route("POST", "/api/player/rewards/([0-9a-f]+)/redeem", (Match p, JsonNode body, string player, Func<string, string> q, out JsonNode answer) =>
		{
			JsonObject me = Find("players", "_id", player);
			JsonObject item = Table("rewards").Select(r => r.AsObject()).FirstOrDefault(r => (string)r["rewardDistribution"]["_id"] == p.Groups[1].Value);
			if (me == null) return Error(401, "Not logged in", out answer);
			if (item == null) return Error(404, "No such reward", out answer);
			int price = (int)item["localPrice"], credits = (int)me["credits"];
			if (credits < price) return Error(402, "Not enough credits", out answer);
			string rewardId = (string)item["reward"]["_id"];
			if (Table("transactions").Count(t => (string)t["player"] == player && (string)t["reward"] == rewardId) >= (int)item["reward"]["limitPerPlayer"])
				return Error(403, "Limit reached", out answer);
			bool byPost = item["rewardDistribution"]["physicalAddressType"] != null && (string)item["rewardDistribution"]["physicalAddressType"] != "0";
			me["credits"] = credits - price;
			JsonObject t = new JsonObject
			{
				["_id"] = NewId(), ["player"] = player, ["reward"] = rewardId, ["status"] = byPost ? "pending" : "processed",
				["playerCreditBefore"] = credits, ["playerCreditAfter"] = credits - price, ["createdAt"] = Now(), ["survey"] = Copy(body["surveyAnswers"])
			};
			if (body["shippingAddress"] != null) t["shippingAddress"] = Copy(Find("addresses", "_id", (string)body["shippingAddress"]));
			if ((string)item["rewardDistribution"]["type"] == "email") t["code"] = "CODE-" + ((string)t["_id"]).Substring(16).ToUpperInvariant();
			if ((string)item["rewardDistribution"]["type"] == "link") t["linkURL"] = "https://rewards.example/" + (string)t["_id"];
			Table("transactions").Add(t);
			answer = Transaction(t);
			return 200;
		});

		// Claiming a pending transaction: sent to one of the player's addresses (given now or when redeemed) when its item goes by post.
		Route("POST", "/api/player/rewards/transactions/([0-9a-f]+)/claim", (Match p, JsonNode body, string player, Func<string, string> q, out JsonNode answer) =>
		{
			JsonObject t = Find("transactions", "_id", p.Groups[1].Value);
			if (t == null || (string)t["player"] != player) return Error(404, "No such transaction", out answer);
			if ((string)t["status"] != "pending") return Error(409, "Already " + (string)t["status"], out answer);
			string address = body == null ? null : (string)body["shippingAddress"];
			JsonObject found = address == null ? (JsonObject)Copy(t["shippingAddress"]) : Find("addresses", "_id", address);
			if (found == null && Transaction(t)["rewardDistribution"]["physicalAddressType"] != null && (string)Transaction(t)["rewardDistribution"]["physicalAddressType"] != "0")
				return Error(400, "An address is required", out answer);
			t["status"] = "claimed";
			t["shippingAddress"] = Copy(found);
			if (body != null && body["surveyAnswers"] != null) t["survey"] = Copy(body["surveyAnswers"]);
			answer = Transaction(t);
			return 200;
		});

		Route("GET", "/api/player/addresses", (Match p, JsonNode body, string player, Func<string, string> q, out JsonNode answer) =>
		{
			answer = new JsonArray(Table("addresses").Where(a => (string)a["player"] == player).Select(Copy).ToArray());
			return 200;
		});

		Route("POST", "/api/player/addresses", (Match p, JsonNode body, string player, Func<string, string> q, out JsonNode answer) =>
		{
			if (player == null) return Error(401, "Not logged in", out answer);
			if (string.IsNullOrEmpty((string)body["address1"])) return Error(400, "An address is required", out answer);
			JsonObject a = body.DeepClone().AsObject();
			a["_id"] = NewId();
			a["player"] = player;
			Table("addresses").Add(a);
			answer = Copy(a);
			return 200;
		});

		Route("(PUT|DELETE)", "/api/player/addresses/([0-9a-f]+)", (Match p, JsonNode body, string player, Func<string, string> q, out JsonNode answer) =>
		{
			JsonObject a = Find("addresses", "_id", p.Groups[2].Value);
			if (a == null || (string)a["player"] != player) return Error(404, "No such address", out answer);
			if (p.Groups[1].Value == "DELETE") Table("addresses").Remove(a);
			else foreach (var field in body.AsObject()) if (field.Key != "_id" && field.Key != "player") a[field.Key] = Copy(field.Value);
			answer = Copy(a);
			return 200;
		});

		// Matches on a leaderboard: the player's own, each with both players and the leaderboard.
		Route("GET", "/api/player/leaderboards/([0-9a-f]+)/matches", (Match p, JsonNode body, string player, Func<string, string> q, out JsonNode answer) =>
		{
			answer = new JsonArray(Table("matches").Where(m => (string)m["leaderboard"] == p.Groups[1].Value && ((string)m["attacker"] == player || (string)m["defender"] == player))
				.Select(m => Expand(m.AsObject(), "attacker", "defender")).ToArray());
			return 200;
		});

		Route("POST", "/api/player/leaderboards/([0-9a-f]+)/matches", (Match p, JsonNode body, string player, Func<string, string> q, out JsonNode answer) =>
		{
			string defender = (string)body["defender"];
			if (Find("leaderboards", "_id", p.Groups[1].Value) == null) return Error(404, "No such leaderboard", out answer);
			if (player == null || Find("players", "_id", defender) == null || defender == player) return Error(400, "Unknown opponent", out answer);
			JsonObject m = new JsonObject { ["_id"] = NewId(), ["leaderboard"] = p.Groups[1].Value, ["attacker"] = player, ["defender"] = defender, ["attackerScore"] = 0, ["defenderScore"] = 0, ["status"] = "created", ["createdAt"] = Now() };
			Table("matches").Add(m);
			answer = Expand(m, "attacker", "defender");
			return 200;
		});

		// Item requests between players; the one asked fulfils (Ended) or turns down (Cancelled) a pending one.
		Route("GET", "/api/player/requests", (Match p, JsonNode body, string player, Func<string, string> q, out JsonNode answer) =>
		{
			answer = new JsonArray(Table("requests").Where(r => (string)r["sender"] == player || (string)r["giver"] == player).Select(r => Expand(r.AsObject(), "sender", "giver")).ToArray());
			return 200;
		});

		Route("PUT", "/api/player/requests/([0-9a-f]+)", (Match p, JsonNode body, string player, Func<string, string> q, out JsonNode answer) =>
		{
			JsonObject r = Find("requests", "_id", p.Groups[1].Value);
			if (r == null || (string)r["giver"] != player) return Error(404, "No such request", out answer);
			if ((string)r["status"] != "Pending") return Error(409, "Already " + (string)r["status"], out answer);
			r["status"] = (string)body["status"] == "Ended" ? "Ended" : "Cancelled";
			answer = Expand(r, "sender", "giver");
			return 200;
		});
	}

	// A row with its players' and leaderboard's objects in place of their ids.
	static JsonObject Expand(JsonObject row, params string[] players)
	{
		JsonObject r = row.DeepClone().AsObject();
		foreach (string field in players) r[field] = Copy(Find("players", "_id", (string)row[field]));
		if (row["leaderboard"] != null) r["leaderboard"] = Copy(Find("leaderboards", "_id", (string)row["leaderboard"]));
		return r;
	}

	// A transaction as the client reads it: the player, and the catalogue item's reward, info and distribution.
	static JsonObject Transaction(JsonObject t)
	{
		JsonObject r = t.DeepClone().AsObject();
		JsonObject item = Table("rewards").Select(x => x.AsObject()).First(x => (string)x["reward"]["_id"] == (string)t["reward"]);
		r["player"] = Copy(Find("players", "_id", (string)t["player"]));
		foreach (string part in new[] { "reward", "rewardInfo", "rewardDistribution", "rewardDistributionInfo" }) r[part] = Copy(item[part]);
		r["localPrice"] = Copy(item["localPrice"]);
		r["app"] = new JsonObject();
		r["campaign"] = new JsonObject();
		r["created"] = new JsonObject { ["at"] = (string)t["createdAt"] };
		r["modified"] = new JsonObject { ["at"] = (string)t["createdAt"] };
		if (t["survey"] != null) r.Remove("survey");
		return r;
	}
}
