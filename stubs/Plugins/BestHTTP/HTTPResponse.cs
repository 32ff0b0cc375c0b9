// Replacement for BestHTTP's HTTPResponse.
using System.Text;

namespace BestHTTP
{
	public class HTTPResponse
	{
		public HTTPResponse(int statusCode, string message, byte[] data)
		{
			StatusCode = statusCode;
			Message = message;
			Data = data;
		}

		public int StatusCode { get; private set; }
		public string Message { get; private set; }
		public byte[] Data { get; private set; }

		public bool IsSuccess
		{
			get { return (StatusCode >= 200 && StatusCode < 300) || StatusCode == 304; }
		}

		public string DataAsText
		{
			get { return Data == null ? string.Empty : Encoding.UTF8.GetString(Data); }
		}
	}
}
