// Stands in for the PlayerIO client (PlayerIOClient) and its server, in process: authentication, BigDB over JSON table files, GameFS over local files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace PlayerIOClient
{
	public delegate void Callback();
	public delegate void Callback<T>(T value);

	public class PlayerIOError : Exception
	{
		public PlayerIOError(string message) : base(message) { }
	}

	public static class PlayerIO
	{
		/// <summary>The server's data: BigDB tables as <table>.json. Defaults to assets/Server beside the executable.</summary>
		public static string ServerFolder = Path.Combine(AppContext.BaseDirectory, "assets", "Server");

		/// <summary>Any user gets in while the server folder is there; without it the connection fails.</summary>
		public static void Authenticate(string gameId, string connectionId, Dictionary<string, string> authenticationArguments, string[] playerInsightSegments,
			Callback<Client> successCallback, Callback<PlayerIOError> errorCallback)
		{
			if (!Directory.Exists(ServerFolder))
				Later.Fail(errorCallback, "Unable to connect to the server");
			else
				Later.Post(() => successCallback(new Client()));
		}

		public static string CalcAuth256(string userId, string sharedSecret)
		{
			string payload = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + ":" + userId;
			using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(sharedSecret)))
				return payload + ":" + Convert.ToHexString(hmac.ComputeHash(Encoding.UTF8.GetBytes(payload))).ToLowerInvariant();
		}
	}

	public class Client
	{
		public readonly BigDB BigDB = new BigDB();
		public readonly GameFS GameFS = new GameFS();
	}

	/// <summary>GameFS serves the streaming-assets folder, where the host builds the data file.</summary>
	public class GameFS
	{
		public string GetUrl(string path)
		{
			return new Uri(Path.Combine(Application.streamingAssetsPath, path.TrimStart('/'))).AbsoluteUri;
		}
	}

	/// <summary>Answers arrive on a later frame (Engine.OnFrame), never inside the call.</summary>
	static class Later
	{
		static readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();

		static Later() { Engine.OnFrame += Deliver; Engine.OnReset += queue.Clear; }

		public static void Post(Action answer) { queue.Add(new KeyValuePair<int, Action>(Time.frameCount, answer)); }

		public static void Fail(Callback<PlayerIOError> errorCallback, string message)
		{
			PlayerIOError error = new PlayerIOError(message);
			Post(() => { if (errorCallback != null) errorCallback(error); else Debug.LogError("PlayerIO: " + message); });
		}

		static void Deliver()
		{
			List<KeyValuePair<int, Action>> due = queue.FindAll(a => a.Key < Time.frameCount);
			queue.RemoveAll(a => a.Key < Time.frameCount);
			foreach (KeyValuePair<int, Action> a in due)
			{
				try { a.Value(); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}
	}
}
