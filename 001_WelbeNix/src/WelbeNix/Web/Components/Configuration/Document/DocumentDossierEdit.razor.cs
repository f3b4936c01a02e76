/*
 * Renders a popup form that edits a document folder's name, parent folder and portal visibility,
 * then saves it. Each input writes its new value straight into the DTO held in
 * PopupContent.Content, so the form keeps no separate copy of the data. The Valider link runs
 * ValidateAsync, which chains CheckAsync (a non-empty rule on the name field) and SaveAsync (the
 * service call, then OnAfterSubmit), and closes the popup only when both succeed. Closing sets
 * PopupContent to null and reports that null to the parent through PopupContentChanged, and a null
 * PopupContent makes the component render nothing.
 */
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using WelbeNix.Common.Dto.Document;
using WelbeNix.Web.Components.Shared.DropDownList;
using WelbeNix.Web.Components.Shared.InputString;
using WelbeNix.Web.Components.Shared.Popup;
using WelbeNix.Web.Components.Shared.RadioButtonList;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Document;

namespace WelbeNix.Web.Components.Configuration.Document
{
    public class DocumentDossierEdit : ComponentBase
    {
        [Parameter]
        public EventCallback OnAfterClose { get; set; }
        [Parameter]
        public EventCallback<DocumentDossierEditDto> OnAfterSubmit { get; set; }
        /// <summary>
        /// Raised with null by Close, so a parent that binds PopupContent learns the popup was
        /// closed.
        /// </summary>
        [Parameter]
        public EventCallback<PopupContent<DocumentDossierEditDto>> PopupContentChanged { get; set; }

        [Inject]
        private IJavascriptService JavascriptService { get; set; } = null!;
        [Inject]
        private IValidationService ValidationService { get; set; } = null!;
        [Inject]
        private IDocumentDossierService DocumentDossierService { get; set; } = null!;

        /// <summary>
        /// When this, or its Content, is null, BuildRenderTree outputs nothing and CheckAsync takes
        /// its initialisation-error branch.
        /// </summary>
        [Parameter] 
        public PopupContent<DocumentDossierEditDto>? PopupContent { get; set; }

        /// <summary>
        /// Assigned by the reference capture in BuildRenderTree, so it is set only once the popup
        /// has rendered; CheckAsync hands it to the non-empty rule.
        /// </summary>
        protected InputString DocumentDossierNomInputString { get; set; } = null!;

        #region Form

        /// <summary>
        /// Bound to the Valider link; after a failed check or save the popup stays open so the user
        /// can correct the entry.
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
        /// Short-circuits, so SaveAsync is never called when CheckAsync returns false and invalid
        /// data never reaches the service.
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
        /// Clearing the rules first means each click registers them afresh rather than adding to
        /// the rules left by an earlier click.
        /// </summary>
        private async Task<bool> CheckAsync()
        {
            // Init
            ValidationService.Rules.Clear();

            // A missing DTO registers a single message rule in place of the field rule, so the
            // result comes from that message alone.
            if (PopupContent == null || PopupContent.Content == null)
            {
                ValidationService.AddRule("Une erreur d'initialisation s'est produite.");
                return await ValidationService.CheckAsync();
            }

            // Règles de validation
            ValidationService.AddRule(ValidationInputStringRule.TestEnum.ValueNotEmpty,
                DocumentDossierNomInputString);

            // Analyse des valeurs
            return await ValidationService.CheckAsync();
        }

        private async Task<bool> SaveAsync()
        {
            // The null-forgiving operators rely on SubmitAsync calling this only after CheckAsync,
            // whose first branch handles a missing PopupContent or Content.
            GenericContentResult<DocumentDossierEditDto> result = await DocumentDossierService.SaveEditDtoAsync(PopupContent!.Content!);
            // A failed save shows result.Message as an error notification and returns false, which
            // leaves the popup open and OnAfterSubmit unraised.
            if (!result.IsOk)
            {
                await JavascriptService.ShowNotificationAsync(result.Message, "Erreur", NotificationIconEnum.Error,
                    NotificationColorEnum.OrangeLight);
                return false;
            }

            // The parent receives the same Content object the inputs edited in place.
            await OnAfterSubmit.InvokeAsync(PopupContent.Content);
            return true;
        }

        /// <summary>
        /// Also the popup's OnClose handler. It sets PopupContent to null so the next render
        /// outputs nothing, then raises PopupContentChanged with that null, asks the validation
        /// service to remove its errors and raises OnAfterClose.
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
            // Rendering nothing here is what hides the popup once Close has run.
            if (PopupContent == null || PopupContent.Content == null)
            {
                return;
            }

            builder.OpenComponent<Shared.Popup.Popup>(0);
            builder.AddComponentParameter(1, "IsVisible", PopupContent.IsVisible);
            builder.AddComponentParameter(2, "Title", PopupContent.Title);
            builder.AddComponentParameter(3, "Size", PopupContent.Size);
            builder.AddComponentParameter(4, "AllowClose", PopupContent.AllowClose);
            // Close is wrapped with this component as receiver, so the popup's own close control
            // goes through the same cleanup as a successful submit.
            builder.AddComponentParameter(5, "OnClose", EventCallback.Factory.Create(this, Close));
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(content =>
            {
                content.OpenElement(7, "article");

                // Nom
                content.OpenComponent<InputString>(8);
                content.AddComponentParameter(9, "LabelText", "Nom");
                content.AddComponentParameter(10, "MaxLength", (int?)100);
                content.AddComponentParameter(11, "IsRequired", true);
                // Value and ValueChanged form a manual two-way binding: each change is written
                // into the DTO field, and the EventCallback created on this component triggers a
                // re-render that feeds the new value back in.
                content.AddComponentParameter(12, "Value", PopupContent!.Content!.DocumentDossierNom);
                content.AddComponentParameter(13, "ValueChanged", EventCallback.Factory.Create<string>(this,
                    value => PopupContent!.Content!.DocumentDossierNom = value));
                // This captured reference is the one CheckAsync validates.
                content.AddComponentReferenceCapture(14, value => DocumentDossierNomInputString = (InputString)value);
                content.CloseComponent();

                // Dossier parent
                content.OpenComponent<DropDownList>(16);
                content.AddComponentParameter(17, "LabelText", "Dossier parent");
                content.AddComponentParameter(18, "AllowEmpty", true);
                content.AddComponentParameter(19, "EmptyDefaultItem", true);
                content.AddComponentParameter(20, "Gender", GenderEnum.Male);
                // The list is given a request path rather than an item list; SelectedItem and its
                // change callback bind the parent folder as a GenericStringItem.
                content.AddComponentParameter(21, "ApiRequestUri", "DocumentDossier/GetListOfGenericString");
                content.AddComponentParameter(22, "SelectedItem", PopupContent!.Content!.DocumentDossierParent);
                content.AddComponentParameter(23, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this,
                    value => PopupContent!.Content!.DocumentDossierParent = value));
                content.CloseComponent();

                // Visible sur le portail
                content.OpenComponent<RadioButtonList>(25);
                content.AddComponentParameter(26, "LabelText", "Visible sur le portail");
                content.AddComponentParameter(27, "IsRequired", true);
                // Items are rebuilt from BooleanHelper on every render, and the choice is stored
                // as a GenericStringItem in DocumentDossierVisibleIs, not as a bool.
                content.AddComponentParameter(28, "Items",
                    BooleanHelper.ToOuiNonListOfGenericStringItem(GenderEnum.Male, false, false, false));
                content.AddComponentParameter(29, "SelectedItem", PopupContent!.Content!.DocumentDossierVisibleIs);
                content.AddComponentParameter(30, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this,
                    value => PopupContent!.Content!.DocumentDossierVisibleIs = value));
                content.CloseComponent();

                // Boutons
                content.OpenElement(32, "aside");
                content.AddAttribute(33, "class", "row margin-none justify-right");
                content.OpenElement(34, "a");
                // This link's onclick is the form's only route to ValidateAsync.
                content.AddAttribute(35, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ValidateAsync));
                content.AddAttribute(36, "class", "btn bg-orange-light ico-tick-white mr-0");
                content.AddContent(37, "Valider");
                content.CloseElement();
                content.CloseElement();

                content.CloseElement();
            }));
            builder.CloseComponent();
        }

        #endregion Render
    }
}
