namespace GaldeZa.Enums;

/// <summary>
/// The values map to the CSS keywords in HorizontalAlignment.ToString.
/// </summary>
public enum HorizontalAlignmentEnum : byte
{
    Left = 1,
    Center = 2,
    Right = 3
}
