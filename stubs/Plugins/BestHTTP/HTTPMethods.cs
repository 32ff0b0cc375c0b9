// Replacement for BestHTTP's HTTPMethods.
namespace BestHTTP
{
	public enum HTTPMethods : byte
	{
		Get,
		Head,
		Post,
		Put,
		Delete,
		Patch,
		Merge,
		Options
	}
}
