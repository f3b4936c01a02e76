/*
 * Three byte-backed notification icons numbered 1 to 3; a zero default matches no member.
 */
namespace GaldeZa.Enums
{
    public enum NotificationIconEnum : byte
    {
        Warning = 1,

        Check = 2,

        Error = 3
    }
}
