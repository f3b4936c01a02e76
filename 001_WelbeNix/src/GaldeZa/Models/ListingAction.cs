/*
 * Describes the row actions of a listing, each with a name, CSS class and tooltip, and sizes the
 * action column from how many actions there are.
 */
namespace GaldeZa.Models
{
    public class ListingAction
    {
        public string ActionName { get; set; } = string.Empty;
        public string CssClass { get; set; } = string.Empty;
        public string ToolTip { get; set; } = string.Empty;

        public ListingAction()
        {

        }
        public ListingAction(string actionName, string cssClass = "", string toolTip = "")
        {
            ActionName = actionName;
            // Null class or tooltip arguments become empty strings.
            CssClass = cssClass is not null ? cssClass : string.Empty;
            ToolTip = toolTip is not null ? toolTip : string.Empty;
        }
    }

    public class ListingActionList : List<ListingAction>
    {
        public ListingAction Add(string actionName, string cssClass = "", string toolTip = "")
        {
            ListingAction listingAction = new ListingAction(actionName, cssClass, toolTip);
            Add(listingAction);
            return listingAction;
        }

        public string GetColumnWidthInCssPixel()
        {
            // Allows 25px per action plus 5px: 3 actions give "80px", and none gives "0px".
            return (Count > 0 ? (Count * 25 + 5).ToString() : "0") + "px";
        }
    }
}
