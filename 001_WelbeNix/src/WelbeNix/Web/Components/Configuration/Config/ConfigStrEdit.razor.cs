/*
 * Shows a popup that edits one text setting, choosing the value editor from ConfigStrTypeId: a
 * single-line input for SingleLine, a multi-line input for Multiline and a CkEditor for Html. The
 * group and label are shown read-only. Clicking Valider runs ValidateAsync, which checks the
 * value, saves it through IConfigStrService and closes the popup only if both steps succeed. The
 * inputs write directly into PopupContent.Content, and that object is what gets saved and passed
 * to OnAfterSubmit. Closing sets PopupContent to null and reports this through
 * PopupContentChanged, after which the component renders nothing.
 */
using GaldeZa.Enums;
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using WelbeNix.Common.Dto.Config;
using WelbeNix.Web.Components.Shared.CkEditor;
using WelbeNix.Web.Components.Shared.InputMultiline;
using WelbeNix.Web.Components.Shared.InputString;
using WelbeNix.Web.Components.Shared.Popup;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Config;

namespace WelbeNix.Web.Components.Configuration.Config;

/// <summary>
/// Edition d'un paramétrage de type texte
/// </summary>
public class ConfigStrEdit : ComponentBase
{
    #region Parameters

    [Parameter]
    public EventCallback OnAfterClose { get; set; }

    [Parameter]
    public EventCallback<ConfigStrEditDto?> OnAfterSubmit { get; set; }

    [Parameter]
    public EventCallback<PopupContent<ConfigStrEditDto?>> PopupContentChanged { get; set; }

    #endregion

    #region Injects

    [Inject] private IJavascriptService JavascriptService { get; set; } = null!;
    [Inject] private IValidationService ValidationService { get; set; } = null!;

    [Inject] private IConfigStrService ConfigStrService { get; set; } = null!;

    #endregion

    /// <summary>
    /// Bound two-way through PopupContentChanged. While it or its Content is null, BuildRenderTree
    /// outputs nothing, and Close sets it to null.
    /// </summary>
    [Parameter]
    public PopupContent<ConfigStrEditDto?>? PopupContent { get; set; }

    #region Controles

    protected InputString ConfigStrGroupeNomInputString { get; set; } = null!;

    protected InputString ConfigStrNomInputString { get; set; } = null!;

    /// <summary>
    /// During render, only the value control that matches ConfigStrTypeId is captured here or in
    /// the next two properties. The other two stay null, so code must not assume any of them is set
    /// without checking the type.
    /// </summary>
    protected InputString ConfigStrValeurInputString { get; set; } = null!;

    protected InputMultiline ConfigStrValeurInputMultiline { get; set; } = null!;

    protected CkEditor ConfigStrValeurCkEditor { get; set; } = null!;

    #endregion

    /// <summary>
    /// Validation complète
    /// </summary>
    protected async Task ValidateAsync()
    {
        // When the check or the save fails, the popup stays open with the entered text, so the
        // user can correct it and try again.
        if (!(await SubmitAsync()))
            return;

        Close();
    }

    /// <summary>
    /// Validation du formulaire
    /// </summary>
    protected async Task<bool> SubmitAsync()
    {
        // Saving is skipped when validation fails, so an empty SingleLine or Multiline value never
        // reaches the service.
        if (!(await CheckAsync()))
            return false;

        if (!(await SaveAsync()))
            return false;

        return true;
    }

    /// <summary>
    /// Controle avant sauvegarde
    /// </summary>
    private async Task<bool> CheckAsync()
    {
        // Clearing first means the check runs only the rule added below, not rules left in the
        // service by an earlier call.
        ValidationService.Rules.Clear();

        // Each rule targets the same control that BuildRenderTree chose for this type, so the
        // captured reference is set. For Html, or for any other type, no rule is added and
        // CheckAsync runs with an empty rule list.
        if (PopupContent!.Content!.ConfigStrTypeId == ConfigStrTypeEnum.SingleLine)
        {
            ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty, ConfigStrValeurInputString);
        }
        else if (PopupContent!.Content!.ConfigStrTypeId == ConfigStrTypeEnum.Multiline)
        {
            ValidationService.AddRule(ValidationInputMultilineRule.TestEnum.ValueNotEmpty, ConfigStrValeurInputMultiline);
        }

        return await ValidationService.CheckAsync();
    }

    /// <summary>
    /// Sauvegarde
    /// </summary>
    private async Task<bool> SaveAsync()
    {
        // The Content is sent exactly as the inputs left it. The returned result is read only for
        // IsOk and Message.
        GenericContentResult<ConfigStrEditDto?> x = await ConfigStrService.SaveConfigStrEditDtoAsync(PopupContent!.Content);

        if (!x.IsOk)
        {
            await JavascriptService.ShowNotificationAsync(x.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            return false;
        }

        // Callers receive the edited object that was sent, not the content carried by the service
        // result.
        await OnAfterSubmit.InvokeAsync(PopupContent!.Content);

        return true;
    }

    /// <summary>
    /// Fermeture du PopUp
    /// </summary>
    protected void Close()
    {
        // The parent receives null here, so a parent bound to PopupContent drops the popup on its
        // next render.
        PopupContent = null;
        PopupContentChanged.InvokeAsync(PopupContent);

        // Validation messages left by a failed attempt are removed when the popup closes.
        ValidationService.RemoveAllErrorAsync();

        OnAfterClose.InvokeAsync();
    }

    /// <summary>
    /// Rendu du PopUp
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Nothing renders while there is no object to edit. The null-forgiving accesses inside the
        // child content rely on this guard.
        if (PopupContent == null || PopupContent.Content == null)
            return;

        // The sequence numbers are fixed literals so that Blazor's diff can match each frame to
        // the same source position on every render.
        builder.OpenComponent<Shared.Popup.Popup>(0);
        builder.AddComponentParameter(1, "IsVisible", PopupContent.IsVisible);
        builder.AddComponentParameter(2, "Title", PopupContent.Title);
        builder.AddComponentParameter(3, "Size", PopupContent.Size);
        builder.AddComponentParameter(4, "AllowClose", PopupContent.AllowClose);
        // The popup's own close action runs the same teardown as a successful validation.
        builder.AddComponentParameter(5, "OnClose", EventCallback.Factory.Create(this, Close));
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(content =>
        {
            content.OpenElement(7, "article");

            content.OpenComponent<InputString>(8);
            content.AddComponentParameter(9, "LabelText", "Groupe");
            content.AddComponentParameter(10, "MaxLength", (int?)100);
            content.AddComponentParameter(11, "IsReadOnly", true);
            content.AddComponentParameter(12, "Value", PopupContent!.Content!.ConfigStrGroupeNom);
            content.AddComponentParameter(13, "ValueChanged", EventCallback.Factory.Create<string>(this, value => PopupContent!.Content!.ConfigStrGroupeNom = value));
            content.AddComponentReferenceCapture(14, reference => ConfigStrGroupeNomInputString = (InputString)reference);
            content.CloseComponent();
            content.AddMarkupContent(15, "\r\n\r\n            ");

            content.OpenComponent<InputString>(16);
            content.AddComponentParameter(17, "LabelText", "Libellé");
            content.AddComponentParameter(18, "IsReadOnly", true);
            content.AddComponentParameter(19, "MaxLength", (int?)100);
            content.AddComponentParameter(20, "Value", PopupContent!.Content!.ConfigStrNom);
            content.AddComponentParameter(21, "ValueChanged", EventCallback.Factory.Create<string>(this, value => PopupContent!.Content!.ConfigStrNom = value));
            content.AddComponentReferenceCapture(22, reference => ConfigStrNomInputString = (InputString)reference);
            content.CloseComponent();

            // Each branch uses its own range of sequence numbers: 23–28 for SingleLine, 29–34 for
            // Multiline and 35–43 for Html. If the type changes, for example from SingleLine to
            // Multiline, the diff therefore sees a different component at 29 rather than updating
            // the InputString at 23.
            if (PopupContent!.Content!.ConfigStrTypeId == ConfigStrTypeEnum.SingleLine)
            {
                content.OpenComponent<InputString>(23);
                content.AddComponentParameter(24, "LabelText", "Valeur");
                content.AddComponentParameter(25, "IsRequired", true);
                content.AddComponentParameter(26, "Value", PopupContent!.Content!.ConfigStrValeur);
                content.AddComponentParameter(27, "ValueChanged", EventCallback.Factory.Create<string>(this, value => PopupContent!.Content!.ConfigStrValeur = value));
                content.AddComponentReferenceCapture(28, reference => ConfigStrValeurInputString = (InputString)reference);
                content.CloseComponent();
            }
            else if (PopupContent!.Content!.ConfigStrTypeId == ConfigStrTypeEnum.Multiline)
            {
                content.OpenComponent<InputMultiline>(29);
                content.AddComponentParameter(30, "LabelText", "Valeur");
                content.AddComponentParameter(31, "IsRequired", true);
                content.AddComponentParameter(32, "Value", PopupContent!.Content!.ConfigStrValeur);
                content.AddComponentParameter(33, "ValueChanged", EventCallback.Factory.Create<string>(this, value => PopupContent!.Content!.ConfigStrValeur = value));
                content.AddComponentReferenceCapture(34, reference => ConfigStrValeurInputMultiline = (InputMultiline)reference);
                content.CloseComponent();
            }
            else if (PopupContent!.Content!.ConfigStrTypeId == ConfigStrTypeEnum.Html)
            {
                // Only the Html branch wraps its editor in a div and passes IsInFormGroup as
                // false.
                content.OpenElement(35, "div");
                content.AddAttribute(36, "class", "mb-10");
                content.OpenComponent<CkEditor>(37);
                content.AddComponentParameter(38, "LabelText", "Valeur");
                content.AddComponentParameter(39, "IsInFormGroup", false);
                content.AddComponentParameter(40, "IsRequired", true);
                content.AddComponentParameter(41, "Value", PopupContent!.Content!.ConfigStrValeur);
                content.AddComponentParameter(42, "ValueChanged", EventCallback.Factory.Create<string>(this, value => PopupContent!.Content!.ConfigStrValeur = value));
                content.AddComponentReferenceCapture(43, reference => ConfigStrValeurCkEditor = (CkEditor)reference);
                content.CloseComponent();
                content.CloseElement();
            }

            // For a type outside the three branches, no value editor renders but the Valider
            // button still does. Saving then sends ConfigStrValeur unchanged, since no input is
            // bound to it.
            content.OpenElement(44, "aside");
            content.AddAttribute(45, "class", "row margin-none justify-right");
            content.OpenElement(46, "a");
            // Because the EventCallback is created with this component as receiver, the component
            // re-renders after ValidateAsync completes.
            content.AddAttribute(47, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateAsync));
            content.AddAttribute(48, "class", "btn bg-orange-light ico-tick-white mr-0");
            content.AddContent(49, "Valider");
            content.CloseElement();
            content.CloseElement();

            content.CloseElement();
        }));
        builder.CloseComponent();
    }
}
