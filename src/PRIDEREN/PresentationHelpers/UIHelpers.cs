using Lorrorio.Localization;
using TMPro;

namespace PRIDEREN.PresentationHelpers
{
	/// <summary>
	/// Label helpers of the popups: a key is shown localized, a number as it is.
	/// </summary>
	public static class UIHelpers
	{
		public static void Text_SetText(TMP_Text text, string key)
		{
			text.text = string.IsNullOrEmpty(key) ? string.Empty : Localization.GetString(key);
		}

		public static void Text_SetText(TMP_Text text, int value)
		{
			text.text = value.ToString();
		}
	}
}
