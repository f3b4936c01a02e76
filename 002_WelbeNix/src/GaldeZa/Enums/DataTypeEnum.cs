/*
 * Unknown (0) has no entry in any of DataType's lookup dictionaries.
 */
namespace GaldeZa.Enums;

public enum DataTypeEnum : byte
{
    Unknown = 0,
    Byte = 1,
    Short = 2,
    Int = 3,
    Long = 4,
    Decimal = 5,
    Bool = 6,
    String = 7,
    Guid = 8,
    Date = 9,
    DateTime = 10
}
