/*
 * Turns an alignment into lowercase CSS text and can add a prefix for a class name; for example,
 * Right with "text-" gives "text-right". Default gives an empty text, which leaves only the
 * prefix.
 */
namespace GaldeZa.Enums;

public static class HorizontalAlignment
{
    public static string ToString(HorizontalAlignmentEnum horizontalAlignment)
    {
        return horizontalAlignment switch
        {
            HorizontalAlignmentEnum.Left => "left",
            HorizontalAlignmentEnum.Center => "center",
            HorizontalAlignmentEnum.Right => "right",
            _ => string.Empty,
        };
    }

    public static string ToCssClass(HorizontalAlignmentEnum horizontalAlignment, string prefix = "")
    {
        return $"{prefix}{ToString(horizontalAlignment)}";
    }
}
