/*
 * Guards the configuration area at initialization. It obtains a session, signing in automatically
 * when none cascades down, and sends anyone who fails the administrator-or-manager check to the
 * logout route.
 */
using Microsoft.AspNetCore.Components;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Web.Services.Authentication;

namespace WelbeNix.Web.Components.Layout
{
    public partial class ConfigurationLayout
    {
        [Inject]
        private NavigationManager NavigationManager { get; set; } = default!;

        [Inject]
        private IAuthenticationService AuthenticationService { get; set; } = default!;

        // Garder le nommage « currentUtilisateurSessionDto » notamment pour les popups du site !
        [CascadingParameter(Name = "CurrentUtilisateurSessionDto")]
        protected UtilisateurSessionDto? CurrentUtilisateurSessionDto { get; set; } = default!;

        [CascadingParameter(Name = "OnUtilisateurSessionChanged")]
        public EventCallback<UtilisateurSessionDto> OnUtilisateurSessionChanged { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; } = default!;

        protected override async Task OnInitializedAsync()
        {
            if (CurrentUtilisateurSessionDto == null)
            {
                // Auto sign-in only runs when no session cascaded in. A successful result is
                // pushed upward through the cascaded callback so the parent can store it.
                CurrentUtilisateurSessionDto = await AuthenticationService.AutoSigningAsync();

                if (CurrentUtilisateurSessionDto != null)
                {
                    await OnUtilisateurSessionChanged.InvokeAsync(CurrentUtilisateurSessionDto);
                }
                else
                {
                    // Returning right after navigating skips the role check below, which needs a
                    // session to work on.
                    NavigationManager.NavigateTo("authentication/logout/", false, false);
                    return;
                }
            }

            // Base initialization runs only for sessions that pass this role check.
            if (!CurrentUtilisateurSessionDto.IsAdministrateurOrManager())
            {
                NavigationManager.NavigateTo("authentication/logout/", false, false);
                return;
            }

            await base.OnInitializedAsync();
        }
    }
}
