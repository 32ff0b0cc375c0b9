/*
 * Formats a countdown to an event's end or start into a TextMeshPro label using localized
 * templates. Ongoing timers are colored red and timers not yet started are green. SetTimer picks
 * the side with IsOnGoing. The GameEvent overloads turn the millisecond Unix timestamps into a
 * TimeSpan against network UTC, then hand off to the TimeSpan overloads, which choose the layout.
 * All members are static.
 */
using Lorrorio.Core.Extensions;
using Lorrorio.Localization;
using Lorrorio.Tween;
using PRIDEREN.Model;
using System;
using TMPro;
using UnityEngine;

public class TimerUI : MonoBehaviour
{
    private static Color _onGoingTimerColor = Color.red;
    private static Color _notStartedTimerColor = Color.green;

    public static void SetTimer(GameEvent gameEvent, TextMeshProUGUI text, bool deck = false)
    {
        // deck only affects the end-time branch; start labels ignore it.
        if (gameEvent.IsOnGoing())
        {
            SetTimeToEnd(gameEvent, text, deck);
        }
        else
        {
            SetTimeToStart(gameEvent, text);
        }
    }

    /////////////////////////////////////////////
    /// END

    public static void SetTimeToEnd(GameEvent gameEvent, TextMeshProUGUI Text, bool deck = false)
    {
        // EndDate is read as milliseconds since the Unix epoch; a past end gives a negative span.
        TimeSpan _timeToExpiration = NetworkTime.UnixTimeStampToDateTimeMilliseconds(gameEvent.EndDate) - NetworkTime.UtcTime();

        SetTimeToEnd(_timeToExpiration, Text, deck);
    }

    public static void SetTimeToEnd(TimeSpan timeToExpiration, TextMeshProUGUI Text, bool deck = false, bool bShowSeconds = false)
    {
        string timeString = string.Empty;

        // Only the day count is shown once a day or more remains: 1 day 5 hours formats just "1"
        // into the singular template.
        if (timeToExpiration.Days == 1)
        {
            timeString = string.Format(Localization.GetString("General_Day"), timeToExpiration.Days.ToString());
        }
        else if (timeToExpiration.Days > 1)
        {
            timeString = string.Format(Localization.GetString("General_Days"), timeToExpiration.Days.ToString());
        }
        else if (timeToExpiration.Hours > 0)
        {
            // Under a day with hours left: 5h 7m 30s gives "05:07", or "05:07:30" with
            // bShowSeconds.
            timeString = string.Format("{0}:{1}", timeToExpiration.Hours.ToString("00"), timeToExpiration.Minutes.ToString("00"));

            if (bShowSeconds == true)
            {
                timeString = timeString + ":" + timeToExpiration.Seconds.ToString("00");
            }
        }
        else
        {
            // Under an hour: 4m 9s gives "04:09". A negative span skips both branches above and
            // also lands here, with "00" formatting -3 as "-03".
            timeString = string.Format("{0}:{1}", timeToExpiration.Minutes.ToString("00"), timeToExpiration.Seconds.ToString("00"));
        }

        // Deck labels use a separate template around the same time string.
        string translatedString = Localization.GetString(deck ? "Event_Timer_Expiration_Deck" : "Event_Timer_Expiration");

        Text.text = string.Format(translatedString, timeString);

        // Deck labels keep their own color; the comparison avoids reassigning a color that already
        // matches.
        if (deck == false)
        {
            if (Text.color != _onGoingTimerColor)
            {
                Text.color = _onGoingTimerColor;
            }
        }
    }

    /////////////////////////////////////////////
    /// START

    public static void SetTimeToStart(GameEvent gameEvent, TextMeshProUGUI Text)
    {
        TimeSpan _timeToStart = NetworkTime.UnixTimeStampToDateTimeMilliseconds(gameEvent.StartDate) - NetworkTime.UtcTime();

        SetTimeToStart(_timeToStart, Text);
    }

    /// <summary>
    /// The start side has no seconds option once hours remain.
    /// </summary>
    public static void SetTimeToStart(TimeSpan timeToStart, TextMeshProUGUI Text)
    {
        string timeString = string.Empty;

        if (timeToStart.Days == 1)
        {
            timeString = string.Format(Localization.GetString("General_Day"), timeToStart.Days.ToString());
        }
        else if (timeToStart.Days > 1)
        {
            timeString = string.Format(Localization.GetString("General_Days"), timeToStart.Days.ToString());
        }
        else if (timeToStart.Hours > 0)
        {
            timeString = string.Format("{0}:{1}", timeToStart.Hours.ToString("00"), timeToStart.Minutes.ToString("00"));
        }
        else
        {
            timeString = string.Format("{0}:{1}", timeToStart.Minutes.ToString("00"), timeToStart.Seconds.ToString("00"));
        }

        Text.text = string.Format(Localization.GetString("Event_Timer_Start"), timeString);

        if (Text.color != _notStartedTimerColor)
        {
            Text.color = _notStartedTimerColor;
        }
    }
}
