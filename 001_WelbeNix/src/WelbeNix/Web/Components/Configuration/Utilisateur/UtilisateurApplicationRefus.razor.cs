/*
 * Renders a popup form for refusing an application on a user's behalf. It shows the theme and
 * application names, a required reason field labelled "Motif du refus", and the user's answers to
 * the application's questions, all read-only. The Valider link runs ValidateAsync, which calls
 * SubmitAsync: the shared ValidationService first checks that the reason is not empty, then the
 * content is saved through UtilisateurApplicationService and OnAfterSubmit is raised, and only
 * after both succeed does Close run. Nothing renders until the parent supplies PopupContent with a
 * Content, and the popup body also waits for the cascaded session. Close sets PopupContent to null
 * and reports it through PopupContentChanged, so a two-way binding in the parent receives the
 * cleared value.
 */
using GaldeZa.Enums;
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Common.Enums.FormatQuestion;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Utilisateur;


namespace WelbeNix.Web.Components.Configuration.Utilisateur;

public class UtilisateurApplicationRefus : ComponentBase
{
    [Inject]
    private IJavascriptService JavascriptService { get; set; } = null!;
    [Inject]
    private IValidationService ValidationService { get; set; } = null!;
    [Inject]
    private IUtilisateurApplicationService UtilisateurApplicationService { get; set; } = null!;

    /// <summary>
    /// Only gates rendering: while this cascaded session is null, the popup shell renders with an
    /// empty body.
    /// </summary>
    [CascadingParameter(Name = "CurrentUtilisateurSessionDto")]
    protected UtilisateurSessionDto? CurrentUtilisateurSessionDto { get; set; } = null!;

    [Parameter]
    public EventCallback OnAfterClose { get; set; }
    
    [Parameter]
    public EventCallback<UtilisateurApplicationRefusDto> OnAfterSubmit { get; set; }

    /// <summary>
    /// Null hides the whole component. Its Content DTO is edited in place by the input callbacks
    /// and then passed as-is to the save call and to OnAfterSubmit.
    /// </summary>
    [Parameter]
    public PopupContent<UtilisateurApplicationRefusDto>? PopupContent { get; set; } = null!;

    [Parameter]
    public EventCallback<PopupContent<UtilisateurApplicationRefusDto>> PopupContentChanged { get; set; }

    /// <summary>
    /// Set by the reference capture while the body renders and used as the target of the non-empty
    /// rule, so CheckAsync relies on the body having rendered at least once.
    /// </summary>
    protected Shared.InputMultiline.InputMultiline UtilisateurApplicationDecisionCommentaireInputMultiline { get; set; } = null!;

    /// <summary>
    /// If checking or saving fails, the method returns early and the popup stays open with the
    /// values already entered.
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
    /// Short-circuits in order, so the save call is never reached when validation fails.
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
        // The injected service's rule list persists between calls, so clearing it limits this
        // check to the rules added on this attempt.
        ValidationService.Rules.Clear();
        // Without content there is no input to validate, so a fixed message rule is added instead
        // and the check reports the initialization error.
        if (PopupContent?.Content is null)
        {
            ValidationService.AddRule("Une erreur d'initialisation s'est produite.");
            return await ValidationService.CheckAsync();
        }

        ValidationService.AddRule(ValidationInputMultilineRule.TestEnum.ValueNotEmpty, UtilisateurApplicationDecisionCommentaireInputMultiline);
        return await ValidationService.CheckAsync();
    }

    private async Task<bool> SaveAsync()
    {
        // The null-forgiving operators rely on CheckAsync having already confirmed that Content is
        // not null.
        var result = await UtilisateurApplicationService.SaveRefusDtoAsync(PopupContent!.Content!);
        if (!result.IsOk)
        {
            // The service's message is shown as an error notification, and false keeps the popup
            // open for another attempt.
            await JavascriptService.ShowNotificationAsync(result.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            return false;
        }

        // The callback receives the same DTO instance that was saved, including the reason typed
        // into the field.
        await OnAfterSubmit.InvokeAsync(PopupContent!.Content!);
        return true;
    }


    protected void Close()
    {
        // Once this is null, the next render of BuildRenderTree outputs nothing. The null is then
        // passed through PopupContentChanged so the parent's copy matches.
        PopupContent = null;
        PopupContentChanged.InvokeAsync(PopupContent);

        // Clears displayed validation errors so they do not reappear the next time the popup is
        // opened.
        ValidationService.RemoveAllErrorAsync();
        OnAfterClose.InvokeAsync();
    }

    /// <summary>
    /// The sequence numbers are fixed literals that Blazor uses to match elements between renders,
    /// so each must keep a stable place in the code.
    /// </summary>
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
        // The popup's own close control runs the same Close as a successful validation, so it also
        // clears errors and raises OnAfterClose.
        builder.AddComponentParameter(5, "OnClose", EventCallback.Factory.Create(this, Close));
        builder.AddComponentParameter(6, "ChildContent", (RenderFragment)BuildPopupContent);
        builder.CloseComponent();
    }

    private void BuildPopupContent(RenderTreeBuilder builder)
    {
        if (CurrentUtilisateurSessionDto is null)
        {
            return;
        }

        var content = PopupContent!.Content!;

        builder.OpenElement(7, "section");
        builder.AddAttribute(8, "class", "row");

        builder.OpenElement(9, "article");
        builder.AddAttribute(10, "class", "col-6 ml-0");

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "form-group");
        builder.AddMarkupContent(13, "<label>Thème</label>");
        builder.OpenElement(14, "div");
        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", "inputstring readonly");
        builder.AddContent(17, content.ThemeApplicationNom);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(19, "div");
        builder.AddAttribute(20, "class", "form-group");
        builder.AddMarkupContent(21, "<label>Application</label>");
        builder.OpenElement(22, "div");
        builder.OpenElement(23, "div");
        builder.AddAttribute(24, "class", "inputstring readonly");
        builder.AddContent(25, content.ApplicationNom);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // Two-way bound by hand: ValueChanged writes each edit back into
        // content.UtilisateurApplicationDecisionCommentaire, which the next render feeds back in
        // as Value.
        builder.OpenComponent<Shared.InputMultiline.InputMultiline>(27);
        builder.AddComponentParameter(28, "LabelText", "Motif du refus");
        builder.AddComponentParameter(29, "IsRequired", true);
        builder.AddComponentParameter(30, "Value", content.UtilisateurApplicationDecisionCommentaire);
        builder.AddComponentParameter(31, "ValueChanged", EventCallback.Factory.Create<string>(this, value =>
        {
            content.UtilisateurApplicationDecisionCommentaire = value;
        }));
        builder.AddComponentReferenceCapture(32, reference =>
        {
            UtilisateurApplicationDecisionCommentaireInputMultiline = (Shared.InputMultiline.InputMultiline)reference;
        });
        builder.CloseComponent();

        builder.CloseElement();

        builder.OpenElement(34, "article");
        builder.AddAttribute(35, "class", "col-6 mr-0");
        // Every question reuses sequence numbers 36 to 65, which Blazor accepts inside a loop.
        // Each block shows the label, an optional note, then an answer view chosen by
        // FormatQuestionId. Formats other than the four handled show only the label and note.
        foreach (var question in content.UtilisateurApplicationQuestionEditDtos)
        {
            builder.OpenElement(36, "div");
            builder.AddAttribute(37, "class", "form-group");

            builder.OpenElement(38, "label");
            builder.AddAttribute(39, "class", "mb-0");
            builder.AddContent(40, question.UtilisateurApplicationQuestionNom);
            builder.CloseElement();

            if (!string.IsNullOrEmpty(question.UtilisateurApplicationQuestionCommentaire))
            {
                builder.OpenElement(41, "div");
                builder.AddAttribute(42, "class", "note txt-multiline");
                builder.AddContent(43, question.UtilisateurApplicationQuestionCommentaire);
                builder.CloseElement();
            }

            // Single-line and multi-line text answers differ only by the txt-multiline class on
            // the same answer value.
            if (question.FormatQuestionId == FormatQuestionEnum.Texte)
            {
                builder.OpenElement(44, "div");
                builder.AddAttribute(45, "class", "txt-bold mt-10");
                builder.AddContent(46, question.UtilisateurApplicationQuestionTexteReponseValeur);
                builder.CloseElement();
            }
            else if (question.FormatQuestionId == FormatQuestionEnum.TexteMultiligne)
            {
                builder.OpenElement(47, "div");
                builder.AddAttribute(48, "class", "txt-bold txt-multiline mt-10");
                builder.AddContent(49, question.UtilisateurApplicationQuestionTexteReponseValeur);
                builder.CloseElement();
            }
            else if (question.FormatQuestionId == FormatQuestionEnum.ListeDeValeurs)
            {
                // List-of-values answers appear in a read-only radio list. Its change callback
                // still writes any selection back to the question.
                builder.OpenComponent<Shared.RadioButtonList.RadioButtonList>(50);
                builder.AddComponentParameter(51, "LabelText", question.UtilisateurApplicationQuestionNom);
                builder.AddComponentParameter(52, "IsInFormGroup", false);
                builder.AddComponentParameter(53, "CssClass", "mt-10");
                builder.AddComponentParameter(54, "IsReadOnly", true);
                builder.AddComponentParameter(55, "Items", question.UtilisateurApplicationQuestionLvs);
                builder.AddComponentParameter(56, "SelectedItem", question.UtilisateurApplicationQuestionLvReponse);
                builder.AddComponentParameter(57, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value =>
                {
                    question.UtilisateurApplicationQuestionLvReponse = value;
                }));
                builder.CloseComponent();
            }
            else if (question.FormatQuestionId == FormatQuestionEnum.QuestionAChoixMultiple)
            {
                // Multiple-choice answers use a read-only checkbox list, and its change callback
                // replaces the question's whole answer list.
                builder.OpenComponent<Shared.CheckBoxList.CheckBoxList>(58);
                builder.AddComponentParameter(59, "LabelText", question.UtilisateurApplicationQuestionNom);
                builder.AddComponentParameter(60, "IsInFormGroup", false);
                builder.AddComponentParameter(61, "CssClass", "mt-10");
                builder.AddComponentParameter(62, "IsReadOnly", true);
                builder.AddComponentParameter(63, "Items", question.UtilisateurApplicationQuestionQcms);
                builder.AddComponentParameter(64, "SelectedItems", question.UtilisateurApplicationQuestionQcmReponses);
                builder.AddComponentParameter(65, "SelectedItemsChanged", EventCallback.Factory.Create<List<GenericStringItem>>(this, value =>
                {
                    question.UtilisateurApplicationQuestionQcmReponses = value;
                }));
                builder.CloseComponent();
            }

            builder.CloseElement();
        }
        builder.CloseElement();

        builder.CloseElement();

        builder.OpenElement(66, "aside");
        builder.AddAttribute(67, "class", "row margin-none justify-right");
        builder.OpenElement(68, "a");
        // Wrapping ValidateAsync in an EventCallback bound to this component means the component
        // re-renders once the handler finishes.
        builder.AddAttribute(69, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateAsync));
        builder.AddAttribute(70, "class", "btn bg-orange-light ico-tick-white mr-0");
        builder.AddContent(71, "Valider");
        builder.CloseElement();
        builder.CloseElement();
    }
}
