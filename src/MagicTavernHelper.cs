using System;

/// <summary>
/// Unix timestamps: seconds since 1970-01-01, with the clock time read as given (a local time
/// stays local), so a day read back from a timestamp is the same calendar day.
/// </summary>
public static class MagicTavernHelper
{
    private static readonly DateTime Epoch = new DateTime(1970, 1, 1);

    public static long ConvertToUnixTimestamp(DateTime date)
    {
        return (long)(date - Epoch).TotalSeconds;
    }

    public static DateTime ConvertFromUnixTimestamp(long timestamp)
    {
        return Epoch.AddSeconds(timestamp);
    }
}
