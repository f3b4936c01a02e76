using Microsoft.AspNetCore.Components;

namespace WelbeNix.Web.Components.Shared.Popup;

/// <summary>
/// Fenêtre modale : le contenu s'affiche par-dessus la page tant que IsVisible est vrai.
/// </summary>
public partial class Popup
{
    #region Fields

    [Parameter]
    public bool IsVisible { get; set; }

    [Parameter]
    public EventCallback<bool> IsVisibleChanged { get; set; }

    [Parameter]
    public string Title { get; set; } = string.Empty;

    /// <summary>
    /// Classe CSS de largeur (ex. "col-4").
    /// </summary>
    [Parameter]
    public string Size { get; set; } = "col-4";

    [Parameter]
    public bool AllowClose { get; set; } = true;

    [Parameter]
    public EventCallback OnClose { get; set; }

    [Parameter]
    public RenderFragment ChildContent { get; set; } = default!;

    #endregion

    /// <summary>
    /// La croix de fermeture masque la fenêtre et prévient le parent.
    /// </summary>
    protected async Task CloseAsync()
    {
        IsVisible = false;
        await IsVisibleChanged.InvokeAsync(false);
        await OnClose.InvokeAsync();
    }
}
