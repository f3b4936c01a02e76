/*
 * Checks, before a one-time secret is revealed, whether the secret for the route Guid can still be
 * viewed. OnInitializedAsync ensures a user session, signing in automatically and reporting the
 * session up through the cascading callback when none is supplied. It then builds the page header
 * and runs CheckAsync. The check sets CheckOkIs and, on failure, shows an error notification and
 * stores the service message in OneTimeSecretError; the secret content itself is never fetched
 * here.
 */
using WelbeNix.Common.Dto.OneTimeSecret;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Web.Components.Layout;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Authentication;
using WelbeNix.Web.Services.OneTimeSecret;
using GaldeZa.Enums;
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;

namespace WelbeNix.Web.Pages.OneTimeSecret;

[Route("/secret/avertissement/{OneTimeSecretUid:guid}")]
public partial class OneTimeSecretWaring : ComponentBase
{

    #region Properties

    [Parameter]
    public Guid OneTimeSecretUid { get; set; } = Guid.Empty;

    [Inject]
    private IJavascriptService JavascriptService { get; set; }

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

    /// <summary>
    /// False until a check succeeds; CheckOneTimeSecretViewAsync sets it to true on success and
    /// back to false on any failed check.
    /// </summary>
    protected bool CheckOkIs { get; set; }

    protected override async Task OnInitializedAsync()
    {

        if (CurrentUtilisateurSessionDto is null)
        {
            CurrentUtilisateurSessionDto = await AuthenticationService.AutoSigningAsync();

            if (CurrentUtilisateurSessionDto is null)
            {
                // Without a session the page goes to logout and returns, so no check runs and
                // CheckOkIs keeps its default false.
                NavigationManager.NavigateTo("authentication/logout/");
                return;
            }
            else
            {
                await OnUtilisateurSessionChanged.InvokeAsync(CurrentUtilisateurSessionDto);
            }
        }

        PageHeaderContent = new PageHeaderContent
        {
            PageTitle = "Secret",
            BackUrl = "home/",
            BreadCrumbs = new List<PageHeaderBreadCrumb>
            {
                 new ("Accueil", "home/"),
            }
        };

        await CheckAsync();

        await base.OnInitializedAsync();
    }

    protected async Task CheckAsync()
    {
        await CheckOneTimeSecretViewAsync();
    }

    private async Task CheckOneTimeSecretViewAsync()
    {
        // Asks the service only whether the secret is available; the result carries a status and a
        // message but no content.
        GenericResult genericContentResult = await OneTimeSecretService.CheckViewDtoAsync(OneTimeSecretUid);
        if (!genericContentResult.IsOk)
        {
            // Erreur de chargement
            await JavascriptService.ShowNotificationAsync(genericContentResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            CheckOkIs = false;

            OneTimeSecretError = genericContentResult.Message;
            return;
        }

        CheckOkIs = true;
    }
}
