// Replacement for BestHTTP's HTTPRequest: sends the request through HttpClient and calls back with the
// response (null when the request could not be made).
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace BestHTTP
{
	public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

	public class HTTPRequest
	{
		private static readonly HttpClient client = new HttpClient();

		private readonly Uri uri;
		private readonly HTTPMethods methodType;
		private readonly OnRequestFinishedDelegate callback;
		private readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();

		public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
		{
			this.uri = uri;
			this.methodType = methodType;
			this.callback = callback;
		}

		public void AddHeader(string name, string value)
		{
			headers.Add(new KeyValuePair<string, string>(name, value));
		}

		public HTTPRequest Send()
		{
			HTTPResponse response = null;
			try
			{
				var message = new HttpRequestMessage(new HttpMethod(methodType.ToString().ToUpperInvariant()), uri);
				foreach (var header in headers)
				{
					message.Headers.TryAddWithoutValidation(header.Key, header.Value);
				}
				using (HttpResponseMessage answer = client.SendAsync(message).GetAwaiter().GetResult())
				{
					response = new HTTPResponse((int)answer.StatusCode, answer.ReasonPhrase, answer.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult());
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("[BestHTTP] " + methodType + " " + uri + " failed: " + e.Message);
			}
			if (callback != null)
			{
				callback(this, response);
			}
			return this;
		}

		// Send has already answered by the time anyone can abort: nothing is left to abort.
		public void Abort()
		{
		}
	}
}
