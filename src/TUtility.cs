/*
 * Formats second counts as zero-padded clock strings and wraps a few helpers: the current Unix
 * timestamp, a day-aware countdown whose day suffix comes from LocalizationSetting key "2087", and
 * an iPhone X family check on the device type string.
 */
using System;
using System.Text;

/// <summary>
/// 工具类
/// </summary>
public static class TUtility
{
    /// <summary>
    /// 时间戳
    /// </summary>
    public static long TimestampNow
    {
        get
        {
            // Passes local time, DateTime.Now, to MagicTavernHelper for the conversion.
            return MagicTavernHelper.ConvertToUnixTimestamp(DateTime.Now);
        }
    }

    /// <summary>
    /// 得到 分钟 : 秒 => 90 => 01:30
    /// </summary>
    public static string GetTimeLED_Min(int total)
    {
        int second = total % 60;
        // Minutes are not capped at 59: 3725 gives 62 minutes and 5 seconds, shown as 62:05.
        int min = total / 60;
        return string.Format("{0}:{1}", min.ToString().PadLeft(2, '0'), second.ToString().PadLeft(2, '0'));
    }

    /// <summary>
    /// 得到 小时 : 分 : 秒 => 4230 => 01:10:30
    /// </summary>
    public static string GetTimeLED_Hour(int total)
    {
        // Hours are not capped: 90000 gives 25 hours and shows as 25:00:00.
        int hour = total / 3600;
        total = total % 3600;
        int min = total / 60;
        int second = total % 60;
        return string.Format("{0}:{1}:{2}", hour.ToString().PadLeft(2, '0'), min.ToString().PadLeft(2, '0'), second.ToString().PadLeft(2, '0'));
    }

    /// <summary>
    /// 得到 天 小时:分钟:秒钟 => 184800 => 2天 03:20:00
    /// </summary>
    public static string GetTimeLED_Day(int total)
    {
        // Negative counts are clamped to zero so no part of the result is negative.
        if (total < 0)
        {
            total = 0;
        }
        // For 184800: 184800 / 86400 = 2 days, remainder 12000; 12000 / 3600 = 3 hours, remainder
        // 1200; 1200 / 60 = 20 minutes and 0 seconds.
        int day = total / 86400;
        total = total % 86400;
        int hour = total / 3600;
        total = total % 3600;
        int min = total / 60;
        int second = total % 60;
        return string.Format("{0}{1} {2}:{3}:{4}", day, LocalizationSetting.Instance.GetString("2087"), hour.ToString().PadLeft(2, '0'), min.ToString().PadLeft(2, '0'), second.ToString().PadLeft(2, '0'));
    }
    /// <summary>
    /// 得到 天 小时:分钟:秒钟 => 184800 => 2天 .剩余天显示天数，小于天显示小时:分钟:秒钟
    /// </summary>
    public static string GetTimeLED_DayToHour(int total)
    {
        if (total < 0)
        {
            total = 0;
        }

        int day = total / 86400;

        // A count of one full day or more shows only the day number and suffix, with no time:
        // 90000 gives 1 day. Below 86400 only the clock is shown, so 3599 gives 00:59:59.
        if (day > 0)
        {
            return string.Format("{0}{1}", day, LocalizationSetting.Instance.GetString("2087"));
        }

        total = total % 86400;
        int hour = total / 3600;
        total = total % 3600;
        int min = total / 60;
        int second = total % 60;

        return string.Format("{0}:{1}:{2}", hour.ToString().PadLeft(2, '0'), min.ToString().PadLeft(2, '0'), second.ToString().PadLeft(2, '0'));
    }

    public static bool IsIphoneXSeries()
    {
        string device = WJUtils.GetDeviceType();
        // True when the device string contains any of the listed names, using case-sensitive
        // substring search.
        return (device.Contains("iPhoneX") || device.Contains("iPhoneXS") || device.Contains("iPhoneXSMax") || device.Contains("iPhoneXR"));
    }
}
