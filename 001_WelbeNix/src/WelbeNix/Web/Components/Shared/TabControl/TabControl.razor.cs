/*
 * Holds the pages of a tab set, which register themselves through AddPageAsync, and tracks which
 * one is active. The first page to register becomes active at once, and later ones only rerender
 * the control. Activating a page raises OnActiveTabPageChanged before rerendering. Template picks
 * the CSS classes for the header style.
 */
using Microsoft.AspNetCore.Components;

namespace WelbeNix.Web.Components.Shared.TabControl;

public partial class TabControl
{
    public enum TemplateEnum : short
    {
        GreyWithTopBorder = 1,
        WhiteWithTopBorder = 2,
        GreyWithBottomBorder = 3,
        WhiteWithBottomBorder = 4
    }

    [Parameter]
    public EventCallback<TabPage> OnActiveTabPageChanged { get; set; }

    [Parameter]
    public RenderFragment ChildContent { get; set; }

    #region Fields

    [Parameter]
    public TabPage? ActiveTabPage { get; set; }

    [Parameter]
    public List<TabPage> TabPages { get; set; }

    [Parameter]
    public bool UseValidate { get; set; }

    [Parameter]
    public bool UseColons { get; set; }

    [Parameter]
    public string CssClass { get; set; }

    [Parameter]
    public TemplateEnum Template { get; set; }

    #endregion

    #region Constructors

    public TabControl()
    {
        ActiveTabPage = null;
        TabPages = [];
        UseValidate = false;
        UseColons = false;
        CssClass = string.Empty;
        Template = TemplateEnum.GreyWithTopBorder;
    }

    #endregion

    #region Methods

    internal async Task AddPageAsync(TabPage tabPage)
    {
        TabPages.Add(tabPage);

        if (TabPages.Count == 1)
        {
            // Index 0 is the page just added, so the first registered page is active without any
            // click.
            await SetPageAsync(0);
        }
        else
        {
            StateHasChanged();
        }
    }

    public async Task SetPageAsync(int index)
    {
        // The index must lie within TabPages. Pages compare by reference, so picking the active
        // page again raises no event and causes no rerender.
        if (ActiveTabPage == null || ActiveTabPage != TabPages[index])
        {
            ActiveTabPage = TabPages[index];
            await OnActiveTabPageChanged.InvokeAsync(ActiveTabPage);
            StateHasChanged();
        }
    }

    protected string TemplateToCssClass()
    {
        // Values outside the four members, such as a cast 0, give no class.
        return Template switch
        {
            TemplateEnum.GreyWithTopBorder => "bg-grey-light border-top",
            TemplateEnum.WhiteWithTopBorder => "border-top",
            TemplateEnum.GreyWithBottomBorder => "bg-grey-light border-bottom",
            TemplateEnum.WhiteWithBottomBorder => "border-bottom",
            _ => string.Empty,
        };
    }

    public void Refresh()
    {
        StateHasChanged();
    }

    public void Remove(string key)
    {
        // Keys match ignoring case under invariant rules and only the first match is removed. An
        // unknown key does nothing, and ActiveTabPage is not changed here.
        var tabPage = TabPages.Find(x => x.Key.Equals(key, StringComparison.InvariantCultureIgnoreCase));

        if (tabPage is null)
        {
            return;
        }

        TabPages.Remove(tabPage);
        Refresh();
    }

    #endregion
}
