/*
 * Shows an edit popup for an agency DTO held in PopupContent, with a company drop-down, an
 * upper-cased code field and a name field that write straight into that DTO. Clicking Valider runs
 * ValidateAsync, which chains the required-field rules, then a server check through the agency
 * service, then the save. The popup closes only if all three succeed. The injected validation
 * service holds shared state: its rule list is cleared and rebuilt on every check. Closing sets
 * PopupContent to null and passes that to the parent, after which nothing renders.
 */
using GaldeZa.Enums;
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using WelbeNix.Common.Dto.Societe;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Societe;

namespace WelbeNix.Web.Components.Configuration.Societe;

public class SocieteAgenceEdit : ComponentBase
{
    #region Parameters

    /// <summary>
    /// Raised last in Close, after the content has been cleared and the parent notified.
    /// </summary>
    [Parameter]
    public EventCallback OnAfterClose { get; set; }

    /// <summary>
    /// Receives the same DTO instance the fields edited, and only after a successful save.
    /// </summary>
    [Parameter]
    public EventCallback<SocieteAgenceEditDto> OnAfterSubmit { get; set; }

    /// <summary>
    /// Lets the parent two-way bind PopupContent; Close uses it to hand back null.
    /// </summary>
    [Parameter]
    public EventCallback<PopupContent<SocieteAgenceEditDto>> PopupContentChanged { get; set; }

    #endregion

    #region Inject

    [Inject]
    private IJavascriptService JavascriptService { get; set; }

    [Inject]
    private IValidationService ValidationService { get; set; }

    [Inject]
    private ISocieteAgenceService SocieteAgenceService { get; set; }

    #endregion

    #region Property

    /// <summary>
    /// The form renders only while this and its Content are non-null.
    /// </summary>
    [Parameter]
    public PopupContent<SocieteAgenceEditDto> PopupContent { get; set; } = null;

    /// <summary>
    /// Assigned by reference capture during render; the validation rules read these references, so
    /// they only hold a component once the form has rendered.
    /// </summary>
    protected Shared.InputString.InputString SocieteAgenceCodeInputString { get; set; }

    protected Shared.InputString.InputString SocieteAgenceNomInputString { get; set; }

    protected Shared.DropDownList.DropDownList SocieteDropDownList { get; set; }

    #endregion

    #region Method

    /// <summary>
    /// On failure the popup stays open, showing either validation errors or the save notification.
    /// </summary>
    protected async Task ValidateAsync()
    {
        if (await SubmitAsync() == false)
            return;

        Close();

    }

    /// <summary>
    /// Saving is attempted only after every check passes, so an invalid DTO never reaches
    /// SaveEditDtoAsync.
    /// </summary>
    protected async Task<bool> SubmitAsync()
    {
        if (await CheckAsync() == false)
            return false;

        if (await SaveAsync() == false)
            return false;

        return true;

    }

    private async Task<bool> CheckAsync()
    {
        // Clearing first stops rules left from an earlier attempt from being evaluated again.
        ValidationService.Rules.Clear();

        if (PopupContent?.Content is null)
        {
            // A rule whose outcome is already false makes the following CheckAsync fail with this
            // message without touching any input reference.
            ValidationService.AddRule("Une erreur d'initialisation s'est produite.", false);

            return await ValidationService.CheckAsync();
        }

        ValidationService.AddRule(ValidationDropDownListRule.TestEnum.HasSeletedItemAndNotEmpty, SocieteDropDownList);
        ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty, SocieteAgenceCodeInputString);
        ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty, SocieteAgenceNomInputString);

        // Local required-field rules run first. For example, an empty Code makes this return
        // false, and the server is never asked.
        if (await ValidationService.CheckAsync() == false)
            return false;

        GenericResult resultIsValid = await SocieteAgenceService.CheckEditDtoAsync(PopupContent.Content);

        // The earlier rules stay in the list, so the final CheckAsync evaluates them again
        // together with the server message. When the server answers OK, nothing is added.
        if (resultIsValid.IsOk == false)
            ValidationService.AddRule(resultIsValid.Message, resultIsValid.IsOk);

        return await ValidationService.CheckAsync();

    }


    private async Task<bool> SaveAsync()
    {
        // A failed save is reported as a notification rather than a validation rule, and
        // OnAfterSubmit is not raised.
        GenericContentResult<SocieteAgenceEditDto> resultSave = await SocieteAgenceService.SaveEditDtoAsync(PopupContent.Content);
        if (resultSave.IsOk == false)
        {
            await JavascriptService.ShowNotificationAsync(resultSave.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            return false;
        }

        await OnAfterSubmit.InvokeAsync(PopupContent.Content);

        return true;

    }

    protected void Close()
    {
        // Once this is null, BuildRenderTree returns early, so the popup and its fields vanish on
        // the next render.
        PopupContent = null;
        PopupContentChanged.InvokeAsync(PopupContent);

        ValidationService.RemoveAllErrorAsync();

        OnAfterClose.InvokeAsync();

    }

    #endregion

    #region Render

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Without content nothing is rendered, not even the Popup shell.
        if (PopupContent?.Content is null)
            return;

        // Passed to Popup as its ChildContent; it reads PopupContent.Content each time it renders,
        // so it shows the current DTO values.
        RenderFragment childContent = content =>
        {
            // The sequence numbers are fixed literals so the renderer's diff can match each frame
            // to the same frame on later renders.
            content.OpenElement(7, "article");

            content.OpenComponent<Shared.DropDownList.DropDownList>(8);
            content.AddComponentParameter(9, "LabelText", "Société");
            content.AddComponentParameter(10, "IsRequired", true);
            // The drop-down gets an endpoint path instead of an item list; the chosen
            // GenericStringItem is stored in Content.Societe.
            content.AddComponentParameter(11, "ApiRequestUri", "Societe/GetListOfGenericString");
            content.AddComponentParameter(12, "SelectedItem", PopupContent.Content.Societe);
            content.AddComponentParameter(13, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value => PopupContent.Content.Societe = value));
            content.AddComponentReferenceCapture(14, reference => SocieteDropDownList = (Shared.DropDownList.DropDownList)reference);
            content.CloseComponent();
            content.AddMarkupContent(15, "\r\n\r\n            ");

            content.OpenComponent<Shared.InputString.InputString>(16);
            content.AddComponentParameter(17, "LabelText", "Code");
            content.AddComponentParameter(18, "IsRequired", true);
            content.AddComponentParameter(19, "MaxLength", (int?)20);
            // UpperCase and MaxLength 20 shape the code as it is typed; the non-empty requirement
            // is enforced separately by the rule in CheckAsync.
            content.AddComponentParameter(20, "TextFormat", InputTextFormatEnum.UpperCase);
            content.AddComponentParameter(21, "Value", PopupContent.Content.SocieteAgenceCode);
            content.AddComponentParameter(22, "ValueChanged", EventCallback.Factory.Create<string>(this, value => PopupContent.Content.SocieteAgenceCode = value));
            content.AddComponentReferenceCapture(23, reference => SocieteAgenceCodeInputString = (Shared.InputString.InputString)reference);
            content.CloseComponent();
            content.AddMarkupContent(24, "\r\n\r\n            ");

            content.OpenComponent<Shared.InputString.InputString>(25);
            content.AddComponentParameter(26, "LabelText", "Nom");
            content.AddComponentParameter(27, "IsRequired", true);
            content.AddComponentParameter(28, "MaxLength", (int?)100);
            content.AddComponentParameter(29, "Value", PopupContent.Content.SocieteAgenceNom);
            content.AddComponentParameter(30, "ValueChanged", EventCallback.Factory.Create<string>(this, value => PopupContent.Content.SocieteAgenceNom = value));
            content.AddComponentReferenceCapture(31, reference => SocieteAgenceNomInputString = (Shared.InputString.InputString)reference);
            content.CloseComponent();
            content.AddMarkupContent(32, "\r\n\r\n            ");

            content.OpenElement(33, "aside");
            content.AddAttribute(34, "class", "row margin-none justify-right");
            content.OpenElement(35, "a");
            // This click is the only path that leads to SaveAsync.
            content.AddAttribute(36, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateAsync));
            content.AddAttribute(37, "class", "btn bg-orange-light ico-tick-white mr-0");
            content.AddContent(38, "Valider");
            content.CloseElement();
            content.CloseElement();

            content.CloseElement();
        };

        builder.OpenComponent<Shared.Popup.Popup>(0);
        builder.AddComponentParameter(1, "IsVisible", PopupContent.IsVisible);
        builder.AddComponentParameter(2, "Title", PopupContent.Title);
        builder.AddComponentParameter(3, "Size", PopupContent.Size);
        builder.AddComponentParameter(4, "AllowClose", PopupContent.AllowClose);
        // Closing from the popup itself also goes through Close, which clears the content and
        // notifies the parent without saving.
        builder.AddComponentParameter(5, "OnClose", EventCallback.Factory.Create(this, Close));
        builder.AddAttribute(6, "ChildContent", childContent);
        builder.CloseComponent();
    }

    #endregion

}
