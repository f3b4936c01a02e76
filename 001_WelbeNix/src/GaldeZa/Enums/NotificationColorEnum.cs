/*
 * Four byte-backed notification colours numbered 1 to 4; a zero default matches no member.
 */
namespace GaldeZa.Enums
{
    public enum NotificationColorEnum : byte
    {
        OrangeLight = 1,
        Green = 2,
        Blue = 3,
        Grey = 4
    }
}
