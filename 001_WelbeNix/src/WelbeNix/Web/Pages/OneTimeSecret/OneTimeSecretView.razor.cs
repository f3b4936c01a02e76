/*
 * Shows a one-time secret: on first render it makes sure a user session exists, signing in
 * automatically when none is cascaded down, then builds the page header and loads the secret for
 * the Guid in the route. OnInitializedAsync drives this sequence, and ShowAsync is the entry point
 * that loads the secret again. On a failed load the service message lands in OneTimeSecretError
 * and OneTimeSecretViewDto stays null.
 */
using WelbeNix.Common.Dto.OneTimeSecret;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Web.Components.Layout;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Authentication;
using WelbeNix.Web.Services.OneTimeSecret;
using Microsoft.AspNetCore.Components;

namespace WelbeNix.Web.Pages.OneTimeSecret;

[Route("/secret/view/{OneTimeSecretUid:guid}")]
public partial class OneTimeSecretView : ComponentBase
{

    #region Properties

    /// <summary>
    /// Bound from the route segment, where the :guid constraint admits only a valid Guid, so the
    /// Guid.Empty default holds only until binding.
    /// </summary>
    [Parameter]
    public Guid OneTimeSecretUid { get; set; } = Guid.Empty;

    [Inject]
    private NavigationManager NavigationManager { get; set; }

    [Inject]
    private IOneTimeSecretService OneTimeSecretService { get; set; }

    [Inject]
    private IAuthenticationService AuthenticationService { get; set; }

    protected string OneTimeSecretError { get; set; } = string.Empty;

    #endregion Properties

    #region Authentication

    [CascadingParameter(Name = "CurrentUtilisateurSessionDto")]
    protected UtilisateurSessionDto CurrentUtilisateurSessionDto { get; set; }

    [CascadingParameter(Name = "OnUtilisateurSessionChanged")]
    public EventCallback<UtilisateurSessionDto> OnUtilisateurSessionChanged { get; set; }

    protected PageHeaderContent PageHeaderContent { get; set; }

    #endregion Authentication

    protected OneTimeSecretViewDto OneTimeSecretViewDto { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // When the layout already cascades a session, the automatic sign-in is skipped.
        if (CurrentUtilisateurSessionDto is null)
        {
            CurrentUtilisateurSessionDto = await AuthenticationService.AutoSigningAsync();

            if (CurrentUtilisateurSessionDto is null)
            {
                // With no session the page goes to the logout route and returns before the header
                // is built or the secret is requested.
                NavigationManager.NavigateTo("authentication/logout/");
                return;
            }
            else
            {
                // Hands the new session back up through the cascading callback so the owner of the
                // cascaded value can share it.
                await OnUtilisateurSessionChanged.InvokeAsync(CurrentUtilisateurSessionDto);
            }
        }

        PageHeaderContent = new PageHeaderContent
        {
            PageTitle = "Donnée sécurisée",
            BackUrl = "home/",
            BreadCrumbs = new List<PageHeaderBreadCrumb>
            {
                 new ("Accueil", "home/"),
            }
        };

        await ShowAsync();

        await base.OnInitializedAsync();
    }

    protected async Task ShowAsync()
    {
        await ShowOneTimeSecretViewAsync();
    }

    private async Task ShowOneTimeSecretViewAsync()
    {

        // Clears any earlier result first, so nothing loaded before stays in place while this call
        // awaits or after it fails.
        OneTimeSecretViewDto = null;

        var genericContentResult = await OneTimeSecretService.GetViewDtoAsync(OneTimeSecretUid);
        if (!genericContentResult.IsOk)
        {
            // Erreur de chargement
            OneTimeSecretViewDto = null;
            OneTimeSecretError = genericContentResult.Message;
            return;
        }

        OneTimeSecretViewDto = genericContentResult.Content;
    }
}
