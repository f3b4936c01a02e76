/*
 * A popup component, with a hand-built render tree, that activates a user's access to an
 * application. It shows the application's details and one answer input per configured question,
 * chosen by the question's format. It also shows an optional activation mail section with copy
 * recipients, a subject, a body and optional credentials. While rendering, it captures references
 * to the input components into dictionaries and properties; CheckAsync later uses those references
 * to attach validation rules. The Valider button runs ValidateAsync, which calls CheckAsync and
 * then SaveAsync and closes the popup only if both succeed. SaveAsync calls ActivateAsync or
 * CreateActivateAsync depending on whether a validity id already exists.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Common.Enums.FormatQuestion;
using WelbeNix.Web.Components.Shared.AutoComplete;
using WelbeNix.Web.Components.Shared.CheckBoxList;
using WelbeNix.Web.Components.Shared.CkEditor;
using WelbeNix.Web.Components.Shared.InputLabel;
using WelbeNix.Web.Components.Shared.InputMultiline;
using WelbeNix.Web.Components.Shared.InputString;
using WelbeNix.Web.Components.Shared.Popup;
using WelbeNix.Web.Components.Shared.RadioButtonList;
using WelbeNix.Web.Components.Shared.ToolTip;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Utilisateur;

namespace WelbeNix.Web.Components.Configuration.Utilisateur;

public class UtilisateurApplicationActivate : ComponentBase
{
    /* Settings ***************************************************************/
    private Dictionary<Guid, InputString> UtilisateurApplicationQuestionTexteReponseValeurInputString = new Dictionary<Guid, InputString>();
    private Dictionary<Guid, InputMultiline> UtilisateurApplicationQuestionTexteReponseValeurInputMultiline = new Dictionary<Guid, InputMultiline>();
    private Dictionary<Guid, RadioButtonList> UtilisateurApplicationQuestionLvReponseRadioButtonList = new Dictionary<Guid, RadioButtonList>();
    private Dictionary<Guid, CheckBoxList> UtilisateurApplicationQuestionQcmReponseCheckBoxList = new Dictionary<Guid, CheckBoxList>();
    /// <summary>
    /// Keyed by the recipient DTO instance itself, the same object that RemoveRecipient takes out
    /// of the content list, so each copy row maps to its own AutoComplete.
    /// </summary>
    private Dictionary<UtilisateurApplicationActivationSendMailRecipientCopyDto, AutoComplete> UtilisateurApplicationActivationSendMailRecipientCopysAutoComplete = new Dictionary<UtilisateurApplicationActivationSendMailRecipientCopyDto, AutoComplete>();

    /* Services ***************************************************************/
    [Inject] private IJavascriptService JavascriptService { get; set; } = null!;
    /// <summary>
    /// Holds one shared rule list that CheckAsync clears and rebuilds on every validation attempt.
    /// </summary>
    [Inject] private IValidationService ValidationService { get; set; } = null!;
    [Inject] private IUtilisateurApplicationService UtilisateurApplicationService { get; set; } = null!;


    /* Parameters *************************************************************/
    [CascadingParameter(Name = "CurrentUtilisateurSessionDto")] protected UtilisateurSessionDto? CurrentUtilisateurSessionDto { set; get; }
    /// <summary>
    /// The DTO being edited, together with the popup's display settings; null means nothing is
    /// rendered. Close sets it to null and raises PopupContentChanged so a two-way bound parent
    /// sees the change.
    /// </summary>
    [Parameter] public PopupContent<UtilisateurApplicationActivateDto>? PopupContent { set; get; }
    [Parameter] public EventCallback OnAfterClose { set; get; }
    [Parameter] public EventCallback<UtilisateurApplicationActivateDto> OnAfterSubmit { set; get; }
    [Parameter] public EventCallback<PopupContent<UtilisateurApplicationActivateDto>> PopupContentChanged { set; get; }
    /// <summary>
    /// These four references are assigned only while the mail section, and for the last two the
    /// credentials block, is rendered. CheckAsync adds rules on them only under the same
    /// conditions.
    /// </summary>
    protected InputString? UtilisateurApplicationActivationSendMailObjetInputString { set; get; }
    protected CkEditor? UtilisateurApplicationActivationSendMailMessageCkEditor { set; get; }
    protected InputString? UtilisateurApplicationActivationSendMailIdentifiantInputString { set; get; }
    protected InputString? UtilisateurApplicationActivationSendMailPasswordInputString { set; get; }

    /* Methods ****************************************************************/
    protected async Task ValidateAsync()
    {
        // On a failed check or save the popup stays open, so the validation errors or the error
        // notification remain visible.
        if (!await SubmitAsync())
        {
            return;
        }

        Close();
    }

    protected async Task<bool> SubmitAsync()
    {
        // Short-circuits: SaveAsync is never reached when validation fails, so no service call is
        // made with invalid input.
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
        // Clearing first keeps rules from earlier attempts, for example for a recipient row since
        // removed, out of this check.
        ValidationService.Rules.Clear();

        if (PopupContent is null || PopupContent.Content is null)
        {
            // Without content there is nothing to validate, so a single message rule with a false
            // condition is registered and CheckAsync reports it.
            ValidationService.AddRule("Une erreur d'initialisation s'est produite.", false);
            return await ValidationService.CheckAsync();
        }

        // Only mandatory questions get a rule, and only for the four formats handled below; a
        // mandatory question of any other format is not checked.
        foreach (var utilisateurApplicationQuestionEditDto in PopupContent.Content.UtilisateurApplicationQuestionEditDtos.FindAll(x => x.UtilisateurApplicationQuestionObligatoireIs))
        {
            switch (utilisateurApplicationQuestionEditDto.FormatQuestionId)
            {
                case FormatQuestionEnum.Texte:
                    ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty, UtilisateurApplicationQuestionTexteReponseValeurInputString[utilisateurApplicationQuestionEditDto.UtilisateurApplicationQuestionUid]);
                    break;

                case FormatQuestionEnum.TexteMultiligne:
                    ValidationService.AddRule(ValidationInputMultilineRule.TestEnum.ValueNotEmpty, UtilisateurApplicationQuestionTexteReponseValeurInputMultiline[utilisateurApplicationQuestionEditDto.UtilisateurApplicationQuestionUid]);
                    break;

                case FormatQuestionEnum.ListeDeValeurs:
                    ValidationService.AddRule(ValidationRadioButtonListRule.TestEnum.HasSeletedItem, UtilisateurApplicationQuestionLvReponseRadioButtonList[utilisateurApplicationQuestionEditDto.UtilisateurApplicationQuestionUid]);
                    break;

                case FormatQuestionEnum.QuestionAChoixMultiple:
                    ValidationService.AddRule(ValidationCheckBoxListRule.TestEnum.HasSeletedItem, UtilisateurApplicationQuestionQcmReponseCheckBoxList[utilisateurApplicationQuestionEditDto.UtilisateurApplicationQuestionUid]);
                    break;
            }
        }

        // The selected Oui/Non item's Id is converted to a boolean; all mail-related rules apply
        // only when sending the activation mail was chosen.
        if (PopupContent.Content.UtilisateurApplicationActivationSendMailIs.Id.ToIntBoolean())
        {
            // Each copy row needs a selected, non-empty item. Rows added by AddRecipient start
            // with Guid.Empty as Id and an empty text.
            foreach (var utilisateurApplicationActivationSendMailRecipient in PopupContent.Content.UtilisateurApplicationActivationSendMailRecipientCopyDtos)
            {
                ValidationService.AddRule(ValidationAutoCompleteRule.TestEnum.HasSeletedItemAndNotEmpty, UtilisateurApplicationActivationSendMailRecipientCopysAutoComplete[utilisateurApplicationActivationSendMailRecipient]);
            }

            ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty, UtilisateurApplicationActivationSendMailObjetInputString);

            // The body comes from a CkEditor, which has no typed rule here, so its string is
            // tested directly and the editor's LabelText is reused in the message.
            if (string.IsNullOrEmpty(PopupContent.Content.UtilisateurApplicationActivationSendMailMessage))
                ValidationService.AddRule($"Veuillez renseigner le champ '{UtilisateurApplicationActivationSendMailMessageCkEditor.LabelText}'.", false);

            // Identifier and password are required only when the second Oui/Non choice asks to
            // send credentials in the mail.
            if (PopupContent.Content.UtilisateurApplicationActivationSendMailIdentifiantIs.Id.ToIntBoolean())
            {
                ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty, UtilisateurApplicationActivationSendMailIdentifiantInputString);
                ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty, UtilisateurApplicationActivationSendMailPasswordInputString);
            }
        }

        // Evaluates every rule registered above and returns false if any of them fails.
        return await ValidationService.CheckAsync();
    }

    private async Task<bool> SaveAsync()
    {
        if (PopupContent is null || PopupContent.Content is null)
        {
            return false;
        }

        // A positive UtilisateurApplicationValiditeId means a validity record already exists and
        // is only activated. With an id of 0, for example, the record is created and activated in
        // one call through CreateActivateAsync.
        if (PopupContent.Content.UtilisateurApplicationValiditeId > 0)
        {            
            var r = await UtilisateurApplicationService.ActivateAsync(PopupContent.Content);
            if (!r.IsOk)
            {
                // The service's message is shown as an error notification and false is returned,
                // so OnAfterSubmit is not raised and the popup stays open.
                await JavascriptService.ShowNotificationAsync(r.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                return false;
            }
        }
        else
        {
            var r = await UtilisateurApplicationService.CreateActivateAsync(PopupContent.Content);
            if (!r.IsOk)
            {
                await JavascriptService.ShowNotificationAsync(r.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                return false;
            }
        }

        // Raised only after a successful service call, with the same content instance that was
        // saved.
        await OnAfterSubmit.InvokeAsync(PopupContent.Content);

        return true;
    }

    /// <summary>
    /// Resets the popup and notifies the parent. PopupContent is nulled before PopupContentChanged
    /// is invoked so that the parent receives null, which hides the popup on the next render. The
    /// returned tasks are not awaited, so Close returns before those handlers complete.
    /// </summary>
    protected void Close()
    {
        PopupContent = null;

        PopupContentChanged.InvokeAsync(PopupContent);

        ValidationService.RemoveAllErrorAsync();

        OnAfterClose.InvokeAsync();
    }

    protected void AddRecipient()
    {
        if (PopupContent is null || PopupContent.Content is null)
        {
            return;
        }

        // The new row has Guid.Empty as its Id and an empty text. It shows up as an empty
        // AutoComplete on the next render and gets its reference captured then.
        PopupContent.Content.UtilisateurApplicationActivationSendMailRecipientCopyDtos.Add(new()
        {
            UtilisateurApplicationActivationSendMailRecipientCopy = new GenericStringItem(Guid.Empty.ToString(), string.Empty)
        });
    }

    protected void RemoveRecipient(UtilisateurApplicationActivationSendMailRecipientCopyDto utilisateurApplicationActivationSendMailRecipientCopyDto)
    {
        if (PopupContent is null || PopupContent.Content is null)
        {
            return;
        }

        // Removing the row from the list drops it from the next render and from the rows
        // CheckAsync iterates.
        PopupContent.Content.UtilisateurApplicationActivationSendMailRecipientCopyDtos.Remove(utilisateurApplicationActivationSendMailRecipientCopyDto);
    }

    protected void CopyRecipient()
    {
        if (PopupContent is null || PopupContent.Content is null)
        {
            return;
        }

        // Used by the tooltip button next to the identifier field: it copies the main recipient's
        // value into the identifier, and the field shows it on re-render.
        PopupContent.Content.UtilisateurApplicationActivationSendMailIdentifiant = PopupContent.Content.UtilisateurApplicationActivationSendMailRecipient;
    }

    /* Render *****************************************************************/
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // With no content the component renders nothing at all, not even a hidden popup.
        if (PopupContent is null || PopupContent.Content is null)
        {
            return;
        }

        // Sequence numbers are fixed constants so the renderer's diff can match the same frames
        // between renders.
        builder.OpenComponent<Shared.Popup.Popup>(0);
        builder.AddComponentParameter(1, "IsVisible", PopupContent.IsVisible);
        builder.AddComponentParameter(2, "Title", PopupContent.Title);
        builder.AddComponentParameter(3, "Size", PopupContent.Size);
        builder.AddComponentParameter(4, "AllowClose", PopupContent.AllowClose);
        builder.AddComponentParameter(5, "OnClose", EventCallback.Factory.Create(this, Close));
        // The body is handed over as a RenderFragment, so it is built when the Popup renders its
        // child content.
        builder.AddComponentParameter(6, "ChildContent", (RenderFragment)BuildPopupBody);
        builder.CloseComponent();
    }

    private void BuildPopupBody(RenderTreeBuilder builder)
    {
        // Without the cascaded session the popup body stays empty, while the popup frame and its
        // close handling still render.
        if (CurrentUtilisateurSessionDto is null)
        {
            return;
        }

        // The null-forgiving operators rely on BuildRenderTree having checked PopupContent and
        // Content before passing this fragment to the popup.
        var content = PopupContent!.Content!;

        builder.OpenElement(0, "section");
        builder.AddAttribute(1, "class", "row margin-none col-6-child-pr-0");

        builder.OpenElement(2, "article");
        builder.AddAttribute(3, "class", "form-group col-6");

        builder.OpenComponent<InputLabel>(4);
        builder.AddComponentParameter(5, "LabelText", "Application");
        builder.AddComponentParameter(6, "Text", content.Application.Text);
        builder.AddComponentParameter(7, "CssClass", "txt-bold");
        builder.CloseComponent();
        builder.AddMarkupContent(8, "\r\n\r\n                    ");

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "form-group ");
        builder.AddMarkupContent(11, "<label class=\"mb-0\">Information sur l'application</label>\r\n                        ");
        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "note txt-multiline");
        builder.AddContent(14, content.ApplicationCommentaire);
        builder.CloseElement();
        builder.CloseElement();

        // Every iteration reuses the same sequence numbers, so the diff matches question blocks by
        // their position in the list.
        foreach (var question in content.UtilisateurApplicationQuestionEditDtos)
        {
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "form-group");

            builder.OpenElement(17, "label");
            // A mandatory question yields "required mb-0", any other question " mb-0", so the
            // required marker follows the mandatory flag.
            builder.AddAttribute(18, "class", (question.UtilisateurApplicationQuestionObligatoireIs ? "required" : "") + " mb-0");
            builder.AddContent(19, question.UtilisateurApplicationQuestionNom);
            builder.CloseElement();

            if (!string.IsNullOrEmpty(question.UtilisateurApplicationQuestionCommentaire))
            {
                builder.OpenElement(20, "div");
                builder.AddAttribute(21, "class", "note txt-multiline");
                builder.AddContent(22, question.UtilisateurApplicationQuestionCommentaire);
                builder.CloseElement();
            }

            switch (question.FormatQuestionId)
            {
                case FormatQuestionEnum.Texte:
                    builder.OpenComponent<InputString>(23);
                    builder.AddComponentParameter(24, "LabelText", question.UtilisateurApplicationQuestionNom);
                    builder.AddComponentParameter(25, "IsInFormGroup", false);
                    builder.AddComponentParameter(26, "CssClass", "mt-10");
                    builder.AddComponentParameter(27, "MaxLength", (int?)100);
                    builder.AddComponentParameter(28, "Value", question.UtilisateurApplicationQuestionTexteReponseValeur);
                    // The callback captures this iteration's question and writes the typed text
                    // straight back into that question's DTO.
                    builder.AddComponentParameter(29, "ValueChanged", EventCallback.Factory.Create<string>(this, value => question.UtilisateurApplicationQuestionTexteReponseValeur = value));
                    // Stores the rendered InputString under the question's Uid; each render
                    // overwrites the entry with the current instance, which CheckAsync then
                    // validates.
                    builder.AddComponentReferenceCapture(30, component => UtilisateurApplicationQuestionTexteReponseValeurInputString[question.UtilisateurApplicationQuestionUid] = (InputString)component);
                    builder.CloseComponent();
                    break;

                case FormatQuestionEnum.TexteMultiligne:
                    builder.OpenComponent<InputMultiline>(31);
                    builder.AddComponentParameter(32, "LabelText", question.UtilisateurApplicationQuestionNom);
                    builder.AddComponentParameter(33, "IsInFormGroup", false);
                    builder.AddComponentParameter(34, "CssClass", "mt-10");
                    builder.AddComponentParameter(35, "Value", question.UtilisateurApplicationQuestionTexteReponseValeur);
                    builder.AddComponentParameter(36, "ValueChanged", EventCallback.Factory.Create<string>(this, value => question.UtilisateurApplicationQuestionTexteReponseValeur = value));
                    builder.AddComponentReferenceCapture(37, component => UtilisateurApplicationQuestionTexteReponseValeurInputMultiline[question.UtilisateurApplicationQuestionUid] = (InputMultiline)component);
                    builder.CloseComponent();
                    break;

                case FormatQuestionEnum.ListeDeValeurs:
                    builder.OpenComponent<RadioButtonList>(38);
                    builder.AddComponentParameter(39, "LabelText", question.UtilisateurApplicationQuestionNom);
                    builder.AddComponentParameter(40, "IsInFormGroup", false);
                    builder.AddComponentParameter(41, "CssClass", "mt-10");
                    builder.AddComponentParameter(42, "Items", question.UtilisateurApplicationQuestionLvs);
                    builder.AddComponentParameter(43, "SelectedItem", question.UtilisateurApplicationQuestionLvReponse);
                    builder.AddComponentParameter(44, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value => question.UtilisateurApplicationQuestionLvReponse = value));
                    builder.AddComponentReferenceCapture(45, component => UtilisateurApplicationQuestionLvReponseRadioButtonList[question.UtilisateurApplicationQuestionUid] = (RadioButtonList)component);
                    builder.CloseComponent();
                    break;

                case FormatQuestionEnum.QuestionAChoixMultiple:
                    builder.OpenComponent<CheckBoxList>(46);
                    builder.AddComponentParameter(47, "LabelText", question.UtilisateurApplicationQuestionNom);
                    builder.AddComponentParameter(48, "IsInFormGroup", false);
                    builder.AddComponentParameter(49, "CssClass", "mt-10");
                    builder.AddComponentParameter(50, "Items", question.UtilisateurApplicationQuestionQcms);
                    builder.AddComponentParameter(51, "SelectedItems", question.UtilisateurApplicationQuestionQcmReponses);
                    builder.AddComponentParameter(52, "SelectedItemsChanged", EventCallback.Factory.Create<List<GenericStringItem>>(this, value => question.UtilisateurApplicationQuestionQcmReponses = value));
                    builder.AddComponentReferenceCapture(53, component => UtilisateurApplicationQuestionQcmReponseCheckBoxList[question.UtilisateurApplicationQuestionUid] = (CheckBoxList)component);
                    builder.CloseComponent();
                    break;
            }

            builder.CloseElement();
        }

        builder.CloseElement();
        builder.AddMarkupContent(54, "\r\n                ");

        builder.OpenElement(55, "article");
        builder.AddAttribute(56, "class", "form-group col-6 pr-0");

        builder.OpenComponent<RadioButtonList>(57);
        builder.AddComponentParameter(58, "LabelText", "Envoyer un mail d'activation ?");
        builder.AddComponentParameter(59, "IsRequired", true);
        // Supplies the Oui/Non items whose selected Id is converted with ToIntBoolean here and in
        // CheckAsync.
        builder.AddComponentParameter(60, "Items", BooleanHelper.ToOuiNonListOfGenericStringItem(GenderEnum.Male, false, false, false));
        builder.AddComponentParameter(61, "SelectedItem", content.UtilisateurApplicationActivationSendMailIs);
        builder.AddComponentParameter(62, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value => content.UtilisateurApplicationActivationSendMailIs = value));
        builder.CloseComponent();

        // The whole mail section, including recipients, subject, body and credentials, is rendered
        // only when the answer is Oui.
        if (content.UtilisateurApplicationActivationSendMailIs.Id.ToIntBoolean())
        {
            builder.OpenComponent<InputLabel>(63);
            builder.AddComponentParameter(64, "LabelText", "Destinataire");
            builder.AddComponentParameter(65, "Text", content.UtilisateurApplicationActivationSendMailRecipient);
            builder.AddComponentParameter(66, "CssClass", "txt-bold");
            builder.CloseComponent();
            // The main recipient is shown read-only above; the rows below are additional copy
            // recipients that can be edited.
            builder.AddMarkupContent(67, "<label>Destinataire(s) en copie</label>");

            // One row per copy recipient, each with an AutoComplete that queries the given API
            // path and a remove button.
            foreach (var recipientCopy in content.UtilisateurApplicationActivationSendMailRecipientCopyDtos)
            {
                builder.OpenElement(68, "div");
                builder.AddAttribute(69, "class", "form-group");
                builder.OpenElement(70, "div");
                builder.AddAttribute(71, "class", "row margin-none inputstring-btn-action");

                builder.OpenComponent<AutoComplete>(72);
                builder.AddComponentParameter(73, "LabelText", "Destinataire en copie");
                builder.AddComponentParameter(74, "Gender", GenderEnum.Male);
                builder.AddComponentParameter(75, "IsInFormGroup", false);
                builder.AddComponentParameter(76, "IsRequired", true);
                builder.AddComponentParameter(77, "CssClass", "col");
                builder.AddComponentParameter(78, "ApiRequestUri", "Utilisateur/SearchAdministrateurOrManager");
                builder.AddComponentParameter(79, "SelectedItem", recipientCopy.UtilisateurApplicationActivationSendMailRecipientCopy);
                builder.AddComponentParameter(80, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value => recipientCopy.UtilisateurApplicationActivationSendMailRecipientCopy = value));
                // The key is the row's DTO, matching the key CheckAsync uses when it iterates the
                // same list.
                builder.AddComponentReferenceCapture(81, component => UtilisateurApplicationActivationSendMailRecipientCopysAutoComplete[recipientCopy] = (AutoComplete)component);
                builder.CloseComponent();
                builder.AddMarkupContent(82, "\r\n                                    ");

                builder.OpenElement(83, "div");
                builder.OpenElement(84, "a");
                // The lambda captures this iteration's recipientCopy, so each cross button removes
                // its own row.
                builder.AddAttribute(85, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RemoveRecipient(recipientCopy)));
                builder.AddAttribute(86, "class", "btn-ico bg-white border-grey ico-cross-red ml-5");
                builder.CloseElement();
                builder.CloseElement();

                builder.CloseElement();
                builder.CloseElement();
            }

            builder.OpenElement(87, "div");
            builder.AddAttribute(88, "class", "row margin-none mb-10");
            builder.OpenElement(89, "a");
            builder.AddAttribute(90, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddRecipient));
            builder.AddAttribute(91, "class", "txt-underline color-blue-light");
            builder.AddContent(92, "Ajouter un destinataire");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenComponent<InputString>(93);
            builder.AddComponentParameter(94, "LabelText", "Objet");
            builder.AddComponentParameter(95, "IsRequired", true);
            builder.AddComponentParameter(96, "MaxLength", (int?)100);
            builder.AddComponentParameter(97, "Value", content.UtilisateurApplicationActivationSendMailObjet);
            builder.AddComponentParameter(98, "ValueChanged", EventCallback.Factory.Create<string>(this, value => content.UtilisateurApplicationActivationSendMailObjet = value));
            // Assigned on each render while the mail section is shown; CheckAsync attaches the
            // ValueNotEmpty rule for the subject to this reference.
            builder.AddComponentReferenceCapture(99, component => UtilisateurApplicationActivationSendMailObjetInputString = (InputString)component);
            builder.CloseComponent();

            builder.OpenComponent<CkEditor>(100);
            builder.AddComponentParameter(101, "LabelText", "Corps du mail");
            builder.AddComponentParameter(102, "IsRequired", true);
            builder.AddComponentParameter(103, "Value", content.UtilisateurApplicationActivationSendMailMessage);
            builder.AddComponentParameter(104, "ValueChanged", EventCallback.Factory.Create<string>(this, value => content.UtilisateurApplicationActivationSendMailMessage = value));
            builder.AddComponentReferenceCapture(105, component => UtilisateurApplicationActivationSendMailMessageCkEditor = (CkEditor)component);
            builder.CloseComponent();

            builder.OpenComponent<RadioButtonList>(106);
            builder.AddComponentParameter(107, "LabelText", "Envoyer les identifiants via ce mail d'activation ?");
            builder.AddComponentParameter(108, "IsRequired", true);
            builder.AddComponentParameter(109, "Items", BooleanHelper.ToOuiNonListOfGenericStringItem(GenderEnum.Male, false, false, false));
            builder.AddComponentParameter(110, "SelectedItem", content.UtilisateurApplicationActivationSendMailIdentifiantIs);
            builder.AddComponentParameter(111, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value => content.UtilisateurApplicationActivationSendMailIdentifiantIs = value));
            builder.CloseComponent();

            // The identifier and password inputs are rendered only when sending credentials was
            // chosen, matching the rules added in CheckAsync.
            if (content.UtilisateurApplicationActivationSendMailIdentifiantIs.Id.ToIntBoolean())
            {
                builder.OpenElement(112, "div");
                builder.AddAttribute(113, "class", "form-group");
                builder.AddMarkupContent(114, "<label class=\"required\">Identifiant</label>\r\n                                ");
                builder.OpenElement(115, "div");
                builder.AddAttribute(116, "class", "row margin-none inputstring-btn-action");

                builder.OpenComponent<InputString>(117);
                builder.AddComponentParameter(118, "LabelText", "Identifiant");
                builder.AddComponentParameter(119, "IsInFormGroup", false);
                builder.AddComponentParameter(120, "IsRequired", true);
                builder.AddComponentParameter(121, "MaxLength", (int?)100);
                builder.AddComponentParameter(122, "CssClass", "col");
                builder.AddComponentParameter(123, "Value", content.UtilisateurApplicationActivationSendMailIdentifiant);
                builder.AddComponentParameter(124, "ValueChanged", EventCallback.Factory.Create<string>(this, value => content.UtilisateurApplicationActivationSendMailIdentifiant = value));
                builder.AddComponentReferenceCapture(125, component => UtilisateurApplicationActivationSendMailIdentifiantInputString = (InputString)component);
                builder.CloseComponent();
                builder.AddMarkupContent(126, "\r\n                                    ");

                builder.OpenElement(127, "div");
                builder.OpenComponent<ToolTip>(128);
                builder.AddComponentParameter(129, "Text", "Copier l'adresse e-mail du destinaire");
                // The tooltip's child content is a separate fragment with its own builder, so its
                // sequence numbers start again at 0 without clashing with the outer ones.
                builder.AddComponentParameter(130, "ChildContent", (RenderFragment)(toolTipBuilder =>
                {
                    toolTipBuilder.OpenElement(0, "a");
                    toolTipBuilder.AddAttribute(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, CopyRecipient));
                    toolTipBuilder.AddAttribute(2, "class", "btn-ico bg-white border-grey ico-letter-black ml-5");
                    toolTipBuilder.CloseElement();
                }));
                builder.CloseComponent();
                builder.CloseElement();

                builder.CloseElement();
                builder.CloseElement();

                builder.OpenComponent<InputString>(131);
                builder.AddComponentParameter(132, "LabelText", "Mot de passe");
                builder.AddComponentParameter(133, "IsRequired", true);
                builder.AddComponentParameter(134, "MaxLength", (int?)100);
                // Password format hides the typed characters; the value is still bound into the
                // DTO like the other fields.
                builder.AddComponentParameter(135, "TextFormat", InputTextFormatEnum.Password);
                builder.AddComponentParameter(136, "Value", content.UtilisateurApplicationActivationSendMailPassword);
                builder.AddComponentParameter(137, "ValueChanged", EventCallback.Factory.Create<string>(this, value => content.UtilisateurApplicationActivationSendMailPassword = value));
                builder.AddComponentReferenceCapture(138, component => UtilisateurApplicationActivationSendMailPasswordInputString = (InputString)component);
                builder.CloseComponent();
            }
        }

        // Closes the right-hand article and then the section opened at the start of the body.
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(139, "aside");
        builder.AddAttribute(140, "class", "row margin-none justify-right");
        builder.OpenElement(141, "a");
        // The Valider link is the only path to validation and saving; it runs the check, save and
        // close sequence.
        builder.AddAttribute(142, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateAsync));
        builder.AddAttribute(143, "class", "btn bg-orange-light ico-tick-white mr-0");
        builder.AddContent(144, "Valider");
        builder.CloseElement();
        builder.CloseElement();
    }
}
