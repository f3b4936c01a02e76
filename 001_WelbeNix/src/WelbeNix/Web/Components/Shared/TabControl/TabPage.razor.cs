/*
 * Describes one tab: its key, header text, CSS classes, visibility and how its hidden content is
 * rendered. On initialization it adds itself to the TabControl received as a cascading value. The
 * order in which pages initialize therefore sets their order in the tab set, and the first one
 * becomes active.
 */
using Microsoft.AspNetCore.Components;

namespace WelbeNix.Web.Components.Shared.TabControl;

public partial class TabPage
{
    public enum RenderModeEnum : short
    {
        DisplayNone = 1,
        NoRendering
    }

    [CascadingParameter]
    public TabControl? Parent { get; set; }

    [Parameter]
    public RenderFragment ChildContent { get; set; } = default!;

    #region Fields

    [Parameter]
    public string Key { get; set; }

    [Parameter]
    public string Text { get; set; }

    [Parameter]
    public string TabCssClass { get; set; }

    [Parameter]
    public string ActiveTabCssClass { get; set; }

    [Parameter]
    public bool Visible { get; set; }

    [Parameter]
    public RenderModeEnum RenderMode { get; set; }

    #endregion

    #region Constructors

    public TabPage()
    {
        Key = string.Empty;
        Text = string.Empty;
        TabCssClass = string.Empty;
        ActiveTabCssClass = string.Empty;
        Visible = true;
        RenderMode = RenderModeEnum.DisplayNone;
    }

    #endregion

    protected override async Task OnInitializedAsync()
    {
        // Without a cascading TabControl the page never registers, and base initialization is
        // skipped as well.
        if (Parent == null)
        {
            return;
        }

        await Parent.AddPageAsync(this);

        await base.OnInitializedAsync();
    }
}
