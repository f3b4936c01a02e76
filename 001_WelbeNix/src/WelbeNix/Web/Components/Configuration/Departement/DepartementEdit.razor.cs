/*
 * Edits a department's name in a popup. The form renders only while a PopupContent with content is
 * bound, and the Valider button runs ValidateAsync, which checks, saves and then closes.
 * CheckAsync rebuilds the validation rules on each attempt: it checks the name input locally
 * before asking DepartementService to check the DTO. SaveAsync sends the DTO through the same
 * service and reports it through OnAfterSubmit. Close clears PopupContent and tells the parent
 * through PopupContentChanged, which empties the rendered output, so the popup stays open after
 * any failed check or save.
 */
using GaldeZa.Enums;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using WelbeNix.Common.Dto.Departement;
using WelbeNix.Web.Components.Shared.InputString;
using WelbeNix.Web.Components.Shared.Popup;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Departement;

namespace WelbeNix.Web.Components.Configuration.Departement;

public partial class DepartementEdit : ComponentBase
{
    #region Parameters

    [Parameter]
    public EventCallback OnAfterClose { get; set; }

    [Parameter]
    public EventCallback<DepartementEditDto> OnAfterSubmit { get; set; }

    /// <summary>
    /// Close raises this with null, so a parent that binds PopupContent two-way drops its copy as
    /// well.
    /// </summary>
    [Parameter]
    public EventCallback<PopupContent<DepartementEditDto>> PopupContentChanged { get; set; }

    #endregion

    #region Injects

    [Inject]
    private IJavascriptService JavascriptService { get; set; } = null!;

    [Inject]
    private IValidationService ValidationService { get; set; } = null!;

    [Inject]
    private IDepartementService DepartementService { get; set; } = null!;

    #endregion

    #region Properties

    [Parameter]
    public PopupContent<DepartementEditDto>? PopupContent { get; set; }

    #endregion

    #region Components

    /// <summary>
    /// Set by the reference capture while the name input is rendered, and handed by CheckAsync to
    /// the non-empty rule, so it stays null until the form has rendered once.
    /// </summary>
    protected InputString? DepartementNomInputString { get; set; }

    #endregion

    /// <summary>
    /// Close runs only when SubmitAsync returns true, so a failed check or save leaves the popup
    /// and the entered values in place.
    /// </summary>
    protected async Task ValidateAsync()
    {
        if (!await SubmitAsync())
        {
            return;
        }

        Close();
    }

    /// <summary>
    /// SaveAsync is reached only after CheckAsync returns true, so a form that fails validation
    /// sends nothing to the service.
    /// </summary>
    protected async Task<bool> SubmitAsync()
    {
        if (!await CheckAsync())
        {
            return false;
        }

        if (!await SaveAsync())
        {
            return false;
        }

        return true;
    }

    private async Task<bool> CheckAsync()
    {
        // Clearing first stops rules from an earlier attempt, such as a service message, from
        // being checked again on this one.
        ValidationService.Rules.Clear();
        
        if (PopupContent == null || PopupContent.Content == null)
        {
            // With no DTO there is nothing to validate, so this message rule is the only one added
            // and its check result is returned.
            ValidationService.AddRule("Une erreur d'initialisation s'est produite.");

            return await ValidationService.CheckAsync();
        }

        ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty, DepartementNomInputString);

        // The service check runs only once the local rule passes, so an empty name never reaches
        // DepartementService.
        if (!await ValidationService.CheckAsync())
        {
            return false;
        }

        var result = await DepartementService.CheckEditDtoAsync(PopupContent.Content);

        if (!result.IsOk)
        {
            // The service message becomes a rule, so it is reported through the same validation
            // path as input errors; the CheckAsync below re-evaluates every rule added so far.
            ValidationService.AddRule(result.Message, result.IsOk);
        }

        return await ValidationService.CheckAsync();
    }

    /// <summary>
    /// PopupContent and Content are dereferenced with null-forgiving operators, and SubmitAsync
    /// calls this only after CheckAsync has returned true.
    /// </summary>
    private async Task<bool> SaveAsync()
    {
        var result = await DepartementService.SaveEditDtoAsync(PopupContent!.Content!);

        if (!result.IsOk)
        {
            // A save failure is shown as a notification rather than as a validation rule, and
            // returning false keeps the popup open.
            await JavascriptService.ShowNotificationAsync(result.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);

            return false;
        }

        // The parent receives the DTO before Close clears PopupContent.
        await OnAfterSubmit.InvokeAsync(PopupContent.Content);

        return true;
    }

    protected void Close()
    {
        // With PopupContent null, BuildRenderTree emits nothing, and the popup is gone.
        PopupContent = null;

        PopupContentChanged.InvokeAsync(PopupContent);

        ValidationService.RemoveAllErrorAsync();

        OnAfterClose.InvokeAsync();
    }
}

public partial class DepartementEdit
{
    /// <summary>
    /// Renders nothing unless both PopupContent and its Content are set. Otherwise it renders a
    /// Popup whose close action calls Close and which holds the required name input and the Valider
    /// button.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        if (PopupContent != null && PopupContent.Content != null)
        {
            __builder.OpenComponent<Shared.Popup.Popup>(0);
            __builder.AddComponentParameter(1, "IsVisible", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>((PopupContent.IsVisible)));
            __builder.AddComponentParameter(2, "Title", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((PopupContent.Title)));
            __builder.AddComponentParameter(3, "Size", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((PopupContent.Size)));
            __builder.AddComponentParameter(4, "AllowClose", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>((PopupContent.AllowClose)));
            __builder.AddComponentParameter(5, "OnClose", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, Close)));
            __builder.AddAttribute(6, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenElement(7, "article");
                __builder2.OpenComponent<InputString>(8);
                __builder2.AddComponentParameter(9, "LabelText", "Nom");
                __builder2.AddComponentParameter(10, "IsRequired", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>((true)));
                __builder2.AddComponentParameter(11, "MaxLength", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int?>((int?)(100)));
                __builder2.AddComponentParameter(12, "Value", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((PopupContent.Content.DepartementNom)));
                // Two-way binding writes each edit straight into
                // PopupContent.Content.DepartementNom, which is the DTO that is later checked and
                // saved.
                __builder2.AddComponentParameter(13, "ValueChanged", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback<string>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => PopupContent.Content.DepartementNom = __value, PopupContent.Content.DepartementNom))));
                __builder2.AddComponentReferenceCapture(14, (__value) => {
                    DepartementNomInputString = (InputString?)__value;
                }
                );
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(15, "\r\n\r\n            ");
                __builder2.OpenElement(16, "aside");
                __builder2.AddAttribute(17, "class", "row margin-none justify-right");
                __builder2.OpenElement(18, "a");
                // Valider runs the whole check, save and close chain.
                __builder2.AddAttribute(19, "onclick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, ValidateAsync));
                __builder2.AddAttribute(20, "class", "btn bg-orange-light ico-tick-white mr-0");
                __builder2.AddContent(21, "Valider");
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.CloseElement();
            }
            ));
            __builder.CloseComponent();
        }
    }
}
