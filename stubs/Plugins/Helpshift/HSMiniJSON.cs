// Replacement for the copy of MiniJSON that the Helpshift SDK carries: the same reader as MiniJSON.Json.
namespace HSMiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			return MiniJSON.Json.Deserialize(json);
		}
	}
}
