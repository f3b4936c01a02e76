/*
 * Admin-only Blazor page that lists alerts with filtering, paging, sorting, reordering, deletion,
 * Excel export and an add/edit popup. On initialization it makes sure a user session exists,
 * restores the last saved filter from browser history or builds a current-year default, then loads
 * the listing. Every reload goes through ShowAlerteAsync, which checks the filter, saves it back
 * to history, fetches the data and opens an empty add popup while Add is set. Row actions and
 * popup submission call the alert service and then reload the listing.
 */
using GaldeZa.Enums;
using WelbeNix.Common.Dto.Alerte;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Alerte;
using Microsoft.AspNetCore.Components;

namespace WelbeNix.Web.Pages.Configuration.Alerte
{
    [Route("/configuration/alerte/list/")]
    public partial class AlerteList : ComponentBase
    {
        [Inject] private GaldeZa.Services.IJavascriptService JavascriptService { get; set; }
        [Inject] private NavigationManager NavigationManager { get; set; }
        [Inject] private IAlerteService AlerteService { get; set; }
        [Inject] private WelbeNix.Web.Services.Authentication.IAuthenticationService AuthenticationService { get; set; }

        /// <summary>
        /// Cascaded from an ancestor and may be null on first render; OnInitializedAsync then fills
        /// it by auto sign-in and reports it upward through OnUtilisateurSessionChanged.
        /// </summary>
        [CascadingParameter(Name = "CurrentUtilisateurSessionDto")]
        protected WelbeNix.Common.Dto.Utilisateur.UtilisateurSessionDto CurrentUtilisateurSessionDto { get; set; }
        [CascadingParameter(Name = "OnUtilisateurSessionChanged")]
        public EventCallback<WelbeNix.Common.Dto.Utilisateur.UtilisateurSessionDto> OnUtilisateurSessionChanged { get; set; }

        /// <summary>
        /// While non-empty, every completed listing load ends by opening an empty add popup; a
        /// ShowAlerteAsync call that passes a sender clears it.
        /// </summary>
        [Parameter] public string Add { get; set; }

        #region PageHeader
        /// <summary>
        /// PageTitle also builds the Excel file name in DownloadAlerteToExcelAsync.
        /// </summary>
        protected PageHeaderContent PageHeaderContent { get; set; }
        #endregion

        #region Listing et filtre
        protected AlerteListingRequestDto AlerteListingRequestDto { get; set; }
        protected GaldeZa.Models.ListingData AlerteListingData { get; set; }
        #endregion

        #region Form
        /// <summary>
        /// Replaced with a loaded DTO on edit or a new empty DTO on add.
        /// </summary>
        protected PopupContent<AlerteEditDto> AlerteEditPopupContent { get; set; }
        #endregion

        protected override async Task OnInitializedAsync()
        {
            // With no cascaded session, auto sign-in is tried; if it fails the user is sent to
            // logout and the method returns before anything reads the null session.
            if (CurrentUtilisateurSessionDto == null)
            {
                CurrentUtilisateurSessionDto = await AuthenticationService.AutoSigningAsync();

                if (CurrentUtilisateurSessionDto != null)
                {
                    await OnUtilisateurSessionChanged.InvokeAsync(CurrentUtilisateurSessionDto);
                }
                else
                {
                    NavigationManager.NavigateTo("authentication/logout/");
                    return;
                }
            }

            // A signed-in user who is not an administrator is also sent to logout, and the return
            // stops the listing from loading.
            if (CurrentUtilisateurSessionDto.IsAdministrateur() == false)
            {
                NavigationManager.NavigateTo("authentication/logout/");
                return;
            }

            PageHeaderContent = new PageHeaderContent()
            {
                PageTitle = "Alertes",
                BackUrl = "home/",
                BreadCrumbs =
                [
                    new("Accueil", "home/"),
                ],
            };

            // Restores the filter last saved under this property name by SaveFilterHistoryAsync; a
            // null result means nothing was stored, so defaults are built.
            AlerteListingRequestDto = await JavascriptService.HandleFilterHistoryAsync<AlerteListingRequestDto>(nameof(AlerteListingRequestDto));

            if (AlerteListingRequestDto == null)
            {
                ResetAlerteFilter();
            }

            await ShowAsync();

            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Shared entry point for the first load and the reload after a popup submit, both using
        /// the current filter and default paging.
        /// </summary>
        protected async Task ShowAsync()
        {
            await ShowAlerteAsync();
        }

        private void ResetAlerteFilter()
        {
            // Both visibility date ranges default to the whole current calendar year, enabled: in
            // year Y each runs from 1 January Y to 31 December Y.
            AlerteListingRequestDto = new AlerteListingRequestDto()
            {
                Sender = string.Empty,
                SearchTerm = string.Empty,
                AlerteVisibiliteDebutDateDuIs = true,
                AlerteVisibiliteDebutDateDuValeur = new DateTime(DateTime.Today.Year, 1, 1),
                AlerteVisibiliteDebutDateAuIs = true,
                AlerteVisibiliteDebutDateAuValeur = new DateTime(DateTime.Today.Year, 12, 31),
                AlerteVisibiliteFinDateDuIs = true,
                AlerteVisibiliteFinDateDuValeur = new DateTime(DateTime.Today.Year, 1, 1),
                AlerteVisibiliteFinDateAuIs = true,
                AlerteVisibiliteFinDateAuValeur = new DateTime(DateTime.Today.Year, 12, 31),
            };
        }

        private async Task<bool> CheckShowAlerteAsync()
        {
            // Only a "search" sender needs a term; a blank or whitespace-only term blocks the load
            // with a notification, while any other sender passes.
            if (AlerteListingRequestDto.Sender == "search" && string.IsNullOrWhiteSpace(AlerteListingRequestDto.SearchTerm))
            {
                await JavascriptService.ShowNotificationAsync("Veuillez saisir le contenu de votre recherche.", "Rechercher", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                return false;
            }

            return true;
        }

        /// <summary>
        /// An empty sender keeps the Sender already stored in the filter; a null paging request
        /// falls back to the default sort, so reloads without paging reset the page and sort.
        /// </summary>
        private async Task ShowAlerteAsync(string sender = "", GaldeZa.Dto.ListingPagingRequestDto listingPagingRequestDto = null)
        {
            if (!string.IsNullOrEmpty(sender))
            {
                Add = null;
                AlerteListingRequestDto.Sender = sender;
            }

            // When the check fails, nothing is saved or fetched and the current listing stays on
            // screen.
            if (!await CheckShowAlerteAsync())
            {
                return;
            }

            // Saving before the fetch lets the next initialization restore this exact filter.
            await JavascriptService.SaveFilterHistoryAsync(nameof(AlerteListingRequestDto), AlerteListingRequestDto);

            // The previous result is cleared before the new one is fetched.
            AlerteListingData = null;
            AlerteListingData = await AlerteService.GetListingAsync(AlerteListingRequestDto, listingPagingRequestDto ?? GetApplicationDefaultListingPagingRequestDto(), CurrentUtilisateurSessionDto);

            // Opening the add popup here, after the data load, means any reload, including one
            // after a move or delete, reopens it while Add is still set.
            if (!string.IsNullOrEmpty(Add))
            {
                AlerteEdit();
            }
        }

        /// <summary>
        /// Default paging used by initial loads, reloads after row actions and the Excel export.
        /// </summary>
        private static GaldeZa.Dto.ListingPagingRequestDto GetApplicationDefaultListingPagingRequestDto()
        {
            return new GaldeZa.Dto.ListingPagingRequestDto()
            {
                SortColumnName = "AlerteOrdre ",
                SortDirection = GaldeZa.Enums.SortDirectionEnum.Ascending,
            };
        }

        #region Listing
        /// <summary>
        /// Dispatches on the action name; the row identifier is converted to a Guid for the
        /// service, and unknown names are ignored.
        /// </summary>
        protected async Task ActionAlerteListingAsync(GaldeZa.Models.OnListingActionClickArgs args)
        {
            switch (args.Action.ActionName)
            {
                case "edit":
                    // Edit only opens the popup with the loaded DTO and does not reload the
                    // listing; a failed load shows the service message instead.
                    GaldeZa.Models.GenericContentResult<AlerteEditDto> alerteEditDtoGenericContentResult = await AlerteService.GetEditDtoAsync(args.RowIdentifierValue.ToGuid());
                    if (alerteEditDtoGenericContentResult.IsOk)
                    {
                        AlerteEditPopupContent = new(alerteEditDtoGenericContentResult.Content, "Modifier une alerte", "col-4", true);
                    }
                    else
                    {
                        await JavascriptService.ShowNotificationAsync(alerteEditDtoGenericContentResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                    }
                    break;
                case "moveup":
                    // After a successful move the listing reloads with default paging, so the user
                    // returns to the default sort rather than staying on the current page.
                    GaldeZa.Models.GenericResult moveUpResult = await AlerteService.MoveUpAsync(args.RowIdentifierValue.ToGuid());
                    if (moveUpResult.IsOk)
                    {
                        await ShowAlerteAsync();
                    }
                    else
                    {
                        await JavascriptService.ShowNotificationAsync(moveUpResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                    }
                    break;
                case "movedown":
                    GaldeZa.Models.GenericResult moveDownResult = await AlerteService.MoveDownAsync(args.RowIdentifierValue.ToGuid());
                    if (moveDownResult.IsOk)
                    {
                        await ShowAlerteAsync();
                    }
                    else
                    {
                        await JavascriptService.ShowNotificationAsync(moveDownResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                    }
                    break;
                case "delete":
                    // Declining the confirmation returns without calling the service or reloading.
                    if (await JavascriptService.ConfirmDeleteAsync() == false)
                    {
                        return;
                    }

                    GaldeZa.Models.GenericResult deleteResult = await AlerteService.DeleteAsync(args.RowIdentifierValue.ToGuid());
                    if (deleteResult.IsOk)
                    {
                        await ShowAlerteAsync();
                    }
                    else
                    {
                        await JavascriptService.ShowNotificationAsync(deleteResult.Message, "Erreur de suppression", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                    }
                    break;
                default:
                    break;
            }
        }

        protected async Task SortAlerteListingAsync(GaldeZa.Models.OnListingSortClickArgs args)
        {
            // Merges the click arguments with the current paging state, so AlerteListingData must
            // already hold a loaded result.
            await ShowAlerteAsync(string.Empty, args.ToListingPagingRequestDto(AlerteListingData.Paging));
        }

        protected async Task GotoAlertePageListingAsync(GaldeZa.Models.OnListingGotoPageClickArgs args)
        {
            // Same merge as sorting, producing the requested page with the current sort.
            await ShowAlerteAsync(string.Empty, args.ToListingPagingRequestDto(AlerteListingData.Paging));
        }

        protected async Task SetAlerteResultPerPageListingAsync(GaldeZa.Models.OnListingSetResultPerPageClickArgs args)
        {
            // Same merge again, changing only the number of rows per page.
            await ShowAlerteAsync(string.Empty, args.ToListingPagingRequestDto(AlerteListingData.Paging));
        }
        #endregion

        #region Excel
        protected async Task DownloadAlerteToExcelAsync()
        {
            // Runs the same search-term check as the listing, so an empty search blocks the export
            // too.
            if (!await CheckShowAlerteAsync())
            {
                return;
            }

            // The export uses default paging rather than the user's current sort or page.
            GaldeZa.Models.GenericContentResult<string> downloadListingToExcelResult = await AlerteService.DownloadListingToExcelAsync(AlerteListingRequestDto, GetApplicationDefaultListingPagingRequestDto(), CurrentUtilisateurSessionDto);
            if (downloadListingToExcelResult.IsOk)
            {
                // The file name is the page title, a space, today's date as dd-MM-yyyy and
                // ".xlsx", passed through FileHelper.Format with "_".
                await JavascriptService.DownloadFileAsync(downloadListingToExcelResult.Content, GaldeZa.Helpers.FileHelper.Format(PageHeaderContent.PageTitle + " " + DateTime.Today.ToString("dd-MM-yyyy") + ".xlsx", "_"));
            }
            else
            {
                await JavascriptService.ShowNotificationAsync(downloadListingToExcelResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            }
        }
        #endregion

        #region Form
        protected void AlerteEdit()
        {
            // A new empty DTO is shown with the "Ajouter une alerte" title; the popup arguments
            // match those used for edit.
            AlerteEditPopupContent = new(new AlerteEditDto(), "Ajouter une alerte", "col-4", true);
        }

        protected async Task AfterSubmitAlerteEditAsync()
        {
            // Reloads with the current filter and default paging; if Add is still set, the add
            // popup reopens after this reload.
            await ShowAsync();
        }
        #endregion
    }
}
