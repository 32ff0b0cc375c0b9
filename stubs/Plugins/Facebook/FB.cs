// Stand-in for the Facebook SDK's FB entry point (a sign-in and social service, not rebuilt): it initializes,
// a login answers cancelled, requests answer cancelled or with an error, app links are empty, and app
// events are logged.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}

	public sealed class FB
	{
		public static bool IsInitialized { get; private set; }

		// No login ever succeeds here, so no one is logged in.
		public static bool IsLoggedIn
		{
			get { return AccessToken.CurrentAccessToken != null; }
		}

		/// <summary>
		/// Sets IsInitialized and calls onInitComplete before returning. onHideUnity is never
		/// called and authResponse is ignored.
		/// </summary>
		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			IsInitialized = true;
			if (onInitComplete != null)
			{
				onInitComplete();
			}
		}

		/// <summary>
		/// Empty here. The SDK's ActivateApp logs an app activation event to Facebook.
		/// </summary>
		public static void ActivateApp()
		{
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			Answer(callback, StandInResult.CancelledResult());
		}

		/// <summary>
		/// Empty here. The SDK's LogOut also clears the current access token.
		/// </summary>
		public static void LogOut()
		{
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			Answer(callback, StandInResult.ErrorResult("Facebook is not reachable from this build"));
		}

		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			Answer(callback, StandInResult.CancelledResult());
		}

		public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
		{
			Answer(callback, new StandInResult());
		}

		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			string values = parameters == null ? "" : " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value).ToArray()) + "}";
			Console.WriteLine("[Facebook] LogAppEvent " + logEvent + (valueToSum.HasValue ? " " + valueToSum.Value : "") + values);
		}

		private static void Answer<T>(FacebookDelegate<T> callback, StandInResult result) where T : IResult
		{
			if (callback != null)
			{
				callback((T)(IResult)result);
			}
		}

		public sealed class Mobile
		{
			public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback = null)
			{
				Answer(callback, new StandInResult());
			}
		}

		public sealed class Canvas
		{
			public static void Pay(string product, string action = "purchaseitem", int quantity = 1, int? quantityMin = null, int? quantityMax = null, string requestId = null, string pricepointId = null, string testCurrency = null, FacebookDelegate<IPayResult> callback = null)
			{
				// Billing stand-in: nothing is ever paid.
				Answer(callback, StandInResult.CancelledResult());
			}
		}
	}
}
