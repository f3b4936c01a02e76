/*
 * Long-integer extensions forwarding to Int64Helper: formatting, checking and parsing text with
 * allowNegative defaulting to true and emptyValue to 0, plus narrowing to byte, short and int.
 */
using GaldeZa.Helpers;

public static class Int64Extension
{
    #region Format

    public static string Format(this long value) => Int64Helper.Format(value);

    public static string FormatEmpty(this long value, long emptyValue = 0) => Int64Helper.FormatEmpty(value, emptyValue);

    #endregion

    #region Is

    public static bool IsInt64(this string value, bool allowNegative = true) => Int64Helper.IsInt64(value, allowNegative);

    public static bool IsInt64Exact(this string value, bool allowNegative = true) => Int64Helper.IsInt64Exact(value, allowNegative);

    #endregion

    #region To

    public static long ToInt64(this string value, bool allowNegative = true) => Int64Helper.Parse(value, allowNegative);

    public static long ToInt64Exact(this string value, bool allowNegative = true) => Int64Helper.ParseExact(value, allowNegative);

    /// <summary>
    /// Narrowing is left entirely to Int64Helper, which decides what happens when the value does
    /// not fit the smaller type.
    /// </summary>
    public static byte ToByte(this long value) => Int64Helper.ToByte(value);

    public static short ToInt16(this long value) => Int64Helper.ToInt16(value);

    public static int ToInt32(this long value) => Int64Helper.ToInt32(value);

    #endregion
}
