/*
 * Serves the connection-history report in two forms, each with an Excel export: a drill down
 * grouped by company and then branch, and a paged per-user listing. Every public method shows the
 * page loading indicator and builds its request from a freshly built layout. It then calls a
 * "ReportingHistoriqueConnexion/..." route through the drill-down or listing service and hides the
 * indicator. Both layouts define twelve monthly value columns keyed MONTH_1 to MONTH_12 plus a
 * total, with month headings computed at call time from the current date. The sub-row method
 * changes the parent row it receives rather than returning a new tree.
 */
using System.Threading.Tasks;
using GaldeZa.Dto;
using GaldeZa.Enums;
using GaldeZa.Helpers;
using GaldeZa.Models;
using GaldeZa.Services;
using WelbeNix.Common.Dto.Reporting;
using WelbeNix.Common.Dto.Utilisateur;

namespace WelbeNix.Web.Services.Reporting
{
    public class ReportingHistoriqueConnexionService : IReportingHistoriqueConnexionService
	{
        /// <summary>
        /// These services are injected once through the constructor. The listing service handles
        /// the per-user listing, the drill-down service handles the grouped report, and the
        /// JavaScript service handles only the loading indicator.
        /// </summary>
        private IListingService _listingService;
        private IJavascriptService _javascriptService;
        private IDrillDownService _drillDownService;

        public ReportingHistoriqueConnexionService(IListingService listingService, IJavascriptService javascriptService, IDrillDownService drillDownService)
        {
            _listingService = listingService;
            _javascriptService = javascriptService;
            _drillDownService = drillDownService;
        }

        /// <summary>
        /// Obtenir les données pour le drill down du reporting historique des connexions
        /// </summary>
        public async Task<DrillDownData> GetDrillDownAsync(ReportingHistoriqueConnexionDrillDownRequestDto reportingHistoriqueConnexionDrillDownRequestDto)
        {
            await _javascriptService.ShowPageLoadingAsync();

            // The layout is built first because the request is derived from it through
            // GetRequestDto.
            DrillDownData drillDownData = GetDrillDownData();

            DrillDownRequestDto<ReportingHistoriqueConnexionDrillDownRequestDto> drillDownRequestDto = drillDownData.GetRequestDto(reportingHistoriqueConnexionDrillDownRequestDto);

            string api = "ReportingHistoriqueConnexion/GetDrillDown";
            // The DrillDownData returned by the drill-down service replaces the locally built
            // layout and is what the caller receives.
            drillDownData = await _drillDownService.CallDrillDownApiAsync(api, drillDownRequestDto, drillDownData);

            await _javascriptService.HidePageLoadingAsync();
            return drillDownData;
        }

        /// <summary>
        /// Obtenir les sous-niveaux de données du drill down du reporting historique des connexions
        /// </summary>
        public async Task<DrillDownData> GetDrillDownSubRowsAsync(DrillDownData drillDownData,
            ReportingHistoriqueConnexionDrillDownRequestDto reportingHistoriqueConnexionDrillDownRequestDto, DrillDownRow parentRow)
        {
            await _javascriptService.ShowPageLoadingAsync();

            // The request for the next level combines the caller's existing layout with the
            // expanded parent row.
            DrillDownRequestDto<ReportingHistoriqueConnexionDrillDownRequestDto> drillDownRequestDto = drillDownData.GetRequestDto(reportingHistoriqueConnexionDrillDownRequestDto, parentRow);

            string api = "ReportingHistoriqueConnexion/GetDrillDownSubRows";
            var drillDownRowResponseListDto = await _drillDownService.CallDrillDownSubRowsApiAsync(api, drillDownRequestDto, drillDownData);

            // If the parent row or the response is null, nothing is attached. Otherwise the
            // parent's previous sub-rows are discarded and replaced by the rows converted from the
            // response.
            if (parentRow != null && drillDownRowResponseListDto != null)
            {
                parentRow.SubRows = new DrillDownRowList();
                parentRow.SubRows.AddRange(DrillDownRowList.FromDrillDownRowResponseListDto(drillDownRowResponseListDto));
            }

            await _javascriptService.HidePageLoadingAsync();
            // This returns the same drillDownData that was passed in; the new rows hang off
            // parentRow.
            return drillDownData;
        }

        /// <summary>
        /// Téléchargement du drill down du reporting historique des connexions au format Excel
        /// </summary>
        public async Task<GenericContentResult<string>> DownloadDrillDownToExcelAsync(ReportingHistoriqueConnexionDrillDownRequestDto reportingHistoriqueConnexionDrillDownRequestDto)
        {
            await _javascriptService.ShowPageLoadingAsync();

            // A new layout is built only to shape the export request, independent of what the user
            // has expanded on screen.
            DrillDownRequestDto<ReportingHistoriqueConnexionDrillDownRequestDto> drillDownRequestDto = GetDrillDownData().GetRequestDto(reportingHistoriqueConnexionDrillDownRequestDto);

            string api = "ReportingHistoriqueConnexion/DownloadDrillDownToExcel";
            var serviceResult = await _drillDownService.CallExportExcelApiAsync(api, drillDownRequestDto);

            await _javascriptService.HidePageLoadingAsync();
            return serviceResult;
        }
        /// <summary>
        /// "Société" is added before "Agence", so a company row expands into its branch rows. Each
        /// level binds a Uid property and a full-name property of
        /// ReportingHistoriqueConnexionDrillDownDto.
        /// </summary>
        private DrillDownData GetDrillDownData()
        {
            var drillDownData = new DrillDownData();
            drillDownData.LevelColumnTitle = "Société";
            drillDownData.LevelColumnTotalTitle = "Totaux";
            drillDownData.ValueColumns.LevelColumnWidthInPercent = 35;
            drillDownData.Levels.Add("Société", nameof(ReportingHistoriqueConnexionDrillDownDto.SocieteUid), nameof(ReportingHistoriqueConnexionDrillDownDto.SocieteNomComplet));
            drillDownData.Levels.Add("Agence", nameof(ReportingHistoriqueConnexionDrillDownDto.SocieteAgenceUid), nameof(ReportingHistoriqueConnexionDrillDownDto.SocieteAgenceNomComplet));
            // Adds one value column per month. For i = 3, the heading comes from 1 March of the
            // current year, formatted with "MMMM" and passed through Capitalize, and the bound
            // field is "MONTH_3". Only the month of the built date affects the heading. The value
            // column widths add up to 12 × 7 + 16 = 100 percent.
            for (int i=1; i<=12; i++)
                drillDownData.ValueColumns.Add(DateTimeHelper.Format(new System.DateTime(System.DateTime.Today.Year, i, 1), "MMMM").Capitalize(), string.Empty, "MONTH_" + i.ToString(), DataTypeEnum.Int, widthInPercent: 7);
            // The total is bound by nameof to UtilisateurConnexionTotal rather than to a MONTH_
            // key.
            drillDownData.ValueColumns.Add("Total", string.Empty, nameof(ReportingHistoriqueConnexionDrillDownDto.UtilisateurConnexionTotal), DataTypeEnum.Int, widthInPercent: 16);
            return drillDownData;
        }

        /// <summary>
        /// Loads one page of the per-user listing: it builds the layout, turns the filters and
        /// paging into a request, and returns the ListingData produced by the listing service.
        /// </summary>
        public async Task<ListingData> GetReportingHistoriqueConnexionUtilisateurListingAsync(
            ReportingHistoriqueConnexionUtilisateurListingRequestDto reportingHistoriqueConnexionUtilisateurListingRequestDto,
            ListingPagingRequestDto pagingRequestDto, UtilisateurSessionDto currentUtilisateurSessionDto
        )
        {
            await _javascriptService.ShowPageLoadingAsync();

            ListingData listingData = GetReportingHistoriqueConnexionUtilisateurListingData(currentUtilisateurSessionDto);

            ListingRequestDto<ReportingHistoriqueConnexionUtilisateurListingRequestDto> listingRequestDto = listingData.GetRequestDto(reportingHistoriqueConnexionUtilisateurListingRequestDto, pagingRequestDto);

            string api = "ReportingHistoriqueConnexion/GetReportingHistoriqueConnexionUtilisateurListing";
            listingData = await _listingService.CallListingApiAsync(api, listingRequestDto, listingData);

            await _javascriptService.HidePageLoadingAsync();
            return listingData;
        }

        /// <summary>
        /// Requests an Excel export of the per-user listing using the same layout and filters, with
        /// the paging request passed along.
        /// </summary>
        public async Task<GenericContentResult<string>> DownloadReportingHistoriqueConnexionUtilisateurListingToExcelAsync(ReportingHistoriqueConnexionUtilisateurListingRequestDto reportingHistoriqueConnexionUtilisateurListingRequestDto,
            ListingPagingRequestDto pagingRequestDto, UtilisateurSessionDto currentUtilisateurSessionDto)
        {
            await _javascriptService.ShowPageLoadingAsync();

            // A fresh layout is built here so the export carries the same columns as the on-screen
            // listing.
            ListingRequestDto<ReportingHistoriqueConnexionUtilisateurListingRequestDto> listingRequestDto = GetReportingHistoriqueConnexionUtilisateurListingData(currentUtilisateurSessionDto).GetRequestDto(reportingHistoriqueConnexionUtilisateurListingRequestDto, pagingRequestDto);

            string api = "ReportingHistoriqueConnexion/DownloadReportingHistoriqueConnexionUtilisateurListingToExcel";
            GenericContentResult<string> serviceResult = await _listingService.CallExportExcelApiAsync(api, listingRequestDto);

            await _javascriptService.HidePageLoadingAsync();
            return serviceResult;
        }

        /// <summary>
        /// Defines the per-user listing: four identity columns, twelve month columns and a total.
        /// Rows are identified by UtilisateurUid, which is not displayed.
        /// </summary>
        private ListingData GetReportingHistoriqueConnexionUtilisateurListingData(UtilisateurSessionDto currentUtilisateurSessionDto)
        {
            var listingData = new ListingData();

            listingData.Columns.Add("Matricule", null, nameof(ReportingHistoriqueConnexionUtilisateurListingDto.UtilisateurMatriculeCode), DataTypeEnum.String, widthInPercent: 5);
            listingData.Columns.Add("Nom", null, nameof(ReportingHistoriqueConnexionUtilisateurListingDto.UtilisateurNom), DataTypeEnum.String);
            listingData.Columns.Add("Prénom", null, nameof(ReportingHistoriqueConnexionUtilisateurListingDto.UtilisateurPrenom), DataTypeEnum.String);
            listingData.Columns.Add("Profil", null, nameof(ReportingHistoriqueConnexionUtilisateurListingDto.ProfilUtilisateurNom), DataTypeEnum.String);
            for (int i = 1; i <= 12; i++)
                listingData.Columns.Add(DateTimeHelper.Format(new System.DateTime(System.DateTime.Today.Year, i, 1), "MMMM").Capitalize(), string.Empty, "MONTH_" + i.ToString(), DataTypeEnum.Int, horizontalAlignment: HorizontalAlignmentEnum.Right, widthInPercent: i == 1 ? 11 : 4);
            listingData.Columns.Add("Total", null, nameof(ReportingHistoriqueConnexionUtilisateurListingDto.UtilisateurConnexionTotal), DataTypeEnum.Int, horizontalAlignment: HorizontalAlignmentEnum.Right);
            listingData.RowIdentifierColumnName = nameof(ReportingHistoriqueConnexionUtilisateurListingDto.UtilisateurUid);
            listingData.IsSticky = false;

            return listingData;
        }
    }

}
