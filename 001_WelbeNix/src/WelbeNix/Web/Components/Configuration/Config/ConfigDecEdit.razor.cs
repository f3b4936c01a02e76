/*
 * Shows a popup for editing one decimal configuration entry: the group and label are shown
 * read-only, and the value is entered in a decimal input. Clicking "Valider" runs ValidateAsync.
 * It first calls CheckAsync, which validates the captured decimal input through
 * IValidationService, then SaveAsync, which sends the DTO to IConfigDecService. A failed check or
 * save leaves the popup open, and a failed save also shows an error notification. On success
 * OnAfterSubmit fires, then Close sets PopupContent to null, tells the parent through
 * PopupContentChanged and clears validation errors.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

using WelbeNix.Web.Components.Shared.Popup;
using WelbeNix.Common.Dto.Config;
using WelbeNix.Web.Components.Shared.CheckBox;
using WelbeNix.Web.Components.Shared.InputDecimal;
using WelbeNix.Web.Components.Shared.InputString;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Config;
using GaldeZa.Services;
using GaldeZa.Enums;
using static GaldeZa.Services.ValidationInputDecimalRule;

namespace WelbeNix.Web.Components.Configuration.Config;
public class ConfigDecEdit : ComponentBase {

    [Inject] private IJavascriptService JavascriptService { get; set; }
    [Inject] private IValidationService ValidationService { get; set; }
    [Inject] private IConfigDecService ConfigDecService { get; set; }

    /// <summary>
    /// Holds the popup settings and the DTO being edited. The input callbacks assign into Content's
    /// properties, so SaveAsync sends the object the user edited.
    /// </summary>
    [Parameter] public PopupContent<ConfigDecEditDto> PopupContent { get; set; }

    [Parameter] public EventCallback OnAfterClose { get; set; }
    [Parameter] public EventCallback<ConfigDecEditDto> OnAfterSubmit { get; set; }
    [Parameter] public EventCallback<PopupContent<ConfigDecEditDto>> PopupContentChanged { get; set; }

    protected InputString ConfigDecGroupeNomInputString { get; set; }
    protected InputString ConfigDecNomInputString { get; set; }
    /// <summary>
    /// CheckAsync attaches its validation rule to this reference. It is set by the capture in
    /// BuildRenderTree, so it exists once the popup has rendered, which always happens before the
    /// Valider link can be clicked.
    /// </summary>
    protected InputDecimal ConfigDecValeurInputDecimal { get; set; }


    #region Submission
    /// <summary>
    /// Closes the popup only when both validation and saving succeed; otherwise the entered value
    /// stays on screen.
    /// </summary>
    protected async Task ValidateAsync() {
        
        if(await SubmitAsync() == false)
        {
            return;
        }
        Close();
    }

    /// <summary>
    /// Runs the steps in order and stops at the first failure, so an input that fails validation
    /// never reaches the service.
    /// </summary>
    protected async Task<bool> SubmitAsync() {
        
        if(await CheckAsync() == false)
        {
            return false;
        }
        if(await SaveAsync() == false)
        {
            return false;
        }
        return true;
    }

    #region Submission - Check
    /// <summary>
    /// Rebuilds the rule list on every submit: clearing it first means rules kept from an earlier
    /// check are not applied again. Then the TestEnum.NotNegativeValue rule is attached to the
    /// decimal input, and the service's result decides whether SaveAsync runs.
    /// </summary>
    private async Task<bool> CheckAsync() {

        ValidationService.Rules.Clear();
        ValidationService.AddRule(TestEnum.NotNegativeValue,
            ConfigDecValeurInputDecimal
        );

        return await ValidationService.CheckAsync();
    }
    #endregion Submission - Check

    #region Submission - Save
    
    private async Task<bool> SaveAsync() {
        // IsOk on the result decides success, and Message is the text shown to the user when it
        // fails.
        var x = await ConfigDecService.SaveConfigDecEditDtoAsync(PopupContent.Content);
        if(x.IsOk == false)
        {
            await JavascriptService.ShowNotificationAsync(x.Message ,"Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            return false;
        }
        // Raised only after a successful save and before Close, while PopupContent still holds the
        // saved DTO.
        await OnAfterSubmit.InvokeAsync(PopupContent.Content);

        return true;
    }
    #endregion Submission - Save
    #endregion Submission
    

    protected void Close() {
        // Set to null before PopupContentChanged is raised, so the parent's bound value becomes
        // null and the render guard then outputs nothing.
        PopupContent = null;
        PopupContentChanged.InvokeAsync(PopupContent);
        // Clears errors that CheckAsync may have shown, so they do not carry over to the next
        // popup.
        ValidationService.RemoveAllErrorAsync();
        OnAfterClose.InvokeAsync();
    }

    #region Rendering
    protected override void BuildRenderTree(RenderTreeBuilder builder) {
        // With no popup or no DTO the component renders nothing, which is how the popup disappears
        // after Close.
        if(PopupContent == null || PopupContent.Content == null)
        {
            return;
        }

        // The sequence numbers are fixed literals that the renderer's diff uses to match frames
        // between renders. Each must stay unique and unchanged for its position.
        builder.OpenComponent<Shared.Popup.Popup>(0);
        builder.AddComponentParameter(1, "IsVisible", PopupContent.IsVisible);
        builder.AddComponentParameter(2, "Title", PopupContent.Title);
        builder.AddComponentParameter(3, "Size", PopupContent.Size);
        builder.AddComponentParameter(4, "AllowClose", PopupContent.AllowClose);
        // Creating callbacks with this component as receiver makes it re-render after each handler
        // runs.
        builder.AddComponentParameter(5, "OnClose", EventCallback.Factory.Create(this, Close));
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(content => {
            content.OpenElement(7, "article");

            content.OpenComponent<InputString>(8);
            content.AddComponentParameter(9, "LabelText", "Groupe");
            content.AddComponentParameter(10, "MaxLength", (int?)100);
            content.AddComponentParameter(11, "IsReadOnly", true);
            content.AddComponentParameter(12, "Value", PopupContent.Content.ConfigDecGroupeNom);
            content.AddComponentParameter(13, "ValueChanged", EventCallback.Factory.Create<string>(this, value => PopupContent.Content.ConfigDecGroupeNom = value));
            content.AddComponentReferenceCapture(14, component => ConfigDecGroupeNomInputString = (InputString)component);
            content.CloseComponent();
            content.AddMarkupContent(15, "\r\n            ");

            content.OpenComponent<InputString>(16);
            content.AddComponentParameter(17, "LabelText", "Libellé");
            content.AddComponentParameter(18, "MaxLength", (int?)100);
            content.AddComponentParameter(19, "IsReadOnly", true);
            content.AddComponentParameter(20, "Value", PopupContent.Content.ConfigDecNom);
            content.AddComponentParameter(21, "ValueChanged", EventCallback.Factory.Create<string>(this, value => PopupContent.Content.ConfigDecNom = value));
            content.AddComponentReferenceCapture(22, component => ConfigDecNomInputString = (InputString)component);
            content.CloseComponent();
            content.AddMarkupContent(23, "\r\n            ");

            content.OpenComponent<InputDecimal>(24);
            content.AddComponentParameter(25, "LabelText", "Valeur");
            content.AddComponentParameter(26, "IsRequired", true);
            content.AddComponentParameter(27, "Value", PopupContent.Content.ConfigDecValeur);
            // Writes each entered decimal into ConfigDecValeur, the value that is checked by
            // CheckAsync's rule through this input and then sent by SaveAsync.
            content.AddComponentParameter(28, "ValueChanged", EventCallback.Factory.Create<decimal>(this, value => PopupContent.Content.ConfigDecValeur = value));
            content.AddComponentReferenceCapture(29, component => ConfigDecValeurInputDecimal = (InputDecimal)component);
            content.CloseComponent();
            content.AddMarkupContent(30, "\r\n\r\n            ");

            content.OpenElement(31, "aside");
            content.AddAttribute(32, "class", "row margin-none justify-right");
            content.OpenElement(33, "a");
            // Clicking this link is the only way to start validation and saving from the rendered
            // markup.
            content.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateAsync));
            content.AddAttribute(35, "class", "btn bg-orange-light ico-tick-white mr-0");
            content.AddContent(36, "Valider");
            content.CloseElement();
            content.CloseElement();

            content.CloseElement();
        }));
        builder.CloseComponent();
    }
    #endregion Rendering

}
