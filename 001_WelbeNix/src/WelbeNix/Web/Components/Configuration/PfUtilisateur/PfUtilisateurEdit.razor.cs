/*
 * Renders a popup form for a code and a name held in a PfUtilisateurEditDto, checks the entry
 * locally and through the service, then saves it. The inputs write straight into
 * PopupContent.Content. ValidateAsync runs CheckAsync, then SaveAsync, then Close, and stops at
 * the first failure so the popup stays open. Validation has two stages: non-empty rules on both
 * inputs, then the service's CheckEditDtoAsync, whose failure message is added as one more rule.
 * Close sets PopupContent to null, reports it through PopupContentChanged and raises OnAfterClose.
 */
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using WelbeNix.Common.Dto.PfUtilisateur;
using WelbeNix.Web.Components.Shared.InputString;
using WelbeNix.Web.Components.Shared.Popup;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.PfUtilisateur;

namespace WelbeNix.Web.Components.Configuration.PfUtilisateur
{
    public class PfUtilisateurEdit : ComponentBase
    {
        [Parameter]
        public EventCallback OnAfterClose { get; set; }
        [Parameter]
        public EventCallback<PfUtilisateurEditDto> OnAfterSubmit { get; set; }
        /// <summary>
        /// Raised with null by Close, so a parent that binds PopupContent sees the popup closed.
        /// </summary>
        [Parameter]
        public EventCallback<PopupContent<PfUtilisateurEditDto>> PopupContentChanged { get; set; }

        [Inject]
        private IJavascriptService JavascriptService { get; set; } = null!;
        [Inject]
        private IValidationService ValidationService { get; set; } = null!;
        [Inject]
        private IPfUtilisateurService PfUtilisateurService { get; set; } = null!;

        /// <summary>
        /// A null popup, or a null Content, renders nothing and makes CheckAsync add only the
        /// initialisation message rule.
        /// </summary>
        [Parameter] public PopupContent<PfUtilisateurEditDto>? PopupContent { get; set; }

        /// <summary>
        /// Both references are set by captures in BuildRenderTree and read by the non-empty rules
        /// in CheckAsync, so they exist only after the popup has rendered.
        /// </summary>
        protected InputString PfUtilisateurCodeInputString { get; set; } = null!;
        protected InputString PfUtilisateurNomInputString { get; set; } = null!;

        #region Form

        /// <summary>
        /// Runs from the Valider link; Close is reached only when both validation and save succeed.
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
        /// Checks come before the save: when CheckAsync returns false, the service's save is never
        /// called.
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

        /// <summary>
        /// Rules are cleared first so each call builds its list afresh instead of adding to the
        /// rules of an earlier call.
        /// </summary>
        private async Task<bool> CheckAsync()
        {
            // Init
            ValidationService.Rules.Clear();

            if (PopupContent == null || PopupContent.Content == null)
            {
                ValidationService.AddRule("Une erreur d'initialisation s'est produite.");
                return await ValidationService.CheckAsync();
            }

            // Règles de validation
            ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty,
                PfUtilisateurCodeInputString);
            ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty,
                PfUtilisateurNomInputString);

            // Analyse des valeurs
            if (!await ValidationService.CheckAsync())
            {
                // Stopping here keeps the service check from being called while the code or the
                // name is empty, so the local errors show first.
                return false;
            }

            // Vérification Asynchrone
            var checkAsyncResult = await PfUtilisateurService.CheckEditDtoAsync(PopupContent.Content);
            // A failed service check becomes a rule carrying its message and its IsOk value, which
            // is false in this branch.
            if (!checkAsyncResult.IsOk)
            {
                ValidationService.AddRule(checkAsyncResult.Message, checkAsyncResult.IsOk);
            }

            // This second check evaluates the field rules again together with any service message;
            // when the service check passed, it just repeats the first evaluation.
            return await ValidationService.CheckAsync();
        }

        private async Task<bool> SaveAsync()
        {
            // The null-forgiving operators rely on SubmitAsync reaching this only after
            // CheckAsync, which handles a missing PopupContent or Content in its first branch.
            GenericContentResult<PfUtilisateurEditDto> result = await PfUtilisateurService.SaveEditDtoAsync(PopupContent!.Content!);
            // On failure the message is shown as a notification, and returning false keeps the
            // popup open without raising OnAfterSubmit.
            if (!result.IsOk)
            {
                await JavascriptService.ShowNotificationAsync(result.Message, "Erreur", NotificationIconEnum.Error,
                    NotificationColorEnum.OrangeLight);
                return false;
            }
            
            // OnAfterSubmit receives the same Content object the inputs edited directly.
            await OnAfterSubmit.InvokeAsync(PopupContent.Content);
            return true;
        }

        /// <summary>
        /// Also the popup's OnClose handler, so closing through the popup and closing after a
        /// successful submit share one cleanup: null PopupContent, report it to the parent, remove
        /// validation errors, raise OnAfterClose.
        /// </summary>
        protected void Close()
        {
            PopupContent = null;
            PopupContentChanged.InvokeAsync(PopupContent);

            ValidationService.RemoveAllErrorAsync();
            OnAfterClose.InvokeAsync();
        }

        #endregion Form

        #region Render

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Returning with no output is how the popup disappears after Close sets PopupContent
            // to null.
            if (PopupContent == null || PopupContent.Content == null)
            {
                return;
            }

            builder.OpenComponent<Shared.Popup.Popup>(0);
            builder.AddComponentParameter(1, "IsVisible", PopupContent.IsVisible);
            builder.AddComponentParameter(2, "Title", PopupContent.Title);
            builder.AddComponentParameter(3, "Size", PopupContent.Size);
            builder.AddComponentParameter(4, "AllowClose", PopupContent.AllowClose);
            builder.AddComponentParameter(5, "OnClose", EventCallback.Factory.Create(this, Close));
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(7, "article");

                // Code
                content.OpenComponent<InputString>(8);
                content.AddComponentParameter(9, "LabelText", "Code");
                content.AddComponentParameter(10, "IsRequired", true);
                content.AddComponentParameter(11, "MaxLength", (int?)20);
                // The code input allows 20 characters and uses upper-case formatting; the DTO
                // stores whatever InputString passes to ValueChanged.
                content.AddComponentParameter(12, "TextFormat", InputTextFormatEnum.UpperCase);
                // Value and ValueChanged form a manual two-way binding: the callback created on
                // this component writes into the DTO and triggers its re-render.
                content.AddComponentParameter(13, "Value", PopupContent!.Content!.PfUtilisateurCode);
                content.AddComponentParameter(14, "ValueChanged", EventCallback.Factory.Create<string>(this,
                    value => PopupContent!.Content!.PfUtilisateurCode = value));
                content.AddComponentReferenceCapture(15, value => PfUtilisateurCodeInputString = (InputString)value);
                content.CloseComponent();

                // Nom
                content.OpenComponent<InputString>(17);
                content.AddComponentParameter(18, "LabelText", "Nom");
                content.AddComponentParameter(19, "IsRequired", true);
                content.AddComponentParameter(20, "MaxLength", (int?)100);
                content.AddComponentParameter(21, "Value", PopupContent!.Content!.PfUtilisateurNom);
                content.AddComponentParameter(22, "ValueChanged", EventCallback.Factory.Create<string>(this,
                    value => PopupContent!.Content!.PfUtilisateurNom = value));
                // Captured for the name rule in CheckAsync.
                content.AddComponentReferenceCapture(23, value => PfUtilisateurNomInputString = (InputString)value);
                content.CloseComponent();

                // Boutons
                content.OpenElement(25, "aside");
                content.AddAttribute(26, "class", "row margin-none justify-right");
                content.OpenElement(27, "a");
                // The Valider link is the only control that runs ValidateAsync.
                content.AddAttribute(28, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateAsync));
                content.AddAttribute(29, "class", "btn bg-orange-light ico-tick-white mr-0");
                content.AddContent(30, "Valider");
                content.CloseElement();
                content.CloseElement();

                content.CloseElement();
            }));
            builder.CloseComponent();
        }

        #endregion Render
    }
}
