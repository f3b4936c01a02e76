/*
 * Each drill-down row pairs one file with one user and counts how many times that user viewed that
 * file.
 */
namespace WelbeNix.Common.Dto.Reporting;

/// <summary>
/// Consultations par fichier puis utilisateur.
/// </summary>
public class ReportingDocumentFichierHistoriqueDrillDownDto
{
    public Guid DocumentFichierUid { get; set; }
    public string DocumentFichierNom { get; set; } = string.Empty;
    public Guid UtilisateurUid { get; set; }
    public string UtilisateurNomComplet { get; set; } = string.Empty;
    public int DocumentFichierHistoriqueNb { get; set; }
}
