/*
 * Serves the document-file history report as a two-level drill down, with files first and then
 * users under each file, and a single "Total" value column. GetDrillDownAsync loads the top level.
 * GetDrillDownSubRowsAsync fetches the children of one row and attaches them to that row.
 * DownloadDrillDownToExcelAsync requests an Excel export. Each method wraps its API call between
 * showing and hiding the page loading indicator. All three derive their request from the layout
 * built by GetDrillDownData, so the displayed tree and the export share the same levels.
 */
using GaldeZa.Dto;
using GaldeZa.Models;
using GaldeZa.Services;
using WelbeNix.Common.Dto.Reporting;
using System.Threading.Tasks;


namespace WelbeNix.Web.Services.Reporting
{
    /// <summary>
    /// Service de reporting des documents - fichier - historique
    /// </summary>
    public class ReportingDocumentFichierHistoriqueService : IReportingDocumentFichierHistoriqueService
    {
        private IJavascriptService _javascriptService;
        private IDrillDownService _drillDownService;

        public ReportingDocumentFichierHistoriqueService(IJavascriptService javascriptService, IDrillDownService drillDownService)
        {
            _javascriptService = javascriptService;
            _drillDownService = drillDownService;
        }

        #region Main Controllers

        /// <summary>
        /// Obtenir les données pour le drill down du reporting des documents fichiers historiques
        /// </summary>
        public async Task<DrillDownData> GetDrillDownAsync(ReportingDocumentFichierHistoriqueDrillDownRequestDto reportingDocumentFichierHistoriqueDrillDownRequestDto)
        {
            await _javascriptService.ShowPageLoadingAsync();

            // The layout must exist before the request is built because GetRequestDto is called on
            // it.
            DrillDownData drillDownData = GetDrillDownData();

            DrillDownRequestDto<ReportingDocumentFichierHistoriqueDrillDownRequestDto> drillDownRequestDto = drillDownData.GetRequestDto(reportingDocumentFichierHistoriqueDrillDownRequestDto);

            string api = "ReportingDocumentFichierHistorique/GetDrillDown";
            // The drill-down service returns the DrillDownData to hand back, and it replaces the
            // locally built layout.
            drillDownData = await _drillDownService.CallDrillDownApiAsync(api, drillDownRequestDto, drillDownData);

            await _javascriptService.HidePageLoadingAsync();
            return drillDownData;
        }

        /// <summary>
        /// Obtenir les sous-niveaux de données du drill down du reporting des documents fichiers historiques
        /// </summary>
        public async Task<DrillDownData> GetDrillDownSubRowsAsync(DrillDownData drillDownData,
            ReportingDocumentFichierHistoriqueDrillDownRequestDto reportingDocumentFichierHistoriqueDrillDownRequestDto, DrillDownRow parentRow)
        {
            await _javascriptService.ShowPageLoadingAsync();

            // The caller's existing DrillDownData is reused here, together with parentRow, to
            // build the request for the next level down.
            DrillDownRequestDto<ReportingDocumentFichierHistoriqueDrillDownRequestDto> drillDownRequestDto = drillDownData.GetRequestDto(reportingDocumentFichierHistoriqueDrillDownRequestDto, parentRow);

            string api = "ReportingDocumentFichierHistorique/GetDrillDownSubRows";
            var drillDownRowResponseListDto = await _drillDownService.CallDrillDownSubRowsApiAsync(api, drillDownRequestDto, drillDownData);

            // If either the parent row or the response is null, the tree is left unchanged.
            // Otherwise any earlier sub-rows of parentRow are replaced by a new list rather than
            // appended to.
            if (parentRow != null && drillDownRowResponseListDto != null)
            {
                parentRow.SubRows = new DrillDownRowList();
                parentRow.SubRows.AddRange(DrillDownRowList.FromDrillDownRowResponseListDto(drillDownRowResponseListDto));
            }

            await _javascriptService.HidePageLoadingAsync();
            // This returns the drillDownData argument itself; the new rows are reachable through
            // parentRow and are not added to this object directly.
            return drillDownData;
        }

        /// <summary>
        /// Téléchargement du drill down du reporting des documents fichiers historiques au format Excel
        /// </summary>
        public async Task<GenericContentResult<string>> DownloadDrillDownToExcelAsync(ReportingDocumentFichierHistoriqueDrillDownRequestDto reportingDocumentFichierHistoriqueDrillDownRequestDto)
        {
            await _javascriptService.ShowPageLoadingAsync();

            // A new layout is built just for the export request, so the request does not depend on
            // any tree the user has already expanded.
            DrillDownRequestDto<ReportingDocumentFichierHistoriqueDrillDownRequestDto> drillDownRequestDto = GetDrillDownData().GetRequestDto(reportingDocumentFichierHistoriqueDrillDownRequestDto);

            string api = "ReportingDocumentFichierHistorique/DownloadDrillDownToExcel";
            var serviceResult = await _drillDownService.CallExportExcelApiAsync(api, drillDownRequestDto);

            await _javascriptService.HidePageLoadingAsync();
            return serviceResult;
        }
        /// <summary>
        /// Level order matters: "Fichier" is added before "Utilisateur", so a file row expands into
        /// user rows. Each level binds an identifier property and a label property of
        /// ReportingDocumentFichierHistoriqueDrillDownDto.
        /// </summary>
        private DrillDownData GetDrillDownData()
        {
            var drillDownData = new DrillDownData();
            drillDownData.LevelColumnTitle = "Fichier";
            drillDownData.LevelColumnTotalTitle = "Totaux";
            // Sets the level column to 35 percent of the width; the single value column has no
            // width set.
            drillDownData.ValueColumns.LevelColumnWidthInPercent = 35;
            drillDownData.Levels.Add("Fichier", nameof(ReportingDocumentFichierHistoriqueDrillDownDto.DocumentFichierUid), nameof(ReportingDocumentFichierHistoriqueDrillDownDto.DocumentFichierNom));
            drillDownData.Levels.Add("Utilisateur", nameof(ReportingDocumentFichierHistoriqueDrillDownDto.UtilisateurUid), nameof(ReportingDocumentFichierHistoriqueDrillDownDto.UtilisateurNomComplet));
            drillDownData.ValueColumns.Add("Total", string.Empty, nameof(ReportingDocumentFichierHistoriqueDrillDownDto.DocumentFichierHistoriqueNb), GaldeZa.Enums.DataTypeEnum.Int);
            return drillDownData;
        }

        #endregion
    }
}
