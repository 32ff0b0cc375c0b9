// Stand-in for the iOS keychain plugin's KeyChainBinding (not that plugin): the device's keychain, kept in PlayerPrefs (a file under
// Application.persistentDataPath), one id and password per access group (null: the shared group).
using UnityEngine;

public static class KeyChainBinding
{
    static string Key(string group, string field)
    {
        return "KeyChain." + (group ?? "shared") + "." + field;
    }

    public static bool GetKeyChainData(out string id, out string password, string group = null)
    {
        id = PlayerPrefs.GetString(Key(group, "Id"), string.Empty);
        password = PlayerPrefs.GetString(Key(group, "Password"), string.Empty);
        return !string.IsNullOrEmpty(id);
    }

    public static void SetKeyChainData(string id, string password, string group = null)
    {
        PlayerPrefs.SetString(Key(group, "Id"), id);
        PlayerPrefs.SetString(Key(group, "Password"), password);
        PlayerPrefs.Save();
    }

    public static void DeleteKeyChainData(string group = null)
    {
        PlayerPrefs.DeleteKey(Key(group, "Id"));
        PlayerPrefs.DeleteKey(Key(group, "Password"));
        PlayerPrefs.Save();
    }
}
