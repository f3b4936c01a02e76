/*
 * Declares two asynchronous report shapes for ReportingDelaisTraitement. A whole report is built
 * from one request DTO and comes back either as a report DTO or as a string download. An
 * Utilisateur listing takes a listing request, a paging request and the current session DTO, and
 * comes back either as listing data or as a string download.
 */
using WelbeNix.Common.Dto.Reporting;

namespace WelbeNix.Web.Services.Reporting
{
    public interface IReportingDelaisTraitementService
    {
        Task<GaldeZa.Models.GenericContentResult<string>> DownloadReportingDelaisTraitementToExcelAsync(ReportingDelaisTraitementRequestDto reportingDelaisTraitementRequestDto);
        Task<GaldeZa.Models.GenericContentResult<string>> DownloadReportingDelaisTraitementUtilisateurListingToExcelAsync(WelbeNix.Common.Dto.Reporting.ReportingDelaisTraitementUtilisateurListingRequestDto ReportingDelaisTraitementListingRequestDto, GaldeZa.Dto.ListingPagingRequestDto pagingRequestDto, WelbeNix.Common.Dto.Utilisateur.UtilisateurSessionDto currentUtilisateurSessionDto);
        Task<GaldeZa.Models.GenericContentResult<ReportingDelaisTraitementDto>> GetReportingDelaisTraitementDtoAsync(ReportingDelaisTraitementRequestDto reportingDelaisTraitementRequestDto);
        Task<GaldeZa.Models.ListingData> GetReportingDelaisTraitementUtilisateurListingAsync(WelbeNix.Common.Dto.Reporting.ReportingDelaisTraitementUtilisateurListingRequestDto ReportingDelaisTraitementListingRequestDto, GaldeZa.Dto.ListingPagingRequestDto pagingRequestDto, WelbeNix.Common.Dto.Utilisateur.UtilisateurSessionDto currentUtilisateurSessionDto);
    }
}
