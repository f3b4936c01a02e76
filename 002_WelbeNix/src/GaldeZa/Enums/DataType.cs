/*
 * Lookup tables keyed by DataTypeEnum give each type its .NET type, its default format string and
 * its default alignment. GetBooleanTextValue picks a bool's display text from a "false|true"
 * format and falls back to the Bool entry of DataTypeToDataFormat. Unknown has no entry in any
 * table, so indexing a table with it throws KeyNotFoundException.
 */
namespace GaldeZa.Enums;

public static class DataType
{
    /// <summary>
    /// Only the first two pipe-separated parts count: "Non|Oui" with true gives "Oui", and "A|B|C"
    /// with false gives "A". A blank format or one without a pipe uses "Non|Oui".
    /// </summary>
    public static string GetBooleanTextValue(bool value, string dataFormat)
    {
        string[] texts;

        if (!string.IsNullOrWhiteSpace(dataFormat) && dataFormat.Contains('|'))
        {
            texts = dataFormat.Split('|');
        }
        else
        {
            texts = DataTypeToDataFormat[DataTypeEnum.Bool].Split('|');
        }

        return value ? texts[1] : texts[0];
    }

    public static readonly Dictionary<DataTypeEnum, Type> DataTypeToDotNet = new()
    {
        { DataTypeEnum.Byte, typeof(byte) },
        { DataTypeEnum.Short, typeof(short) },
        { DataTypeEnum.Int, typeof(int) },
        { DataTypeEnum.Long, typeof(long) },
        { DataTypeEnum.Decimal, typeof(decimal) },
        { DataTypeEnum.Bool, typeof(bool) },
        { DataTypeEnum.String, typeof(string) },
        { DataTypeEnum.Guid, typeof(Guid) },
        { DataTypeEnum.Date, typeof(DateTime) },
        { DataTypeEnum.DateTime, typeof(DateTime) }
    };

    /// <summary>
    /// The reverse map has no Date key, so typeof(DateTime) always maps back to DateTime, never to
    /// Date.
    /// </summary>
    public static readonly Dictionary<Type, DataTypeEnum> DotNetToDataType = new()
    {
        { typeof(byte), DataTypeEnum.Byte },
        { typeof(short), DataTypeEnum.Short },
        { typeof(int), DataTypeEnum.Int },
        { typeof(long), DataTypeEnum.Long },
        { typeof(decimal), DataTypeEnum.Decimal },
        { typeof(bool), DataTypeEnum.Bool },
        { typeof(string), DataTypeEnum.String },
        { typeof(Guid), DataTypeEnum.Guid },
        { typeof(DateTime), DataTypeEnum.DateTime }
    };

    /// <summary>
    /// These are custom .NET format strings; for example, Decimal 1234.5 prints as 1,234.50 when
    /// the culture's group separator is a comma.
    /// </summary>
    public static readonly Dictionary<DataTypeEnum, string> DataTypeToDataFormat = new()
    {
        { DataTypeEnum.Byte, "#0" },
        { DataTypeEnum.Short, "#,##0" },
        { DataTypeEnum.Int, "#,##0" },
        { DataTypeEnum.Long, "#,##0" },
        { DataTypeEnum.Decimal, "#,##0.00" },
        { DataTypeEnum.Bool, "Non|Oui" },
        { DataTypeEnum.String, string.Empty },
        { DataTypeEnum.Guid, string.Empty },
        { DataTypeEnum.Date, "dd/MM/yyyy" },
        { DataTypeEnum.DateTime, "dd/MM/yyyy HH:mm" }
    };

    public static readonly Dictionary<DataTypeEnum, HorizontalAlignmentEnum> DataTypeToHorizontalAlignment = new()
    {
        { DataTypeEnum.Byte, HorizontalAlignmentEnum.Right },
        { DataTypeEnum.Short, HorizontalAlignmentEnum.Right },
        { DataTypeEnum.Int, HorizontalAlignmentEnum.Right },
        { DataTypeEnum.Long, HorizontalAlignmentEnum.Right },
        { DataTypeEnum.Decimal, HorizontalAlignmentEnum.Right },
        { DataTypeEnum.Bool, HorizontalAlignmentEnum.Center },
        { DataTypeEnum.String, HorizontalAlignmentEnum.Left },
        { DataTypeEnum.Guid, HorizontalAlignmentEnum.Left },
        { DataTypeEnum.Date, HorizontalAlignmentEnum.Left },
        { DataTypeEnum.DateTime, HorizontalAlignmentEnum.Left }
    };
}
