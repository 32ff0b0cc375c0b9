/*
 * Wraps localization loading in enumerators suitable for coroutines, and skips the load when data
 * for the requested locale is already present. Also builds localized names for action types.
 */
using Lorrorio.Localization;

public static class LocalizationHelper {

	public static System.Collections.IEnumerator LoadFromPersistantData(string fileName, string locale, bool forceReload) {
		string filePath = string.Format("{0}/{1}", UnityEngine.Application.persistentDataPath, fileName);
		return LoadFromPath(filePath, locale, forceReload);
	}

	public static System.Collections.IEnumerator LoadFromPath(string path, string locale, bool forceReload) {
		// The requested locale is normalized to a four-character code before being compared with
		// the current one. forceReload bypasses the check and always loads.
		if (!forceReload &&
		   	Localization.Data != null &&
		   	Localization.GetLocale() == Lorrorio.Localization.Data.LocalizationDataUtils.FormatToFourCharsCode(locale))
			return NoAction();
		return Localization.LoadAsync(path, locale);
	}

	static System.Collections.IEnumerator NoAction() {
		yield break;
	}

	public static string GetActionTypeLoc(PRIDEREN.Data.ActionType action)
	{
		string id = "ActionType_" + action.ToString();
		return Localization.GetString(id);
	}
}
