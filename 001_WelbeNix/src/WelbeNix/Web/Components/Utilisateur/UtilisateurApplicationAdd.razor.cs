/*
 * A Blazor popup form that adds an application to a user's profile. The user picks an application
 * from a dropdown whose list comes from an API URI built with the user's uid, chooses the
 * production and/or test environment, and answers the questions attached to that application.
 * OnParametersSet prepares the URI and the environment flags. BuildRenderTree and
 * BuildPopupContent draw the form and capture references to the input components. Picking an
 * application calls ApplicationChangedAsync, which copies server data into the shared
 * PopupContent.Content. The Valider link runs ValidateAsync, then SubmitAsync, CheckAsync,
 * SaveAsync and finally Close, and Close hands a null PopupContent back to the parent.
 */
using GaldeZa.Enums;
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using WelbeNix.Common;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Common.Enums.FormatQuestion;
using WelbeNix.Common.Enums.StatutUtilisateurApplication;
using WelbeNix.Common.Enums.Application;
using WelbeNix.Web.Components.Shared.CheckBox;
using WelbeNix.Web.Components.Shared.CheckBoxList;
using WelbeNix.Web.Components.Shared.DropDownList;
using WelbeNix.Web.Components.Shared.InputMultiline;
using WelbeNix.Web.Components.Shared.InputString;
using WelbeNix.Web.Components.Shared.Popup;
using WelbeNix.Web.Components.Shared.RadioButtonList;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Utilisateur;

namespace WelbeNix.Web.Components.Utilisateur
{
    /// <summary>
    /// The render tree is written by hand in C#, so every frame uses a fixed literal sequence
    /// number that Blazor's diffing relies on to match frames between renders.
    /// </summary>
    public class UtilisateurApplicationAdd : ComponentBase
    {

        /// <summary>
        /// Raised last by Close, after the popup content has been cleared and validation errors
        /// removed.
        /// </summary>
        [Parameter] public EventCallback OnAfterClose { get; set; }
        
        /// <summary>
        /// Receives the same Content instance that was just saved, and only after the service
        /// reports success.
        /// </summary>
        [Parameter] public EventCallback<UtilisateurApplicationAddDto> OnAfterSubmit { get; set; }

        /// <summary>
        /// Two-way binding partner of PopupContent; Close uses it to send null back so the parent
        /// forgets the popup.
        /// </summary>
        [Parameter] public EventCallback<PopupContent<UtilisateurApplicationAddDto>> PopupContentChanged { get; set; }
        [Inject] private IJavascriptService JavascriptService { get; set; }
        [Inject] private IValidationService ValidationService { get; set; }
        [Inject] private IUtilisateurApplicationService UtilisateurApplicationService { get; set; }
        /// <summary>
        /// Supplied by an ancestor; while it is null BuildPopupContent renders an empty popup body.
        /// </summary>
        [CascadingParameter(Name = nameof(CurrentUtilisateurSessionDto))] protected UtilisateurSessionDto? CurrentUtilisateurSessionDto { get; set; }
        /// <summary>
        /// State shared with the parent: every input handler and ApplicationChangedAsync mutate
        /// Content in place rather than replacing it.
        /// </summary>
        [Parameter] public PopupContent<UtilisateurApplicationAddDto>? PopupContent { get; set; }

        /// <summary>
        /// Filled by the reference capture during rendering and passed to the validation rule in
        /// CheckAsync.
        /// </summary>
        protected DropDownList? UtilisateurApplicationDropDownList { get; set; }
        
        /// <summary>
        /// Keyed by question uid and filled by reference captures as each question renders;
        /// CheckAsync reads it with the indexer, so a mandatory question needs an entry here before
        /// Valider is clicked or the lookup throws KeyNotFoundException.
        /// </summary>
        Dictionary<Guid, InputString?> UtilisateurApplicationQuestionTexteReponseValeurInputString { get; set; } = new();

        /// <summary>
        /// Same keying and filling as the single-line dictionary, for multi-line text questions.
        /// </summary>
        Dictionary<Guid, InputMultiline?> UtilisateurApplicationQuestionTexteReponseValeurInputMultiline { get; set; } = new();
        
        /// <summary>
        /// Same keying and filling, for questions answered from a list of values (radio buttons).
        /// </summary>
        Dictionary<Guid, RadioButtonList?> UtilisateurApplicationQuestionLvReponseRadioButtonList { get; set; } = new();
        
        /// <summary>
        /// Same keying and filling, for multiple-choice questions (check box list).
        /// </summary>
        Dictionary<Guid, CheckBoxList?> UtilisateurApplicationQuestionQcmReponseCheckBoxList { get; set; } = new();

        /// <summary>
        /// Stays empty until OnParametersSet sees a non-null Content.
        /// </summary>
        protected string ApplicationApiRequestUri { get; set; } = string.Empty;

        /// <summary>
        /// Runs each time the parent passes parameters; without Content it only calls the base
        /// method.
        /// </summary>
        protected override void OnParametersSet()
        {
            if (PopupContent != null && PopupContent.Content != null)
            {
                // The user's Guid is appended in its default hyphenated form, which needs no URL
                // escaping.
                ApplicationApiRequestUri = $"Application/GetListOfApplicationWithoutUtilisateurAcces?utilisateurUid={PopupContent.Content.UtilisateurUid.ToString()}";
                // When one environment already exists, the other one is pre-selected, because the
                // form then shows only a fixed label for it. Example: ProdExist true sets TestIs
                // true, and the renderer shows just a "Test" label.
                if (PopupContent.Content.EnvironnementApplicationProdExist)
                {
                    PopupContent.Content.EnvironnementApplicationTestIs = true;
                }
                else if (PopupContent.Content.EnvironnementApplicationTestExist)
                {
                    PopupContent.Content.EnvironnementApplicationProdIs = true;
                }
            }

            base.OnParametersSet();
        }

        /// <summary>
        /// The popup closes only after a fully successful submit; on failure it stays open with its
        /// errors or notification visible.
        /// </summary>
        protected async Task ValidateAsync()
        {
            if (await SubmitAsync() == false)
                return;
            
            Close();
        }
        
        /// <summary>
        /// Short-circuits, so SaveAsync is never reached when the validation rules fail.
        /// </summary>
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
            // Rules from an earlier attempt are dropped so they neither pile up nor test stale
            // component references.
            ValidationService.Rules.Clear();

            // With no content there is nothing to validate, so the check runs with just a single
            // rule built from false and the message.
            if (PopupContent == null || PopupContent.Content == null)
            {
                ValidationService.AddRule("Une erreur d'initialisation s'est produite.", false);
                return await ValidationService.CheckAsync();
            }
            
            ValidationService.AddRule(ValidationDropDownListRule.TestEnum.HasSeletedItemAndNotEmpty, UtilisateurApplicationDropDownList);
            // Fails only when all four flags are false. Example: neither environment exists yet
            // and both check boxes are unchecked. If either environment already exists, its Exist
            // flag alone satisfies the condition.
            if (PopupContent.Content.EnvironnementApplicationProdIs == false && PopupContent.Content.EnvironnementApplicationProdExist == false && PopupContent.Content.EnvironnementApplicationTestIs == false && PopupContent.Content.EnvironnementApplicationTestExist == false)
            {
                ValidationService.AddRule($"Veuillez sélectionner au moins un environnement.", false);
            }
            
            // Only mandatory questions get a rule; optional ones may stay blank.
            foreach (UtilisateurApplicationQuestionEditDto utilisateurApplicationQuestionEditDto in PopupContent.Content.UtilisateurApplicationQuestionEditDtos.FindAll(x=>x.UtilisateurApplicationQuestionObligatoireIs))
            {
                // The format selects which dictionary and rule type apply; a format outside these
                // four adds no rule.
                if (utilisateurApplicationQuestionEditDto.FormatQuestionId == FormatQuestionEnum.Texte)
                {
                    ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty, UtilisateurApplicationQuestionTexteReponseValeurInputString[utilisateurApplicationQuestionEditDto.UtilisateurApplicationQuestionUid]);
                } 
                else if (utilisateurApplicationQuestionEditDto.FormatQuestionId == FormatQuestionEnum.TexteMultiligne)
                {
                    ValidationService.AddRule(ValidationInputMultilineRule.TestEnum.ValueNotEmpty, UtilisateurApplicationQuestionTexteReponseValeurInputMultiline[utilisateurApplicationQuestionEditDto.UtilisateurApplicationQuestionUid]);
                }
                else if (utilisateurApplicationQuestionEditDto.FormatQuestionId == FormatQuestionEnum.ListeDeValeurs)
                {
                    ValidationService.AddRule(ValidationRadioButtonListRule.TestEnum.HasSeletedItem, UtilisateurApplicationQuestionLvReponseRadioButtonList[utilisateurApplicationQuestionEditDto.UtilisateurApplicationQuestionUid]);
                }
                else if (utilisateurApplicationQuestionEditDto.FormatQuestionId == FormatQuestionEnum.QuestionAChoixMultiple)
                {
                    ValidationService.AddRule(ValidationCheckBoxListRule.TestEnum.HasSeletedItem, UtilisateurApplicationQuestionQcmReponseCheckBoxList[utilisateurApplicationQuestionEditDto.UtilisateurApplicationQuestionUid]);
                }
            }

            return await ValidationService.CheckAsync();
        }
        
        /// <summary>
        /// Sends the edited Content to the service. On failure it shows the server's message in an
        /// orange notification and returns false, so OnAfterSubmit is not raised and the popup
        /// stays open.
        /// </summary>
        private async Task<bool> SaveAsync()
        {
            GenericContentResult<UtilisateurApplicationAddDto> result = await UtilisateurApplicationService.SaveAddDtoAsync(PopupContent.Content);
            
            if (result.IsOk == false)
            {
                await JavascriptService.ShowNotificationAsync(result.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                return false;
            }

            // Awaited before returning, so the parent handles the saved data before ValidateAsync
            // calls Close.
            await OnAfterSubmit.InvokeAsync(PopupContent.Content);
            
            return true;
        }
        
        /// <summary>
        /// Also wired to the popup's own close event, so closing without saving does the same
        /// cleanup. The returned tasks are not awaited, so Close returns without waiting for the
        /// parent's handlers.
        /// </summary>
        protected void Close()
        {
            // Once this is null, BuildRenderTree renders nothing until the parent supplies new
            // content.
            PopupContent = null;
            PopupContentChanged.InvokeAsync(PopupContent);
            ValidationService.RemoveAllErrorAsync();
            OnAfterClose.InvokeAsync();
        }
        
        /// <summary>
        /// Called after the dropdown handler has already stored the new Application. It fetches the
        /// add data for that application and user and copies the fields one by one into the
        /// existing Content. This keeps UtilisateurUid, Application and the object reference the
        /// parent holds unchanged.
        /// </summary>
        protected async Task ApplicationChangedAsync()
        {
            GenericContentResult<UtilisateurApplicationAddDto> result = await UtilisateurApplicationService.GetAddDtoAsync(PopupContent.Content.Application.Id.ToGuid(), PopupContent.Content.UtilisateurUid);
            if (result.IsOk)
            {
                UtilisateurApplicationAddDto utilisateurApplicationAddDto = result.Content;
                PopupContent.Content.ValidationApplication = utilisateurApplicationAddDto.ValidationApplication;
                PopupContent.Content.ApplicationProdIs = utilisateurApplicationAddDto.ApplicationProdIs;
                PopupContent.Content.ApplicationTestIs = utilisateurApplicationAddDto.ApplicationTestIs;
                PopupContent.Content.ApplicationCommentaire = utilisateurApplicationAddDto.ApplicationCommentaire;
                PopupContent.Content.ApplicationUtilisateurResponsableUid = utilisateurApplicationAddDto.ApplicationUtilisateurResponsableUid;
                PopupContent.Content.ApplicationUtilisateurResponsable2Uid = utilisateurApplicationAddDto.ApplicationUtilisateurResponsable2Uid;
                PopupContent.Content.EnvironnementApplicationProdIs = utilisateurApplicationAddDto.EnvironnementApplicationProdIs;
                PopupContent.Content.EnvironnementApplicationTestIs = utilisateurApplicationAddDto.EnvironnementApplicationTestIs;
                PopupContent.Content.EnvironnementApplicationProdExist = utilisateurApplicationAddDto.EnvironnementApplicationProdExist;
                PopupContent.Content.EnvironnementApplicationTestExist = utilisateurApplicationAddDto.EnvironnementApplicationTestExist;
                // Replacing the question list makes the next render build input components for the
                // new application's questions.
                PopupContent.Content.UtilisateurApplicationQuestionEditDtos = utilisateurApplicationAddDto.UtilisateurApplicationQuestionEditDtos;
            }
            else
                await JavascriptService.ShowNotificationAsync(result.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
        }

        /// <summary>
        /// Renders nothing without content, which is how a closed popup disappears from the page.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (PopupContent == null || PopupContent.Content == null)
                return;

            builder.OpenComponent<Shared.Popup.Popup>(0);
            builder.AddAttribute(1, "IsVisible", PopupContent.IsVisible);
            builder.AddAttribute(2, "Title", PopupContent.Title);
            builder.AddAttribute(3, "Size", PopupContent.Size);
            builder.AddAttribute(4, "AllowClose", PopupContent.AllowClose);
            builder.AddAttribute(5, "OnClose", EventCallback.Factory.Create(this, Close));
            // The method group becomes the popup's child content and runs whenever Popup renders
            // its body.
            builder.AddAttribute(6, "ChildContent", (RenderFragment)BuildPopupContent);
            builder.CloseComponent();
        }

        /// <summary>
        /// Lays out the dropdown, the environment block, one input per question and the Valider
        /// link, in that order.
        /// </summary>
        private void BuildPopupContent(RenderTreeBuilder builder)
        {
            if (CurrentUtilisateurSessionDto == null)
                return;

            builder.OpenElement(7, "section");
            builder.AddAttribute(8, "class", "row margin-none");
            builder.OpenElement(9, "article");
            builder.AddAttribute(10, "class", "col-12");

            builder.OpenComponent<DropDownList>(11);
            builder.AddAttribute(12, "LabelText", "Application");
            builder.AddAttribute(13, "IsRequired", true);
            builder.AddAttribute(14, "Gender", GenderEnum.Female);
            builder.AddAttribute(15, "ApiRequestUri", ApplicationApiRequestUri);
            // When ApplicationForceIs is set, the application cannot be changed.
            builder.AddAttribute(16, "IsReadOnly", PopupContent.Content.ApplicationForceIs);
            builder.AddAttribute(17, "SelectedItem", PopupContent.Content.Application);
            // The selection is stored before ApplicationChangedAsync runs, because that method
            // reads the application id from Content.
            builder.AddAttribute(18, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, async (GenericStringItem value) =>
            {
                PopupContent.Content.Application = value;
                await ApplicationChangedAsync();
            }));
            // Keeps the dropdown instance so CheckAsync can validate its selection.
            builder.AddComponentReferenceCapture(19, value => UtilisateurApplicationDropDownList = (DropDownList)value);
            builder.CloseComponent();

            // Environment choice and application information appear only once a non-empty
            // application is selected.
            if (PopupContent.Content.Application.IsValidAndNotEmptyGuid())
            {
                builder.OpenElement(20, "div");
                builder.AddAttribute(21, "class", "row margin-none mb-10");
                builder.AddMarkupContent(22, "<div class=\"col-12 form-group mb-0\"><label class=\"required\">Environnement</label></div>");
                // These branches mirror OnParametersSet: when one environment exists, only the
                // other is shown as a fixed bold label, matching the flag set there.
                if (PopupContent.Content.EnvironnementApplicationProdExist)
                {
                    builder.OpenElement(23, "div");
                    builder.AddAttribute(24, "class", "inputlabel txt-bold");
                    builder.AddContent(25, EnvironnementApplication.ToString(EnvironnementApplicationEnum.Test));
                    builder.CloseElement();
                }
                else if (PopupContent.Content.EnvironnementApplicationTestExist)
                {
                    builder.OpenElement(26, "div");
                    builder.AddAttribute(27, "class", "inputlabel txt-bold");
                    builder.AddContent(28, EnvironnementApplication.ToString(EnvironnementApplicationEnum.Production));
                    builder.CloseElement();
                }
                else
                {
                    // Reached only when neither environment exists, so both IsDisabled values
                    // passed below are always false here.
                    builder.OpenElement(29, "div");
                    builder.AddAttribute(30, "class", "col-4");
                    builder.OpenComponent<CheckBox>(31);
                    builder.AddAttribute(32, "Text", EnvironnementApplication.ToString(EnvironnementApplicationEnum.Production));
                    builder.AddAttribute(33, "IsDisabled", PopupContent.Content.EnvironnementApplicationProdExist);
                    builder.AddAttribute(34, "Checked", PopupContent.Content.EnvironnementApplicationProdIs);
                    builder.AddAttribute(35, "CheckedChanged", EventCallback.Factory.Create<bool>(this, (bool value) =>
                    {
                        // Writes straight into the shared Content, which is the value CheckAsync
                        // and SaveAsync read.
                        PopupContent.Content.EnvironnementApplicationProdIs = value;
                    }));
                    builder.CloseComponent();
                    builder.CloseElement();

                    builder.OpenElement(37, "div");
                    builder.AddAttribute(38, "class", "col-8");
                    builder.OpenComponent<CheckBox>(39);
                    builder.AddAttribute(40, "Text", EnvironnementApplication.ToString(EnvironnementApplicationEnum.Test));
                    builder.AddAttribute(41, "IsDisabled", PopupContent.Content.EnvironnementApplicationTestExist);
                    builder.AddAttribute(42, "Checked", PopupContent.Content.EnvironnementApplicationTestIs);
                    builder.AddAttribute(43, "CheckedChanged", EventCallback.Factory.Create<bool>(this, (bool value) =>
                    {
                        PopupContent.Content.EnvironnementApplicationTestIs = value;
                    }));
                    builder.CloseComponent();
                    builder.CloseElement();
                }
                builder.CloseElement();

                // Shows the application's comment as read-only text, keeping its line breaks via
                // the txt-multiline class.
                builder.OpenElement(44, "div");
                builder.AddAttribute(45, "class", "form-group ");
                builder.AddMarkupContent(46, "<label class=\"mb-0\">Information sur l'application</label>");
                builder.OpenElement(47, "div");
                builder.AddAttribute(48, "class", "note txt-multiline");
                builder.AddContent(49, PopupContent.Content.ApplicationCommentaire);
                builder.CloseElement();
                builder.CloseElement();
            }

            // C# gives each foreach iteration its own variable, so every lambda below updates the
            // answer of its own question.
            foreach (UtilisateurApplicationQuestionEditDto utilisateurApplicationQuestionEditDto in PopupContent.Content.UtilisateurApplicationQuestionEditDtos)
            {
                builder.OpenElement(50, "div");
                builder.AddAttribute(51, "class", "form-group");
                builder.OpenElement(52, "label");
                // Mandatory questions get the "required" class; the leading space in " mb-0"
                // leaves a harmless double class separator when they are optional.
                builder.AddAttribute(53, "class", (utilisateurApplicationQuestionEditDto.UtilisateurApplicationQuestionObligatoireIs ? "required" : "") + " mb-0");
                builder.AddContent(54, utilisateurApplicationQuestionEditDto.UtilisateurApplicationQuestionNom);
                builder.CloseElement();

                // The explanatory note is drawn only when the question has a non-empty comment.
                if (!string.IsNullOrEmpty(utilisateurApplicationQuestionEditDto.UtilisateurApplicationQuestionCommentaire))
                {
                    builder.OpenElement(55, "div");
                    builder.AddAttribute(56, "class", "note txt-multiline");
                    builder.AddContent(57, utilisateurApplicationQuestionEditDto.UtilisateurApplicationQuestionCommentaire);
                    builder.CloseElement();
                }

                // Same four-way format choice as in CheckAsync, so each mandatory question gets a
                // rule against the component drawn here.
                if (utilisateurApplicationQuestionEditDto.FormatQuestionId == FormatQuestionEnum.Texte)
                {
                    builder.OpenComponent<InputString>(58);
                    builder.AddAttribute(59, "LabelText", utilisateurApplicationQuestionEditDto.UtilisateurApplicationQuestionNom);
                    builder.AddAttribute(60, "IsInFormGroup", false);
                    builder.AddAttribute(61, "CssClass", "mt-10");
                    // Single-line answers are limited to 100 characters.
                    builder.AddAttribute(62, "MaxLength", (int?)100);
                    builder.AddAttribute(63, "Value", utilisateurApplicationQuestionEditDto.UtilisateurApplicationQuestionTexteReponseValeur);
                    builder.AddAttribute(64, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) =>
                    {
                        utilisateurApplicationQuestionEditDto.UtilisateurApplicationQuestionTexteReponseValeur = value;
                    }));
                    // The captured instance is stored under the question uid, overwriting the
                    // entry from any previous render.
                    builder.AddComponentReferenceCapture(65, value => UtilisateurApplicationQuestionTexteReponseValeurInputString[utilisateurApplicationQuestionEditDto.UtilisateurApplicationQuestionUid] = (InputString)value);
                    builder.CloseComponent();
                }
                else if (utilisateurApplicationQuestionEditDto.FormatQuestionId == FormatQuestionEnum.TexteMultiligne)
                {
                    builder.OpenComponent<InputMultiline>(66);
                    builder.AddAttribute(67, "LabelText", utilisateurApplicationQuestionEditDto.UtilisateurApplicationQuestionNom);
                    builder.AddAttribute(68, "IsInFormGroup", false);
                    builder.AddAttribute(69, "CssClass", "mt-10");
                    builder.AddAttribute(70, "Value", utilisateurApplicationQuestionEditDto.UtilisateurApplicationQuestionTexteReponseValeur);
                    builder.AddAttribute(71, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) =>
                    {
                        utilisateurApplicationQuestionEditDto.UtilisateurApplicationQuestionTexteReponseValeur = value;
                    }));
                    builder.AddComponentReferenceCapture(72, value => UtilisateurApplicationQuestionTexteReponseValeurInputMultiline[utilisateurApplicationQuestionEditDto.UtilisateurApplicationQuestionUid] = (InputMultiline)value);
                    builder.CloseComponent();
                }
                else if (utilisateurApplicationQuestionEditDto.FormatQuestionId == FormatQuestionEnum.ListeDeValeurs)
                {
                    builder.OpenComponent<RadioButtonList>(73);
                    builder.AddAttribute(74, "LabelText", utilisateurApplicationQuestionEditDto.UtilisateurApplicationQuestionNom);
                    builder.AddAttribute(75, "IsInFormGroup", false);
                    builder.AddAttribute(76, "CssClass", "mt-10");
                    // The radio buttons offer the question's value list, and the chosen item is
                    // stored back on the question DTO.
                    builder.AddAttribute(77, "Items", utilisateurApplicationQuestionEditDto.UtilisateurApplicationQuestionLvs);
                    builder.AddAttribute(78, "SelectedItem", utilisateurApplicationQuestionEditDto.UtilisateurApplicationQuestionLvReponse);
                    builder.AddAttribute(79, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, (GenericStringItem value) =>
                    {
                        utilisateurApplicationQuestionEditDto.UtilisateurApplicationQuestionLvReponse = value;
                    }));
                    builder.AddComponentReferenceCapture(80, value => UtilisateurApplicationQuestionLvReponseRadioButtonList[utilisateurApplicationQuestionEditDto.UtilisateurApplicationQuestionUid] = (RadioButtonList)value);
                    builder.CloseComponent();
                }
                else if (utilisateurApplicationQuestionEditDto.FormatQuestionId == FormatQuestionEnum.QuestionAChoixMultiple)
                {
                    builder.OpenComponent<CheckBoxList>(81);
                    builder.AddAttribute(82, "LabelText", utilisateurApplicationQuestionEditDto.UtilisateurApplicationQuestionNom);
                    builder.AddAttribute(83, "IsInFormGroup", false);
                    builder.AddAttribute(84, "CssClass", "mt-10");
                    builder.AddAttribute(85, "Items", utilisateurApplicationQuestionEditDto.UtilisateurApplicationQuestionQcms);
                    // The whole selected list is replaced by the list the CheckBoxList reports,
                    // not merged with it.
                    builder.AddAttribute(86, "SelectedItems", utilisateurApplicationQuestionEditDto.UtilisateurApplicationQuestionQcmReponses);
                    builder.AddAttribute(87, "SelectedItemsChanged", EventCallback.Factory.Create<List<GenericStringItem>>(this, (List<GenericStringItem> value) =>
                    {
                        utilisateurApplicationQuestionEditDto.UtilisateurApplicationQuestionQcmReponses = value;
                    }));
                    // Keyed by uid like the other captures, so CheckAsync finds the list that
                    // belongs to each mandatory question.
                    builder.AddComponentReferenceCapture(88, value => UtilisateurApplicationQuestionQcmReponseCheckBoxList[utilisateurApplicationQuestionEditDto.UtilisateurApplicationQuestionUid] = (CheckBoxList)value);
                    builder.CloseComponent();
                }

                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();

            // Action bar below the form; its Valider link starts the validate, save and close
            // sequence.
            builder.OpenElement(89, "aside");
            builder.AddAttribute(90, "class", "row margin-none justify-right");
            builder.OpenElement(91, "a");
            // Runs ValidateAsync through an EventCallback, so the component re-renders after the
            // click is handled, showing errors when the check fails.
            builder.AddAttribute(92, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateAsync));
            builder.AddAttribute(93, "class", "btn bg-orange-light ico-tick-white mr-0");
            builder.AddContent(94, "Valider");
            builder.CloseElement();
            builder.CloseElement();
        }

    }
}
