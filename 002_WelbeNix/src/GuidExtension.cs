/*
 * Guid extensions; ToGuid skips the helper and calls Guid.Parse, which throws FormatException on
 * malformed text.
 */
using GaldeZa.Helpers;

public static class GuidExtension
{
    public static string ToStringWithoutHypen(this Guid value)
    {
        return GuidHelper.ToStringWithoutHypen(value);
    }

    public static Guid ToGuid(this string value)
    {
        return Guid.Parse(value);
    }
}
