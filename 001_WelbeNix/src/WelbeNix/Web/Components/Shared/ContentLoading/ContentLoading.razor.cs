using Microsoft.AspNetCore.Components;

namespace WelbeNix.Web.Components.Shared.ContentLoading;

/// <summary>
/// Indicateur de chargement affiché à la place d'un contenu pas encore reçu.
/// </summary>
public partial class ContentLoading
{
    [Parameter]
    public string CssClass { get; set; } = string.Empty;
}
