/*
 * Pairs a user Guid with a DrillDownRequestDto typed by the file-history drill-down filter. The
 * wrapper is created with each instance, so it is not null on a new object.
 */
using GaldeZa.Dto;

namespace WelbeNix.Common.Dto.Reporting;

public class ReportingDocumentFichierHistoriqueListingRequestDto
{
    public Guid UtilisateurUid { get; set; } = Guid.Empty;
    public DrillDownRequestDto<ReportingDocumentFichierHistoriqueDrillDownRequestDto> DrillDownRequestDto { get; set; } = new DrillDownRequestDto<ReportingDocumentFichierHistoriqueDrillDownRequestDto>();
}
