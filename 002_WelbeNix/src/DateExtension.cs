/*
 * Date-only extensions forwarding to DateHelper; FormatDate fixes the day-first pattern
 * "dd/MM/yyyy", so callers cannot pass another.
 */
using GaldeZa.Helpers;
using GaldeZa.Models;

public static class DateExtension
{
    public static string FormatDate(this DateTime value) => DateHelper.Format(value, "dd/MM/yyyy");

    public static bool IsDate(this string value) => DateHelper.IsDate(value);

    public static DateTime ToDate(this string value) => DateHelper.Parse(value);

    public static DateTime ToDate(this long value) => DateHelper.FromTicks(value);
}
