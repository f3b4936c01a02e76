using Microsoft.AspNetCore.Components;

namespace WelbeNix.Web.Components.Shared.FormGroup;

/// <summary>
/// Enveloppe d'un champ de saisie : le libellé, l'astérisque des champs obligatoires, puis le champ.
/// Quand Visible est faux, seul le champ est rendu.
/// </summary>
public partial class FormGroup
{
    #region Fields

    [Parameter]
    public string CssClass { get; set; } = string.Empty;

    [Parameter]
    public bool IsRequired { get; set; }

    [Parameter]
    public string LabelText { get; set; } = string.Empty;

    [Parameter]
    public bool Visible { get; set; } = true;

    [Parameter]
    public RenderFragment ChildContent { get; set; } = default!;

    #endregion
}
