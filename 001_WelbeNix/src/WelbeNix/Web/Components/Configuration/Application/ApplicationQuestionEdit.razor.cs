/*
 * Renders and runs a popup form for editing one application question, drawing its markup by hand
 * in BuildRenderTree instead of from a template. The form shows a label input, a comment field, a
 * yes/no radio list for whether an answer is required and a format drop-down; the value-list and
 * multiple-choice formats also show one keyed row per possible answer, each with a remove button,
 * plus a link to add an answer. Every input writes straight into PopupContent.Content through its
 * ValueChanged callback. Rendering also captures the input components, and the answer inputs are
 * stored in two dictionaries by answer Uid, which CheckAsync then passes to the validation
 * service. The Valider button runs the chain ValidateAsync, SubmitAsync, CheckAsync, SaveAsync and
 * finally Close, and any failing step keeps the popup open.
 */
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using WelbeNix.Common.Dto.Application;
using WelbeNix.Common.Enums.FormatQuestion;
using WelbeNix.Web.Components.Shared.DropDownList;
using WelbeNix.Web.Components.Shared.InputMultiline;
using WelbeNix.Web.Components.Shared.InputString;
using WelbeNix.Web.Components.Shared.Popup;
using WelbeNix.Web.Components.Shared.RadioButtonList;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Application;

namespace WelbeNix.Web.Components.Configuration.Application;

public class ApplicationQuestionEdit : ComponentBase
{
    /// <summary>
    /// Raised last in Close and not awaited, so the parent's handler may still be running when
    /// Close returns.
    /// </summary>
    [Parameter]
    public EventCallback OnAfterClose { get; set; }

    /// <summary>
    /// Receives the edited content after the service has saved it and before the popup closes, so
    /// the parent can refresh its data while the popup is still shown.
    /// </summary>
    [Parameter]
    public EventCallback<ApplicationQuestionEditDto> OnAfterSubmit { get; set; }

    /// <summary>
    /// Lets the parent bind PopupContent two-way; Close invokes it with null so the parent drops
    /// the popup state too.
    /// </summary>
    [Parameter]
    public EventCallback<PopupContent<ApplicationQuestionEditDto>> PopupContentChanged { get; set; }

    [Inject]
    private IJavascriptService JavascriptService { get; set; }

    [Inject]
    private IValidationService ValidationService { get; set; }

    [Inject]
    private IApplicationQuestionService ApplicationQuestionService { get; set; }
    /// <summary>
    /// When this or its Content is null, nothing is rendered and every action method returns early.
    /// </summary>
    [Parameter]
    public PopupContent<ApplicationQuestionEditDto> PopupContent { get; set; }

    /// <summary>
    /// Filled by a reference capture in BuildPopupBody, so it stays null until the first render;
    /// CheckAsync passes it to the not-empty rule.
    /// </summary>
    protected InputString ApplicationQuestionNomInputString { get; set; }

    protected InputMultiline ApplicationQuestionCommentaireInputMultiline { get; set; }

    /// <summary>
    /// Captured in BuildPopupBody and checked by the has-selection rule in CheckAsync.
    /// </summary>
    protected DropDownList FormatQuestionDropDownList { get; set; }

    /// <summary>
    /// Maps ApplicationQuestionLvUid to the input rendered for that answer; an entry is written
    /// when the row's input is created. CheckAsync indexes this map for each current answer, so
    /// every answer must have been rendered before validation runs.
    /// </summary>
    private Dictionary<Guid, InputString> ApplicationQuestionLvInputString = new();

    /// <summary>
    /// Same mapping as the value-list map, for multiple-choice answers keyed by
    /// ApplicationQuestionQcmUid.
    /// </summary>
    private Dictionary<Guid, InputString> ApplicationQuestionQcmInputString = new();

    #region Action

    /// <summary>
    /// Closes only after a successful submit; on failure the popup stays open with its validation
    /// messages or error notification.
    /// </summary>
    protected async Task ValidateAsync()
    {
        if (!await SubmitAsync()) { return; }

        Close();
    }

    /// <summary>
    /// The &amp;&amp; ordering matters: SaveAsync is never called when CheckAsync fails, so invalid
    /// content does not reach the service.
    /// </summary>
    protected async Task<bool> SubmitAsync()
    {
        if (!await CheckAsync()) { return false; }
        if (!await SaveAsync()) { return false; }

        return true;
    }

    #endregion

    #region Check

    private async Task<bool> CheckAsync()
    {
        // Rules are rebuilt on every attempt, so rules from an earlier attempt or from a format
        // since changed do not pile up.
        ValidationService.Rules.Clear();

        if (PopupContent is null || PopupContent.Content is null)
        {
            // A rule added with false carries only a message, which the following CheckAsync
            // reports as a failure.
            ValidationService.AddRule("Une erreur d'initialisation s'est produite.", false);
            return await ValidationService.CheckAsync();
        }

        //InputString
        ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty, ApplicationQuestionNomInputString);

        //DropDownList
        ValidationService.AddRule(ValidationDropDownListRule.TestEnum.HasSeletedItemAndNotEmpty, FormatQuestionDropDownList);

        // Answer rules are added only for the selected format. For a value list with two answers
        // this run holds four rules: the label, the format and one per answer.
        if (PopupContent.Content.FormatQuestion.Id.ToByte() == (byte)FormatQuestionEnum.ListeDeValeurs)
        {
            if (PopupContent.Content.ApplicationQuestionLvEditDtos.Count == 0)
            {
                // An empty answer list adds a failing message, but the loop below adds nothing, so
                // this message is the only thing that blocks the save.
                ValidationService.AddRule("Veuillez ajouter au moins une réponse.", false);
            }

            foreach (var applicationQuestionLvEditDto in PopupContent.Content.ApplicationQuestionLvEditDtos)
            {
                // Throws if this answer's input was never rendered, because the dictionary lookup
                // has no fallback.
                ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty, ApplicationQuestionLvInputString[applicationQuestionLvEditDto.ApplicationQuestionLvUid]);
            }
        }

        if (PopupContent.Content.FormatQuestion.Id.ToByte() == (byte)FormatQuestionEnum.QuestionAChoixMultiple)
        {
            if (PopupContent.Content.ApplicationQuestionQcmEditDtos.Count == 0)
            {
                ValidationService.AddRule("Veuillez ajouter au moins une réponse.", false);
            }

            foreach (var applicationQuestionQcmEditDto in PopupContent.Content.ApplicationQuestionQcmEditDtos)
            {
                ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty, ApplicationQuestionQcmInputString[applicationQuestionQcmEditDto.ApplicationQuestionQcmUid]);
            }
        }

        // Local rules run first, so the service is only asked to check content whose required
        // fields are filled.
        if (!await ValidationService.CheckAsync()) { return false; }

        // The service check result becomes a rule only when it fails. The rules are not cleared
        // before the second CheckAsync, so the local rules run again next to the service message.
        var genericResult = await ApplicationQuestionService.CheckEditDtoAsync(PopupContent.Content);
        if (!genericResult.IsOk)
        {
            ValidationService.AddRule(genericResult.Message, genericResult.IsOk);
        }

        return await ValidationService.CheckAsync();
    }

    #endregion

    #region Save

    /// <summary>
    /// A save failure is shown as a notification instead of a validation rule; returning false
    /// keeps the popup open so the user can retry.
    /// </summary>
    private async Task<bool> SaveAsync()
    {
        GenericContentResult<ApplicationQuestionEditDto> genericResult = await ApplicationQuestionService.SaveEditDtoAsync(PopupContent.Content);
        if (!genericResult.IsOk)
        {
            await JavascriptService.ShowNotificationAsync(genericResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            return false;
        }

        // Awaited, so the parent's handler finishes before Close runs in ValidateAsync.
        await OnAfterSubmit.InvokeAsync(PopupContent.Content);

        return true;
    }
    #endregion

    #region Fonctionnalité

    /// <summary>
    /// PopupContent is set to null first, so the next render outputs nothing. The parent
    /// notification, the error clearing and OnAfterClose are started but not awaited, so Close
    /// returns before they finish.
    /// </summary>
    protected void Close()
    {
        PopupContent = null;
        PopupContentChanged.InvokeAsync(PopupContent);

        _ = ValidationService.RemoveAllErrorAsync();
        _ = OnAfterClose.InvokeAsync();
    }

    /// <summary>
    /// Keeps only the list for the selected format filled. Moving from multiple choice with three
    /// answers to a value list seeds one blank value if that list is empty and replaces the
    /// multiple-choice list with an empty one. Any other format empties both lists.
    /// </summary>
    protected void FormatQuestionOnSelectedItemChanged()
    {
        if (PopupContent is null || PopupContent.Content is null) { return; }

        if (PopupContent.Content.FormatQuestion.Id.ToByte() == (byte)FormatQuestionEnum.ListeDeValeurs)
        {
            if (PopupContent.Content.ApplicationQuestionLvEditDtos.Count == 0)
            {
                // The seeded blank answer means a new list opens with one row, which matches the
                // remove methods' one-answer minimum.
                PopupContent.Content.ApplicationQuestionLvEditDtos.Add(new ApplicationQuestionLvEditDto());
            }
            PopupContent.Content.ApplicationQuestionQcmEditDtos = new();
        }
        else if (PopupContent.Content.FormatQuestion.Id.ToByte() == (byte)FormatQuestionEnum.QuestionAChoixMultiple)
        {
            if (PopupContent.Content.ApplicationQuestionQcmEditDtos.Count == 0)
            {
                PopupContent.Content.ApplicationQuestionQcmEditDtos.Add(new ApplicationQuestionQcmEditDto());
            }
            PopupContent.Content.ApplicationQuestionLvEditDtos = new();
        }
        else
        {
            PopupContent.Content.ApplicationQuestionQcmEditDtos = new();
            PopupContent.Content.ApplicationQuestionLvEditDtos = new();
        }
    }

    /// <summary>
    /// The new blank answer gets its dictionary entry only on the next render, when its input is
    /// created.
    /// </summary>
    protected void AddApplicationQuestionLv()
    {
        if (PopupContent is null || PopupContent.Content is null) { return; }

        PopupContent.Content.ApplicationQuestionLvEditDtos.Add(new ApplicationQuestionLvEditDto());
    }

    /// <summary>
    /// Refuses to remove the last answer, so the list never drops below one entry through this
    /// button; the notification explains the refusal.
    /// </summary>
    protected async Task RemoveApplicationQuestionLvAsync(ApplicationQuestionLvEditDto applicationQuestionLvEditDto)
    {
        if (PopupContent is null || PopupContent.Content is null) { return; }

        if (PopupContent.Content.ApplicationQuestionLvEditDtos.Count == 1)
        {
            await JavascriptService.ShowNotificationAsync("La question doit contenir au moins une réponse", "Suppression impossible", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            return;
        }

        // Removes the entry passed by the row's click handler; its Uid entry stays in the
        // dictionary but is no longer looked up, since CheckAsync walks only the current list.
        PopupContent.Content.ApplicationQuestionLvEditDtos.Remove(applicationQuestionLvEditDto);
    }

    protected void AddApplicationQuestionQcm()
    {
        if (PopupContent is null || PopupContent.Content is null) { return; }

        PopupContent.Content.ApplicationQuestionQcmEditDtos.Add(new ApplicationQuestionQcmEditDto());
    }

    /// <summary>
    /// Mirrors the value-list removal, with the same one-answer minimum for multiple-choice
    /// answers.
    /// </summary>
    protected async Task RemoveApplicationQuestionQcmAsync(ApplicationQuestionQcmEditDto applicationQuestionQcmEditDto)
    {
        if (PopupContent is null || PopupContent.Content is null) { return; }

        if (PopupContent.Content.ApplicationQuestionQcmEditDtos.Count == 1)
        {
            await JavascriptService.ShowNotificationAsync("La question doit contenir au moins une réponse", "Suppression impossible", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            return;
        }

        PopupContent.Content.ApplicationQuestionQcmEditDtos.Remove(applicationQuestionQcmEditDto);
    }

    #endregion

    #region Rendu

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // With no content the popup component is not rendered at all, instead of being rendered
        // hidden.
        if (PopupContent is null || PopupContent.Content is null) { return; }

        builder.OpenComponent<Shared.Popup.Popup>(0);
        builder.AddComponentParameter(1, "IsVisible", PopupContent.IsVisible);
        builder.AddComponentParameter(2, "Title", PopupContent.Title);
        builder.AddComponentParameter(3, "Size", PopupContent.Size);
        builder.AddComponentParameter(4, "AllowClose", PopupContent.AllowClose);
        // Routes the popup's own close control through Close, so the parent is notified just as it
        // is after a successful save.
        builder.AddComponentParameter(5, "OnClose", EventCallback.Factory.Create(this, Close));
        // The body is passed as the popup's ChildContent fragment, so it is built inside the
        // popup's render.
        builder.AddAttribute(6, "ChildContent", (RenderFragment)BuildPopupBody);
        builder.CloseComponent();
    }

    /// <summary>
    /// The sequence numbers are fixed per source position, which Blazor's diff uses to match frames
    /// between renders; a number reused inside a loop is expected, since SetKey tells the rows
    /// apart.
    /// </summary>
    private void BuildPopupBody(RenderTreeBuilder builder)
    {
        builder.OpenElement(7, "article");

        //Libellé
        builder.OpenComponent<InputString>(8);
        builder.AddComponentParameter(9, "LabelText", "Libellé de la question");
        builder.AddComponentParameter(10, "IsRequired", true);
        builder.AddComponentParameter(11, "MaxLength", (int?)100);
        builder.AddComponentParameter(12, "Value", PopupContent.Content.ApplicationQuestionNom);
        builder.AddComponentParameter(13, "ValueChanged", EventCallback.Factory.Create<string>(this, value => PopupContent.Content.ApplicationQuestionNom = value));
        builder.AddComponentReferenceCapture(14, component => ApplicationQuestionNomInputString = (InputString)component);
        builder.CloseComponent();
        builder.AddMarkupContent(15, "\r\n\r\n            ");

        //Précisions
        builder.OpenComponent<InputMultiline>(16);
        builder.AddComponentParameter(17, "LabelText", "Précisions");
        builder.AddComponentParameter(18, "Value", PopupContent.Content.ApplicationQuestionCommentaire);
        builder.AddComponentParameter(19, "ValueChanged", EventCallback.Factory.Create<string>(this, value => PopupContent.Content.ApplicationQuestionCommentaire = value));
        builder.AddComponentReferenceCapture(20, component => ApplicationQuestionCommentaireInputMultiline = (InputMultiline)component);
        builder.CloseComponent();
        builder.AddMarkupContent(21, "\r\n\r\n            ");

        //Réponse obligatoire
        builder.OpenComponent<RadioButtonList>(22);
        builder.AddComponentParameter(23, "LabelText", "Réponse obligatoire ?");
        builder.AddComponentParameter(24, "IsRequired", true);
        builder.AddComponentParameter(25, "Items", BooleanHelper.ToOuiNonListOfGenericStringItem(GenderEnum.Male, false, false, false));
        builder.AddComponentParameter(26, "SelectedItem", PopupContent.Content.ApplicationQuestionObligatoireIs);
        builder.AddComponentParameter(27, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value => PopupContent.Content.ApplicationQuestionObligatoireIs = value));
        builder.CloseComponent();
        builder.AddMarkupContent(28, "\r\n\r\n            ");

        //Format
        builder.OpenComponent<DropDownList>(29);
        builder.AddComponentParameter(30, "LabelText", "Format");
        builder.AddComponentParameter(31, "IsRequired", true);
        builder.AddComponentParameter(32, "Items", FormatQuestion.ToListOfGenericStringItem(false, false, false));
        builder.AddComponentParameter(33, "SelectedItem", PopupContent.Content.FormatQuestion);
        // The new format is stored before FormatQuestionOnSelectedItemChanged runs, because that
        // method reads it to decide which answer list to seed or clear.
        builder.AddComponentParameter(34, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value =>
        {
            PopupContent.Content.FormatQuestion = value;
            FormatQuestionOnSelectedItemChanged();
        }));
        builder.AddComponentReferenceCapture(35, component => FormatQuestionDropDownList = (DropDownList)component);
        builder.CloseComponent();

        // Uses the same format test as CheckAsync, so the rows shown match the rules that will be
        // checked.
        if (PopupContent.Content.FormatQuestion.Id.ToByte() == (byte)FormatQuestionEnum.ListeDeValeurs)
        {
            builder.AddMarkupContent(36, "<div class=\"form-group\"><label class=\"required\">Réponses possibles</label></div>");

            foreach (var applicationQuestionLvEditDto in PopupContent.Content.ApplicationQuestionLvEditDtos)
            {
                builder.OpenElement(37, "div");
                // Keying by the answer object lets the diff drop the removed row instead of
                // shifting the later values up into earlier inputs.
                builder.SetKey(applicationQuestionLvEditDto);
                builder.AddAttribute(38, "class", "form-group");
                builder.OpenElement(39, "div");
                builder.AddAttribute(40, "class", "row margin-none inputstring-btn-action");

                builder.OpenComponent<InputString>(41);
                builder.AddComponentParameter(42, "LabelText", "Valeur");
                builder.AddComponentParameter(43, "Placeholder", "Valeur");
                builder.AddComponentParameter(44, "IsInFormGroup", false);
                builder.AddComponentParameter(45, "IsRequired", true);
                builder.AddComponentParameter(46, "MaxLength", (int?)100);
                builder.AddComponentParameter(47, "CssClass", "col");
                builder.AddComponentParameter(48, "Value", applicationQuestionLvEditDto.ApplicationQuestionLvNom);
                builder.AddComponentParameter(49, "ValueChanged", EventCallback.Factory.Create<string>(this, value => applicationQuestionLvEditDto.ApplicationQuestionLvNom = value));
                // Registers this answer's input under its Uid when the input is created. The row
                // is keyed by its answer, so a removal does not hand this input to another answer.
                builder.AddComponentReferenceCapture(50, component => ApplicationQuestionLvInputString[applicationQuestionLvEditDto.ApplicationQuestionLvUid] = (InputString)component);
                builder.CloseComponent();
                builder.AddMarkupContent(51, "\r\n                            ");

                builder.OpenElement(52, "div");
                builder.OpenElement(53, "a");
                // Each foreach iteration has its own variable, so each cross button removes the
                // answer of its own row.
                builder.AddAttribute(54, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveApplicationQuestionLvAsync(applicationQuestionLvEditDto)));
                builder.AddAttribute(55, "class", "btn-ico bg-white border-grey ico-cross-red ml-5");
                builder.CloseElement();
                builder.CloseElement();

                builder.CloseElement();
                builder.CloseElement();
            }

            builder.OpenElement(56, "div");
            builder.AddAttribute(57, "class", "row margin-none mb-10");
            builder.OpenElement(58, "a");
            // After the click, the EventCallback re-renders this component, which draws the new
            // blank row and captures its input.
            builder.AddAttribute(59, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddApplicationQuestionLv));
            builder.AddAttribute(60, "class", "txt-underline color-blue-light");
            builder.AddMarkupContent(61, "Ajouter une réponse");
            builder.CloseElement();
            builder.CloseElement();
        }
        else if (PopupContent.Content.FormatQuestion.Id.ToByte() == (byte)FormatQuestionEnum.QuestionAChoixMultiple)
        {
            builder.AddMarkupContent(62, "<div class=\"form-group\"><label class=\"required\">Réponses possibles</label></div>");

            foreach (var applicationQuestionQcmEditDto in PopupContent.Content.ApplicationQuestionQcmEditDtos)
            {
                builder.OpenElement(63, "div");
                // Keyed by the answer object for the same reason as the value-list rows, which
                // keeps each captured input tied to its Uid after a removal.
                builder.SetKey(applicationQuestionQcmEditDto);
                builder.AddAttribute(64, "class", "form-group");
                builder.OpenElement(65, "div");
                builder.AddAttribute(66, "class", "row margin-none inputstring-btn-action");

                builder.OpenComponent<InputString>(67);
                builder.AddComponentParameter(68, "LabelText", "Libellé");
                builder.AddComponentParameter(69, "Placeholder", "Libellé");
                builder.AddComponentParameter(70, "IsInFormGroup", false);
                builder.AddComponentParameter(71, "IsRequired", true);
                builder.AddComponentParameter(72, "MaxLength", (int?)100);
                builder.AddComponentParameter(73, "CssClass", "col");
                builder.AddComponentParameter(74, "Value", applicationQuestionQcmEditDto.ApplicationQuestionQcmNom);
                builder.AddComponentParameter(75, "ValueChanged", EventCallback.Factory.Create<string>(this, value => applicationQuestionQcmEditDto.ApplicationQuestionQcmNom = value));
                // Fills the multiple-choice map that CheckAsync reads, one entry per rendered
                // answer.
                builder.AddComponentReferenceCapture(76, component => ApplicationQuestionQcmInputString[applicationQuestionQcmEditDto.ApplicationQuestionQcmUid] = (InputString)component);
                builder.CloseComponent();
                builder.AddMarkupContent(77, "\r\n                            ");

                builder.OpenElement(78, "div");
                builder.OpenElement(79, "a");
                builder.AddAttribute(80, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveApplicationQuestionQcmAsync(applicationQuestionQcmEditDto)));
                builder.AddAttribute(81, "class", "btn-ico bg-white border-grey ico-cross-red ml-5");
                builder.CloseElement();
                builder.CloseElement();

                builder.CloseElement();
                builder.CloseElement();
            }

            builder.OpenElement(82, "div");
            builder.AddAttribute(83, "class", "row margin-none mb-10");
            builder.OpenElement(84, "a");
            builder.AddAttribute(85, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddApplicationQuestionQcm));
            builder.AddAttribute(86, "class", "txt-underline color-blue-light");
            builder.AddMarkupContent(87, "Ajouter une réponse");
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.OpenElement(88, "aside");
        builder.AddAttribute(89, "class", "row margin-none justify-right");
        builder.OpenElement(90, "a");
        // The only way to submit; ValidateAsync runs as an EventCallback, so the component
        // re-renders after the check or save finishes.
        builder.AddAttribute(91, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateAsync));
        builder.AddAttribute(92, "class", "btn bg-orange-light ico-tick-white mr-0");
        builder.AddContent(93, "Valider");
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
    }

    #endregion
}
