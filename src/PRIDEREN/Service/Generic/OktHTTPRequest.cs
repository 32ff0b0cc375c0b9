/*
 * Builds an HttpRequestMessage from the stored method, body, content type and headers, sends it on
 * one shared HttpClient, and stores the outcome as an OktHTTPResponse. The shared client never
 * times out on its own; each request limits itself with a cancellation token timed from its own
 * timeout.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace PRIDEREN.Service.Generic
{
	/// <summary>
	/// One HTTP exchange with the game server. Send starts it in the background; the caller polls
	/// IsDone from its coroutine and then reads Response. A request that gets no answer (no
	/// connection, timeout) still has a Response, with status code 0 and a "No response" message.
	/// </summary>
	public class OktHTTPRequest
	{
		public class OktHTTPResponse
		{
			public int StatusCode { get; set; }
			public string Message { get; set; }
			public byte[] Data { get; set; }

			public bool IsSuccess
			{
				// Only codes 200 to 299 count as success; for example, a 404 or the 0 of an
				// unanswered request gives false.
				get { return StatusCode >= 200 && StatusCode < 300; }
			}

			public string DataAsText
			{
				get { return Data == null ? string.Empty : System.Text.Encoding.UTF8.GetString(Data); }
			}
		}

		/// <summary>
		/// Being static, this one client and its connections are shared by every request. Its
		/// infinite timeout leaves the time limit to each request's token.
		/// </summary>
		static readonly HttpClient _client = new HttpClient() { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

		readonly string _method;
		readonly byte[] _body;
		readonly string _contentType;
		readonly KeyValuePair<string, string>[] _headers;
		readonly TimeSpan _timeout;
		Task _task;

		public OktHTTPRequest(string method, Uri uri, byte[] body, string contentType, KeyValuePair<string, string>[] headers, TimeSpan timeout)
		{
			_method = method;
			Uri = uri;
			_body = body;
			_contentType = contentType;
			_headers = headers;
			_timeout = timeout;
		}

		public Uri Uri { get; private set; }

		public OktHTTPResponse Response { get; private set; }

		public bool IsDone
		{
			// This is false before Send. Exchange catches every exception, so the task always
			// completes normally, and Response is set by the time this is true.
			get { return _task != null && _task.IsCompleted; }
		}

		public void Send()
		{
			_task = Exchange();
		}

		async Task Exchange()
		{
			try
			{
				HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(_method), Uri);
				if (_body != null)
				{
					message.Content = new ByteArrayContent(_body);
					message.Content.Headers.TryAddWithoutValidation("Content-Type", _contentType);
				}
				// Accept is set to the content type even when there is no body.
				message.Headers.TryAddWithoutValidation("Accept", _contentType);
				foreach (KeyValuePair<string, string> header in _headers)
				{
					message.Headers.TryAddWithoutValidation(header.Key, header.Value);
				}

				// The token's timer starts here, so the timeout covers SendAsync. Cancellation
				// surfaces as OperationCanceledException, which the catch turns into a timeout
				// message.
				using (System.Threading.CancellationTokenSource cancel = new System.Threading.CancellationTokenSource(_timeout))
				using (HttpResponseMessage answer = await _client.SendAsync(message, cancel.Token).ConfigureAwait(false))
				{
					byte[] data = await answer.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					// Answers outside 2xx are kept with their real code and body; only a missing
					// answer gives status 0.
					Response = new OktHTTPResponse() { StatusCode = (int)answer.StatusCode, Message = answer.ReasonPhrase ?? string.Empty, Data = data };
				}
			}
			catch (Exception e)
			{
				// For example, a 30 s timeout gives the message "No response: timed out after 30
				// s".
				string reason = e is OperationCanceledException ? "timed out after " + _timeout.TotalSeconds + " s" : e.Message;
				Response = new OktHTTPResponse() { StatusCode = 0, Message = "No response: " + reason, Data = new byte[0] };
			}
		}
	}
}
