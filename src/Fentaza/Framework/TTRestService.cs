/*
 * Sends one HTTP request that is built up by calls on this instance. SetRequest must come first,
 * because SetHeader and SetCredentials write into the message it creates; RawData is then set and
 * Send is called. All instances share one static HttpClient with proxies turned off. Each instance
 * carries one request's message, callbacks and timeout, which defaults to 30 seconds.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.Http;
using System.Text;

namespace Fentaza.Framework
{
	/// <summary>
	/// One request on the standard HTTP client; the callback or the error runs on the next frame after the answer,
	/// on the main thread, as a Unity web request's would.
	/// </summary>
	public class TTRestService : ITTRestService
	{
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false });

		[Inject]
		public IRoutineRunner routineRunner { get; set; }

		public byte[] RawData { get; set; }

		HttpRequestMessage request;
		delegateTTrestResponse callback;
		delegateTTrestError onError;
		TimeSpan timeout = TimeSpan.FromSeconds(30);

		public void SetRequest(Uri uri, TThttpMethod methodType, delegateTTrestResponse callback, delegateTTrestError onTimeout)
		{
			// The enum member's name, upper-cased, becomes the HTTP verb.
			request = new HttpRequestMessage(new HttpMethod(methodType.ToString().ToUpperInvariant()), uri);
			this.callback = callback;
			// This delegate receives transport errors as well as timeouts.
			onError = onTimeout;
		}

		public void SetHeader(string name, string value)
		{
			// Content-Type is a content header that request headers do not take; Send sets it on
			// the body as JSON instead.
			if (name == "Content-Type") return; // sent with the body
			request.Headers.TryAddWithoutValidation(name, value);
		}

		public void SetTimeout(float timeout)
		{
			// The timeout is given in seconds as a float; for example, 2.5 waits two and a half
			// seconds.
			this.timeout = TimeSpan.FromSeconds(timeout);
		}

		public void SetCredentials(string username, string password)
		{
			// Basic credentials: the UTF-8 bytes of username, a colon and the password, encoded in
			// Base64.
			request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(username + ":" + password)));
		}

		public void Send()
		{
			if (RawData != null)
			{
				// A body is attached only if RawData was set before Send, and it is always typed
				// as application/json.
				request.Content = new ByteArrayContent(RawData);
				request.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
			}
			routineRunner.StartCoroutine(Request());
		}

		IEnumerator Request()
		{
			var task = client.SendAsync(request);
			// Yielding once moves the wait and the callbacks to a later frame of the coroutine, on
			// the main thread.
			yield return null;
			string error = null;
			HttpStatusCode status = 0;
			string body = null;
			try
			{
				// Wait blocks until the answer arrives or the timeout passes; an answer that
				// arrives after the timeout is never reported.
				if (!task.Wait(timeout)) error = "Request timeout";
				else
				{
					// Any status code, including error codes, goes to the callback; only timeouts
					// and exceptions count as errors.
					status = task.Result.StatusCode;
					body = task.Result.Content.ReadAsStringAsync().Result;
				}
			}
			catch (AggregateException e)
			{
				// Wait and Result wrap failures in an AggregateException, and the inner
				// exception's message becomes the error text.
				error = e.InnerException.Message;
			}
			if (error != null)
			{
				TTDebug.LogWarning("[Rest] " + request.Method + " " + request.RequestUri + ": " + error);
				if (onError != null) onError(error);
			}
			else if (callback != null)
			{
				callback(status, body);
			}
		}
	}
}
