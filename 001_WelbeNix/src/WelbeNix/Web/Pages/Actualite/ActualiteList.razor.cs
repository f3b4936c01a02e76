/*
 * Code-behind for a Blazor page that lists news items ("actualités") for the current user. On
 * startup it makes sure a user session exists, either from the cascaded value or by auto sign-in,
 * and redirects to logout if none can be obtained. It then restores the last filter from
 * browser-side history or builds a default one, and loads the list. The year and month handlers
 * change that same filter object and reload the list. Each reload saves the filter under the same
 * key that startup reads it from.
 */
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using WelbeNix.Common.Dto.Actualite;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Common.Enums.PredefinedColor;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Actualite;
using WelbeNix.Web.Services.Authentication;

namespace WelbeNix.Web.Pages.Actualite;

public partial class ActualiteList
{
    [Inject] private IJavascriptService JavascriptService { get; set; } = default!;
    [Inject] private NavigationManager NavigationManager { get; set; } = default!;

    [Inject] private IActualiteService ActualiteService { get; set; } = default!;
    [Inject] private IAuthenticationService AuthenticationService { get; set; } = default!;
    /// <summary>
    /// Cascaded from a parent component; when it is null, the page tries to obtain a session itself
    /// before loading anything.
    /// </summary>
    [CascadingParameter(Name = "CurrentUtilisateurSessionDto")] protected UtilisateurSessionDto? CurrentUtilisateurSessionDto { get; set; }
    [CascadingParameter(Name = "OnUtilisateurSessionChanged")] public EventCallback<UtilisateurSessionDto?> OnUtilisateurSessionChanged { get; set; }

    protected PageHeaderContent? PageHeaderContent { get; set; }
    protected ActualitePortailListDto? ActualitePortailListDto { get; set; }
    protected ActualiteListRequestPortailDto? ActualiteListRequestPortailDto { get; set; }

    protected override async Task OnInitializedAsync()
    {
        // -----------------------------------------------
        // Gestion authentification
        // -----------------------------------------------
        if (CurrentUtilisateurSessionDto is null)
        {
            CurrentUtilisateurSessionDto = await AuthenticationService.AutoSigningAsync();

            if (CurrentUtilisateurSessionDto is not null)
            {
                // Hands the newly obtained session back up through the callback, so the parent can
                // update the value it cascades.
                await OnUtilisateurSessionChanged.InvokeAsync(CurrentUtilisateurSessionDto);
            }
            else
            {
                // Returns right after the redirect, so the header, filter and list are never built
                // without a session.
                NavigationManager.NavigateTo("authentication/logout/");
                return;
            }
        }

        PageHeaderContent = new PageHeaderContent
        {
            PageTitle = "Actualités",
            BackUrl = "home/",
            BreadCrumbs = [new PageHeaderBreadCrumb("Accueil", "home/")]
        };

        // Reads the filter saved by ShowActualiteListAsync under the same key; when nothing is
        // found it resets, so the later "!" dereferences of the filter hold.
        ActualiteListRequestPortailDto = await JavascriptService.HandleFilterHistoryAsync<ActualiteListRequestPortailDto>("ActualiteListRequestPortailDto");
        if (ActualiteListRequestPortailDto is null) ResetActualiteFilter();

        await ShowAsync();

        await base.OnInitializedAsync();
    }

    protected async Task ShowAsync() => await ShowActualiteListAsync();

    private void ResetActualiteFilter()
    {
        // The "0" code with an empty label is the same month pair that SetYearAsync writes to
        // clear the month.
        ActualiteListRequestPortailDto = new ActualiteListRequestPortailDto
        {
            SearchTerm = string.Empty,
            ActualiteDateMois = new GenericStringItem(0.ToString(), string.Empty),
            ActualiteDateAnnee = new GenericStringItem(0.ToString(), string.Empty),
        };
    }

    private async Task ShowActualiteListAsync(string sender = "")
    {
        // Sender is only overwritten when given, so ShowAsync keeps whatever Sender the restored
        // filter already had.
        if (!string.IsNullOrEmpty(sender)) ActualiteListRequestPortailDto!.Sender = sender;
        // Saved before the fetch, so the filter persists even when the request fails.
        await JavascriptService.SaveFilterHistoryAsync("ActualiteListRequestPortailDto", ActualiteListRequestPortailDto);

        // Cleared first so the previous list is not kept while the request runs or after it fails.
        ActualitePortailListDto = null;

        var result = await ActualiteService.GetActualitePortailListAsync(ActualiteListRequestPortailDto);

        if (!result.IsOk)
        {
            // On failure the list stays null and the service's message is shown as an error
            // notification.
            await JavascriptService.ShowNotificationAsync(result.Message!, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            ActualitePortailListDto = null;
        }
        else ActualitePortailListDto = result.Content;
    }

    protected void ActualiteView(Guid actualiteUid)
    {
        NavigationManager.NavigateTo($"actualite/view/" + actualiteUid);
    }

    protected async Task SetYearAsync(ActualitePortailFilterMoisAnneeDto actualitePortailFilterMoisAnneeDto)
    {
        // Choosing a year resets the month, so the filter covers the whole year; the year keeps
        // both its numeric code and display text.
        ActualiteListRequestPortailDto!.ActualiteDateMois = new GenericStringItem(0.ToString(), string.Empty);
        ActualiteListRequestPortailDto!.ActualiteDateAnnee = new GenericStringItem(actualitePortailFilterMoisAnneeDto.ActualiteIntAnnee.ToString(), actualitePortailFilterMoisAnneeDto.ActualiteStringAnnee);
        await ShowActualiteListAsync("show");
    }

    protected async Task SetMonthYearAsync(ActualitePortailFilterMoisAnneeDto actualitePortailFilterMoisAnneeDto)
    {
        // Month and year both come from the one clicked entry, then the list reloads with Sender
        // set to "show".
        ActualiteListRequestPortailDto!.ActualiteDateMois = new GenericStringItem(actualitePortailFilterMoisAnneeDto.ActualiteIntMois.ToString(), actualitePortailFilterMoisAnneeDto.ActualiteStringMois);
        ActualiteListRequestPortailDto!.ActualiteDateAnnee = new GenericStringItem(actualitePortailFilterMoisAnneeDto.ActualiteIntAnnee.ToString(), actualitePortailFilterMoisAnneeDto.ActualiteStringAnnee);
        await ShowActualiteListAsync("show");
    }
}
