/*
 * Shows a popup that edits one integer setting: the group and label are shown read-only, and only
 * the value can be changed. Clicking Valider runs ValidateAsync, which first checks that the value
 * input holds an Int32 and then saves through IConfigIntService. The popup closes only if both
 * steps succeed. The inputs write their changes straight into PopupContent.Content, and that same
 * object is what gets saved and passed to OnAfterSubmit. Closing sets PopupContent to null and
 * reports this to the parent through PopupContentChanged, so the next render outputs nothing.
 */
using GaldeZa.Enums;
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using WelbeNix.Common.Dto.Config;
using WelbeNix.Web.Components.Shared.InputInt32;
using WelbeNix.Web.Components.Shared.InputString;
using WelbeNix.Web.Components.Shared.Popup;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Config;

namespace WelbeNix.Web.Components.Configuration.Config;

/// <summary>
/// Edition d'un paramétrage numérique
/// </summary>
public class ConfigIntEdit : ComponentBase
{
    #region Parameters

    [Parameter]
    public EventCallback OnAfterClose { get; set; }

    [Parameter]
    public EventCallback<ConfigIntEditDto?> OnAfterSubmit { get; set; }

    [Parameter]
    public EventCallback<PopupContent<ConfigIntEditDto?>> PopupContentChanged { get; set; }

    #endregion

    #region Injects

    [Inject] private IJavascriptService JavascriptService { get; set; } = null!;
    [Inject] private IValidationService ValidationService { get; set; } = null!;

    [Inject] private IConfigIntService ConfigIntService { get; set; } = null!;

    #endregion

    /// <summary>
    /// Bound two-way through PopupContentChanged. While it or its Content is null, BuildRenderTree
    /// outputs nothing, and Close sets it to null.
    /// </summary>
    [Parameter]
    public PopupContent<ConfigIntEditDto?>? PopupContent { get; set; }

    #region Controles

    protected InputString ConfigIntGroupeNomInputString { get; set; } = null!;

    protected InputString ConfigIntNomInputString { get; set; } = null!;

    /// <summary>
    /// Assigned by the reference capture in BuildRenderTree, so it stays null until the popup has
    /// rendered once. CheckAsync hands it to the Int32 rule.
    /// </summary>
    protected InputInt32 ConfigIntValeurInputInt32 { get; set; } = null!;

    #endregion

    /// <summary>
    /// Validation complète
    /// </summary>
    protected async Task ValidateAsync()
    {
        // When the check or the save fails, the popup stays open with the entered value, so the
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
        // Saving is skipped when validation fails, so the service never receives a value that
        // failed the Int32 rule.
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

        ValidationService.AddRule(ValidationInputInt32Rule.TestEnum.IsInt32, ConfigIntValeurInputInt32);

        return await ValidationService.CheckAsync();
    }

    /// <summary>
    /// Sauvegarde
    /// </summary>
    private async Task<bool> SaveAsync()
    {
        // The Content is sent exactly as the inputs left it. The returned result is read only for
        // IsOk and Message.
        GenericContentResult<ConfigIntEditDto?> x = await ConfigIntService.SaveConfigIntEditDtoAsync(PopupContent!.Content);
        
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

        ValidationService.RemoveAllErrorAsync();
        
        OnAfterClose.InvokeAsync();
    }

    /// <summary>
    /// Rendu du PopUp
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Nothing renders while there is no object to edit, which is how a closed popup
        // disappears. The null-forgiving accesses inside the child content rely on this guard.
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
            content.AddComponentParameter(12, "Value", PopupContent!.Content!.ConfigIntGroupeNom);
            content.AddComponentParameter(13, "ValueChanged", EventCallback.Factory.Create<string>(this, value => PopupContent!.Content!.ConfigIntGroupeNom = value));
            content.AddComponentReferenceCapture(14, reference => ConfigIntGroupeNomInputString = (InputString)reference);
            content.CloseComponent();
            content.AddMarkupContent(15, "\r\n            ");

            content.OpenComponent<InputString>(16);
            content.AddComponentParameter(17, "LabelText", "Libellé");
            content.AddComponentParameter(18, "MaxLength", (int?)100);
            content.AddComponentParameter(19, "IsReadOnly", true);
            content.AddComponentParameter(20, "Value", PopupContent!.Content!.ConfigIntNom);
            content.AddComponentParameter(21, "ValueChanged", EventCallback.Factory.Create<string>(this, value => PopupContent!.Content!.ConfigIntNom = value));
            content.AddComponentReferenceCapture(22, reference => ConfigIntNomInputString = (InputString)reference);
            content.CloseComponent();
            content.AddMarkupContent(23, "\r\n            ");

            content.OpenComponent<InputInt32>(24);
            content.AddComponentParameter(25, "LabelText", "Valeur");
            content.AddComponentParameter(26, "IsRequired", true);
            // ValueChanged writes straight into the DTO, so SaveAsync sends whatever this input
            // last reported.
            content.AddComponentParameter(27, "Value", PopupContent!.Content!.ConfigIntValeur);
            content.AddComponentParameter(28, "ValueChanged", EventCallback.Factory.Create<int>(this, value => PopupContent!.Content!.ConfigIntValeur = value));
            content.AddComponentReferenceCapture(29, reference => ConfigIntValeurInputInt32 = (InputInt32)reference);
            content.CloseComponent();
            content.AddMarkupContent(30, "\r\n\r\n            ");

            content.OpenElement(31, "aside");
            content.AddAttribute(32, "class", "row margin-none justify-right");
            content.OpenElement(33, "a");
            // Because the EventCallback is created with this component as receiver, the component
            // re-renders after ValidateAsync completes.
            content.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateAsync));
            content.AddAttribute(35, "class", "btn bg-orange-light ico-tick-white mr-0");
            content.AddContent(36, "Valider");
            content.CloseElement();
            content.CloseElement();

            content.CloseElement();
        }));
        builder.CloseComponent();
    }
}
