/*
 * Declares a drill-down report driven by one request DTO. GetDrillDownAsync yields the top-level
 * data, and GetDrillDownSubRowsAsync takes that existing data plus a parent row and returns
 * drill-down data for the row. The download call returns a string.
 */
using WelbeNix.Common.Dto.Reporting;

namespace WelbeNix.Web.Services.Reporting
{
    public interface IReportingDocumentFichierHistoriqueService
    {
        Task<GaldeZa.Models.GenericContentResult<string>> DownloadDrillDownToExcelAsync(ReportingDocumentFichierHistoriqueDrillDownRequestDto reportingDocumentFichierHistoriqueDrillDownRequestDto);
        Task<GaldeZa.Models.DrillDownData> GetDrillDownAsync(ReportingDocumentFichierHistoriqueDrillDownRequestDto reportingDocumentFichierHistoriqueDrillDownRequestDto);
        Task<GaldeZa.Models.DrillDownData> GetDrillDownSubRowsAsync(GaldeZa.Models.DrillDownData drillDownData, ReportingDocumentFichierHistoriqueDrillDownRequestDto reportingDocumentFichierHistoriqueDrillDownRequestDto, GaldeZa.Models.DrillDownRow parentRow);
    }
}
