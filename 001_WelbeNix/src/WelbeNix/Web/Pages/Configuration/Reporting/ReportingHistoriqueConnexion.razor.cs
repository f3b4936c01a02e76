/*
 * Renders an administrators' report of user connection history. The page has a filter bar
 * (société, agence, département, year), a drill-down table that a reporting service fills in, and,
 * once a société or agence row is selected, a paged list of the users concerned. On initialization
 * the component makes sure a session exists, refusing anyone who is not an administrator. It then
 * restores or builds the filter and loads the drill-down. The filter DTO is the shared state
 * behind the drill-down query, sub-row expansion, both Excel exports and the user listing request.
 * The sort and paging handlers need listing data that was already loaded, because they read its
 * current Paging.
 */
using GaldeZa.Constants;
using GaldeZa.Dto;
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using WelbeNix.Common.Dto.Reporting;
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Web.Components.Layout;
using WelbeNix.Web.Components.Shared.ContentLoading;
using WelbeNix.Web.Components.Shared.DrillDown;
using WelbeNix.Web.Components.Shared.DropDownList;
using WelbeNix.Web.Components.Shared.Listing;
using WelbeNix.Web.Models.Layout;
using WelbeNix.Web.Services.Authentication;
using WelbeNix.Web.Services.Reporting;

namespace WelbeNix.Web.Pages.Configuration.Reporting
{
    [Route("/configuration/reporting/historique-connexion/")]
    public class ReportingHistoriqueConnexion : ComponentBase
    {
        #region Dependency Injection

        [Inject]
        private IJavascriptService JavascriptService { get; set; } = null!;

        [Inject]
        private NavigationManager NavigationManager { get; set; } = null!;

        [Inject]
        private IReportingHistoriqueConnexionService ReportingHistoriqueConnexionService { get; set; } = null!;

        [Inject]
        private IAuthenticationService AuthenticationService { get; set; } = null!;

        #endregion

        #region Cascading Values

        /// <summary>
        /// Supplied by an ancestor and may be null on first load. In that case OnInitializedAsync
        /// fills it by auto sign-in and sends it back up through OnUtilisateurSessionChanged.
        /// </summary>
        [CascadingParameter(Name = "CurrentUtilisateurSessionDto")]
        protected UtilisateurSessionDto? CurrentUtilisateurSessionDto { get; set; }

        [CascadingParameter(Name = "OnUtilisateurSessionChanged")]
        public EventCallback<UtilisateurSessionDto> OnUtilisateurSessionChanged { get; set; }

        #endregion

        protected PageHeaderContent? PageHeaderContent { get; set; }
        /// <summary>
        /// Current filter criteria. They come either from saved filter history or from
        /// ResetReportingHistoriqueConnexionFilter, and each drill-down load saves them back under
        /// the same key name.
        /// </summary>
        protected ReportingHistoriqueConnexionDrillDownRequestDto? ReportingHistoriqueConnexionDrillDownRequestDto { get; set; }
        /// <summary>
        /// Null means no result yet. Rendering then shows the ContentLoading placeholder instead of
        /// the DrillDown component.
        /// </summary>
        protected DrillDownData? ReportingHistoriqueConnexionDrillDownData { get; set; }
        /// <summary>
        /// Set only when a selected row belongs to the SocieteUid or SocieteAgenceUid level. It is
        /// reset to null on any other click and on every drill-down reload.
        /// </summary>
        protected ReportingHistoriqueConnexionUtilisateurListingRequestDto? ReportingHistoriqueConnexionUtilisateurListingRequestDto { get; set; }
        /// <summary>
        /// The user listing section is rendered only while this is non-null. Its Paging is the base
        /// that the sort, go-to-page and page-size handlers build their next request from.
        /// </summary>
        protected ListingData? ReportingHistoriqueConnexionUtilisateurListingData { get; set; }
        /// <summary>
        /// Source of the Agence dropdown items. SocieteOnSelectedItemChanged narrows it with a
        /// societeUid query parameter when a société is chosen.
        /// </summary>
        protected string SocieteAgenceApiRequestUri { get; set; } = string.Empty;


        #region Initialization

        /// <summary>
        /// Runs in order: session check, administrator check, header, filter restore or default,
        /// then the first drill-down load. Each early return leaves PageHeaderContent null, so the
        /// render shows only the layout.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            if (CurrentUtilisateurSessionDto == null)
            {
                // Auto sign-in is attempted only when no session was cascaded. On failure the user
                // is sent to logout.
                CurrentUtilisateurSessionDto = await AuthenticationService.AutoSigningAsync();
                if (CurrentUtilisateurSessionDto != null)
                {
                    // Sends the new session to the parent so the rest of the layout can use it
                    // instead of signing in again.
                    await OnUtilisateurSessionChanged.InvokeAsync(CurrentUtilisateurSessionDto);
                }
                else
                {
                    NavigationManager.NavigateTo($"authentication/logout/");
                    return;
                }
            }

            // The session is non-null here, either cascaded or just obtained. Signed-in users who
            // are not administrators are still sent to logout.
            if (!CurrentUtilisateurSessionDto.IsAdministrateur())
            {
                NavigationManager.NavigateTo($"authentication/logout/");
                return;
            }

            PageHeaderContent = new PageHeaderContent
            {
                PageTitle = "Reporting - Historique de connexion des utilisateurs",
                BackUrl = "home/",
                BreadCrumbs = [new PageHeaderBreadCrumb(text: "Accueil", url: "home/")]
            };

            // Initial agence source with no société filter, matching the default "All" société
            // selection.
            SocieteAgenceApiRequestUri = "SocieteAgence/GetListOfGenericString";

            // The key string must match the one passed to SaveFilterHistoryAsync in
            // ShowReportingHistoriqueConnexionAsync, or a saved filter is never found. A null
            // result falls back to defaults.
            ReportingHistoriqueConnexionDrillDownRequestDto = await JavascriptService.HandleFilterHistoryAsync<ReportingHistoriqueConnexionDrillDownRequestDto>("ReportingHistoriqueConnexionDrillDownRequestDto");
            if (ReportingHistoriqueConnexionDrillDownRequestDto == null)
            {
                ResetReportingHistoriqueConnexionFilter();
            }

            // Loads the drill-down straight away, so the page opens with results for the restored
            // or default filter.
            await ShowAsync();

            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Default filter: "All" for société, agence and département, and the current year as both
        /// Id and Text of the year item. The gender arguments match the Gender parameter of each
        /// dropdown: female for société and agence, male for département.
        /// </summary>
        private void ResetReportingHistoriqueConnexionFilter()
        {
            ReportingHistoriqueConnexionDrillDownRequestDto = new()
            {
                SocieteSelectedItem = Constants.ToGenericStringItem(Constants.All, GenderEnum.Female),
                SocieteAgenceSelectedItem = Constants.ToGenericStringItem(Constants.All, GenderEnum.Female),
                DepartementSelectedItem = Constants.ToGenericStringItem(Constants.All, GenderEnum.Male),
                AnneeSelectedItem = new GenericStringItem(DateTime.Today.Year.ToString(), DateTime.Today.Year.ToString()),
            };
        }

        #endregion

        #region Reporting Historique Connexion

        /// <summary>
        /// Gate shared by the drill-down load and its export. When the filter is missing it shows
        /// an error notification and returns false, so callers stop before touching the service.
        /// </summary>
        private async Task<bool> CheckShowReportingHistoriqueConnexionAsync()
        {
            if (ReportingHistoriqueConnexionDrillDownRequestDto == null)
            {
                await JavascriptService.ShowNotificationAsync("Une erreur de validation s'est produite, veuillez ressayer.", string.Empty, NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Entry point used by initialization. It delegates to the private loader.
        /// </summary>
        protected async Task ShowAsync()
        {
            await ShowReportingHistoriqueConnexionAsync();
        }

        /// <summary>
        /// Saves the filter first, so a reload of the page restores exactly what was last shown.
        /// The user listing is cleared because it was derived from a row of the previous result.
        /// </summary>
        private async Task ShowReportingHistoriqueConnexionAsync()
        {
            if (!await CheckShowReportingHistoriqueConnexionAsync()) { return; }

            await JavascriptService.SaveFilterHistoryAsync(listingRequestDtoName: "ReportingHistoriqueConnexionDrillDownRequestDto", listingRequestDto: ReportingHistoriqueConnexionDrillDownRequestDto);

            ReportingHistoriqueConnexionUtilisateurListingRequestDto = null;
            ReportingHistoriqueConnexionUtilisateurListingData = null;

            // Nulling before the await lets any render that happens while the request runs show
            // the loading placeholder instead of stale rows.
            ReportingHistoriqueConnexionDrillDownData = null;
            ReportingHistoriqueConnexionDrillDownData = await ReportingHistoriqueConnexionService.GetDrillDownAsync(ReportingHistoriqueConnexionDrillDownRequestDto!);
        }

        /// <summary>
        /// The service receives the whole current drill-down, the filter and the expanded row, and
        /// returns drill-down data that replaces the field entirely. The null-forgiving operators
        /// hold because DrillDown, which raises this callback, is rendered only while the data is
        /// non-null.
        /// </summary>
        private async Task ReportingHistoriqueConnexionGetSubRowsAsync(DrillDownRow row)
        {
            ReportingHistoriqueConnexionDrillDownData = await ReportingHistoriqueConnexionService.GetDrillDownSubRowsAsync(ReportingHistoriqueConnexionDrillDownData!, ReportingHistoriqueConnexionDrillDownRequestDto!, row);
        }

        /// <summary>
        /// Exports the drill-down for the current filter. The service returns a result whose
        /// Content is passed as the file URL. The name is the page title plus the selected year's
        /// Text, run through FileHelper.Format, for example "Reporting - Historique de connexion
        /// des utilisateurs - &lt;year text&gt;.xlsx" before formatting. PageHeaderContent is
        /// non-null because it is set before the first load. A failed result shows its Message
        /// instead.
        /// </summary>
        protected async Task DownloadReportingHistoriqueConnexionToExcelAsync()
        {
            if (!await CheckShowReportingHistoriqueConnexionAsync()) { return; }

            GenericContentResult<string> downloadResult = await ReportingHistoriqueConnexionService.DownloadDrillDownToExcelAsync(ReportingHistoriqueConnexionDrillDownRequestDto!);

            if (downloadResult.IsOk)
            {
                await JavascriptService.DownloadFileAsync(fileUrl: downloadResult.Content!, fileName: FileHelper.Format($"{PageHeaderContent!.PageTitle} - {ReportingHistoriqueConnexionDrillDownRequestDto!.AnneeSelectedItem!.Text}.xlsx"));
            }
            else
            {
                await JavascriptService.ShowNotificationAsync(downloadResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            }
        }

        /// <summary>
        /// Chooses the user listing from the clicked row. The IdColumnName of the row's level
        /// decides the key. At the SocieteUid level the row value becomes SocieteUid and
        /// SocieteAgenceUid is Guid.Empty; at the SocieteAgenceUid level it is the other way round.
        /// Deselecting a row, or clicking at any other level, clears the listing. The embedded
        /// drill-down request comes from the drill-down data's GetRequestDto for the current filter
        /// and row.
        /// </summary>
        private async Task ReportingHistoriqueConnexionClickedAsync(DrillDownRow row)
        {
            if (ReportingHistoriqueConnexionDrillDownData == null) { return; }
            if (ReportingHistoriqueConnexionDrillDownRequestDto == null) { return; }

            if (row.IsSelected && ReportingHistoriqueConnexionDrillDownData.Levels[row.LevelIndex].IdColumnName == "SocieteUid")
            {
                ReportingHistoriqueConnexionUtilisateurListingRequestDto = new ReportingHistoriqueConnexionUtilisateurListingRequestDto
                {
                    SocieteUid = row.RowIdentifierValue.ToGuid(),
                    SocieteAgenceUid = Guid.Empty,
                    DrillDownRequestDto = ReportingHistoriqueConnexionDrillDownData.GetRequestDto(ReportingHistoriqueConnexionDrillDownRequestDto, row)
                };
                await ShowReportingHistoriqueConnexionUtilisateurAsync();
            }
            else if (row.IsSelected && ReportingHistoriqueConnexionDrillDownData.Levels[row.LevelIndex].IdColumnName == "SocieteAgenceUid")
            {
                ReportingHistoriqueConnexionUtilisateurListingRequestDto = new ReportingHistoriqueConnexionUtilisateurListingRequestDto
                {
                    SocieteUid = Guid.Empty,
                    SocieteAgenceUid = row.RowIdentifierValue.ToGuid(),
                    DrillDownRequestDto = ReportingHistoriqueConnexionDrillDownData.GetRequestDto(ReportingHistoriqueConnexionDrillDownRequestDto, row)
                };
                await ShowReportingHistoriqueConnexionUtilisateurAsync();
            }
            else
            {
                ReportingHistoriqueConnexionUtilisateurListingRequestDto = null;
                ReportingHistoriqueConnexionUtilisateurListingData = null;
            }
        }

        /// <summary>
        /// Called after the société item is assigned. A valid, non-empty Guid adds a societeUid
        /// query to the agence source, and anything else restores the unfiltered source. Both
        /// branches reset the agence to "All", so an agence chosen under another société is never
        /// kept.
        /// </summary>
        protected void SocieteOnSelectedItemChanged()
        {
            if (ReportingHistoriqueConnexionDrillDownRequestDto == null) { return; }

            if (ReportingHistoriqueConnexionDrillDownRequestDto.SocieteSelectedItem != null && ReportingHistoriqueConnexionDrillDownRequestDto.SocieteSelectedItem.IsValidAndNotEmptyGuid())
            {
                SocieteAgenceApiRequestUri = $"SocieteAgence/GetListOfGenericString?societeUid={ReportingHistoriqueConnexionDrillDownRequestDto.SocieteSelectedItem.Id.ToGuid()}";
                ReportingHistoriqueConnexionDrillDownRequestDto.SocieteAgenceSelectedItem = Constants.ToGenericStringItem(Constants.All, GenderEnum.Female);
            }
            else
            {
                SocieteAgenceApiRequestUri = "SocieteAgence/GetListOfGenericString";
                ReportingHistoriqueConnexionDrillDownRequestDto.SocieteAgenceSelectedItem = Constants.ToGenericStringItem(Constants.All, GenderEnum.Female);
            }
        }

        /// <summary>
        /// Clears the old listing, then loads the first view with the default sort. Because the
        /// data is nulled first, the listing section disappears until the new data arrives.
        /// </summary>
        private async Task ShowReportingHistoriqueConnexionUtilisateurAsync()
        {
            if (ReportingHistoriqueConnexionUtilisateurListingRequestDto == null) { return; }

            ReportingHistoriqueConnexionUtilisateurListingData = null;
            ReportingHistoriqueConnexionUtilisateurListingData = await ReportingHistoriqueConnexionService.GetReportingHistoriqueConnexionUtilisateurListingAsync(ReportingHistoriqueConnexionUtilisateurListingRequestDto, GetReportingHistoriqueConnexionUtilisateurDefaultListingPagingRequestDto(), CurrentUtilisateurSessionDto!);
        }

        /// <summary>
        /// Sets only the sort fields. The six column names are sent as a single comma-separated
        /// string, all descending.
        /// </summary>
        private static ListingPagingRequestDto GetReportingHistoriqueConnexionUtilisateurDefaultListingPagingRequestDto()
        {
            return new ListingPagingRequestDto
            {
                SortColumnName = "SocieteCode, SocieteNom, SocieteAgenceCode, SocieteAgenceNom, UtilisateurNom, UtilisateurPrenom",
                SortDirection = SortDirectionEnum.Descending
            };
        }

        /// <summary>
        /// Like the go-to-page and page-size handlers below, this merges the listing event into the
        /// current Paging and reloads with the same listing request. The null-forgiving operators
        /// hold because the Listing component that raises these events is rendered only when
        /// listing data exists, and that data is loaded only after a request is set.
        /// </summary>
        protected async Task SortReportingHistoriqueConnexionUtilisateurListingAsync(OnListingSortClickArgs args)
        {
            ReportingHistoriqueConnexionUtilisateurListingData = await ReportingHistoriqueConnexionService.GetReportingHistoriqueConnexionUtilisateurListingAsync(ReportingHistoriqueConnexionUtilisateurListingRequestDto!, args.ToListingPagingRequestDto(ReportingHistoriqueConnexionUtilisateurListingData!.Paging), CurrentUtilisateurSessionDto!);
        }

        protected async Task GotoReportingHistoriqueConnexionUtilisateurPageListingAsync(OnListingGotoPageClickArgs args)
        {
            ReportingHistoriqueConnexionUtilisateurListingData = await ReportingHistoriqueConnexionService.GetReportingHistoriqueConnexionUtilisateurListingAsync(ReportingHistoriqueConnexionUtilisateurListingRequestDto!, args.ToListingPagingRequestDto(ReportingHistoriqueConnexionUtilisateurListingData!.Paging), CurrentUtilisateurSessionDto!);
        }

        protected async Task SetReportingHistoriqueConnexionUtilisateurResultPerPageListingAsync(OnListingSetResultPerPageClickArgs args)
        {
            ReportingHistoriqueConnexionUtilisateurListingData = await ReportingHistoriqueConnexionService.GetReportingHistoriqueConnexionUtilisateurListingAsync(ReportingHistoriqueConnexionUtilisateurListingRequestDto!, args.ToListingPagingRequestDto(ReportingHistoriqueConnexionUtilisateurListingData!.Paging), CurrentUtilisateurSessionDto!);
        }

        /// <summary>
        /// Exports the user listing with the default paging request, not the sort or page currently
        /// displayed. It needs both the listing request and the filter, because the file name takes
        /// the selected year's Text, for example "Utilisateurs concernés - &lt;year text&gt;.xlsx"
        /// before formatting.
        /// </summary>
        protected async Task DownloadReportingHistoriqueConnexionUtilisateurToExcelAsync()
        {
            if (ReportingHistoriqueConnexionUtilisateurListingRequestDto == null || ReportingHistoriqueConnexionDrillDownRequestDto == null) { return; }

            GenericContentResult<string> downloadResult = await ReportingHistoriqueConnexionService.DownloadReportingHistoriqueConnexionUtilisateurListingToExcelAsync(ReportingHistoriqueConnexionUtilisateurListingRequestDto, GetReportingHistoriqueConnexionUtilisateurDefaultListingPagingRequestDto(), CurrentUtilisateurSessionDto!);

            if (downloadResult.IsOk)
            {
                await JavascriptService.DownloadFileAsync(fileUrl: downloadResult.Content!, fileName: FileHelper.Format($"Utilisateurs concernés - {ReportingHistoriqueConnexionDrillDownRequestDto!.AnneeSelectedItem!.Text}.xlsx"));
            }
            else
            {
                await JavascriptService.ShowNotificationAsync(downloadResult.Message, "Erreur", NotificationIconEnum.Error, NotificationColorEnum.OrangeLight);
            }
        }

        #endregion

        #region Rendering

        /// <summary>
        /// Places all page content inside ConfigurationLayout as its ChildContent fragment.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ConfigurationLayout>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)BuildLayoutContent);
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds the page by hand with fixed sequence numbers. Blazor's diffing matches on these,
        /// so each number must stay tied to its position in the code, and gaps between them are
        /// harmless. The header appears whenever it was set, and everything else needs a session.
        /// </summary>
        private void BuildLayoutContent(RenderTreeBuilder builder)
        {
            if (PageHeaderContent != null)
            {
                // Copied into a local so the title fragment captures this instance rather than
                // reading the property when it runs.
                PageHeaderContent pageHeaderContent = PageHeaderContent;

                builder.OpenComponent<PageTitle>(2);
                builder.AddAttribute(3, "ChildContent", (RenderFragment)(titleBuilder => titleBuilder.AddContent(4, pageHeaderContent.PageTitle)));
                builder.CloseComponent();

                builder.OpenComponent<PageHeader>(6);
                builder.AddComponentParameter(7, "Content", pageHeaderContent);
                builder.CloseComponent();
            }

            // Without a session only the header is rendered. This is what an unauthenticated or
            // redirected visit shows before navigation completes.
            if (CurrentUtilisateurSessionDto == null) { return; }

            builder.OpenElement(8, "section");
            builder.AddAttribute(9, "class", "row");

            builder.OpenElement(10, "article");
            builder.AddAttribute(11, "class", "col-10 card");
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "card-body");

            // The filter bar is drawn only once a filter exists, so every dropdown binds to a
            // non-null DTO.
            if (ReportingHistoriqueConnexionDrillDownRequestDto != null)
            {
                builder.OpenElement(14, "section");
                builder.AddAttribute(15, "class", "row margin-none col-4-child-pr-0 align-bottom");

                builder.OpenComponent<DropDownList>(16);
                builder.AddComponentParameter(17, "LabelText", "Société");
                builder.AddComponentParameter(18, "AllowAll", true);
                builder.AddComponentParameter(19, "Gender", GenderEnum.Female);
                builder.AddComponentParameter(20, "AllDefaultItem", true);
                builder.AddComponentParameter(21, "FormGroupCssClass", "col-4");
                builder.AddComponentParameter(22, "ApiRequestUri", "Societe/GetListOfGenericString");
                builder.AddComponentParameter(23, "SelectedItem", ReportingHistoriqueConnexionDrillDownRequestDto.SocieteSelectedItem);
                // Société changes go through SocieteOnSelectedItemChanged, which also recomputes
                // the agence source and resets the agence. The other dropdowns only assign their
                // value.
                builder.AddComponentParameter(24, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value =>
                {
                    ReportingHistoriqueConnexionDrillDownRequestDto!.SocieteSelectedItem = value;
                    SocieteOnSelectedItemChanged();
                }));
                builder.CloseComponent();

                builder.OpenComponent<DropDownList>(26);
                builder.AddComponentParameter(27, "LabelText", "Agence");
                builder.AddComponentParameter(28, "AllowAll", true);
                builder.AddComponentParameter(29, "Gender", GenderEnum.Female);
                builder.AddComponentParameter(30, "AllDefaultItem", true);
                builder.AddComponentParameter(31, "FormGroupCssClass", "col-4");
                // Bound to the field rather than a literal, so the Agence dropdown follows the
                // société chosen above.
                builder.AddComponentParameter(32, "ApiRequestUri", SocieteAgenceApiRequestUri);
                builder.AddComponentParameter(33, "SelectedItem", ReportingHistoriqueConnexionDrillDownRequestDto.SocieteAgenceSelectedItem);
                builder.AddComponentParameter(34, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value =>
                {
                    ReportingHistoriqueConnexionDrillDownRequestDto!.SocieteAgenceSelectedItem = value;
                }));
                builder.CloseComponent();

                builder.OpenComponent<DropDownList>(36);
                builder.AddComponentParameter(37, "LabelText", "Département");
                builder.AddComponentParameter(38, "AllowAll", true);
                builder.AddComponentParameter(39, "Gender", GenderEnum.Male);
                builder.AddComponentParameter(40, "AllDefaultItem", true);
                builder.AddComponentParameter(41, "FormGroupCssClass", "col-4");
                builder.AddComponentParameter(42, "ApiRequestUri", "Departement/GetListOfGenericString");
                builder.AddComponentParameter(43, "SelectedItem", ReportingHistoriqueConnexionDrillDownRequestDto.DepartementSelectedItem);
                builder.AddComponentParameter(44, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value =>
                {
                    ReportingHistoriqueConnexionDrillDownRequestDto!.DepartementSelectedItem = value;
                }));
                builder.CloseComponent();

                builder.OpenComponent<DropDownList>(46);
                builder.AddComponentParameter(47, "LabelText", "Année");
                builder.AddComponentParameter(48, "AllowAll", false);
                builder.AddComponentParameter(49, "Gender", GenderEnum.Female);
                builder.AddComponentParameter(50, "FormGroupCssClass", "col-4");
                // The year list is built from the current year minus 2 up to the current year.
                // "All" is not allowed, so a year is always part of the filter.
                builder.AddComponentParameter(51, "Items", DateYearHelper.ToListOfGenericStringItem(false, false, false, DateTime.Today.Year - 2, DateTime.Today.Year));
                builder.AddComponentParameter(52, "SelectedItem", ReportingHistoriqueConnexionDrillDownRequestDto.AnneeSelectedItem);
                builder.AddComponentParameter(53, "SelectedItemChanged", EventCallback.Factory.Create<GenericStringItem>(this, value =>
                {
                    ReportingHistoriqueConnexionDrillDownRequestDto!.AnneeSelectedItem = value;
                }));
                builder.CloseComponent();

                builder.OpenElement(55, "article");
                builder.AddAttribute(56, "class", "col-8 txt-right");
                builder.OpenElement(57, "div");
                builder.AddAttribute(58, "class", "row margin-none justify-right align-bottom");
                builder.OpenElement(59, "a");
                // Changing a dropdown only edits the filter. The drill-down reloads, and the
                // filter is saved, only when this button is clicked.
                builder.AddAttribute(60, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, _ => ShowReportingHistoriqueConnexionAsync()));
                builder.AddAttribute(61, "class", "btn mr-0 bg-orange-light");
                builder.AddMarkupContent(62, "Afficher les résultats");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(64, "article");
            builder.AddAttribute(65, "class", "col-2");
            builder.OpenElement(66, "div");
            builder.AddAttribute(67, "class", "card");
            builder.OpenElement(68, "div");
            builder.AddAttribute(69, "class", "card-body");
            builder.OpenElement(70, "a");
            builder.AddAttribute(71, "class", "btn-small bg-white color-green-dark border-grey ico-file-excel-green");
            // The drill-down export button sits outside the filter card and is rendered whenever a
            // session exists. Its handler checks the filter itself.
            builder.AddAttribute(72, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DownloadReportingHistoriqueConnexionToExcelAsync));
            builder.AddContent(73, "Exporter vers Excel");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.CloseElement();

            builder.OpenElement(74, "section");
            builder.AddAttribute(75, "class", "row");
            builder.OpenElement(76, "article");
            builder.AddAttribute(77, "class", "col-12");

            // Shows the drill-down once data exists, otherwise a grey loading placeholder. This
            // includes the period after ShowReportingHistoriqueConnexionAsync nulls the field.
            if (ReportingHistoriqueConnexionDrillDownData != null)
            {
                builder.OpenComponent<DrillDown>(78);
                builder.AddComponentParameter(79, "CssClass", "mb-10");
                builder.AddComponentParameter(80, "GetSubRows", EventCallback.Factory.Create<DrillDownRow>(this, ReportingHistoriqueConnexionGetSubRowsAsync));
                builder.AddComponentParameter(81, "Clicked", EventCallback.Factory.Create<DrillDownRow>(this, ReportingHistoriqueConnexionClickedAsync));
                builder.AddComponentParameter(82, "DrillDownData", ReportingHistoriqueConnexionDrillDownData);
                // Keeps the field in step with changes the DrillDown component makes to its own
                // data.
                builder.AddComponentParameter(83, "DrillDownDataChanged", EventCallback.Factory.Create<DrillDownData>(this, value =>
                {
                    ReportingHistoriqueConnexionDrillDownData = value;
                }));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<ContentLoading>(84);
                builder.AddComponentParameter(85, "CssClass", "grey");
                builder.CloseComponent();
            }

            builder.CloseElement();
            builder.CloseElement();

            // The user section appears only after a société or agence row click has loaded listing
            // data.
            if (ReportingHistoriqueConnexionUtilisateurListingData != null)
            {
                builder.OpenElement(86, "section");
                builder.AddAttribute(87, "class", "row margine-none");
                builder.OpenElement(88, "article");
                builder.AddAttribute(89, "class", "col-12");
                builder.OpenElement(90, "div");
                builder.AddAttribute(91, "class", "card");

                builder.OpenElement(92, "div");
                builder.AddAttribute(93, "class", "card-header title-action right");
                builder.AddMarkupContent(94, "<h1>Utilisateurs concernés</h1>");
                builder.OpenElement(95, "a");
                builder.AddAttribute(96, "class", "btn-small bg-white color-green-dark border-grey ico-file-excel-green");
                builder.AddAttribute(97, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DownloadReportingHistoriqueConnexionUtilisateurToExcelAsync));
                builder.AddContent(98, "Exporter vers Excel");
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(100, "div");
                builder.AddAttribute(101, "class", "card-body");
                builder.OpenComponent<Listing>(102);
                builder.AddComponentParameter(103, "ListingData", ReportingHistoriqueConnexionUtilisateurListingData);
                // Each listing event reloads the data through its handler and then asks for a
                // re-render, so the new page or sort is shown.
                builder.AddComponentParameter(104, "OnListingSortClick", EventCallback.Factory.Create<OnListingSortClickArgs>(this, async args =>
                {
                    await SortReportingHistoriqueConnexionUtilisateurListingAsync(args);
                    StateHasChanged();
                }));
                builder.AddComponentParameter(105, "OnListingGotoPageClick", EventCallback.Factory.Create<OnListingGotoPageClickArgs>(this, async args =>
                {
                    await GotoReportingHistoriqueConnexionUtilisateurPageListingAsync(args);
                    StateHasChanged();
                }));
                builder.AddComponentParameter(106, "OnListingSetResultPerPageClick", EventCallback.Factory.Create<OnListingSetResultPerPageClickArgs>(this, async args =>
                {
                    await SetReportingHistoriqueConnexionUtilisateurResultPerPageListingAsync(args);
                    StateHasChanged();
                }));
                builder.CloseComponent();
                builder.CloseElement();

                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }
        }

        #endregion
    }
}
