using Microsoft.AspNetCore.Components;

namespace WelbeNix.Web.Components.Shared.CollapseCard;

/// <summary>
/// Carte avec un titre : un clic sur l'en-tête replie ou déplie son contenu.
/// </summary>
public partial class CollapseCard
{
    #region Fields

    [Parameter]
    public string Title { get; set; } = string.Empty;

    [Parameter]
    public string CssClass { get; set; } = string.Empty;

    [Parameter]
    public RenderFragment TitleChildContent { get; set; } = default!;

    [Parameter]
    public RenderFragment ChildContent { get; set; } = default!;

    protected bool IsCollapsed { get; set; }

    #endregion

    protected void Toggle()
    {
        IsCollapsed = !IsCollapsed;
    }
}
