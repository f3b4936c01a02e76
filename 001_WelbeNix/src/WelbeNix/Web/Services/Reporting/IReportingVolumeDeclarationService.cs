/*
 * Declares two asynchronous report shapes for ReportingVolumeDeclaration. A whole report is built
 * from one request DTO and comes back either as a report DTO or as a string download. An
 * Utilisateur listing takes a listing request, a paging request and the current session DTO, and
 * comes back either as listing data or as a string download.
 */
using WelbeNix.Common.Dto.Reporting;

namespace WelbeNix.Web.Services.Reporting
{
    public interface IReportingVolumeDeclarationService
    {
        Task<GaldeZa.Models.GenericContentResult<string>> DownloadReportingVolumeDeclarationToExcelAsync(ReportingVolumeDeclarationRequestDto reportingVolumeDeclarationRequestDto);
        Task<GaldeZa.Models.GenericContentResult<string>> DownloadReportingVolumeDeclarationUtilisateurListingToExcelAsync(WelbeNix.Common.Dto.Reporting.ReportingVolumeDeclarationUtilisateurListingRequestDto ReportingVolumeDeclarationListingRequestDto, GaldeZa.Dto.ListingPagingRequestDto pagingRequestDto, WelbeNix.Common.Dto.Utilisateur.UtilisateurSessionDto currentUtilisateurSessionDto);
        Task<GaldeZa.Models.GenericContentResult<ReportingVolumeDeclarationDto>> GetReportingVolumeDeclarationDtoAsync(ReportingVolumeDeclarationRequestDto reportingVolumeDeclarationRequestDto);
        Task<GaldeZa.Models.ListingData> GetReportingVolumeDeclarationUtilisateurListingAsync(WelbeNix.Common.Dto.Reporting.ReportingVolumeDeclarationUtilisateurListingRequestDto ReportingVolumeDeclarationListingRequestDto, GaldeZa.Dto.ListingPagingRequestDto pagingRequestDto, WelbeNix.Common.Dto.Utilisateur.UtilisateurSessionDto currentUtilisateurSessionDto);
    }
}
