/*
 * Shows a popup for editing one boolean configuration entry: the group and label are shown
 * read-only, and the value is toggled with a checkbox. Clicking "Valider" runs ValidateAsync,
 * which goes through Check and then SaveAsync. SaveAsync sends the edited DTO to
 * IConfigBoolService. A failed save shows an error notification and leaves the popup open; a
 * successful one raises OnAfterSubmit and then Close. Close sets PopupContent to null and reports
 * that through PopupContentChanged, so the parent's bound value becomes null and nothing renders.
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

namespace WelbeNix.Web.Components.Configuration.Config;
public class ConfigBoolEdit : ComponentBase {

    [Inject] private IJavascriptService JavascriptService { get; set; }
    [Inject] private IValidationService ValidationService { get; set; }
    [Inject] private IConfigBoolService ConfigBoolService { get; set; }

    /// <summary>
    /// Holds the popup settings and the DTO being edited. The input callbacks assign straight into
    /// Content's properties, so edits change that same DTO object, which SaveAsync then sends.
    /// </summary>
    [Parameter] public PopupContent<ConfigBoolEditDto> PopupContent { get; set; }

    [Parameter] public EventCallback OnAfterClose { get; set; }
    [Parameter] public EventCallback<ConfigBoolEditDto> OnAfterSubmit { get; set; }
    [Parameter] public EventCallback<PopupContent<ConfigBoolEditDto>> PopupContentChanged { get; set; }

    /// <summary>
    /// The reference captures in BuildRenderTree set these component references, so they stay null
    /// until the popup has rendered at least once.
    /// </summary>
    protected InputString ConfigBoolGroupeNomInputString { get; set; }
    protected InputString ConfigBoolNomInputString { get; set; }
    protected Shared.CheckBox.CheckBox ConfigBoolValeurCheckBox { get; set; }


    #region Submission
    /// <summary>
    /// Closes the popup only when SubmitAsync reports success; on failure the popup stays open and
    /// keeps the user's edits.
    /// </summary>
    protected async Task ValidateAsync() {
        
        if(await SubmitAsync() == false)
        {
            return;
        }
        Close();
    }

    /// <summary>
    /// Stops at the first step that fails, so SaveAsync runs only after Check has passed.
    /// </summary>
    protected async Task<bool> SubmitAsync() {
        
        if(Check() == false)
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
    /// Returns true for every input, so submission always goes on to SaveAsync.
    /// </summary>
    private bool Check() {
        return true;
    }
    #endregion Submission - Check

    #region Submission - Save
    
    private async Task<bool> SaveAsync() {
        // The result's IsOk decides success, and its Message is the text shown in the error
        // notification.
        var x = await ConfigBoolService.SaveConfigBoolEditDtoAsync(PopupContent.Content);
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
        // Set to null before PopupContentChanged is raised, so the parent's bound value also
        // becomes null and the render guard then outputs nothing.
        PopupContent = null;
        PopupContentChanged.InvokeAsync(PopupContent);
        // Clears errors left on the validation service so they do not appear the next time a popup
        // opens.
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
        // between renders. Each one must stay unique and unchanged for its position.
        builder.OpenComponent<Shared.Popup.Popup>(0);
        builder.AddComponentParameter(1, "IsVisible", PopupContent.IsVisible);
        builder.AddComponentParameter(2, "Title", PopupContent.Title);
        builder.AddComponentParameter(3, "Size", PopupContent.Size);
        builder.AddComponentParameter(4, "AllowClose", PopupContent.AllowClose);
        // Creating callbacks with this component as receiver makes it re-render after each
        // handler, including Close and the value-change lambdas.
        builder.AddComponentParameter(5, "OnClose", EventCallback.Factory.Create(this, Close));
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(content => {
            content.OpenElement(7, "article");

            content.OpenComponent<InputString>(8);
            content.AddComponentParameter(9, "LabelText", "Groupe");
            // The group name is display-only here; its ValueChanged still writes back into the DTO
            // if the input raises it.
            content.AddComponentParameter(10, "IsReadOnly", true);
            content.AddComponentParameter(11, "MaxLength", (int?)100);
            content.AddComponentParameter(12, "Value", PopupContent.Content.ConfigBoolGroupeNom);
            content.AddComponentParameter(13, "ValueChanged", EventCallback.Factory.Create<string>(this, value => PopupContent.Content.ConfigBoolGroupeNom = value));
            content.AddComponentReferenceCapture(14, component => ConfigBoolGroupeNomInputString = (InputString)component);
            content.CloseComponent();
            content.AddMarkupContent(15, "\r\n\r\n            ");

            content.OpenComponent<InputString>(16);
            content.AddComponentParameter(17, "LabelText", "Libellé");
            content.AddComponentParameter(18, "MaxLength", (int?)100);
            content.AddComponentParameter(19, "IsReadOnly", true);
            content.AddComponentParameter(20, "Value", PopupContent.Content.ConfigBoolNom);
            content.AddComponentParameter(21, "ValueChanged", EventCallback.Factory.Create<string>(this, value => PopupContent.Content.ConfigBoolNom = value));
            content.AddComponentReferenceCapture(22, component => ConfigBoolNomInputString = (InputString)component);
            content.CloseComponent();
            content.AddMarkupContent(23, "\r\n\r\n            ");

            content.OpenElement(24, "div");
            content.AddAttribute(25, "class", "form-group ");
            content.AddMarkupContent(26, "<label class>Valeur activée</label>\r\n                ");
            content.OpenComponent<Shared.CheckBox.CheckBox>(27);
            content.AddComponentParameter(28, "IsInFormGroup", false);
            content.AddComponentParameter(29, "HorizontalAlignment", HorizontalAlignmentEnum.Center);
            // Two-way binding: CheckedChanged stores the new state in ConfigBoolValeur, which is
            // the value SaveAsync sends.
            content.AddComponentParameter(30, "Checked", PopupContent.Content.ConfigBoolValeur);
            content.AddComponentParameter(31, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value => PopupContent.Content.ConfigBoolValeur = value));
            content.AddComponentReferenceCapture(32, component => ConfigBoolValeurCheckBox = (Shared.CheckBox.CheckBox)component);
            content.CloseComponent();
            content.CloseElement();
            content.AddMarkupContent(33, "\r\n\r\n            ");

            content.OpenElement(34, "aside");
            content.AddAttribute(35, "class", "row margin-none justify-right");
            content.OpenElement(36, "a");
            // Clicking this link is the only way to start submission from the rendered markup.
            content.AddAttribute(37, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateAsync));
            content.AddAttribute(38, "class", "btn bg-orange-light ico-tick-white mr-0");
            content.AddContent(39, "Valider");
            content.CloseElement();
            content.CloseElement();

            content.CloseElement();
        }));
        builder.CloseComponent();
    }
    #endregion Rendering

}
