/*
 * Byte-backed text kinds: single line, multiline or HTML, numbered 1 to 3.
 */
namespace GaldeZa.Enums;

public enum ConfigStrTypeEnum : byte
{
    SingleLine = 1,
    Multiline = 2,
    Html = 3
}
