// Stand-in for the native key chain plugin (the device's secure store, not rebuilt): one id and password per access group
// (null: the shared group), kept in a file under Application.persistentDataPath (as PlayerPrefs are), read at the first
// use and written on each set and delete, so a later run of the game finds them. It can always be read; an empty group
// reads as empty strings.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class KeyChainBinding
{
	private static Dictionary<string, KeyValuePair<string, string>> groups;
	private static string loadedFrom;

	private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "KeyChain.txt"); } }

	// The groups of the store file (read again when the persistent folder has changed).
	private static Dictionary<string, KeyValuePair<string, string>> Groups
	{
		get
		{
			if (groups != null && loadedFrom == FilePath) return groups;
			loadedFrom = FilePath;
			groups = new Dictionary<string, KeyValuePair<string, string>>();
			if (File.Exists(loadedFrom))
				foreach (string line in File.ReadAllLines(loadedFrom))
				{
					string[] parts = line.Split('\t');
					if (parts.Length == 3)
						groups[Uri.UnescapeDataString(parts[0])] = new KeyValuePair<string, string>(Uri.UnescapeDataString(parts[1]), Uri.UnescapeDataString(parts[2]));
				}
			return groups;
		}
	}

	private static void Save()
	{
		var lines = new List<string>();
		foreach (var kv in Groups)
			lines.Add(Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value.Key ?? "") + "\t" + Uri.EscapeDataString(kv.Value.Value ?? ""));
		File.WriteAllLines(FilePath, lines);
	}

	public static bool GetKeyChainData(out string id, out string password, string accessGroup = null)
	{
		KeyValuePair<string, string> entry;
		Groups.TryGetValue(accessGroup ?? "", out entry);
		id = entry.Key ?? "";
		password = entry.Value ?? "";
		return true;
	}

	public static void SetKeyChainData(string id, string password)
	{
		Groups[""] = new KeyValuePair<string, string>(id, password);
		Save();
	}

	public static void DeleteKeyChainData(string accessGroup)
	{
		Groups.Remove(accessGroup ?? "");
		Save();
	}
}
