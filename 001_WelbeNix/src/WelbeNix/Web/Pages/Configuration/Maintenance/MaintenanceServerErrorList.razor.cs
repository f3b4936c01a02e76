/*
 * Shows administrators a paged list of server errors and lets them download one entry as an HTML
 * file, delete one entry, the checked entries or all entries. On first load it makes sure a user
 * session exists, trying an automatic sign-in and otherwise sending the user to logout.
 * Non-administrators are also sent to logout. Only after these checks is the page header built and
 * the first listing fetched. ServerErrorListingData holds the current rows, paging and checked
 * values, and the sort, page and page-size handlers build their requests from its Paging.
 */
using GaldeZa.Dto;
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Authentication;
using WelbeNix.Web.Services.Maintenance;

namespace WelbeNix.Web.Pages.Configuration.Maintenance;

[Route("/configuration/maintenance/servererror/list/")]
public partial class MaintenanceServerErrorList : ComponentBase
{
    #region Properties

    [Inject]
    private IMaintenanceServerErrorService MaintenanceServerErrorService { get; set; }

    [Inject]
    private IJavascriptService JavascriptService { get; set; }

    [Inject]
    private NavigationManager NavigationManager { get; set; }

    [Inject]
    private IAuthenticationService AuthenticationService { get; set; }

    [CascadingParameter(Name = "CurrentUtilisateurSessionDto")]
    protected UtilisateurSessionDto CurrentUtilisateurSessionDto { get; set; }

    [CascadingParameter(Name = "OnUtilisateurSessionChanged")]
    public EventCallback<UtilisateurSessionDto> OnUtilisateurSessionChanged { get; set; }

    protected PageHeaderContent PageHeaderContent { get; set; }

    protected ListingData ServerErrorListingData { get; set; }

    #endregion Properties

    #region Override

    protected override async Task OnInitializedAsync()
    {
        // With no cascaded session, try an automatic sign-in. On success, pass the new session up
        // through the cascade callback; otherwise leave, so the rest of the setup never runs.
        if (CurrentUtilisateurSessionDto == null)
        {
            CurrentUtilisateurSessionDto = await AuthenticationService.AutoSigningAsync();

            if (CurrentUtilisateurSessionDto != null)
            {
                //On appelle la méthode StateHasChanged via un utilisateur de cascade avec valeurs modifiées
                await OnUtilisateurSessionChanged.InvokeAsync(CurrentUtilisateurSessionDto);
            }
            else
            {
                NavigationManager.NavigateTo("authentication/logout/");
                return;
            }
        }

        // The session cannot be null here, because the null branch above either filled it or
        // returned.
        if (!CurrentUtilisateurSessionDto.IsAdministrateur())
        {
            NavigationManager.NavigateTo("authentication/logout/");
            return;
        }
        PageHeaderContent = new PageHeaderContent
        {
            PageTitle = "Maintenance",
            BackUrl = "home/",
            BreadCrumbs = new List<PageHeaderBreadCrumb>
            {
               new PageHeaderBreadCrumb("Accueil", "home/")
            }
        };

        await ShowAsync();

        await base.OnInitializedAsync();
    }

    #endregion

    #region ServerError - Show

    protected async Task ShowAsync()
    {
        await ShowServerErrorAsync();
    }

    private async Task ShowServerErrorAsync()
    {
        // Drop the previous listing, including its paging and checked values, before the new one
        // arrives.
        ServerErrorListingData = null;

        // Always uses a fresh request with the default sort. After a deletion the user's chosen
        // page, sort and page size are therefore not kept.
        ServerErrorListingData = await MaintenanceServerErrorService.GetListingAsync(GetListingServerErrorPagingRequestDto());
    }

    /// <summary>
    /// Obtenir les paramètres de paging pour la liste ServerError
    /// </summary>
    /// <returns>ListingPagingRequestDto</returns>
    private static ListingPagingRequestDto GetListingServerErrorPagingRequestDto()
    {
        // Sorts on ServerErrorId in descending order, so the highest identifiers come first. Only
        // the sort is set; any other paging values are left as the request type's defaults.
        return new ListingPagingRequestDto { SortColumnName = "ServerErrorId", SortDirection = SortDirectionEnum.Descending };
    }

    #endregion ServerError - Show

    #region ServerError - Events

    protected async Task ActionServerErrorListingAsync(OnListingActionClickArgs args)
    {
        // Only "download" and "kill" are handled; any other action name does nothing.
        switch (args.Action.ActionName)
        {
            // S'il s'agit d'un téléchargement
            case "download":
                // The row identifier is converted to an int to find the entry on the service.
                GenericContentResult<string> downloadResult = await MaintenanceServerErrorService.DownloadAsync(args.RowIdentifierValue.ToInt32());

                if (downloadResult.IsOk)
                {
                    // The returned string content is saved under a file name made of a new GUID
                    // plus ".html", passed through FileHelper.Format with "_".
                    await JavascriptService.DownloadFileAsync(downloadResult.Content, FileHelper.Format($"{Guid.NewGuid()}.html", "_"));
                }
                else
                {
                    await JavascriptService.ShowNotificationAsync(downloadResult.Message, "Erreur de chargement",
                               NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                }

                break;

            // S'il s'agit d'une supression
            case "kill":
                // Deletion only runs after the user confirms. A successful delete reloads the
                // listing with default paging.
                if (await JavascriptService.ConfirmDeleteAsync())
                {
                    GenericResult result = await MaintenanceServerErrorService.KillAsync(args.RowIdentifierValue.ToInt32());

                    if (result.IsOk)
                    {
                        await ShowServerErrorAsync();
                    }
                    else
                    {
                        await JavascriptService.ShowNotificationAsync(result.Message, "Erreur de suppression",
                               NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                    }
                }
                break;
        }
    }

    protected async Task SortServerErrorListingAsync(OnListingSortClickArgs args)
    {
        // Builds the request from the current Paging, so ServerErrorListingData must already be
        // loaded. The same holds for the page and page-size handlers below.
        ServerErrorListingData = await MaintenanceServerErrorService.GetListingAsync(args.ToListingPagingRequestDto(ServerErrorListingData.Paging));
    }

    protected async Task GotoPageServerErrorListingAsync(OnListingGotoPageClickArgs args)
    {
        ServerErrorListingData = await MaintenanceServerErrorService.GetListingAsync(args.ToListingPagingRequestDto(ServerErrorListingData.Paging));
    }

    protected async Task SetResultPerPageServerErrorListingAsync(OnListingSetResultPerPageClickArgs args)
    {
        ServerErrorListingData = await MaintenanceServerErrorService.GetListingAsync(args.ToListingPagingRequestDto(ServerErrorListingData.Paging));
    }

    protected async Task KillAllServerErrorAsync()
    {
        // No confirmation is asked here before every entry is deleted.
        GenericResult result = await MaintenanceServerErrorService.KillAllAsync();

        if (result.IsOk)
        {
            await ShowServerErrorAsync();
        }
        else
        {
            await JavascriptService.ShowNotificationAsync(result.Message, "Erreur de suppression",
                   NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
        }
    }

    protected async Task KillCheckedServerErrorAsync()
    {
        // With nothing checked, the user gets a notification and the service is not called.
        if (ServerErrorListingData.CheckedValues.Count == 0)
        {
            await JavascriptService.ShowNotificationAsync("Veuillez sélectionner au moins un élément à supprimer.", "Erreur de suppression", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            return;
        }

        // All checked values are converted to ints and sent in a single delete call. On success
        // the listing reloads, which also discards the checked values.
        GenericResult result = await MaintenanceServerErrorService.KillAsync(ServerErrorListingData.CheckedValues.ConvertAll(x => x.ToInt32()));

        if (result.IsOk)
        {
            await ShowServerErrorAsync();
        }
        else
        {
            await JavascriptService.ShowNotificationAsync(result.Message, "Erreur de suppression",
                   NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
        }
    }

    protected void GoToConfigAsync()
    {
        // Navigates to the maintenance configuration list.
        NavigationManager.NavigateTo("configuration/maintenance/config/list/");
    }

    #endregion ServerError - Events
}
