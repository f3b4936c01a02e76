/*
 * Control characters as one-character strings, the CR+LF pair, and the _x000D_ escape text used in
 * Excel files.
 */
namespace GaldeZa.Constants;

public static class StringConstants
{
    public const string CarriageReturn = "\r";
    public const string LineFeed = "\n";
    public const string CarriageReturnAndLineFeed = "\r\n";
    public const string Tab = "\t";
    public const string VerticalTab = "\v";
    public const string NullChar = "\0";

    // For Excel file
    public const string ExcelLineFeed = "_x000D_";
}
