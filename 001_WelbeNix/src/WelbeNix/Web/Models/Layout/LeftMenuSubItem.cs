/*
 * Holds one left menu sub-item; a new instance is a Title with empty text, link and CSS class.
 */
using WelbeNix.Web.Enums.Layout;

namespace WelbeNix.Web.Models.Layout
{
    public class LeftMenuSubItem
    {
        public LeftMenuSubItemTypeEnum SubItemType { get; set; } = LeftMenuSubItemTypeEnum.Title;

        public string TitleText { get; set; } = string.Empty;

        public string Href { get; set; } = string.Empty;

        public string CssClass { get; set; } = string.Empty;
    }
}
