/*
 * Byte-backed, with a single member NotUsed equal to 1.
 */
namespace GaldeZa.Enums;

public enum ConfigIntEnum : byte
{
    NotUsed = 1
}
