/*
 * Turns the device's local clock into whole seconds or days since m_StartTime, and formats second
 * counts as clock text.
 */
using System;

/// <summary>
/// 时间工具（按设备的本地日历时间）
/// </summary>
public static class TimeTool
{
    private static readonly DateTime m_StartTime = new DateTime(1970, 1, 1);

    /// <summary>
    /// 当前时间的秒数
    /// </summary>
    public static int GetNowSecondsTime()
    {
        return (int)(DateTime.Now - m_StartTime).TotalSeconds;
    }

    /// <summary>
    /// 今天的天数（相邻两天相差1）
    /// </summary>
    public static int GetNowDayTimeInt()
    {
        // Date drops the time of day, so the value steps by one at local midnight.
        return (int)(DateTime.Now.Date - m_StartTime).TotalDays;
    }

    /// <summary>
    /// 秒数转显示时间
    /// </summary>
    /// <param name="time">秒数</param>
    /// <param name="isHour">是否显示小时（00:00:00），否则为00:00</param>
    public static string ConversionDisplayTime(int time, bool isHour)
    {
        TimeSpan span = TimeSpan.FromSeconds(time);
        if (isHour)
        {
            // Example: 3725 gives "01:02:05", or "62:05" without hours; hours are not wrapped at
            // 24, so 90000 gives "25:00:00".
            return $"{(int)span.TotalHours:D2}:{span.Minutes:D2}:{span.Seconds:D2}";
        }
        return $"{(int)span.TotalMinutes:D2}:{span.Seconds:D2}";
    }
}
