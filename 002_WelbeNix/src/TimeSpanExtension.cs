/*
 * Time extensions forwarding to TimeSpanHelper for formatting, checking and parsing text, with or
 * without seconds.
 */
using GaldeZa.Helpers;

public static class TimeSpanExtension
{
    public static string Format(this TimeSpan value) => TimeSpanHelper.Format(value);

    /// <summary>
    /// Always passes 0 as the helper's second argument, so callers cannot choose another empty
    /// value, unlike the numeric FormatEmpty extensions.
    /// </summary>
    public static string FormatEmpty(this TimeSpan value) => TimeSpanHelper.FormatEmpty(value, 0);

    public static string FormatWithSeconds(this TimeSpan value) => TimeSpanHelper.FormatWithSeconds(value);

    public static bool IsTime(this string value) => TimeSpanHelper.IsTime(value);

    public static bool IsTimeWithSeconds(this string value) => TimeSpanHelper.IsTimeWithSeconds(value);

    public static TimeSpan ToTimeSpan(this string value) => TimeSpanHelper.FromString(value);

    public static TimeSpan ToTimeSpanWithSeconds(this string value) => TimeSpanHelper.FromStringWithSeconds(value);

}
