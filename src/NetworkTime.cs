/*
 * Keeps a static offset between the server and device clocks and converts between DateTime and
 * Unix timestamps in seconds or milliseconds. SetNetworkTime stores the offset from a server
 * millisecond timestamp, and UtcTime and UtcTimestamp add it. The DateRange checks compare second
 * timestamps of that adjusted time with each range's StartDate and EndDate. Until SetNetworkTime
 * is called the offset is zero and device time is used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PRIDEREN.Data;

public class NetworkTime : MonoBehaviour {
	private long _serverTimestamp=0;
	private static long _serverToClientTimeDifference=0;

	public static void SetNetworkTime(long serverTimestamp) 
	{
		// Example: a server time of 1,000,500 ms while the device reads 1,000,000 ms stores +500,
		// which UtcTime later adds.
		_serverToClientTimeDifference= serverTimestamp - DateTimeToTimeStampMilliseconds(DateTime.UtcNow);
	}

    public static DateTime UnixTimeStampToDateTimeMilliseconds(long unixTimeStamp)
    {
	    DateTime dateTime;
        try
        {
	        dateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            // Int64.MaxValue skips the addition and returns the epoch itself; other values too
            // large for AddMilliseconds throw ArgumentOutOfRangeException, which is caught and
            // turned into DateTime.MaxValue.
            if (unixTimeStamp < Int64.MaxValue)
            {
                dateTime = dateTime.AddMilliseconds(unixTimeStamp);
            }
            return dateTime;
        }
        catch(ArgumentOutOfRangeException e)
        {
            Debug.LogError(e);
            return DateTime.MaxValue;
        }
    }

    public static DateTime UnixTimeStampToDateTime(long unixTimeStamp)
    {
		DateTime dateTime;
        try
        {
	        dateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
	        dateTime = dateTime.AddSeconds(unixTimeStamp);
	        return dateTime;
        }
        catch(ArgumentOutOfRangeException e)
        {
            Debug.LogError(e);
            return DateTime.MaxValue;
        }
    }

	public static DateTime UnixTimeStampToDateTimeFromServer(long unixTimeStamp) {
		// Server timestamps are in milliseconds; integer division drops the remainder, e.g. 1,500
		// becomes 1 second.
		return UnixTimeStampToDateTime(unixTimeStamp/1000);
	}

    public static long DateTimeToTimeStampMilliseconds(DateTime date) {
        // The cast truncates fractional milliseconds toward zero; Subtract ignores DateTime.Kind,
        // so the argument is read as if it were UTC.
        return (long) (date.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, 0))).TotalMilliseconds;
    }

    public static long DateTimeToTimeStamp(DateTime date) {
        return (long) (date.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, 0))).TotalSeconds;
    }

    public static bool IsInDateRangeList(List<DateRange> dates) {
        return IsInDateRangeList(dates, UtcTime());
    }

    public static bool IsInDateRangeList(List<DateRange> dates, DateTime stDateNow) {
        // now is in seconds, the unit that StartDate and EndDate are compared in.
        long now = DateTimeToTimeStamp(stDateNow);

        foreach (DateRange date in dates) {
            if (IsInDateRange(date, now)) {
                return true;
            }
        }
        return false;
    }

    public static bool IsInDateRange(DateRange date, long now) {
        // Both bounds are exclusive, so a now equal to StartDate or EndDate counts as outside.
        return now > date.StartDate && now < date.EndDate;
    }

    public static bool IsInDateRange(DateRange date) {
        long now = DateTimeToTimeStamp(UtcTime());
        return IsInDateRange(date, now);
    }

    public static DateRange GetCurrentDateRange(List<DateRange> dates) {
        long now = DateTimeToTimeStamp(UtcTime());

        // Returns the first matching range in list order, with the same exclusive bounds, or null
        // when none contains now.
        foreach (DateRange date in dates) {
            if (now > date.StartDate && now < date.EndDate) {
                return date;
            }
        }
        return null;
    }

    public static bool IntersectsDateRanges(DateRange date, List<DateRange> dates) {
        foreach (DateRange range in dates) {
            // An inclusive overlap test: the range starts inside date, ends inside it, or covers
            // it. Example: date 10..20 and range 20..30 intersect because 20 ≤ 20.
            if ((range.StartDate >= date.StartDate && range.StartDate <= date.EndDate) ||
                (range.EndDate >= date.StartDate && range.EndDate <= date.EndDate) ||
                (range.StartDate <= date.StartDate && range.EndDate >= date.EndDate)) {
                return true;
            }
        }
        return false;
    }

    public static DateTime UtcTime() {
        // Adding the stored offset to device UTC gives the estimated server UTC.
        return DateTime.UtcNow.AddMilliseconds(_serverToClientTimeDifference);
    }

    public static long UtcTimestamp() {
        return NetworkTime.DateTimeToTimeStampMilliseconds(UtcTime());
    }
	
	//
	// Perform a 32-bit byte-order swap.
	//
	static uint SwapEndianness(ulong x)
	{
	    // Only the low 32 bits of x are read; e.g. 0x11223344 becomes 0x44332211.
	    return (uint)(((x & 0x000000ff) << 24) +
	                   ((x & 0x0000ff00) <<  8) +
	                   ((x & 0x00ff0000) >>  8) +
	                   ((x & 0xff000000) >> 24));
	}
}
