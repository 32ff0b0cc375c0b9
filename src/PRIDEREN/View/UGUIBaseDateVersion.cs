/*
 * Base for version labels that turn a timestamp in "yyyy/MM/dd HH:mm" form into text with its age
 * added after it, such as "value (3d 4h ago)".
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    [RequireComponent(typeof(Text))]
    public class UGUIBaseDateVersion : MonoBehaviour
    {
        protected static string GetDateToShow(string sValue)
        {
            string sText;
            // The string must match the exact pattern under invariant culture; any other string is
            // returned unchanged.
            if (DateTime.TryParseExact(sValue, "yyyy/MM/dd HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime staticDataVersionDateTime))
            {
                DateTime currentTime = NetworkTime.UtcTime();
                // The parsed time is subtracted from network UTC time, so it is treated as UTC.
                // For example, a gap of 1 day, 5 hours and 40 minutes prints as "1d 5h ago" and
                // the minutes are dropped.
                TimeSpan staticDataVersionTimeSpan = currentTime - staticDataVersionDateTime;

                string sAgo = string.Format("{0}d {1}h ago", staticDataVersionTimeSpan.Days, staticDataVersionTimeSpan.Hours);

                sText = string.Format("{0} ({1})", sValue, sAgo);
            }
            else
            {
                sText = sValue;
            }
            return sText;
        }
    }
}
