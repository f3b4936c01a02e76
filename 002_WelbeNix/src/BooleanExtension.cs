/*
 * Adds extension methods to bool, int, long and string, each forwarding straight to the matching
 * BooleanHelper method, so every conversion and formatting rule lives in that helper and these
 * members only provide call syntax such as flag.ToYN().
 */
using GaldeZa.Helpers;
using GaldeZa.Models;

public static class BooleanExtension
{
    public static bool ToBoolean(this int value) => BooleanHelper.ParseInt32(value);

    public static bool ToBoolean(this long value) => BooleanHelper.ParseInt64(value);

    public static int ToInt32(this bool value) => BooleanHelper.ToInt32(value);

    public static long ToInt64(this bool value) => BooleanHelper.ToInt64(value);

    public static string ToIntString(this bool value) => BooleanHelper.ToIntString(value);

    public static string ToOuiNon(this bool value) => BooleanHelper.ToOuiNon(value);

    public static string ToYN(this bool value) => BooleanHelper.ToYN(value);

    /// <summary>
    /// Because bool has no instance ToString that takes two strings, a call like
    /// flag.ToString("on", "off") binds to this extension rather than to a built-in overload.
    /// </summary>
    public static string ToString(this bool value, string trueValue, string falseValue) =>
        BooleanHelper.ToString(value, trueValue, falseValue);

    public static string ToJs(this bool value) => BooleanHelper.ToJs(value);

    public static bool Reverse(this bool value) => BooleanHelper.Reverse(value);

    public static GenericStringItem ToGenericStringItem(this bool value) => BooleanHelper.ToGenericStringItem(value);

    public static bool ToIntBoolean(this string value) => BooleanHelper.ParseIntString(value);
}
