// Stand-in for the native key chain plugin (the device's secure store, not rebuilt): a store, kept for the
// run, of one id and password per access group (null: the shared group). It can always be read; an empty
// group reads as empty strings.
using System.Collections.Generic;

public static class KeyChainBinding
{
	private static readonly Dictionary<string, KeyValuePair<string, string>> groups = new Dictionary<string, KeyValuePair<string, string>>();

	public static bool GetKeyChainData(out string id, out string password, string accessGroup = null)
	{
		KeyValuePair<string, string> entry;
		groups.TryGetValue(accessGroup ?? "", out entry);
		id = entry.Key ?? "";
		password = entry.Value ?? "";
		return true;
	}

	public static void SetKeyChainData(string id, string password)
	{
		groups[""] = new KeyValuePair<string, string>(id, password);
	}

	public static void DeleteKeyChainData(string accessGroup)
	{
		groups.Remove(accessGroup ?? "");
	}
}
