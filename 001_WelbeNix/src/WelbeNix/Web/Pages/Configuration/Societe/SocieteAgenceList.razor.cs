/*
 * Shows the agency listing page, which only administrators may use. On start it makes sure a
 * session exists, signing in automatically or redirecting to logout, then restores the saved
 * filter or builds an empty one and loads the first page. Every reload goes through
 * ShowSocieteAgenceAsync: it checks any search, saves the filter to history, clears the data and
 * fetches it again. Sort, page and page-size events rebuild paging from the current listing's
 * paging. Row actions open an edit popup or delete and reload, and a popup submit resets the
 * filter before reloading.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GaldeZa.Dto;
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using WelbeNix.Common.Dto.Societe;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Authentication;
using WelbeNix.Web.Services.Societe;

namespace WelbeNix.Web.Pages.Configuration.Societe
{
    [Route("/configuration/agence/list/")]
    public partial class SocieteAgenceList : ComponentBase
    {
        #region Injections

        [Inject] private IJavascriptService JavascriptService { get; set; }
        [Inject] private NavigationManager NavigationManager { get; set; }
        [Inject] private ISocieteAgenceService SocieteAgenceService { get; set; }
        [Inject] private IAuthenticationService AuthenticationService { get; set; }

        #endregion

        #region Parameters

        /// <summary>
        /// Supplied by an enclosing component; may be null on first load, in which case
        /// OnInitializedAsync signs in itself.
        /// </summary>
        [CascadingParameter(Name = "CurrentUtilisateurSessionDto")] protected UtilisateurSessionDto CurrentUtilisateurSessionDto { get; set; }
        [CascadingParameter(Name = "OnUtilisateurSessionChanged")] public EventCallback<UtilisateurSessionDto> OnUtilisateurSessionChanged { get; set; }

        #endregion

        #region Properties

        protected PageHeaderContent PageHeaderContent { get; set; }
        protected SocieteAgenceListingRequestDto SocieteAgenceListingRequestDto { get; set; }
        protected ListingData SocieteAgenceListingData { get; set; }
        protected PopupContent<SocieteAgenceEditDto> SocieteAgenceEditPopupContent { get; set; }

        #endregion

        #region LifeCycle

        protected override async Task OnInitializedAsync()
        {
            if (CurrentUtilisateurSessionDto == null)
            {
                // When auto sign-in gives a session, it is passed to OnUtilisateurSessionChanged;
                // when it gives null, the page logs out and stops initializing.
                CurrentUtilisateurSessionDto = await AuthenticationService.AutoSigningAsync();
                if (CurrentUtilisateurSessionDto != null) { await OnUtilisateurSessionChanged.InvokeAsync(CurrentUtilisateurSessionDto); } else { NavigationManager.NavigateTo("authentication/logout/"); return; }
            }

            // Non-administrators are also sent to logout, before any header or listing is built.
            if (!CurrentUtilisateurSessionDto.IsAdministrateur()) { NavigationManager.NavigateTo("authentication/logout/"); return; }

            PageHeaderContent = new PageHeaderContent
            {
                PageTitle = "Agences",
                BackUrl = "home/",
                BreadCrumbs = new List<PageHeaderBreadCrumb>
                {
                    new PageHeaderBreadCrumb("Accueil", "home/"),
                }
            };

            // Reads the filter stored under the property's name, the same key that
            // ShowSocieteAgenceAsync saves under, so a return to the page keeps the last search.
            SocieteAgenceListingRequestDto = await JavascriptService.HandleFilterHistoryAsync<SocieteAgenceListingRequestDto>(nameof(SocieteAgenceListingRequestDto));

            // A null result means no saved filter, so an empty one is created before the first
            // load.
            if (SocieteAgenceListingRequestDto == null) { ResetSocieteAgenceFilter(); }

            await ShowAsync();

            await base.OnInitializedAsync();
        }

        #endregion

        #region EventHandlers

        protected async Task ShowAsync() { await ShowSocieteAgenceAsync(); }

        #endregion

        #region Methods

        private void ResetSocieteAgenceFilter()
        {
            SocieteAgenceListingRequestDto = new SocieteAgenceListingRequestDto
            {
                Sender = string.Empty,
                SearchTerm = string.Empty,
                SocieteSelectedItem = null,
            };
        }

        private async Task<bool> CheckShowSocieteAgenceAsync()
        {
            // Only a "search" sender with a blank term is refused; an empty or other sender passes
            // even with no term.
            if (SocieteAgenceListingRequestDto.Sender == "search" && string.IsNullOrWhiteSpace(SocieteAgenceListingRequestDto.SearchTerm))
            {
                await JavascriptService.ShowNotificationAsync("Veuillez saisir le contenu de votre recherche.", "Rechercher", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                return false;
            }

            return true;
        }

        private async Task ShowSocieteAgenceAsync(string sender = "", ListingPagingRequestDto listingPagingRequestDto = null)
        {
            // An empty sender keeps the previous Sender. For example, after a "search", sorting
            // passes string.Empty, so the search check runs again on the stored term.
            if (!string.IsNullOrEmpty(sender)) { SocieteAgenceListingRequestDto.Sender = sender; }

            if (!await CheckShowSocieteAgenceAsync()) { return; }

            await JavascriptService.SaveFilterHistoryAsync<SocieteAgenceListingRequestDto>(nameof(SocieteAgenceListingRequestDto), SocieteAgenceListingRequestDto);

            // Cleared before the awaited fetch, so during the call the property holds no rows
            // instead of the old ones.
            SocieteAgenceListingData = null;
            // With no paging given, as on first load, delete or filter reset, the default sort by
            // code then name ascending is used.
            SocieteAgenceListingData = await SocieteAgenceService.GetListingAsync(SocieteAgenceListingRequestDto, listingPagingRequestDto ?? GetApplicationDefaultListingPagingRequestDto(), CurrentUtilisateurSessionDto);
        }

        private static ListingPagingRequestDto GetApplicationDefaultListingPagingRequestDto()
        {
            // Built fresh on each call, so callers can't share or change one instance.
            return new ListingPagingRequestDto
            {
                SortColumnName = "SocieteAgenceCode, SocieteAgenceNom ",
                SortDirection = SortDirectionEnum.Ascending,
            };
        }

        #endregion

        #region Task

        protected async Task ActionSocieteAgenceListingAsync(OnListingActionClickArgs args)
        {
            switch (args.Action.ActionName)
            {
                case "edit":
                    // The row identifier is turned into a Guid to load the agency's edit data.
                    var getEditDtoResult = await SocieteAgenceService.GetEditDtoAsync(GuidExtension.ToGuid(args.RowIdentifierValue));

                    if (getEditDtoResult.IsOk)
                    {
                        // Assigning the popup content is what opens the edit popup; on failure the
                        // service message is shown instead.
                        SocieteAgenceEditPopupContent = new PopupContent<SocieteAgenceEditDto>(getEditDtoResult.Content, "Modifier une agence", "col-4", true);
                    }
                    else
                    {
                        await JavascriptService.ShowNotificationAsync(getEditDtoResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                    }

                    break;
                case "delete":
                    var isDeleteConfirm = await JavascriptService.ConfirmDeleteAsync();
                    // A declined confirmation leaves both the data and the listing unchanged.
                    if (!isDeleteConfirm) { break; }

                    var deleteResult = await SocieteAgenceService.DeleteAsync(GuidExtension.ToGuid(args.RowIdentifierValue));

                    if (deleteResult.IsOk)
                    {
                        // Reloads with the current filter but default paging, so the current sort
                        // and page are lost after a delete.
                        await ShowSocieteAgenceAsync();
                    }
                    else
                    {
                        await JavascriptService.ShowNotificationAsync(deleteResult.Message, "Erreur de suppression", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                    }

                    break;
            }
        }

        /// <summary>
        /// Relies on SocieteAgenceListingData already being loaded, since the new paging is derived
        /// from its Paging.
        /// </summary>
        protected async Task SortSocieteAgenceListingAsync(OnListingSortClickArgs args) { await ShowSocieteAgenceAsync(string.Empty, args.ToListingPagingRequestDto(SocieteAgenceListingData.Paging)); }

        protected async Task GotoSocieteAgencePageListingAsync(OnListingGotoPageClickArgs args) { await ShowSocieteAgenceAsync(string.Empty, args.ToListingPagingRequestDto(SocieteAgenceListingData.Paging)); }

        protected async Task SetSocieteAgenceResultPerPageListingAsync(OnListingSetResultPerPageClickArgs args) { await ShowSocieteAgenceAsync(string.Empty, args.ToListingPagingRequestDto(SocieteAgenceListingData.Paging)); }

        protected async Task DownloadSocieteAgenceToExcelAsync()
        {
            // The export uses the current filter but always the default sort, not the sort or page
            // shown on screen.
            var downloadResult = await SocieteAgenceService.DownloadListingToExcelAsync(SocieteAgenceListingRequestDto, GetApplicationDefaultListingPagingRequestDto(), CurrentUtilisateurSessionDto);

            if (downloadResult.IsOk)
            {
                // The file name is the page title plus today's date as day-month-year, passed
                // through FileHelper.Format with an underscore.
                await JavascriptService.DownloadFileAsync(downloadResult.Content, FileHelper.Format($"{PageHeaderContent.PageTitle} {DateTime.Today:dd-MM-yyyy}.xlsx", "_"));
            }
            else
            {
                await JavascriptService.ShowNotificationAsync(downloadResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            }
        }

        #endregion

        #region Methode event handlers

        /// <summary>
        /// A new, empty dto opens the same popup in add mode.
        /// </summary>
        protected void SocieteAgenceAdd() { SocieteAgenceEditPopupContent = new PopupContent<SocieteAgenceEditDto>(new SocieteAgenceEditDto(), "Ajouter une agence", "col-4", true); }

        protected async Task AfterSubmitSocieteAgenceEditAsync()
        {
            // The filter is reset after a submit, so the reload shows an unfiltered list sorted by
            // default and the added or changed agency isn't hidden by an old search.
            ResetSocieteAgenceFilter();

            await ShowAsync();
        }

        #endregion


    }
}
