using System;
using System.Collections.Generic;
using System.Text;
using PRIDEREN.Data;

namespace Solmevio.Utils.UnityPrefs
{
	/// <summary>
	/// Debug display of date ranges (past, now, future against network time, in seconds) and of
	/// segment lists, as the debug panels show them.
	/// </summary>
	public static class GameDebugUtils
	{
		public enum RelativeDateType
		{
			Past,
			Now,
			Future
		}

		public static void GetDateRangeRelativeDisplay(DateRange range, out string displayText, out RelativeDateType dateType)
		{
			long now = NetworkTime.DateTimeToTimeStamp(NetworkTime.UtcTime());
			TimeSpan span;
			if (now >= range.EndDate)
			{
				dateType = RelativeDateType.Past;
				span = TimeSpan.FromSeconds(now - range.EndDate);
				displayText = string.Format("Ended {0}d {1:00}:{2:00} ago", span.Days, span.Hours, span.Minutes);
			}
			else if (now >= range.StartDate)
			{
				dateType = RelativeDateType.Now;
				span = TimeSpan.FromSeconds(range.EndDate - now);
				displayText = string.Format("Ends in {0}d {1:00}:{2:00}", span.Days, span.Hours, span.Minutes);
			}
			else
			{
				dateType = RelativeDateType.Future;
				span = TimeSpan.FromSeconds(range.StartDate - now);
				displayText = string.Format("Starts in {0}d {1:00}:{2:00}", span.Days, span.Hours, span.Minutes);
			}
		}

		public static string GetSegmentDataDisplay(List<SegmentData> segments, bool oneALine)
		{
			var text = new StringBuilder();
			for (int i = 0; i < segments.Count; i++)
			{
				if (i > 0)
					text.Append(oneALine ? "\n" : ", ");
				text.Append(segments[i].IsSeparator ? "|" : segments[i].Name);
			}
			return text.ToString();
		}
	}
}
