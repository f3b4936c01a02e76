/*
 * Decimal extensions forwarding to DecimalHelper for display, validation, parsing, JavaScript and
 * XML text, and rounding.
 */
using GaldeZa.Helpers;

public static class DecimalExtension
{
    /// <summary>
    /// Unless the caller gives them, precision is 2 and FormatEmpty's emptyValue is 0; these
    /// defaults are set here and passed to the helper explicitly.
    /// </summary>
    public static string Format(this decimal value, int precision = 2) => DecimalHelper.Format(value, precision);

    public static string FormatEmpty(this decimal value, decimal emptyValue = 0, int precision = 2) => DecimalHelper.FormatEmpty(value, emptyValue, precision);

    /// <summary>
    /// allowNegative is true unless a caller passes false, the same default ToDecimal uses, so a
    /// check and the parse after it agree by default.
    /// </summary>
    public static bool IsDecimal(this string value, bool allowNegative = true) => DecimalHelper.IsDecimal(value, allowNegative);

    public static decimal ToDecimal(this string value, bool allowNegative = true, int precision = 2) => DecimalHelper.Parse(value, allowNegative, precision);

    #region Javascript

    public static string ToJs(this decimal value) => DecimalHelper.ToJs(value);

    public static string ToXml(this decimal value) => DecimalHelper.ToXml(value);

    #endregion

    #region Round

    public static decimal Round(this decimal value, int precision = 2) => DecimalHelper.Round(value, precision);

    #endregion
}
