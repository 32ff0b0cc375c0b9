using UnityEngine;

namespace PRIDEREN.Utilities
{
	/// <summary>
	/// Rich-text helpers for the labels.
	/// </summary>
	public static class TextUtil
	{
		/// <summary>
		/// The value wrapped in a colour tag, e.g. 3 in red gives "&lt;color=#FF0000FF&gt;3&lt;/color&gt;".
		/// </summary>
		public static string Colorize(object value, Color color)
		{
			Color32 c = color;
			return string.Format("<color=#{0:X2}{1:X2}{2:X2}{3:X2}>{4}</color>", c.r, c.g, c.b, c.a, value);
		}
	}
}
