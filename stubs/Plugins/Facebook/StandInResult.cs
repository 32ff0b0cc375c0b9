// Stand-in: the one result the Facebook stand-in answers with (cancelled, an error, or empty).
using System.Collections.Generic;

namespace Facebook.Unity
{
	internal class StandInResult : ILoginResult, IGraphResult, IAppRequestResult, IAppLinkResult, IPayResult
	{
		public string Error { get; private set; }
		public bool Cancelled { get; private set; }

		public IDictionary<string, object> ResultDictionary
		{
			get { return new Dictionary<string, object>(); }
		}

		public AccessToken AccessToken
		{
			get { return null; }
		}

		public IEnumerable<string> To
		{
			get { return null; }
		}

		public string TargetUrl
		{
			get { return null; }
		}

		public static StandInResult CancelledResult()
		{
			return new StandInResult { Cancelled = true };
		}

		public static StandInResult ErrorResult(string error)
		{
			return new StandInResult { Error = error };
		}
	}
}
