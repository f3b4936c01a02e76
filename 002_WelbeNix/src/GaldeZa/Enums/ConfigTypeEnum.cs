/*
 * Byte-backed value kinds Bool, Dec, Int and Str, numbered 1 to 4.
 */
namespace GaldeZa.Enums;

public enum ConfigTypeEnum : byte
{
    Bool = 1,
    Dec = 2,
    Int = 3,
    Str = 4
}
