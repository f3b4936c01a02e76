/*
 * Home page component that makes sure a user session exists, then loads the home data and opens
 * popups from it. On initialization, if no session was cascaded in, it tries auto sign-in. A new
 * session is passed back to the parent through the callback. If sign-in fails, it redirects to
 * logout and stops before loading anything. ShowHomeAsync clears and reloads HomeDto from the home
 * service, shows a notification on error, and opens a popup for the first portal popup entry when
 * there is one. Other methods build popup contents for access requests and request details, and
 * resolve file URLs against the API base URL.
 */
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Web.Components.Layout;
using WelbeNix.Web.Components.Popup;
using WelbeNix.Web.Components.Utilisateur;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Common.Enums.Application;
using WelbeNix.Common.Enums.PredefinedColor;
using WelbeNix.Common.Enums.StatutUtilisateurApplication;
using WelbeNix.Common.Enums.Utilisateur;
using WelbeNix.Common.Dto.Home;
using WelbeNix.Common.Dto.Popup;
using WelbeNix.Web.Services.Authentication;
using WelbeNix.Web.Services.Home;
using WelbeNix.Web.Services.Utilisateur;

namespace WelbeNix.Web.Pages.Home;

public partial class Home : ComponentBase
{
    [Inject]
    private IJavascriptService JavascriptService { get; set; }

    [Inject]
    private NavigationManager NavigationManager { get; set; }

    [Inject]
    private IAppSettingsService AppSettingsService { get; set; }

    [Inject]
    private IHomeService HomeService { get; set; }

    [Inject]
    private IAuthenticationService AuthenticationService { get; set; }

    [Inject]
    private IUtilisateurApplicationService UtilisateurApplicationService { get; set; }

    // Paramètres de cascade
    [CascadingParameter(Name = "CurrentUtilisateurSessionDto")]
    protected UtilisateurSessionDto CurrentUtilisateurSessionDto { get; set; }

    [CascadingParameter(Name = "OnUtilisateurSessionChanged")]
    public EventCallback<UtilisateurSessionDto> OnUtilisateurSessionChanged { get; set; }

    // Dto
    protected HomeDto HomeDto { get; set; }

    // Popup
    protected PopupContent<UtilisateurApplicationAddDto> UtilisateurApplicationAddPopupContent { get; set; }
    protected PopupContent<PopupPortailEditDto> PopupPortailEditPopupContent { get; set; }
    protected PopupContent<UtilisateurApplicationEditDto> UtilisateurApplicationPortailEditPopupContent { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // Si besoin, auto authentification
        if (CurrentUtilisateurSessionDto == null)
        {
            // Auto sign-in is attempted only when the parent did not cascade a session.
            CurrentUtilisateurSessionDto = await AuthenticationService.AutoSigningAsync();
            if (CurrentUtilisateurSessionDto != null)
            {
                // Hands the new session to the parent through the cascaded callback.
                await OnUtilisateurSessionChanged.InvokeAsync(CurrentUtilisateurSessionDto);
            }
            else
            {
                NavigationManager.NavigateTo("authentication/logout/", false, false);
                // The return keeps home data from being loaded when no session could be obtained.
                return;
            }
        }

        await ShowAsync();
        
        await base.OnInitializedAsync();
    }

    protected async Task ShowAsync()
    {
        await ShowHomeAsync();
    }
    
    private async Task ShowHomeAsync()
    {
        // Clearing first leaves HomeDto null while the request is pending, and it stays null if
        // the request fails.
        HomeDto = null;

        var getDtoResult = await HomeService.GetDtoAsync();
        if (!getDtoResult.IsOk)
        {
            await JavascriptService.ShowNotificationAsync(getDtoResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            HomeDto = null;
            return;
        }

        HomeDto = getDtoResult.Content;
        
        // The pattern is false when HomeDto or its list is null or the list is empty, which guards
        // the [0] index used in ShowPopup.
        if (HomeDto is { PopupPortailEditDtos.Count: > 0 })
        {
            ShowPopup();
        }
    }

    /// <summary>
    /// Checks run in order: null or whitespace gives an empty string; "data:" URLs and URLs that
    /// IsLocalUrl rejects are returned unchanged; only local URLs get ApiUrl concatenated in front,
    /// with no separator added.
    /// </summary>
    protected string GetFinalUrl(string fileUrl)
    {
        // Vérifie si l'URL est vide ou nulle
        if (string.IsNullOrWhiteSpace(fileUrl))
        {
            return string.Empty;
        }

        // Vérifie si l'URL commence par 'data:'
        if (fileUrl.StartsWith("data:"))
        {
            return fileUrl;
        }

        // Vérifie si l'URL est locale
        if (!ValidationWebHelper.IsLocalUrl(fileUrl))
        {
            return fileUrl;
        }

        // Préfixe les URL locales avec l'URL de l'API
        return AppSettingsService.Application.ApiUrl + fileUrl;
    }

    protected void UtilisateurApplicationAdd()
    {
        // Prefills the request with the session user's uid, so CurrentUtilisateurSessionDto must
        // be set, which OnInitializedAsync arranges before loading.
        UtilisateurApplicationAddPopupContent = new PopupContent<UtilisateurApplicationAddDto>(new UtilisateurApplicationAddDto() { UtilisateurUid = CurrentUtilisateurSessionDto.UtilisateurUid }, "Demande d'accès", "col-4", true);
    }

    protected async Task UtilisateurApplicationEditAsync(Guid utilisateurApplicationUid)
    {
        var getEditDtoResult = await UtilisateurApplicationService.GetEditDtoAsync(utilisateurApplicationUid);
        if (!getEditDtoResult.IsOk)
        {
            await JavascriptService.ShowNotificationAsync(getEditDtoResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            return;
        }

        // Reached only when the edit DTO loaded; on failure the previous popup content is left as
        // it was.
        UtilisateurApplicationPortailEditPopupContent = new PopupContent<UtilisateurApplicationEditDto>(getEditDtoResult.Content, "Informations de la demande", "col-4", true);
    }

    protected async Task AfterSubmitUtilisateurApplicationAddAsync()
    {
        // Reloads all home data after an access request, which also opens the first portal popup
        // again if the list still has entries.
        await ShowAsync();
    }

    private void ShowPopup()
    {
        // Only the first portal popup entry is shown, titled with its PopupNom, in a col-11
        // layout.
        PopupPortailEditPopupContent = new PopupContent<PopupPortailEditDto>(HomeDto.PopupPortailEditDtos[0], HomeDto.PopupPortailEditDtos[0].PopupNom, "col-11", true);
    }

    protected string PageTitle { get; set; } = "Accueil";
}
