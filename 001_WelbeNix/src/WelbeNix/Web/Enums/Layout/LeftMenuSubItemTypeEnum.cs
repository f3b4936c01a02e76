/*
 * Three byte-backed sub-item kinds numbered 1 to 3; a zero default matches no member.
 */
namespace WelbeNix.Web.Enums.Layout
{
    public enum LeftMenuSubItemTypeEnum : byte
    {
        Title = 1,

        Link = 2,

        ExternalLink = 3
    }
}
