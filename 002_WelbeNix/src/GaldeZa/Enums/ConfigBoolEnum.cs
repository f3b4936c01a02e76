/*
 * Byte-backed, with a single member NotUsed equal to 1.
 */
namespace GaldeZa.Enums;

public enum ConfigBoolEnum : byte
{
    NotUsed = 1
}
