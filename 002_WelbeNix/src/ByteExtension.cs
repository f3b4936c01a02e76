/*
 * Extension wrappers that pass byte formatting, string checks and string or int conversion to
 * ByteHelper unchanged.
 */
using GaldeZa.Helpers;

public static class ByteExtension
{
    public static string Format(this byte value) => ByteHelper.Format(value);

    public static bool IsByte(this string value) => ByteHelper.IsByte(value);

    public static byte ToByte(this string value) => ByteHelper.Parse(value);

    public static byte ToByte(this int value) => ByteHelper.Parse(value);
}
