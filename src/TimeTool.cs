/*
 * Converts between Unix-second timestamps and DateTime values measured from the local-time epoch.
 */
using System;
using UnityEngine;

public class TimeTool
{
    /// <summary>
    /// 时间戳转DateTime
    /// </summary>
    /// <param name="timeStamp"></param>
    /// <returns></returns>
    public static DateTime TimestampToDateTime(string timeStamp)
    {
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        // Appending seven zeros multiplies the seconds by 10^7, turning them into DateTime ticks.
        // For example, "60" becomes 600000000 ticks, which is one minute. Non-numeric input makes
        // long.Parse throw.
        long lTime = long.Parse(timeStamp + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);
        return dtStart.Add(toNow);
    }
    /// <summary>
    /// DateTime转时间戳
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public static long DateTimeToTimestamp(DateTime time)
    {
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        // Fractional seconds are truncated by the cast to long.
        long t = (long)(time - dtStart).TotalSeconds;
        return t;
    }
}
