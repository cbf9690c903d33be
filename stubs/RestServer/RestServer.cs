// Stands in for the company's REST server: HTTP on 127.0.0.1 (REST_PORT, or a free port), holding in memory what it is sent, first filled from a seed file; it stops with the process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;

public static partial class RestServer
{
	delegate int Handler(Match path, JsonNode body, string player, Func<string, string> query, out JsonNode answer);

	static HttpListener listener;
	static JsonObject db;
	static int nextId, port0;
	static readonly object gate = new object();
	static readonly List<KeyValuePair<Regex, Handler>> routes = new List<KeyValuePair<Regex, Handler>>();

	/// <summary>The base address, e.g. http://127.0.0.1:5123, once started.</summary>
	public static string Address { get; private set; }

	/// <summary>Starts with the seed file's tables; while it runs, a new start (a test's new game) only goes back to them. After Stop it starts again on the same port.</summary>
	public static void Start(string seedFile)
	{
		JsonObject seed = JsonNode.Parse(File.ReadAllText(seedFile)).AsObject();
		lock (gate) { db = seed; nextId = 0; }
		if (listener != null) return;
		string configured = Environment.GetEnvironmentVariable("REST_PORT");
		int port = port0 != 0 ? port0 : configured != null ? int.Parse(configured) : FreePort();
		port0 = port;
		listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Address = "http://127.0.0.1:" + port;
		HttpListener serving = listener;
		new Thread(() => Serve(serving)) { IsBackground = true, Name = "REST" }.Start();
	}

	/// <summary>Closes the port: requests then fail to connect, as with a server that is down.</summary>
	public static void Stop()
	{
		if (listener == null) return;
		listener.Close();
		listener = null;
	}

	static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	static void Route(string method, string pattern, Handler handler)
	{
		routes.Add(new KeyValuePair<Regex, Handler>(new Regex("^" + method + " " + pattern + "$"), handler));
	}

	static void Serve(HttpListener serving)
	{
		while (true)
		{
			HttpListenerContext context;
			try { context = serving.GetContext(); }
			catch (Exception) { return; }
			int status = 404;
			JsonNode answer = new JsonObject { ["message"] = "Not found" };
			try
			{
				string body = new StreamReader(context.Request.InputStream).ReadToEnd();
				string auth = context.Request.Headers["Authorization"] ?? "";
				string player = auth.StartsWith("Bearer token-") ? auth.Substring("Bearer token-".Length) : null;
				string key = context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath;
				lock (gate)
					foreach (var route in routes)
					{
						Match m = route.Key.Match(key);
						if (!m.Success) continue;
						status = route.Value(m, body.Length > 0 ? JsonNode.Parse(body) : null, player, name => context.Request.QueryString[name], out answer);
						break;
					}
			}
			catch (Exception e)
			{
				status = 400;
				answer = new JsonObject { ["message"] = e.Message };
			}
			byte[] bytes = Encoding.UTF8.GetBytes(answer.ToJsonString());
			context.Response.StatusCode = status;
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}

	// Rows of a table, and one found by a field's value.
	static JsonArray Table(string name)
	{
		if (db[name] == null) db[name] = new JsonArray();
		return db[name].AsArray();
	}

	static JsonObject Find(string table, string field, string value)
	{
		return Table(table).Select(r => r.AsObject()).FirstOrDefault(r => (string)r[field] == value);
	}

	static string NewId()
	{
		return "ee" + (++nextId).ToString("x22");
	}

	static string Now() { return DateTime.UtcNow.ToString("o"); }

	static JsonNode Copy(JsonNode n) { return n == null ? null : n.DeepClone(); }

	static int Error(int status, string message, out JsonNode answer)
	{
		answer = new JsonObject { ["message"] = message };
		return status;
	}

	static RestServer()
	{
		// Sign-in: any e-mail signs in (a new player is made for an unknown one); the token names the player.
		Route("POST", "/api/player/login", (Match p, JsonNode body, string player, Func<string, string> q, out JsonNode answer) =>
		{
			string email = (string)body["email"];
			if (string.IsNullOrEmpty(email)) return Error(400, "email required", out answer);
			JsonObject found = Find("players", "email", email);
			if (found == null)
			{
				found = new JsonObject { ["_id"] = NewId(), ["name"] = email.Split('@')[0], ["email"] = email, ["credits"] = 0 };
				Table("players").Add(found);
			}
			answer = new JsonObject { ["token"] = "token-" + (string)found["_id"], ["player"] = Copy(found) };
			return 200;
		});

		Route("GET", "/api/player/leaderboards/([0-9a-f]+)", (Match p, JsonNode body, string player, Func<string, string> q, out JsonNode answer) =>
		{
			JsonObject board = Find("leaderboards", "_id", p.Groups[1].Value);
			if (board == null) return Error(404, "No such leaderboard", out answer);
			answer = Copy(board);
			return 200;
		});

		Route("POST", "/api/player/leaderboards/([0-9a-f]+)/scores", (Match p, JsonNode body, string player, Func<string, string> q, out JsonNode answer) =>
		{
			string id = (string)body["player"];
			if (Find("leaderboards", "_id", p.Groups[1].Value) == null) return Error(404, "No such leaderboard", out answer);
			if (id == null || Find("players", "_id", id) == null) return Error(400, "Unknown player", out answer);
			JsonObject score = new JsonObject { ["_id"] = NewId(), ["leaderboard"] = p.Groups[1].Value, ["player"] = id, ["value"] = (int)body["value"], ["createdAt"] = Now() };
			Table("scores").Add(score);
			answer = Copy(score);
			return 200;
		});

		Route("GET", "/api/player/leaderboards/([0-9a-f]+)/scores/global", (Match p, JsonNode body, string player, Func<string, string> q, out JsonNode answer) =>
		{
			return Ranked(p.Groups[1].Value, q, null, out answer);
		});

		Route("POST", "/api/player/leaderboards/([0-9a-f]+)/scores/facebook", (Match p, JsonNode body, string player, Func<string, string> q, out JsonNode answer) =>
		{
			HashSet<string> friends = new HashSet<string>(body["friendsList"].AsArray().Select(f => (string)f));
			if (player != null) friends.Add(player);
			return Ranked(p.Groups[1].Value, q, friends, out answer);
		});
		AddPlayerRoutes();
	}

	// Each player's best score on the board within the time frame (alltime, monthly, weekly from Monday, daily; UTC), best first by the board's sort (1 lowest first, else highest).
	static int Ranked(string boardId, Func<string, string> q, HashSet<string> only, out JsonNode answer)
	{
		JsonObject board = Find("leaderboards", "_id", boardId);
		if (board == null) return Error(404, "No such leaderboard", out answer);
		DateTime today = DateTime.UtcNow.Date;
		DateTime from;
		switch (q("timeFrame") ?? "alltime")
		{
			case "daily": from = today; break;
			case "weekly": from = today.AddDays(-(((int)today.DayOfWeek + 6) % 7)); break;
			case "monthly": from = new DateTime(today.Year, today.Month, 1); break;
			default: from = DateTime.MinValue; break;
		}
		bool ascending = board["sort"] != null && (int)board["sort"] == 1;
		var best = Table("scores").Select(s => s.AsObject())
			.Where(s => (string)s["leaderboard"] == boardId && DateTime.Parse((string)s["createdAt"]).ToUniversalTime() >= from && (only == null || only.Contains((string)s["player"])))
			.GroupBy(s => (string)s["player"])
			.Select(g => ascending ? g.OrderBy(s => (int)s["value"]).First() : g.OrderByDescending(s => (int)s["value"]).First());
		best = ascending ? best.OrderBy(s => (int)s["value"]) : best.OrderByDescending(s => (int)s["value"]);
		JsonArray rows = new JsonArray();
		foreach (JsonObject s in best.Take(int.Parse(q("limit") ?? "15")))
			rows.Add(new JsonObject { ["_id"] = (string)s["_id"], ["player"] = Copy(Find("players", "_id", (string)s["player"])), ["value"] = (int)s["value"] });
		answer = rows;
		return 200;
	}
}
