/*
 * Renders a popup for answering the questions of a user's application request, and saves the
 * answers. BuildRenderTree draws the popup from PopupContent, and its child content shows the
 * request header plus one input per question, chosen by FormatQuestionId. Each input's change
 * callback writes straight back into the question DTO, and a reference to each input is captured
 * into a dictionary keyed by question Uid. When Valider is clicked, ValidateAsync runs CheckAsync,
 * which uses those captured references to build rules for mandatory questions. SaveAsync then
 * sends the edited DTO to the service, and Close clears PopupContent and notifies the parent.
 * Checking therefore depends on the inputs having been rendered first.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using GaldeZa.Enums;
using GaldeZa.Models;
using GaldeZa.Services;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Common.Enums.FormatQuestion;
using GaldeZa.Helpers;
using WelbeNix.Web.Services.Utilisateur;
using WelbeNix.Common.Enums.StatutUtilisateurApplication;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Components.Shared.Popup;
using WelbeNix.Web.Components.Shared.InputLabel;
using WelbeNix.Web.Components.Shared.InputString;
using WelbeNix.Web.Components.Shared.InputMultiline;
using WelbeNix.Web.Components.Shared.RadioButtonList;
using WelbeNix.Web.Components.Shared.CheckBoxList;

namespace WelbeNix.Web.Components.Utilisateur
{
    public class UtilisateurApplicationPortailEdit : ComponentBase
    {
        #region Parameters 

        [Parameter]
        public EventCallback OnAfterClose { get; set; }

        [Parameter]
        public EventCallback<UtilisateurApplicationEditDto> OnAfterSubmit { get; set; }

        [Parameter]
        public EventCallback<PopupContent<UtilisateurApplicationEditDto>> PopupContentChanged { get; set; }
        #endregion

        #region Injects

        [Inject]
        private IJavascriptService JavascriptService { get; set; } = default!;

        [Inject]
        private IValidationService ValidationService { get; set; } = default!;

        [Inject]
        private IUtilisateurApplicationService UtilisateurApplicationService { get; set; } = default!;

        #endregion

        #region CascadingParameters

        [CascadingParameter(Name = "CurrentUtilisateurSessionDto")]
        protected UtilisateurSessionDto? CurrentUtilisateurSessionDto { get; set; }

        #endregion

        #region Protected
        /// <summary>
        /// Owned by the parent but set to null locally by Close, which then reports the change
        /// through PopupContentChanged. Null or a null Content means nothing renders.
        /// </summary>
        [Parameter]
        public PopupContent<UtilisateurApplicationEditDto>? PopupContent { get; set; } = null;

        #endregion

        #region Private

        /// <summary>
        /// These four maps are filled by the reference captures in BuildPopupContent, one entry per
        /// question of the matching format, and are read by CheckAsync to attach validation rules
        /// to the live inputs.
        /// </summary>
        private Dictionary<Guid, InputString> UtilisateurApplicationQuestionTexteReponseValeurInputString = new Dictionary<Guid, InputString>();

        private Dictionary<Guid, InputMultiline> UtilisateurApplicationQuestionTexteReponseValeurInputMultiline = new Dictionary<Guid, InputMultiline>();

        private Dictionary<Guid, RadioButtonList> UtilisateurApplicationQuestionLvReponseRadioButtonList = new Dictionary<Guid, RadioButtonList>();

        private Dictionary<Guid, CheckBoxList> UtilisateurApplicationQuestionQcmReponseCheckBoxList = new Dictionary<Guid, CheckBoxList>();

        #endregion


        protected async Task ValidateAsync()
        {
            // Close runs only after both validation and save succeed, so on any failure the popup
            // stays open with the user's answers intact.
            if (await SubmitAsync() == false)
                return;

            Close();
        }

        protected async Task<bool> SubmitAsync()
        {
            // Saving is skipped when validation fails, so a form with invalid answers is never
            // sent to the service.
            if (await CheckAsync() == false)
                return false;

            if (await SaveAsync() == false)
                return false;

            return true;
        }

        private async Task<bool> CheckAsync()
        {
            // Rules left over from an earlier attempt are removed first, so each check only sees
            // the rules built for the current answers.
            ValidationService.Rules.Clear();

            if (PopupContent == null || PopupContent.Content == null)
            {
                // With no content there are no questions to check, so a single rule with false as
                // its condition is added and its result is returned straight away.
                ValidationService.AddRule("Une erreur d'initialisation s'est produite.", false);               

                return await ValidationService.CheckAsync();
            }
            // Only mandatory questions get a rule, and a mandatory question whose format is none
            // of the four below gets no rule. Each lookup needs that question's input to have been
            // rendered and captured under its Uid.
            foreach (var item in PopupContent.Content.UtilisateurApplicationQuestionEditDtos.FindAll(x => x.UtilisateurApplicationQuestionObligatoireIs))
            {
                if (item.FormatQuestionId == FormatQuestionEnum.Texte)
                {
                    ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty, 
                        UtilisateurApplicationQuestionTexteReponseValeurInputString[item.UtilisateurApplicationQuestionUid]);
                }
                else if (item.FormatQuestionId == FormatQuestionEnum.TexteMultiligne)
                {
                    ValidationService.AddRule(ValidationInputMultilineRule.TestEnum.ValueNotEmpty,
                        UtilisateurApplicationQuestionTexteReponseValeurInputMultiline[item.UtilisateurApplicationQuestionUid]);
                }
                else if (item.FormatQuestionId == FormatQuestionEnum.ListeDeValeurs)
                {
                    ValidationService.AddRule(ValidationRadioButtonListRule.TestEnum.HasSeletedItem,
                        UtilisateurApplicationQuestionLvReponseRadioButtonList[item.UtilisateurApplicationQuestionUid]);
                }
                else if (item.FormatQuestionId == FormatQuestionEnum.QuestionAChoixMultiple)
                {
                    ValidationService.AddRule(ValidationCheckBoxListRule.TestEnum.HasSeletedItem,
                        UtilisateurApplicationQuestionQcmReponseCheckBoxList[item.UtilisateurApplicationQuestionUid]);
                }
            }

            return await ValidationService.CheckAsync();
        }

        private async Task<bool> SaveAsync()
        {
            // Same guard as in CheckAsync, because SubmitAsync calls this method on its own path.
            if (PopupContent == null || PopupContent.Content == null)
                return false;

            // PopupContent.Content already holds the user's answers, because the ValueChanged and
            // SelectedItemChanged callbacks wrote them into the question DTOs during editing.
            var result = await UtilisateurApplicationService.SaveEditDtoAsync(PopupContent.Content);

            if (result.IsOk == false)
            {
                // A failed save shows the service's message as a notification and returns false,
                // so ValidateAsync does not close the popup.
                await JavascriptService.ShowNotificationAsync(result.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);

                return false;
            }

            // Raised while PopupContent still holds the saved DTO, before Close sets it to null.
            await OnAfterSubmit.InvokeAsync(PopupContent.Content);
            return true;
        }

        protected void Close()
        {
            // Setting the content to null makes BuildRenderTree emit nothing on the next render,
            // and the parent learns of the change through PopupContentChanged.
            PopupContent = null;
            PopupContentChanged.InvokeAsync(PopupContent);
            ValidationService.RemoveAllErrorAsync();
            OnAfterClose.InvokeAsync();

        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (PopupContent == null || PopupContent.Content == null)
                return;

            builder.OpenComponent<Shared.Popup.Popup>(0);
            builder.AddComponentParameter(1, "IsVisible", PopupContent.IsVisible);
            builder.AddComponentParameter(2, "Title", PopupContent.Title);
            builder.AddComponentParameter(3, "Size", PopupContent.Size);
            builder.AddComponentParameter(4, "AllowClose", PopupContent.AllowClose);
            // The popup's own close action goes through Close too, so PopupContent is cleared and
            // the parent is notified just as after a successful save.
            builder.AddComponentParameter(5, "OnClose", EventCallback.Factory.Create(this, Close));
            // The body is passed as a RenderFragment, so BuildPopupContent runs when the Popup
            // renders its child content, using this component's current state.
            builder.AddComponentParameter(6, "ChildContent", (RenderFragment)BuildPopupContent);
            builder.CloseComponent();
        }

        private void BuildPopupContent(RenderTreeBuilder builder)
        {
            // Without a session the body is empty, so no inputs are rendered and no references are
            // captured for CheckAsync.
            if (CurrentUtilisateurSessionDto == null)
                return;

            // The null-forgiving operators rely on BuildRenderTree having already returned early
            // when PopupContent or its Content is null.
            var content = PopupContent!.Content!;

            builder.OpenElement(7, "section");
            builder.AddAttribute(8, "class", "row margin-none");
            builder.OpenElement(9, "article");
            builder.AddAttribute(10, "class", "col-12");

            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "row margin-none col-6-child-pr-0");

            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "col-6");

            builder.OpenComponent<InputLabel>(15);
            builder.AddComponentParameter(16, "LabelText", "Application");
            builder.AddComponentParameter(17, "Text", content.Application.Text);
            builder.AddComponentParameter(18, "CssClass", "txt-bold");
            builder.CloseComponent();

            builder.OpenComponent<InputLabel>(19);
            builder.AddComponentParameter(20, "LabelText", "Date de la demande");
            builder.AddComponentParameter(21, "Text", DateExtension.FormatDate(content.UtilisateurApplicationDemandeDate));
            builder.AddComponentParameter(22, "CssClass", "txt-bold");
            builder.CloseComponent();

            builder.CloseElement();

            builder.OpenElement(23, "div");
            builder.AddAttribute(24, "class", "col-6");

            builder.OpenComponent<InputLabel>(25);
            builder.AddComponentParameter(26, "LabelText", "Statut de la demande");
            builder.AddComponentParameter(27, "Text", StatutUtilisateurApplication.ToString(content.StatutUtilisateurApplicationId));
            // The status class is built from the enum's byte value. For example, a status with
            // underlying value 2 yields "txt-bold puce-etat etat-2".
            builder.AddComponentParameter(28, "CssClass", "txt-bold puce-etat etat-" + ((byte)content.StatutUtilisateurApplicationId).ToString());
            builder.CloseComponent();

            builder.CloseElement();

            builder.CloseElement();

            // The sequence numbers inside this loop are constants, so every question reuses the
            // same numbers and frames are matched by position in the loop.
            foreach (var question in content.UtilisateurApplicationQuestionEditDtos)
            {
                builder.OpenElement(29, "div");
                builder.AddAttribute(30, "class", "form-group");

                builder.OpenElement(31, "label");
                // Mandatory questions get "required  mb-0" and the rest get "  mb-0". The double
                // space is harmless in a class list.
                builder.AddAttribute(32, "class", (question.UtilisateurApplicationQuestionObligatoireIs ? "required" : "") + "  mb-0");
                builder.AddContent(33, question.UtilisateurApplicationQuestionNom);
                builder.CloseElement();

                if (string.IsNullOrEmpty(question.UtilisateurApplicationQuestionCommentaire) == false)
                {
                    builder.OpenElement(34, "div");
                    builder.AddAttribute(35, "class", "note txt-multiline");
                    builder.AddContent(36, question.UtilisateurApplicationQuestionCommentaire);
                    builder.CloseElement();
                }

                if (question.FormatQuestionId == FormatQuestionEnum.Texte)
                {
                    builder.OpenComponent<InputString>(37);
                    builder.AddComponentParameter(38, "LabelText", question.UtilisateurApplicationQuestionNom);
                    builder.AddComponentParameter(39, "IsInFormGroup", false);
                    builder.AddComponentParameter(40, "CssClass", "mt-10");
                    builder.AddComponentParameter(41, "MaxLength", (int?)100);
                    builder.AddComponentParameter(42, "Value", question.UtilisateurApplicationQuestionTexteReponseValeur);
                    // The lambda captures this iteration's question, so each input writes only
                    // into its own DTO.
                    builder.AddComponentParameter(43, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) =>
                    {
                        question.UtilisateurApplicationQuestionTexteReponseValeur = value;
                    }));
                    // The reference capture overwrites the entry for the question's Uid on each
                    // render, so the map always points at the current InputString instance.
                    builder.AddComponentReferenceCapture(44, reference =>
                        UtilisateurApplicationQuestionTexteReponseValeurInputString[question.UtilisateurApplicationQuestionUid] = (InputString)reference);
                    builder.CloseComponent();
                }
                else if (question.FormatQuestionId == FormatQuestionEnum.TexteMultiligne)
                {
                    builder.OpenComponent<InputMultiline>(45);
                    builder.AddComponentParameter(46, "LabelText", question.UtilisateurApplicationQuestionNom);
                    builder.AddComponentParameter(47, "IsInFormGroup", false);
                    builder.AddComponentParameter(48, "CssClass", "mt-10");
                    builder.AddComponentParameter(49, "Value", question.UtilisateurApplicationQuestionTexteReponseValeur);
                    builder.AddComponentParameter(50, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) =>
                    {
                        question.UtilisateurApplicationQuestionTexteReponseValeur = value;
                    }));
                    // Same capture pattern as the single-line input, stored in the multiline map
                    // that CheckAsync reads for TexteMultiligne questions.
                    builder.AddComponentReferenceCapture(51, reference =>
                        UtilisateurApplicationQuestionTexteReponseValeurInputMultiline[question.UtilisateurApplicationQuestionUid] = (InputMultiline)reference);
                    builder.CloseComponent();
                }
                else if (question.FormatQuestionId == FormatQuestionEnum.ListeDeValeurs)
                {
                    builder.OpenComponent<RadioButtonList>(52);
                    builder.AddComponentParameter(53, "LabelText", question.UtilisateurApplicationQuestionNom);
                    builder.AddComponentParameter(54, "IsInFormGroup", false);
                    builder.AddComponentParameter(55, "CssClass", "mt-10");
                    builder.AddComponentParameter(56, "Items", question.UtilisateurApplicationQuestionLvs);
                    builder.AddComponentParameter(57, "SelectedItem", question.UtilisateurApplicationQuestionLvReponse);
                    // The selected GenericStringItem replaces the question's single answer.
                    // CheckAsync tests this list through HasSeletedItem.
                    builder.AddComponentParameter(58, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, (GenericStringItem value) =>
                    {
                        question.UtilisateurApplicationQuestionLvReponse = value;
                    }));
                    builder.AddComponentReferenceCapture(59, reference =>
                        UtilisateurApplicationQuestionLvReponseRadioButtonList[question.UtilisateurApplicationQuestionUid] = (RadioButtonList)reference);
                    builder.CloseComponent();
                }
                else if (question.FormatQuestionId == FormatQuestionEnum.QuestionAChoixMultiple)
                {
                    builder.OpenComponent<CheckBoxList>(60);
                    builder.AddComponentParameter(61, "LabelText", question.UtilisateurApplicationQuestionNom);
                    builder.AddComponentParameter(62, "IsInFormGroup", false);
                    builder.AddComponentParameter(63, "CssClass", "mt-10");
                    builder.AddComponentParameter(64, "Items", question.UtilisateurApplicationQuestionQcms);
                    builder.AddComponentParameter(65, "SelectedItems", question.UtilisateurApplicationQuestionQcmReponses);
                    // The whole selected list replaces the question's answers rather than being
                    // merged into them.
                    builder.AddComponentParameter(66, "SelectedItemsChanged", EventCallback.Factory.Create<List<GenericStringItem>>(this, (List<GenericStringItem> value) =>
                    {
                        question.UtilisateurApplicationQuestionQcmReponses = value;
                    }));
                    builder.AddComponentReferenceCapture(67, reference =>
                        UtilisateurApplicationQuestionQcmReponseCheckBoxList[question.UtilisateurApplicationQuestionUid] = (CheckBoxList)reference);
                    builder.CloseComponent();
                }

                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(68, "aside");
            builder.AddAttribute(69, "class", "row margin-none justify-right");
            builder.OpenElement(70, "a");
            // The Valider link runs the full check, save and close sequence through ValidateAsync.
            // The EventCallback triggers a re-render when the task completes.
            builder.AddAttribute(71, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateAsync));
            builder.AddAttribute(72, "class", "btn bg-orange-light ico-tick-white mr-0");
            builder.AddContent(73, "Valider");
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
