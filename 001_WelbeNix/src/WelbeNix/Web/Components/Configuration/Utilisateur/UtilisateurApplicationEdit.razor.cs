/*
 * Backs a popup form that edits a user's answers to application questions. ValidateAsync calls
 * SubmitAsync and closes the popup only when it returns true. SubmitAsync first validates: for
 * each mandatory question it picks a rule by the question's format and attaches it to the input
 * component stored under the question's Uid in the matching dictionary. Only if that check passes
 * does it save the content through the service. Close resets the bound content, clears displayed
 * errors and notifies the parent.
 */
using GaldeZa.Enums;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Common.Enums.FormatQuestion;
using WelbeNix.Common.Enums.StatutUtilisateurApplication;
using WelbeNix.Web.Components.Shared.CheckBoxList;
using WelbeNix.Web.Components.Shared.InputLabel;
using WelbeNix.Web.Components.Shared.InputMultiline;
using WelbeNix.Web.Components.Shared.InputString;
using WelbeNix.Web.Components.Shared.Popup;
using WelbeNix.Web.Components.Shared.RadioButtonList;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Utilisateur;

namespace WelbeNix.Web.Components.Configuration.Utilisateur
{
    public partial class UtilisateurApplicationEdit : ComponentBase
    {
        /// <summary>
        /// Raised last in Close, after the popup content has been reset and errors cleared.
        /// </summary>
        [Parameter] public EventCallback OnAfterClose { get; set; }

        /// <summary>
        /// Receives the edited content only after the service reports a successful save.
        /// </summary>
        [Parameter] public EventCallback<UtilisateurApplicationEditDto> OnAfterSubmit { get; set; }

        [Inject] private IJavascriptService JavascriptService { get; set; }

        [Inject] private IValidationService ValidationService { get; set; }

        [Inject] private IUtilisateurApplicationService UtilisateurApplicationService { get; set; }

        [CascadingParameter(Name = "CurrentUtilisateurSessionDto")] protected UtilisateurSessionDto CurrentUtilisateurSessionDto { get; set; }

        /// <summary>
        /// Paired with PopupContentChanged as a two-way binding; a null value or null Content is
        /// treated as an initialisation error by both CheckAsync and SaveAsync.
        /// </summary>
        [Parameter] public PopupContent<UtilisateurApplicationEditDto> PopupContent { get; set; }

        [Parameter] public EventCallback<PopupContent<UtilisateurApplicationEditDto>> PopupContentChanged { get; set; }

        protected async Task ValidateAsync()
        {
            if (!await this.SubmitAsync()) return;

            this.Close();
        }

        protected async Task<bool> SubmitAsync()
        {
            // Stops at the first failing step, so content that fails validation never reaches the
            // service.
            if (!await this.CheckAsync()) return false;
            if (!await this.SaveAsync()) return false;
            return true;
        }

        private async Task<bool> CheckAsync() {
            // Clearing first keeps rules from an earlier submit from being checked again alongside
            // the new ones.
            this.ValidationService.Rules.Clear();
            if (this.PopupContent == null || this.PopupContent.Content == null) {
                // With nothing to validate, a single rule carrying the initialisation message is
                // added and the check result is returned at once.
                this.ValidationService.AddRule("Une erreur d'initialisation s'est produite.", false, null);
                return await this.ValidationService.CheckAsync();
            }

            // Only mandatory questions get a rule, and formats other than the four handled below
            // get none. Each lookup uses the dictionary indexer, so the question's input component
            // must already be stored under its Uid.
            foreach (UtilisateurApplicationQuestionEditDto utilisateurApplicationQuestionDto in this.PopupContent.Content.UtilisateurApplicationQuestionEditDtos.FindAll(x => x.UtilisateurApplicationQuestionObligatoireIs)) {
                if (utilisateurApplicationQuestionDto.FormatQuestionId == FormatQuestionEnum.Texte) {
                    this.ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty, this.UtilisateurApplicationQuestionTexteReponseValeurInputString[utilisateurApplicationQuestionDto.UtilisateurApplicationQuestionUid]);
                }
                else if (utilisateurApplicationQuestionDto.FormatQuestionId == FormatQuestionEnum.TexteMultiligne) {
                    this.ValidationService.AddRule(ValidationInputMultilineRule.TestEnum.ValueNotEmpty, this.UtilisateurApplicationQuestionTexteReponseValeurInputMultiline[utilisateurApplicationQuestionDto.UtilisateurApplicationQuestionUid]);
                }
                else if (utilisateurApplicationQuestionDto.FormatQuestionId == FormatQuestionEnum.ListeDeValeurs) {
                    this.ValidationService.AddRule(ValidationRadioButtonListRule.TestEnum.HasSeletedItem, this.UtilisateurApplicationQuestionLvReponseRadioButtonList[utilisateurApplicationQuestionDto.UtilisateurApplicationQuestionUid]);
                }
                else if (utilisateurApplicationQuestionDto.FormatQuestionId == FormatQuestionEnum.QuestionAChoixMultiple) {
                    this.ValidationService.AddRule(ValidationCheckBoxListRule.TestEnum.HasSeletedItem, this.UtilisateurApplicationQuestionQcmReponseCheckBoxList[utilisateurApplicationQuestionDto.UtilisateurApplicationQuestionUid]);
                }
            }


            return await this.ValidationService.CheckAsync();
        }

        private async Task<bool> SaveAsync() {
            if (this.PopupContent == null || this.PopupContent.Content == null) return false;
            GaldeZa.Models.GenericResult genericResult = await this.UtilisateurApplicationService.SaveEditDtoAsync(this.PopupContent.Content);
            // On failure the service's message is shown as an error notification, and returning
            // false keeps the popup open.
            if (!genericResult.IsOk) {
                await this.JavascriptService.ShowNotificationAsync(genericResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                return false;
            }

            // Awaited before returning true, so the parent's handler finishes before Close runs.
            await this.OnAfterSubmit.InvokeAsync(this.PopupContent.Content);
            return true;
        }

        protected void Close() {
            this.PopupContent = null;
            // These tasks are discarded rather than awaited, so Close returns before the parent,
            // the validation service and OnAfterClose finish handling them.
            _ = this.PopupContentChanged.InvokeAsync(this.PopupContent);
            _ = this.ValidationService.RemoveAllErrorAsync();
            _ = this.OnAfterClose.InvokeAsync();
        }

        #region Tableau pour les input de validation

        /// <summary>
        /// Each dictionary maps a question Uid to the component that renders its answer, one
        /// dictionary per question format, for CheckAsync to attach rules to.
        /// </summary>
        Dictionary<Guid, InputString> UtilisateurApplicationQuestionTexteReponseValeurInputString = new Dictionary<Guid, InputString>();
        Dictionary<Guid, InputMultiline> UtilisateurApplicationQuestionTexteReponseValeurInputMultiline = new Dictionary<Guid, InputMultiline>();
        Dictionary<Guid, RadioButtonList> UtilisateurApplicationQuestionLvReponseRadioButtonList = new Dictionary<Guid, RadioButtonList>();
        Dictionary<Guid, CheckBoxList> UtilisateurApplicationQuestionQcmReponseCheckBoxList = new Dictionary<Guid, CheckBoxList>();

        #endregion

    }
}
