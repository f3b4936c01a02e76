/*
 * Renders a popup form for editing an alert DTO held in PopupContent, with the render tree written
 * by hand instead of in Razor markup. Each input writes its value straight back into
 * PopupContent.Content through ValueChanged callbacks. The inputs are captured as component
 * references so that validation rules can target them. The Valider link runs ValidateAsync:
 * CheckAsync registers and evaluates the rules, SaveAsync sends the DTO to the alert service and
 * raises OnAfterSubmit, and only then does Close clear PopupContent and notify the parent. Nothing
 * renders while PopupContent or its Content is null.
 */
using GaldeZa.Enums;
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using WelbeNix.Common.Dto.Alerte;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Alerte;

namespace WelbeNix.Web.Components.Configuration.Alerte
{
  #pragma warning disable CA1506
  #pragma warning disable CA1861
  public class AlerteEdit : ComponentBase
  {
    #region ComponentParameter

    [Parameter]
    public EventCallback OnAfterClose { get; set; }

    [Parameter]
    public EventCallback<AlerteEditDto> OnAfterSubmit { get; set; }

    /// <summary>
    /// Together with the PopupContent parameter, this follows the Blazor Value/ValueChanged naming
    /// pair that two-way binding uses. Close raises it with null so the parent can drop its copy of
    /// the popup.
    /// </summary>
    [Parameter]
    public EventCallback<PopupContent<AlerteEditDto>> PopupContentChanged { get; set; }

    #endregion

    #region Inject

    [Inject]
    private IJavascriptService JavascriptService { get; set; }

    [Inject]
    private IValidationService ValidationService { get; set; }

    [Inject]
    private IAlerteService AlerteService { get; set; }

    #endregion

    #region Service and Component

    /// <summary>
    /// The component edits Content in place and sets this property to null on close. That null is
    /// what makes BuildRenderTree render nothing afterwards.
    /// </summary>
    [Parameter]
    public PopupContent<AlerteEditDto> PopupContent { get; set; }

    /// <summary>
    /// These references are filled in by AddComponentReferenceCapture during rendering, so they
    /// stay null until the popup has rendered with content. CheckAsync passes some of them to
    /// ValidationService as rule targets.
    /// </summary>
    protected Components.Shared.InputString.InputString AlerteNomInputString { get; set; }
    protected Components.Shared.InputString.InputString AlerteLienUrlInputString { get; set; }
    protected Components.Shared.InputMultiline.InputMultiline AlerteContentInputMultiline { get; set; }
    protected Components.Shared.InputDatePicker.InputDatePicker AlerteVisibiliteDebutDateInputDatePicker { get; set; }
    protected Components.Shared.InputDatePicker.InputDatePicker AlerteVisibiliteFinDateInputDatePicker { get; set; }


    #endregion

    #region Events

    /// <summary>
    /// The popup closes only when the submit succeeds. On a validation or save failure it stays
    /// open, so the user can correct the input.
    /// </summary>
    protected async Task ValidateAsync()
    {
      if (!await SubmitAsync())
        return;

      Close();
    }

    /// <summary>
    /// Checking runs before saving, so the service is called only with data that passed every
    /// registered rule.
    /// </summary>
    protected async Task<bool> SubmitAsync()
    {
      if (!await CheckAsync())
        return false;

      if (!await SaveAsync())
        return false;

      return true;
    }

    private async Task<bool> CheckAsync()
    {
      // Rules are cleared on every attempt, so rules added by an earlier click are not evaluated
      // again alongside the new ones.
      ValidationService.Rules.Clear();

      // Without content there is nothing to bind, so a message-only rule reports the
      // initialisation error through the same CheckAsync path.
      if (PopupContent?.Content is null)
      {
        ValidationService.AddRule("Une erreur d'initialisation s'est produite.");
        return await ValidationService.CheckAsync();
      }

      ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty, AlerteNomInputString);

      ValidationService.AddRule(ValidationInputMultilineRule.TestEnum.ValueNotEmpty, AlerteContentInputMultiline);

      // The date comparison is registered only when both bounds are enabled. The end picker is
      // tested with DatesMin against the start date, so a range left open on either side skips it.
      if (PopupContent.Content.AlerteVisibiliteDebutIs && PopupContent.Content.AlerteVisibiliteFinIs)
        ValidationService.AddRule(ValidationInputDatePickerRule.TestEnum.DatesMin, AlerteVisibiliteFinDateInputDatePicker, PopupContent.Content.AlerteVisibiliteDebutDate);

      return await ValidationService.CheckAsync();
    }

    private async Task<bool> SaveAsync()
    {
      // The value passed to OnAfterSubmit is the locally edited Content, not anything read from
      // the saving result.
      GenericContentResult<AlerteEditDto> saving = await AlerteService.SaveEditDtoAsync(PopupContent.Content);

      if (!saving.IsOk)
      {
        // On failure the service message is shown as an error notification. Returning false keeps
        // the popup open.
        await JavascriptService.ShowNotificationAsync(saving.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
        return false;
      }

      await OnAfterSubmit.InvokeAsync(PopupContent.Content);
      return true;
    }

    /// <summary>
    /// Clearing PopupContent first means any later render of this component produces an empty tree.
    /// The parent is then told of the null value, validation errors are removed, and OnAfterClose
    /// is raised, in that order.
    /// </summary>
    protected void Close()
    {
      PopupContent = null;

      PopupContentChanged.InvokeAsync(PopupContent);

      ValidationService.RemoveAllErrorAsync();

      OnAfterClose.InvokeAsync();
    }

    /// <summary>
    /// A checkbox toggle calls this, so a bound that is switched back on starts from today instead
    /// of a stale date.
    /// </summary>
    protected void ResetAlerteVisibiliteDebutDate()
    {
      if (PopupContent?.Content is null)
        return;

      PopupContent.Content.AlerteVisibiliteDebutDate = DateTime.Today;
    }

    protected void ResetAlerteVisibiliteFinDate()
    {
      if (PopupContent?.Content is null)
        return;

      PopupContent.Content.AlerteVisibiliteFinDate = DateTime.Today;
    }

    #endregion

    #region Render

    /// <summary>
    /// The guard also covers every later access to PopupContent.Content inside BuildPopupContent,
    /// because that fragment is only handed out when Content exists.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
      if (PopupContent?.Content is null)
        return;

      // Sequence numbers are constant literals, which Blazor's diffing needs to match frames
      // between renders. Gaps between them are harmless.
      builder.OpenComponent<Components.Shared.Popup.Popup>(0);
      builder.AddComponentParameter(1, "IsVisible", PopupContent.IsVisible);
      builder.AddComponentParameter(2, "Title", PopupContent.Title);
      builder.AddComponentParameter(3, "Size", PopupContent.Size);
      builder.AddComponentParameter(4, "AllowClose", PopupContent.AllowClose);
      // Wiring OnClose to Close means dismissing the popup itself goes through the same reset path
      // as a successful submit.
      builder.AddComponentParameter(5, "OnClose", EventCallback.Factory.Create(this, Close));
      builder.AddComponentParameter(6, "ChildContent", (RenderFragment)BuildPopupContent);
      builder.CloseComponent();
    }

    private void BuildPopupContent(RenderTreeBuilder builder)
    {
      builder.OpenElement(7, "article");

      builder.OpenComponent<Components.Shared.InputString.InputString>(8);
      builder.AddComponentParameter(9, "LabelText", "Nom");
      builder.AddComponentParameter(10, "MaxLength", (int?)100);
      builder.AddComponentParameter(11, "Value", PopupContent.Content.AlerteNom);
      // The lambda writes directly into the DTO, so Content always holds what is currently typed
      // and no separate copy-back step is needed before saving.
      builder.AddComponentParameter(12, "ValueChanged", EventCallback.Factory.Create<string>(this, value => PopupContent.Content.AlerteNom = value));
      builder.AddComponentReferenceCapture(13, component => AlerteNomInputString = (Components.Shared.InputString.InputString)component);
      builder.CloseComponent();

      builder.OpenComponent<Components.Shared.InputMultiline.InputMultiline>(15);
      builder.AddComponentParameter(16, "LabelText", "Contenu");
      builder.AddComponentParameter(17, "IsRequired", true);
      builder.AddComponentParameter(18, "Value", PopupContent.Content.AlerteContent);
      builder.AddComponentParameter(19, "ValueChanged", EventCallback.Factory.Create<string>(this, value => PopupContent.Content.AlerteContent = value));
      builder.AddComponentReferenceCapture(20, component => AlerteContentInputMultiline = (Components.Shared.InputMultiline.InputMultiline)component);
      builder.CloseComponent();

      builder.OpenComponent<Components.Shared.InputString.InputString>(22);
      builder.AddComponentParameter(23, "LabelText", "Lien de redirection");
      builder.AddComponentParameter(24, "MaxLength", (int?)255);
      builder.AddComponentParameter(25, "TextFormat", InputTextFormatEnum.WebSite);
      builder.AddComponentParameter(26, "Value", PopupContent.Content.AlerteLienUrl);
      builder.AddComponentParameter(27, "ValueChanged", EventCallback.Factory.Create<string>(this, value => PopupContent.Content.AlerteLienUrl = value));
      builder.AddComponentReferenceCapture(28, component => AlerteLienUrlInputString = (Components.Shared.InputString.InputString)component);
      builder.CloseComponent();

      builder.OpenElement(30, "div");
      // Opens the "Visible" block: this div, the form-group div and the row div below it are
      // closed together after the two date groups.
      builder.AddAttribute(31, "class", "row margin-none");
      builder.OpenElement(32, "div");
      builder.AddAttribute(33, "class", "form-group");
      builder.AddMarkupContent(34, "<label>Visible</label>");
      builder.OpenElement(35, "div");
      builder.AddAttribute(36, "class", "row mr-0");

      builder.OpenElement(37, "div");
      builder.AddAttribute(38, "class", "mr-10 mb-10");
      builder.OpenComponent<Components.Shared.CheckBox.CheckBox>(39);
      builder.AddComponentParameter(40, "Text", "Du");
      builder.AddComponentParameter(41, "IsInFormGroup", false);
      builder.AddComponentParameter(42, "HorizontalAlignment", HorizontalAlignmentEnum.Left);
      builder.AddComponentParameter(43, "Checked", PopupContent.Content.AlerteVisibiliteDebutIs);
      // Toggling the checkbox sets the flag and then resets the start date to today. This happens
      // both when the bound is turned on and when it is turned off.
      builder.AddComponentParameter(44, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value =>
      {
        PopupContent.Content.AlerteVisibiliteDebutIs = value;
        ResetAlerteVisibiliteDebutDate();
      }));
      builder.CloseComponent();
      builder.OpenComponent<Components.Shared.InputDatePicker.InputDatePicker>(46);
      builder.AddComponentParameter(47, "LabelText", "Visible du");
      builder.AddComponentParameter(48, "IsInFormGroup", false);
      // IsDisabled is derived from the start-bound flag through BooleanExtension.Reverse, so the
      // picker's enabled state follows the "Du" checkbox.
      builder.AddComponentParameter(49, "IsDisabled", BooleanExtension.Reverse(PopupContent.Content.AlerteVisibiliteDebutIs));
      builder.AddComponentParameter(50, "Value", PopupContent.Content.AlerteVisibiliteDebutDate);
      builder.AddComponentParameter(51, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => PopupContent.Content.AlerteVisibiliteDebutDate = value));
      builder.AddComponentReferenceCapture(52, component => AlerteVisibiliteDebutDateInputDatePicker = (Components.Shared.InputDatePicker.InputDatePicker)component);
      builder.CloseComponent();
      builder.CloseElement();

      builder.OpenElement(54, "div");
      builder.AddAttribute(55, "class", "mb-10");
      builder.OpenComponent<Components.Shared.CheckBox.CheckBox>(56);
      builder.AddComponentParameter(57, "Text", "Au");
      builder.AddComponentParameter(58, "IsInFormGroup", false);
      builder.AddComponentParameter(59, "HorizontalAlignment", HorizontalAlignmentEnum.Left);
      builder.AddComponentParameter(60, "Checked", PopupContent.Content.AlerteVisibiliteFinIs);
      // Mirrors the start-bound handler: the end flag is stored and the end date is reset to
      // today.
      builder.AddComponentParameter(61, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value =>
      {
        PopupContent.Content.AlerteVisibiliteFinIs = value;
        ResetAlerteVisibiliteFinDate();
      }));
      builder.CloseComponent();
      builder.OpenComponent<Components.Shared.InputDatePicker.InputDatePicker>(63);
      builder.AddComponentParameter(64, "LabelText", "Visible au");
      builder.AddComponentParameter(65, "IsInFormGroup", false);
      // IsDisabled here follows the "Au" checkbox through the same BooleanExtension.Reverse call.
      builder.AddComponentParameter(66, "IsDisabled", BooleanExtension.Reverse(PopupContent.Content.AlerteVisibiliteFinIs));
      builder.AddComponentParameter(67, "Value", PopupContent.Content.AlerteVisibiliteFinDate);
      builder.AddComponentParameter(68, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => PopupContent.Content.AlerteVisibiliteFinDate = value));
      builder.AddComponentReferenceCapture(69, component => AlerteVisibiliteFinDateInputDatePicker = (Components.Shared.InputDatePicker.InputDatePicker)component);
      builder.CloseComponent();
      builder.CloseElement();

      // These three closes match, in reverse order, the row div, the form-group div and the outer
      // row div opened for the "Visible" block.
      builder.CloseElement();
      builder.CloseElement();
      builder.CloseElement();

      builder.OpenElement(71, "aside");
      builder.AddAttribute(72, "class", "row margin-none justify-right");
      builder.OpenElement(73, "a");
      // The click handler is wrapped as an EventCallback bound to this component, so Blazor
      // re-renders it after ValidateAsync completes.
      builder.AddAttribute(74, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateAsync));
      builder.AddAttribute(75, "class", "btn bg-orange-light ico-tick-white mr-0");
      builder.AddContent(76, "Valider");
      builder.CloseElement();
      builder.CloseElement();

      // Closes the article element opened at the start of the fragment.
      builder.CloseElement();
    }

    #endregion

  }

  #pragma warning restore CA1506
  #pragma warning restore CA1861
}
