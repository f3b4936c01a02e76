/*
 * Int32 extensions forwarding to Int32Helper: formatting, checking and parsing text with
 * allowNegative defaulting to true and emptyValue to 0, plus conversion to other integer widths.
 */
using GaldeZa.Helpers;

public static class Int32Extension
{
    #region Format

    public static string Format(this int value) => Int32Helper.Format(value);

    public static string FormatEmpty(this int value, int emptyValue = 0) => Int32Helper.FormatEmpty(value, emptyValue);

    #endregion

    #region Is

    public static bool IsInt32(this string value, bool allowNegative = true) => Int32Helper.IsInt32(value, allowNegative);

    public static bool IsInt32Exact(this string value, bool allowNegative = true) => Int32Helper.IsInt32Exact(value, allowNegative);

    #endregion

    #region To

    public static int ToInt32(this string value, bool allowNegative = true) => Int32Helper.Parse(value, allowNegative);

    public static int ToInt32Exact(this string value, bool allowNegative = true) => Int32Helper.ParseExact(value, allowNegative);

    public static int ToInt16(this int value) => Int32Helper.ToInt16(value);

    public static long ToInt64(this int value) => Int32Helper.ToInt64(value);

    #endregion

    #region Excel

    /// <summary>
    /// Has no this modifier, so it is called as Int32Extension.ToColumnName(n) rather than on an
    /// int value.
    /// </summary>
    public static string ToColumnName(int number) => Int32Helper.ToColumnName(number);

    #endregion
}
