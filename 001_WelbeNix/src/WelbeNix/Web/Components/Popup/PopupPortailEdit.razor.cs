/*
 * Drives the confirm-and-close flow of a portal popup: validation, an optional save for the
 * current user, then closing. ValidateAsync calls SubmitAsync, which runs CheckAsync and then
 * SaveAsync and stops at the first one that fails. Only a full success closes the popup. Closing
 * clears the bound PopupContent and notifies the parent through PopupContentChanged and
 * OnAfterClose.
 */
using GaldeZa.Enums;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using WelbeNix.Common.Dto.Popup;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Popup;

namespace WelbeNix.Web.Components.Popup
{
    public partial class PopupPortailEdit
    {
        [Inject]
        private IJavascriptService JavascriptService { get; set; } = default!;

        [Inject]
        private IValidationService ValidationService { get; set; } = default!;

        [Inject]
        private IPopupService PopupService { get; set; } = default!;

        // Garder le nommage « currentUtilisateurSessionDto » notamment pour les popups du site !
        [CascadingParameter(Name = "CurrentUtilisateurSessionDto")]
        protected UtilisateurSessionDto? CurrentUtilisateurSessionDto { get; set; } = default!;

        [Parameter]
        public EventCallback OnAfterClose { get; set; }

        [Parameter]
        public EventCallback<PopupPortailEditDto> OnAfterSubmit { get; set; }

        [Parameter]
        public PopupContent<PopupPortailEditDto> PopupContent { get; set; } = default!;

        [Parameter]
        public EventCallback<PopupContent<PopupPortailEditDto>> PopupContentChanged { get; set; } = default!;

        protected async Task ValidateAsync()
        {
            if (!await SubmitAsync())
                return;

            Close();
        }

        protected async Task<bool> SubmitAsync()
        {
            bool isOk = await CheckAsync();

            if (!isOk)
                return false;

            isOk = await SaveAsync();

            if (!isOk)
                return false;

            return true;
        }

        private async Task<bool> CheckAsync()
        {
            // Rules are emptied before checking, so the check runs with no rules registered by
            // this component.
            ValidationService.Rules.Clear();
            
            return await ValidationService.CheckAsync();
        }

        private async Task<bool> SaveAsync()
        {
            // Requires PopupContent and its Content to be set. When PopupUtilisateurIs is false,
            // nothing is saved and the method still reports success, so the popup closes.
            if (PopupContent!.Content!.PopupUtilisateurIs)
            {
                GaldeZa.Models.GenericResult genericResult = await PopupService.SavePopupUtilisateurAsync(PopupContent.Content.PopupUid);

                if (!genericResult.IsOk)
                {
                    // On failure the service message is shown, and returning false keeps the popup
                    // open.
                    await JavascriptService.ShowNotificationAsync(genericResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                    return false;
                }

                await OnAfterSubmit.InvokeAsync(PopupContent.Content);
            }

            return true;
        }

        protected void Close()
        {
            // Clearing the parameter and raising PopupContentChanged let a two-way binding in the
            // parent drop the popup. These calls are not awaited.
            PopupContent = null;
            PopupContentChanged.InvokeAsync(PopupContent);
            ValidationService.RemoveAllErrorAsync();
            OnAfterClose.InvokeAsync();
        }
    }
}
