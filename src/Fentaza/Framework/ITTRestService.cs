/*
 * Declares a configurable HTTP request. SetRequest takes the URI, one of six methods, a response
 * callback that receives an HttpStatusCode and text, and an error callback passed as onTimeout.
 * Headers, a float timeout, credentials and a RawData byte array are set separately, and Send
 * issues the request.
 */
using System;
using System.Net;

namespace Fentaza.Framework
{
    public enum TThttpMethod
    {
        Get,
        Head,
        Post,
        Put,
        Delete,
        Patch
    }

    public delegate void delegateTTrestResponse(HttpStatusCode statusCode, string responseText);

    /// <summary>
    /// Carries only a message string, with no status code, and SetRequest receives it as its
    /// onTimeout argument.
    /// </summary>
    public delegate void delegateTTrestError(string errorMessage);

    public interface ITTRestService
	{
        byte[] RawData { get; set; }
		
		void SetRequest(Uri uri, TThttpMethod methodType, delegateTTrestResponse callback, delegateTTrestError onTimeout);

		void SetHeader(string name, string value);

		void SetTimeout(float timeout);

		void SetCredentials(string username, string password);

		void Send();
	}
}
