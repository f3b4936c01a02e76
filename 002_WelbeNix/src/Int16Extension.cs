/*
 * Short-integer extensions forwarding to Int16Helper for formatting, checking and parsing text,
 * and widening to int or long; the allowNegative and emptyValue defaults are supplied here and
 * passed on explicitly.
 */
using GaldeZa.Helpers;

public static class Int16Extension
{
    #region Format

    public static string Format(this short value) => Int16Helper.Format(value);

    public static string FormatEmpty(this short value, short emptyValue = 0) => Int16Helper.FormatEmpty(value, emptyValue);

    #endregion

    #region Is

    /// <summary>
    /// Each check shares its allowNegative default with the matching parse (IsInt16 with ToInt16,
    /// IsInt16Exact with ToInt16Exact), so the two agree unless one call overrides it.
    /// </summary>
    public static bool IsInt16(this string value, bool allowNegative = true) => Int16Helper.IsInt16(value, allowNegative);

    public static bool IsInt16Exact(this string value, bool allowNegative = true) => Int16Helper.IsInt16Exact(value, allowNegative);

    #endregion

    #region To

    public static short ToInt16(this string value, bool allowNegative = true) => Int16Helper.Parse(value, allowNegative);

    public static short ToInt16Exact(this string value, bool allowNegative = true) => Int16Helper.ParseExact(value, allowNegative);

    public static int ToInt32(this short value) => Int16Helper.ToInt32(value);

    public static long ToInt64(this short value) => Int16Helper.ToInt64(value);

    #endregion
}
