/*
 * Renders a popup for refusing a user's declaration. It has a required reason field and a
 * checkbox, labelled "Conserver les données de l'utilisateur", that sets
 * SetStatutUtilisateurInactif on the DTO. The Valider le refus link runs ValidateAsync, then
 * SubmitAsync, then CheckAsync, which requires a non-empty reason. Next, SaveAsync asks for a
 * browser confirmation before calling UtilisateurService.RejectDeclarationAsync and raising
 * OnAfterSubmit. A cancelled confirmation, like a failed check or a failed save, returns false and
 * leaves the popup open. Nothing renders until PopupContent and its Content are set, and Close
 * reports a null PopupContent back to the parent.
 */
using GaldeZa.Enums;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Utilisateur;

namespace WelbeNix.Web.Components.Configuration.Utilisateur;

public class UtilisateurRefus : ComponentBase
{
    [Inject]
    private IJavascriptService JavascriptService { get; set; } = null!;
    [Inject]
    private IValidationService ValidationService { get; set; } = null!;
    [Inject]
    private IUtilisateurService UtilisateurService { get; set; } = null!;

    [CascadingParameter(Name = "CurrentUtilisateurSessionDto")]
    protected UtilisateurSessionDto? CurrentUtilisateurSessionDto { get; set; } = null!;

    [Parameter]
    public EventCallback OnAfterClose { get; set; }
    
    [Parameter]
    public EventCallback<UtilisateurRefusDto> OnAfterSubmit { get; set; }

    [Parameter]
    public PopupContent<UtilisateurRefusDto>? PopupContent { get; set; } = null!;

    [Parameter]
    public EventCallback<PopupContent<UtilisateurRefusDto>> PopupContentChanged { get; set; }

    /// <summary>
    /// Captured while the body renders and used by CheckAsync as the target of the non-empty rule.
    /// </summary>
    protected Shared.InputMultiline.InputMultiline UtilisateurCommentaireRefusInputMultiline { get; set; } = null!;
    protected Shared.CheckBox.CheckBox UtilisateurInactifCheckBox { get; set; } = null!;


    protected async Task ValidateAsync()
    {
        if (!await SubmitAsync())
        {
            return;
        }

        Close();
    }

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
        // Clearing first keeps rules from earlier attempts out of this check, since the injected
        // service holds them between calls.
        ValidationService.Rules.Clear();
        if (PopupContent?.Content is null)
        {
            // With no content there is nothing to validate, so a fixed initialization message
            // becomes the only rule and fails the check.
            ValidationService.AddRule("Une erreur d'initialisation s'est produite.");
            return await ValidationService.CheckAsync();
        }

        ValidationService.AddRule(ValidationInputMultilineRule.TestEnum.ValueNotEmpty, UtilisateurCommentaireRefusInputMultiline);
        return await ValidationService.CheckAsync();
    }

    private async Task<bool> SaveAsync()
    {
        // Declining the confirmation counts as an unsuccessful save, so ValidateAsync does not
        // close the popup.
        if (!await JavascriptService.ConfirmAsync("Etes-vous sûr de vouloir refuser cette déclaration d'utilisateur ?"))
        {
            return false;
        }

        // Sends the DTO edited in place by the form, which holds both the reason and the checkbox
        // value.
        var result = await UtilisateurService.RejectDeclarationAsync(PopupContent!.Content!);
        if (!result.IsOk)
        {
            // The service's message is shown as an error notification, and false keeps the popup
            // open.
            await JavascriptService.ShowNotificationAsync(result.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            return false;
        }

        await OnAfterSubmit.InvokeAsync(PopupContent!.Content!);

        return true;
    }

    protected void Close()
    {
        // Nulling first makes the next render output nothing, and the null is pushed to the parent
        // through PopupContentChanged.
        PopupContent = null;
        PopupContentChanged.InvokeAsync(PopupContent);

        // Clears shown validation errors so they are gone when the popup is next opened.
        ValidationService.RemoveAllErrorAsync();
        OnAfterClose.InvokeAsync();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (PopupContent?.Content is null)
        {
            return;
        }

        builder.OpenComponent<Shared.Popup.Popup>(0);
        builder.AddComponentParameter(1, "IsVisible", PopupContent.IsVisible);
        builder.AddComponentParameter(2, "Title", PopupContent.Title);
        builder.AddComponentParameter(3, "Size", PopupContent.Size);
        builder.AddComponentParameter(4, "AllowClose", PopupContent.AllowClose);
        // The popup's own close control takes the same path as a completed refusal.
        builder.AddComponentParameter(5, "OnClose", EventCallback.Factory.Create(this, Close));
        builder.AddComponentParameter(6, "ChildContent", (RenderFragment)BuildPopupContent);
        builder.CloseComponent();
    }

    private void BuildPopupContent(RenderTreeBuilder builder)
    {
        // Without a cascaded session, the popup frame still renders but its body stays empty.
        if (CurrentUtilisateurSessionDto is null)
        {
            return;
        }

        var content = PopupContent!.Content!;

        builder.OpenElement(7, "section");
        builder.AddAttribute(8, "class", "row margin-none");
        builder.OpenElement(9, "article");
        builder.AddAttribute(10, "class", "col-12");

        builder.OpenComponent<Shared.InputMultiline.InputMultiline>(11);
        builder.AddComponentParameter(12, "LabelText", "Motif du refus");
        builder.AddComponentParameter(13, "IsRequired", true);
        builder.AddComponentParameter(14, "FormGroupCssClass", "mb-0");
        builder.AddComponentParameter(15, "Value", content.UtilisateurCommentaireRefus);
        // Each edit is written back into content.UtilisateurCommentaireRefus, which the next
        // render passes back in as Value.
        builder.AddComponentParameter(16, "ValueChanged", EventCallback.Factory.Create<string>(this, value =>
        {
            content.UtilisateurCommentaireRefus = value;
        }));
        builder.AddComponentReferenceCapture(17, reference =>
        {
            UtilisateurCommentaireRefusInputMultiline = (Shared.InputMultiline.InputMultiline)reference;
        });
        builder.CloseComponent();

        // The checkbox drives SetStatutUtilisateurInactif, which the rejection call receives
        // together with the reason.
        builder.OpenComponent<Shared.CheckBox.CheckBox>(19);
        builder.AddComponentParameter(20, "Text", "Conserver les données de l'utilisateur");
        builder.AddComponentParameter(21, "HorizontalAlignment", HorizontalAlignmentEnum.Right);
        builder.AddComponentParameter(22, "Checked", content.SetStatutUtilisateurInactif);
        builder.AddComponentParameter(23, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value =>
        {
            content.SetStatutUtilisateurInactif = value;
        }));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(24, "aside");
        builder.AddAttribute(25, "class", "row margin-none justify-right");
        builder.OpenElement(26, "a");
        builder.AddAttribute(27, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateAsync));
        builder.AddAttribute(28, "class", "btn bg-orange-light ico-tick-white mr-0");
        builder.AddContent(29, "Valider le refus");
        builder.CloseElement();
        builder.CloseElement();
    }
}
