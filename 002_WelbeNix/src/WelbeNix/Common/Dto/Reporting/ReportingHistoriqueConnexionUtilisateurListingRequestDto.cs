/*
 * Adds Societe and SocieteAgence Guids, both starting at Guid.Empty, to a DrillDownRequestDto
 * built around the connection drill-down filter. The wrapper is created with each instance.
 */
using GaldeZa.Dto;

namespace WelbeNix.Common.Dto.Reporting;

public class ReportingHistoriqueConnexionUtilisateurListingRequestDto
{
    public Guid SocieteUid { get; set; } = Guid.Empty;
    public Guid SocieteAgenceUid { get; set; } = Guid.Empty;
    public DrillDownRequestDto<ReportingHistoriqueConnexionDrillDownRequestDto> DrillDownRequestDto { get; set; } = new DrillDownRequestDto<ReportingHistoriqueConnexionDrillDownRequestDto>();
}
