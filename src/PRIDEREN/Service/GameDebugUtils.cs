using System;
using System.Collections.Generic;
using PRIDEREN.Data;

namespace PRIDEREN.Service
{
    /// <summary>
    /// Texts of the tester mode (Nicol): where a date range stands against the server's time, and a
    /// segment list.
    /// </summary>
    public static class GameDebugUtils
    {
        public enum RelativeDateType
        {
            Past,
            Now,
            Future,
        }

        /// <summary>
        /// As NetworkTime.IsInDateRange, both ends are outside the range.
        /// </summary>
        public static void GetDateRangeRelativeDisplay(DateRange range, out string display, out RelativeDateType type)
        {
            DateTime now = NetworkTime.UtcTime();
            DateTime start = NetworkTime.UnixTimeStampToDateTime(range.StartDate);
            DateTime end = NetworkTime.UnixTimeStampToDateTime(range.EndDate);
            if (now >= end)
            {
                type = RelativeDateType.Past;
                display = "Ended " + Span(now - end) + " ago";
            }
            else if (now > start)
            {
                type = RelativeDateType.Now;
                display = "Ends in " + Span(end - now);
            }
            else
            {
                type = RelativeDateType.Future;
                display = "Starts in " + Span(start - now);
            }
        }

        private static string Span(TimeSpan span)
        {
            return string.Format("{0}d {1}h {2}m", (int)span.TotalDays, span.Hours, span.Minutes);
        }

        /// <summary>
        /// Each segment with the operator that joins it to the previous one, a line each or on one line.
        /// </summary>
        public static string GetSegmentDataDisplay(List<SegmentData> segments, bool oneALine)
        {
            var parts = new List<string>();
            foreach (SegmentData segment in segments)
            {
                string name = segment.IsSeparator ? "|" : segment.Name;
                parts.Add(segment.Operator == BooleanOperator.None ? name : segment.Operator + " " + name);
            }
            return string.Join(oneALine ? "\n" : ", ", parts.ToArray());
        }
    }
}
