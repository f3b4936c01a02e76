/*
 * Declares two asynchronous report shapes for ReportingHistoriqueConnexion. A drill-down works
 * from one request DTO: the top level comes first, then sub-rows are requested per parent row with
 * the existing data passed back in, and a string download is also available. An Utilisateur
 * listing takes a listing request, a paging request and the current session DTO, and returns
 * listing data or a string download.
 */
using GaldeZa.Dto;
using GaldeZa.Models;
using WelbeNix.Common.Dto.Reporting;
using WelbeNix.Common.Dto.Utilisateur;

namespace WelbeNix.Web.Services.Reporting
{
    public interface IReportingHistoriqueConnexionService
    {
        /// <summary>
        /// Interface members are public by default, so this modifier changes nothing.
        /// </summary>
        public Task<GenericContentResult<string>> DownloadReportingHistoriqueConnexionUtilisateurListingToExcelAsync(ReportingHistoriqueConnexionUtilisateurListingRequestDto reportingHistoriqueConnexionUtilisateurListingRequestDto, ListingPagingRequestDto pagingRequestDto, UtilisateurSessionDto currentUtilisateurSessionDto);
        Task<GenericContentResult<string>> DownloadDrillDownToExcelAsync(ReportingHistoriqueConnexionDrillDownRequestDto reportingHistoriqueConnexionDrillDownRequestDto);
        Task<DrillDownData> GetDrillDownAsync(ReportingHistoriqueConnexionDrillDownRequestDto reportingHistoriqueConnexionDrillDownRequestDto);
        Task<DrillDownData> GetDrillDownSubRowsAsync(DrillDownData drillDownData, ReportingHistoriqueConnexionDrillDownRequestDto reportingHistoriqueConnexionDrillDownRequestDto, DrillDownRow parentRow);
        Task<ListingData> GetReportingHistoriqueConnexionUtilisateurListingAsync(ReportingHistoriqueConnexionUtilisateurListingRequestDto reportingHistoriqueConnexionUtilisateurListingRequestDto, ListingPagingRequestDto pagingRequestDto, UtilisateurSessionDto currentUtilisateurSessionDto);
    }
}
