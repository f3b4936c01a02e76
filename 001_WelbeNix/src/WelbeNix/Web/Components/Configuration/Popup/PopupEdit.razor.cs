#nullable enable
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using WelbeNix.Common.Dto.Popup;
using WelbeNix.Web.Components.Shared.CheckBox;
using WelbeNix.Web.Components.Shared.Popup;
using WelbeNix.Web.Enums;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Popup;

namespace WelbeNix.Web.Components.Configuration.Popup;

/// <summary>
/// Edit form for one popup, driven by the PopupContent parameter: nothing renders while its Content
/// is null, and closing sets it back to null and reports that through PopupContentChanged so the
/// parent can drop the form.
/// </summary>
public class PopupEdit : ComponentBase
{
    /// <summary>
    /// Evenement déclenché après la fermeture du Popup.
    /// </summary>
    [Parameter]
    public EventCallback OnAfterClose { get; set; }
    
    /// <summary>
    /// Evenement déclenché après la soumission du Popup.
    /// </summary>
    [Parameter]
    public EventCallback<PopupEditDto> OnAfterSubmit { get; set; }

    /// <summary>
    /// Evenement déclenché lors d'un changement du contenu du Popup.
    /// </summary>
    [Parameter]
    public EventCallback<PopupContent<PopupEditDto>> PopupContentChanged { get; set; }
    
    /// <summary>
    /// Instance du service JavaScript (Injection de dépendance).
    /// </summary>
    [Inject]
    private IJavascriptService JavascriptService { get; set; } = null!;

    /// <summary>
    /// Instance du service de validation (Injection de dépendance).
    /// </summary>
    [Inject]
    private IValidationService ValidationService { get; set; } = null!;

    /// <summary>
    /// Instance du service Popup (Injection de dépendance).
    /// </summary>
    [Inject]
    private IPopupService PopupService { get; set; } = null!;
    
    /// <summary>
    /// Propriété représentant le contenu du Popup.
    /// </summary>
    [Parameter]
    public PopupContent<PopupEditDto>? PopupContent { get; set; }
    
    /// <summary>
    /// Référence sur le composant InputString du nom du Popup.
    /// </summary>
    protected Shared.InputString.InputString? PopupNomInputString { get; set; }
    
    /// <summary>
    /// Référence sur le composant InputString du lien de redirection du Popup.
    /// </summary>
    protected Shared.InputString.InputString? PopupLienUrlInputString { get; set; }
    
    /// <summary>
    /// Référence sur le composant CkEditor de l'éditeur du Popup.
    /// </summary>
    protected Shared.CkEditor.CkEditor? PopupContentCkEditor { get; set; }
    
    /// <summary>
    /// Référence sur le composant InputDatePicker de la date de la visiblité du du Popup.
    /// </summary>
    protected Shared.InputDatePicker.InputDatePicker? PopupVisibiliteDebutDateInputDatePicker { get; set; }
    
    /// <summary>
    /// Référence sur le composant InputDatePicker de la date de la fin de visibilité du du Popup.
    /// </summary>
    protected Shared.InputDatePicker.InputDatePicker? PopupVisibiliteFinDateInputDatePicker { get; set; }
    
    /// <summary>
    /// Méthode qui valide l'enregistrement
    /// </summary>
    protected async Task ValidateAsync()
    {
        // Attente de l'enregistrement si pas d'erreur
        if (!await SubmitAsync())
        {
            // The form stays open after a failed check or save, so the admin can correct the
            // fields and submit again.
            return;
        }

        // Close
        Close();
    }

    /// <summary>
    /// Méthode qui enregistre un traitement.
    /// </summary>
    /// <returns>Valeur booléenne</returns>
    protected async Task<bool> SubmitAsync()
    {
        // Vérification
        if (!await CheckAsync())
        {
            // Saving is skipped entirely when validation fails, so nothing reaches the service
            // with invalid fields.
            return false;
        }

        // Sauvegarde
        if (!await SaveAsync())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Méthode qui vérifie le formulaire.
    /// </summary>
    /// <returns>Valeur booléenne</returns>
    private async Task<bool> CheckAsync()
    {
        // Suppression des règles
        ValidationService.Rules.Clear();

        // Vérifie si le contenu est null
        if (PopupContent?.Content == null)
        {
            // With no content there is nothing to validate field by field, so a single
            // initialisation error is added and checked alone; CheckAsync then returns its result
            // instead of going on to the field rules.
            ValidationService.AddRule($"Une erreur d'initialisation s'est produite.");

            // On retourne le résultat de la validation
            return await ValidationService.CheckAsync();
        }

        // Ajout des règles
        ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty, PopupNomInputString);
        // The content editor is checked on the bound value rather than through a component rule,
        // so an empty string and null are both rejected; whitespace-only text passes.
        if (string.IsNullOrEmpty(PopupContent.Content.PopupContent))
        {
            ValidationService.AddRule($"Veuillez renseigner le champ 'Contenu'.");
        }
        // The end-date rule is added only when both bounds are enabled; with one bound or none
        // there is no ordering to check. The end picker is tested against the start date held in
        // the DTO.
        if(PopupContent.Content.PopupVisibiliteDebutIs && PopupContent.Content.PopupVisibiliteFinIs)
            ValidationService.AddRule(ValidationInputDatePickerRule.TestEnum.DatesMin, PopupVisibiliteFinDateInputDatePicker, PopupContent.Content.PopupVisibiliteDebutDate);
        // On retourne le résultat de la validation
        return await ValidationService.CheckAsync();
    }

    /// <summary>
    /// Méthode qui enregistre la fiche.
    /// </summary>
    /// <returns>Valeur booléenne</returns>
    private async Task<bool> SaveAsync()
    {
        // Appel du service d'enregistrement
        var x = await PopupService.SaveEditDtoAsync(PopupContent!.Content!);
        // On failure the service message is shown and the form stays open; OnAfterSubmit is raised
        // only after a successful save.
        if (!x.IsOk)
        {
            // Affichage de la notification d'erreur
            await JavascriptService.ShowNotificationAsync(x.Message!, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);

            // Opération échouée
            return false;
        }

        // Gestion de l'évènement
        await OnAfterSubmit.InvokeAsync(PopupContent.Content);
        
        // Opération réussie
        return true;
    }

    /// <summary>
    /// Méthode pour fermer le Popup.
    /// </summary>
    protected void Close()
    {
        // Clearing the reference first means the PopupContentChanged call below hands null to the
        // parent, and the next render returns without building anything.
        PopupContent = null;
        
        // Gestion des évènements
        PopupContentChanged.InvokeAsync(PopupContent);
        // The returned tasks of these calls are not awaited, so Close returns before error removal
        // and the parent callbacks complete, and any exception they raise is not observed here.
        ValidationService.RemoveAllErrorAsync();
        OnAfterClose.InvokeAsync();
    }
    
    /// <summary>
    /// Sets the start date to today whenever the "Du" box is toggled, whether it is being ticked or
    /// unticked, so the date is never left at an old value.
    /// </summary>
    protected void ResetPopupVisibiliteDebutDate()
    {
        if (PopupContent?.Content == null)
        {
            return;
        }
        PopupContent.Content.PopupVisibiliteDebutDate = DateTime.Today;
    }
    
    /// <summary>
    /// Same as the start date: the end date goes back to today on each toggle of the "Au" box.
    /// </summary>
    protected void ResetPopupVisibiliteFinDate()
    {
        if (PopupContent?.Content == null)
        {
            return;
        }
        PopupContent.Content.PopupVisibiliteFinDate = DateTime.Today;
    }

    /// <summary>
    /// Construction du rendu du Popup d'édition.
    /// </summary>
    /// <param name="builder">Constructeur de rendu</param>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Le Popup n'est affiché que si un contenu est défini
        if (PopupContent?.Content == null)
        {
            return;
        }

        // Local copies are captured by the lambdas below; ValueChanged handlers write into this
        // same DTO instance, so edits are kept in PopupContent.Content without a separate copy.
        var popupContent = PopupContent;
        var content = popupContent.Content;

        builder.OpenComponent<Shared.Popup.Popup>(0);
        builder.AddAttribute(1, "IsVisible", popupContent.IsVisible);
        builder.AddAttribute(2, "Title", popupContent.Title);
        builder.AddAttribute(3, "Size", popupContent.Size);
        builder.AddAttribute(4, "AllowClose", popupContent.AllowClose);
        // The popup's own close button goes through Close, so it clears the content and raises the
        // same events as a successful validation.
        builder.AddAttribute(5, "OnClose", EventCallback.Factory.Create(this, Close));
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(body =>
        {
            body.OpenElement(7, "article");

            // Nom
            body.OpenComponent<Shared.InputString.InputString>(8);
            body.AddAttribute(9, "LabelText", "Nom");
            // The length limits (100 for the name, 255 for the link) are passed to the input
            // components; the name is also checked as required in CheckAsync, while the link has
            // no required rule.
            body.AddAttribute(10, "MaxLength", (int?)100);
            body.AddAttribute(11, "Value", content.PopupNom);
            body.AddAttribute(12, "ValueChanged", EventCallback.Factory.Create<string>(this, value => content.PopupNom = value));
            // The reference capture fills PopupNomInputString after the first render; until then
            // the validation rule in CheckAsync receives null for it.
            body.AddComponentReferenceCapture(13, reference => PopupNomInputString = (Shared.InputString.InputString)reference);
            body.CloseComponent();

            // Contenu
            body.OpenComponent<Shared.CkEditor.CkEditor>(14);
            body.AddAttribute(15, "LabelText", "Contenu");
            // IsRequired here only sets the editor's display; the actual empty check is the one in
            // CheckAsync.
            body.AddAttribute(16, "IsRequired", true);
            body.AddAttribute(17, "Value", content.PopupContent);
            body.AddAttribute(18, "ValueChanged", EventCallback.Factory.Create<string>(this, value => content.PopupContent = value));
            body.AddComponentReferenceCapture(19, reference => PopupContentCkEditor = (Shared.CkEditor.CkEditor)reference);
            body.CloseComponent();

            // Lien de redirection
            body.OpenComponent<Shared.InputString.InputString>(20);
            body.AddAttribute(21, "LabelText", "Lien de redirection");
            body.AddAttribute(22, "MaxLength", (int?)255);
            body.AddAttribute(23, "TextFormat", InputTextFormatEnum.WebSite);
            body.AddAttribute(24, "Value", content.PopupLienUrl);
            body.AddAttribute(25, "ValueChanged", EventCallback.Factory.Create<string>(this, value => content.PopupLienUrl = value));
            body.AddComponentReferenceCapture(26, reference => PopupLienUrlInputString = (Shared.InputString.InputString)reference);
            body.CloseComponent();

            // Période de visibilité
            body.OpenElement(27, "div");
            body.AddAttribute(28, "class", "row margin-none");
            body.OpenElement(29, "div");
            body.AddAttribute(30, "class", "form-group");
            body.AddMarkupContent(31, "<label>Visible</label>");
            body.OpenElement(32, "div");
            body.AddAttribute(33, "class", "row mr-0");

            // Début de visibilité
            body.OpenElement(34, "div");
            body.AddAttribute(35, "class", "mr-10 mb-10");
            body.OpenComponent<Shared.CheckBox.CheckBox>(36);
            body.AddAttribute(37, "Text", "Du");
            body.AddAttribute(38, "IsInFormGroup", false);
            body.AddAttribute(39, "HorizontalAlignment", HorizontalAlignmentEnum.Right);
            body.AddAttribute(40, "Checked", content.PopupVisibiliteDebutIs);
            body.AddAttribute(41, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value =>
            {
                content.PopupVisibiliteDebutIs = value;
                // The flag is set before the reset so the picker is enabled or disabled together
                // with the new date in the next render.
                ResetPopupVisibiliteDebutDate();
            }));
            body.CloseComponent();
            body.OpenComponent<Shared.InputDatePicker.InputDatePicker>(42);
            body.AddAttribute(43, "LabelText", "Visible du");
            body.AddAttribute(44, "IsInFormGroup", false);
            // The picker is disabled while its box is unticked, so the date can only be changed
            // once the bound is enabled.
            body.AddAttribute(45, "IsDisabled", BooleanExtension.Reverse(content.PopupVisibiliteDebutIs));
            body.AddAttribute(46, "Value", content.PopupVisibiliteDebutDate);
            body.AddAttribute(47, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => content.PopupVisibiliteDebutDate = value));
            body.AddComponentReferenceCapture(48, reference => PopupVisibiliteDebutDateInputDatePicker = (Shared.InputDatePicker.InputDatePicker)reference);
            body.CloseComponent();
            body.CloseElement();

            // Fin de visibilité
            body.OpenElement(49, "div");
            body.AddAttribute(50, "class", "mb-10");
            body.OpenComponent<Shared.CheckBox.CheckBox>(51);
            body.AddAttribute(52, "Text", "Au");
            body.AddAttribute(53, "IsInFormGroup", false);
            body.AddAttribute(54, "HorizontalAlignment", HorizontalAlignmentEnum.Right);
            body.AddAttribute(55, "Checked", content.PopupVisibiliteFinIs);
            body.AddAttribute(56, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value =>
            {
                content.PopupVisibiliteFinIs = value;
                ResetPopupVisibiliteFinDate();
            }));
            body.CloseComponent();
            body.OpenComponent<Shared.InputDatePicker.InputDatePicker>(57);
            body.AddAttribute(58, "LabelText", "Visible au");
            body.AddAttribute(59, "IsInFormGroup", false);
            body.AddAttribute(60, "IsDisabled", BooleanExtension.Reverse(content.PopupVisibiliteFinIs));
            body.AddAttribute(61, "Value", content.PopupVisibiliteFinDate);
            body.AddAttribute(62, "ValueChanged", EventCallback.Factory.Create<DateTime>(this, value => content.PopupVisibiliteFinDate = value));
            body.AddComponentReferenceCapture(63, reference => PopupVisibiliteFinDateInputDatePicker = (Shared.InputDatePicker.InputDatePicker)reference);
            body.CloseComponent();
            body.CloseElement();

            // These three closes end, in order, the "row mr-0" div, the "form-group" div and the
            // "row margin-none" div opened for the visibility section.
            body.CloseElement();
            body.CloseElement();
            body.CloseElement();

            // Bouton de validation
            body.OpenElement(64, "aside");
            body.AddAttribute(65, "class", "row margin-none justify-right");
            body.OpenElement(66, "a");
            // The button runs the full check, save and close sequence; a failure at any step
            // leaves the popup open.
            body.AddAttribute(67, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateAsync));
            body.AddAttribute(68, "class", "btn bg-orange-light ico-tick-white mr-0");
            body.AddContent(69, "Valider");
            body.CloseElement();
            body.CloseElement();

            body.CloseElement();
        }));
        builder.CloseComponent();
    }
}
