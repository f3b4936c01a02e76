/*
 * Each row pairs a company with one of its branches and the connection total counted for that
 * pair.
 */
namespace WelbeNix.Common.Dto.Reporting;

/// <summary>
/// Connexions par société puis agence.
/// </summary>
public class ReportingHistoriqueConnexionDrillDownDto
{
    public Guid SocieteUid { get; set; }
    public string SocieteNomComplet { get; set; } = string.Empty;
    public Guid SocieteAgenceUid { get; set; }
    public string SocieteAgenceNomComplet { get; set; } = string.Empty;
    public int UtilisateurConnexionTotal { get; set; }
}
