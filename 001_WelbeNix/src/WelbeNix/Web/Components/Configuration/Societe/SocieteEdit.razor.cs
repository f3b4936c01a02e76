/*
 * Shows an edit popup for a company DTO held in PopupContent, with an upper-cased code field and a
 * name field bound directly to that DTO. The Valider link triggers a chain: required-field rules,
 * then a server check through the company service, then the save. The popup is closed only when
 * that chain fully succeeds. The shared validation service's rules are rebuilt from scratch on
 * each attempt. Closing hands null back to the parent, and rendering then stops.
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

public class SocieteEdit : ComponentBase
{
    #region Parameters

    /// <summary>
    /// Invoked at the end of Close, once the content is null and the parent has been told.
    /// </summary>
    [Parameter]
    public EventCallback OnAfterClose { get; set; }

    /// <summary>
    /// Called with the edited DTO instance only after SaveEditDtoAsync reports success.
    /// </summary>
    [Parameter]
    public EventCallback<SocieteEditDto> OnAfterSubmit { get; set; }

    /// <summary>
    /// Two-way binding callback, which Close uses to push null back to the parent.
    /// </summary>
    [Parameter]
    public EventCallback<PopupContent<SocieteEditDto>> PopupContentChanged { get; set; }

    #endregion

    #region Inject

    [Inject]
    private IJavascriptService JavascriptService { get; set; }

    [Inject]
    private IValidationService ValidationService { get; set; }

    [Inject]
    private ISocieteService SocieteService { get; set; }

    #endregion

    #region Property

    /// <summary>
    /// The input callbacks write into Content directly, so the object passed to the service is the
    /// one the user edited.
    /// </summary>
    [Parameter]
    public PopupContent<SocieteEditDto> PopupContent { get; set; } = null;

    /// <summary>
    /// Filled by reference capture when the form renders and read by the validation rules in
    /// CheckAsync.
    /// </summary>
    protected Shared.InputString.InputString SocieteCodeInputString { get; set; }

    protected Shared.InputString.InputString SocieteNomInputString { get; set; }

    #endregion

    #region Method

    /// <summary>
    /// If SubmitAsync fails, the popup stays open so the user can correct the input.
    /// </summary>
    protected async Task ValidateAsync()
    {
        if (await SubmitAsync() == false)
            return;

        Close();

    }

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
        // Clearing removes rules from a previous click before new ones are added.
        ValidationService.Rules.Clear();

        if (PopupContent?.Content is null)
        {
            // A rule that is already false makes the next CheckAsync fail and show the
            // initialization message.
            ValidationService.AddRule("Une erreur d'initialisation s'est produite.", false);

            return await ValidationService.CheckAsync();
        }

        ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty, SocieteCodeInputString);
        ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty, SocieteNomInputString);

        // If the code or name is empty, this returns false and SocieteService is not called.
        if (await ValidationService.CheckAsync() == false)
            return false;

        GenericResult resultIsValid = await SocieteService.CheckEditDtoAsync(PopupContent.Content);

        // The non-empty rules remain in the list, so the last CheckAsync evaluates them again
        // along with the server's message, if any.
        if (resultIsValid.IsOk == false)
            ValidationService.AddRule(resultIsValid.Message, resultIsValid.IsOk);

        return await ValidationService.CheckAsync();

    }

    private async Task<bool> SaveAsync()
    {
        // A save error is shown as a notification; the method returns false and the parent is not
        // notified.
        GenericContentResult<SocieteEditDto> resultSave = await SocieteService.SaveEditDtoAsync(PopupContent.Content);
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
        // Setting this to null makes the next render produce nothing.
        PopupContent = null;
        PopupContentChanged.InvokeAsync(PopupContent);

        ValidationService.RemoveAllErrorAsync();

        OnAfterClose.InvokeAsync();

    }

    #endregion

    #region Render

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (PopupContent?.Content is null)
            return;

        // Built on each render and given to Popup as ChildContent.
        RenderFragment childContent = content =>
        {
            content.OpenElement(7, "article");

            content.OpenComponent<Shared.InputString.InputString>(8);
            content.AddComponentParameter(9, "LabelText", "Code");
            content.AddComponentParameter(10, "IsRequired", true);
            // Code is capped at 20 characters and upper-cased while typed; the name is capped at
            // 100.
            content.AddComponentParameter(11, "MaxLength", (int?)20);
            content.AddComponentParameter(12, "TextFormat", InputTextFormatEnum.UpperCase);
            content.AddComponentParameter(13, "Value", PopupContent.Content.SocieteCode);
            content.AddComponentParameter(14, "ValueChanged", EventCallback.Factory.Create<string>(this, value => PopupContent.Content.SocieteCode = value));
            content.AddComponentReferenceCapture(15, reference => SocieteCodeInputString = (Shared.InputString.InputString)reference);
            content.CloseComponent();
            content.AddMarkupContent(16, "\r\n\r\n            ");

            content.OpenComponent<Shared.InputString.InputString>(17);
            content.AddComponentParameter(18, "LabelText", "Nom");
            content.AddComponentParameter(19, "IsRequired", true);
            content.AddComponentParameter(20, "MaxLength", (int?)100);
            content.AddComponentParameter(21, "Value", PopupContent.Content.SocieteNom);
            content.AddComponentParameter(22, "ValueChanged", EventCallback.Factory.Create<string>(this, value => PopupContent.Content.SocieteNom = value));
            content.AddComponentReferenceCapture(23, reference => SocieteNomInputString = (Shared.InputString.InputString)reference);
            content.CloseComponent();
            content.AddMarkupContent(24, "\r\n\r\n            ");

            content.OpenElement(25, "aside");
            content.AddAttribute(26, "class", "row margin-none justify-right");
            content.OpenElement(27, "a");
            // Clicking Valider is the only way this component starts a save.
            content.AddAttribute(28, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateAsync));
            content.AddAttribute(29, "class", "btn bg-orange-light ico-tick-white mr-0");
            content.AddContent(30, "Valider");
            content.CloseElement();
            content.CloseElement();

            content.CloseElement();
        };

        builder.OpenComponent<Shared.Popup.Popup>(0);
        builder.AddComponentParameter(1, "IsVisible", PopupContent.IsVisible);
        builder.AddComponentParameter(2, "Title", PopupContent.Title);
        builder.AddComponentParameter(3, "Size", PopupContent.Size);
        builder.AddComponentParameter(4, "AllowClose", PopupContent.AllowClose);
        // The popup's own close control also routes to Close, discarding unsaved edits.
        builder.AddComponentParameter(5, "OnClose", EventCallback.Factory.Create(this, Close));
        builder.AddAttribute(6, "ChildContent", childContent);
        builder.CloseComponent();
    }

    #endregion

}
