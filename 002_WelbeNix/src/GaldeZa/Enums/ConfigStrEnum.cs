/*
 * Byte-backed keys SupportOasis, SupportObvorio and SupportChat, numbered 1 to 3.
 */
namespace GaldeZa.Enums;

public enum ConfigStrEnum : byte
{
    SupportOasis = 1,
    SupportObvorio = 2,
    SupportChat = 3
}
