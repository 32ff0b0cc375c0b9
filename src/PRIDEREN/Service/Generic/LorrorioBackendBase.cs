using System;
using System.Collections.Generic;
using System.Linq;
using Lorrorio.Unity.BuildTools;
using Lorrorio.Unity.Serialization;
using PRIDEREN.Data;
using Thrift.Protocol;

namespace PRIDEREN.Service.Generic
{
	/// <summary>
	/// Sends the requests that LorrorioBackend builds to the game gateway whose address the build
	/// settings give (service lorrorio-game-gateway, configured item app). Bodies and answers are
	/// the Thrift structs of the request, written with the JSON protocol when the build settings
	/// ask for JSON serialization and with the binary protocol otherwise.
	/// </summary>
	public abstract class LorrorioBackendBase
	{
		/// <summary>
		/// How long a request waits for its answer before it fails with "No response".
		/// </summary>
		public static TimeSpan RequestTimeout = TimeSpan.FromSeconds(30);

		string m_sConnectId = null;

		protected string Platform
		{
			get { return BuildInfo.AppBuildTargetPlatform.ToString().ToLower(); }
		}

		protected string AppVersion
		{
			get { return BuildInfo.AppVersionId; }
		}

		bool UseJson
		{
			get { return BuildInfo.UseJsonSerialization; }
		}

		string ContentType
		{
			get { return UseJson ? "application/json" : "application/x-thrift"; }
		}

		public void RefreshConnectIds()
		{
			m_sConnectId = BuildInfo.ServiceConnectIdList(ServiceId.LorrorioGameGateway, ConfiguredItem.app).First();
		}

		protected string FindLorrorioGameGatewayAppConnectId()
		{
			if (m_sConnectId == null)
			{
				RefreshConnectIds();
			}
			return m_sConnectId;
		}

		Uri BuildUri(string route)
		{
			string root = BuildInfo.ServiceAppBasedConnectRootUrl(ServiceId.LorrorioGameGateway, ConfiguredItem.app, FindLorrorioGameGatewayAppConnectId());
			return new Uri(root.TrimEnd('/') + "/" + route.TrimStart('/'));
		}

		/// <summary>
		/// The error of a request that failed: its route, HTTP status and status message.
		/// </summary>
		public virtual ServiceRequestError GenerateError(OktHTTPRequest request)
		{
			return new ServiceRequestError(request.Uri.AbsolutePath, request.Response.StatusCode, request.Response.Message);
		}

		/// <summary>
		/// The message the server put in the body of its error answer ({"message": "..."}), with
		/// the status and route in front when bDebug is set.
		/// </summary>
		protected string GetErrorMessage(OktHTTPRequest request, bool bDebug)
		{
			string sMessage = string.Empty;
			try
			{
				Newtonsoft.Json.Linq.JObject body = Newtonsoft.Json.Linq.JObject.Parse(request.Response.DataAsText);
				sMessage = (string)body["message"] ?? string.Empty;
			}
			catch (Exception)
			{
				sMessage = request.Response.DataAsText;
			}

			if (bDebug)
			{
				sMessage = string.Format("[{0} {1}] {2}", request.Response.StatusCode, request.Uri.AbsolutePath, sMessage);
			}
			return sMessage;
		}

		byte[] Serialize(TBase body)
		{
			return UseJson ? ThriftHelper.Serialize<TJSONProtocol>(body) : ThriftHelper.Serialize<TBinaryProtocol>(body);
		}

		T Deserialize<T>(byte[] data) where T : class, TBase, new()
		{
			if (data == null || data.Length == 0)
			{
				return new T();
			}
			return UseJson ? ThriftHelper.DeserializeFromByteArray<T, TJSONProtocol>(data) : ThriftHelper.DeserializeFromByteArray<T, TBinaryProtocol>(data);
		}

		IEnumerator<ServiceRequestStatus<T>> Send<T>(string method, string route, TBase body, KeyValuePair<string, string>[] headers) where T : class, TBase, new()
		{
			OktHTTPRequest request = new OktHTTPRequest(method, BuildUri(route), body == null ? null : Serialize(body), ContentType, headers, RequestTimeout);
			request.Send();
			while (request.IsDone == false)
			{
				yield return ServiceRequestStatus<T>.Active;
			}

			if (request.Response.IsSuccess == false)
			{
				yield return ServiceRequestStatus<T>.CreateError(GenerateError(request));
				yield break;
			}

			T payload = null;
			ServiceRequestError error = null;
			try
			{
				payload = Deserialize<T>(request.Response.Data);
			}
			catch (Exception e)
			{
				error = new ServiceRequestError(request.Uri.AbsolutePath, request.Response.StatusCode, "Unreadable answer: " + e.Message, Lorrorio.Localization.Localization.GetString("unhandled_error"));
			}
			yield return error == null ? ServiceRequestStatus<T>.CreateSuccess(payload) : ServiceRequestStatus<T>.CreateError(error);
		}

		protected ServiceRequest<T> Get<T>(string route, KeyValuePair<string, string>[] headers) where T : class, TBase, new()
		{
			return new ServiceRequest<T>(Send<T>("GET", route, null, headers));
		}

		protected ServiceRequest Get(string route, KeyValuePair<string, string>[] headers)
		{
			return new ServiceRequest(Send<ServiceResponseEmpty>("GET", route, null, headers));
		}

		protected ServiceRequest<TResponse> Post<TRequest, TResponse>(string route, TRequest request, KeyValuePair<string, string>[] headers) where TRequest : TBase where TResponse : class, TBase, new()
		{
			return new ServiceRequest<TResponse>(Send<TResponse>("POST", route, request, headers));
		}

		protected ServiceRequest<TResponse> Put<TRequest, TResponse>(string route, TRequest request, KeyValuePair<string, string>[] headers) where TRequest : TBase where TResponse : class, TBase, new()
		{
			return new ServiceRequest<TResponse>(Send<TResponse>("PUT", route, request, headers));
		}

		protected ServiceRequest Put(string route, TBase request, KeyValuePair<string, string>[] headers)
		{
			return new ServiceRequest(Send<ServiceResponseEmpty>("PUT", route, request, headers));
		}

		protected ServiceRequest<TResponse> Delete<TRequest, TResponse>(string route, TRequest request, KeyValuePair<string, string>[] headers) where TRequest : TBase where TResponse : class, TBase, new()
		{
			return new ServiceRequest<TResponse>(Send<TResponse>("DELETE", route, request, headers));
		}

		protected ServiceRequest Delete(string route, KeyValuePair<string, string>[] headers)
		{
			return new ServiceRequest(Send<ServiceResponseEmpty>("DELETE", route, null, headers));
		}
	}
}
