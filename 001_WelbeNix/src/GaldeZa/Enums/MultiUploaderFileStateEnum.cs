/*
 * Byte-backed upload states numbered 1 to 5; a zero default matches no member.
 */
namespace GaldeZa.Enums
{
    public enum MultiUploaderFileStateEnum : byte
    {
        None = 1,

        Pending = 2,

        Uploading = 3,

        Uploaded = 4,

        Error = 5
    }
}
