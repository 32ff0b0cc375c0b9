// Stand-in for the Facebook SDK's result interfaces, with the members the game reads.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public interface IResult
	{
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
		bool Cancelled { get; }
	}

	public interface ILoginResult : IResult
	{
		AccessToken AccessToken { get; }
	}

	public interface IGraphResult : IResult
	{
	}

	public interface IAppRequestResult : IResult
	{
		IEnumerable<string> To { get; }
	}

	public interface IAppLinkResult : IResult
	{
		string TargetUrl { get; }
	}

	public interface IPayResult : IResult
	{
	}
}
