/*
 * Date-and-time extensions forwarding to DateTimeHelper with fixed day-first patterns: minutes
 * only for Format, seconds included for FormatWithSeconds.
 */
using GaldeZa.Helpers;

public static class DateTimeExtension
{
    public static string Format(this DateTime value) => DateTimeHelper.Format(value, "dd/MM/yyyy HH:mm");

    public static string FormatWithSeconds(this DateTime value) => DateTimeHelper.FormatWithSeconds(value, "dd/MM/yyyy HH:mm:ss");

    public static DateTime ToDateTime(this string value) => DateTimeHelper.Parse(value);

    /// <summary>
    /// Converts ticks through DateHelper.FromTicks, the same call DateExtension.ToDate(long) makes,
    /// so both return the same value for the same number.
    /// </summary>
    public static DateTime ToDateTime(this long value) => DateHelper.FromTicks(value);

    public static DateTime ToDateTimeWithSeconds(this string value) => DateTimeHelper.ParseWithSeconds(value);

    public static bool IsDateTime(this string value) => DateTimeHelper.IsDateTime(value);

    public static bool IsDateTimeWithSeconds(this string value) => DateTimeHelper.IsDateTimeWithSeconds(value);

    public static DateTime RemoveMilliseconds(this DateTime value) => DateTimeHelper.RemoveMilliseconds(value);
}
