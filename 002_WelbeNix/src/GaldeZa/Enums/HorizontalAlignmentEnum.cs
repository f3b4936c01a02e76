/*
 * Default (0) renders as an empty string in HorizontalAlignment.ToString.
 */
namespace GaldeZa.Enums;

public enum HorizontalAlignmentEnum : byte
{
    Default = 0,
    Left = 1,
    Center = 2,
    Right = 3
}
