/*
 * Describes one left menu entry: short and large titles and CSS classes, a link, an active flag,
 * and an ordered list of sub-items. Callers build the sub-item list through three helpers, each
 * appending one LeftMenuSubItem tagged with its own type.
 */
using System.Collections.Generic;

using WelbeNix.Web.Enums.Layout;

namespace WelbeNix.Web.Models.Layout
{
    public class LeftMenuItem
    {
        public string ShortCssClass { get; set; } = string.Empty;

        public string ShortActiveCssClass { get; set; } = string.Empty;

        public string ShortTitleText { get; set; } = string.Empty;

        public string LargeTitleText { get; set; } = string.Empty;

        public string LargeCssClass { get; set; } = string.Empty;

        public string Href { get; set; } = string.Empty;

        public bool IsActive { get; set; } = false;

        /// <summary>
        /// The helpers only append, so sub-items stay in the order they were added, and nothing
        /// drops duplicates.
        /// </summary>
        public List<LeftMenuSubItem> LeftMenuSubItems { get; set; } = new List<LeftMenuSubItem>();

        public void AddSubItemTitle(string titleText, string cssClass = "")
        {
            // Href is not set here, so a title sub-item keeps the empty default link.
            LeftMenuSubItems.Add(new LeftMenuSubItem()
            {
                SubItemType = LeftMenuSubItemTypeEnum.Title,
                TitleText = titleText,
                CssClass = cssClass
            });
        }

        public void AddSubItemLink(string titleText, string href, string cssClass = "")
        {
            LeftMenuSubItems.Add(new LeftMenuSubItem()
            {
                SubItemType = LeftMenuSubItemTypeEnum.Link,
                TitleText = titleText,
                Href = href,
                CssClass = cssClass
            });
        }

        /// <summary>
        /// Builds the same fields as AddSubItemLink; only SubItemType differs, so any different
        /// handling depends on code that reads that type.
        /// </summary>
        public void AddSubItemExternalLink(string titleText, string href, string cssClass = "")
        {
            LeftMenuSubItems.Add(new LeftMenuSubItem()
            {
                SubItemType = LeftMenuSubItemTypeEnum.ExternalLink,
                TitleText = titleText,
                Href = href,
                CssClass = cssClass
            });
        }
    }
}
