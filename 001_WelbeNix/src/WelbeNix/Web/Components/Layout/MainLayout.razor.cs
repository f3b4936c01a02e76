/*
 * Keeps the signed-in session for the main layout and flags when initialization has completed. The
 * session is filled in only when the session-change callback is invoked.
 */
using Microsoft.AspNetCore.Components;
using WelbeNix.Common.Dto.Utilisateur;
using System.Text.Json;

namespace WelbeNix.Web.Components.Layout
{
    public partial class MainLayout
    {
        /// <summary>
        /// //Invoke the OnUtilisateurSessionChanged event
        /// </summary>
        private EventCallback<UtilisateurSessionDto> OnUtilisateurSessionChanged => EventCallback.Factory.Create<UtilisateurSessionDto>(this, (UtilisateurSessionDto utilisateurSessionDto) => UtilisateurSessionDtoChanged(utilisateurSessionDto));

        protected string Message { get; set; } = string.Empty;
        /// <summary>
        /// Set only after base initialization finishes.
        /// </summary>
        protected bool IsInitialized { get; set; }

        // Garder le nommage « currentUtilisateurSessionDto » notamment pour les popups du site !
        protected UtilisateurSessionDto? CurrentUtilisateurSessionDto { get; set; } = default!;

        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            IsInitialized = true;
        }

        private void UtilisateurSessionDtoChanged(UtilisateurSessionDto utilisateurSessionDto)
        {
            CurrentUtilisateurSessionDto = utilisateurSessionDto;
        }
    }
}
