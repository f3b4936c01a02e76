/*
 * Flat row for one declared user: identity, profile and status, with company, branch and
 * department given as display names only. UtilisateurUid is the sole key carried.
 */
namespace WelbeNix.Common.Dto.Reporting;

/// <summary>
/// Utilisateur déclaré sur la période.
/// </summary>
public class ReportingVolumeDeclarationUtilisateurDto
{
    public Guid UtilisateurUid { get; set; }
    public string UtilisateurMatriculeCode { get; set; } = string.Empty;
    public string UtilisateurNom { get; set; } = string.Empty;
    public string UtilisateurPrenom { get; set; } = string.Empty;
    public string ProfilUtilisateurNom { get; set; } = string.Empty;
    public string StatutUtilisateurNom { get; set; } = string.Empty;
    public string SocieteNom { get; set; } = string.Empty;
    public string SocieteAgenceNom { get; set; } = string.Empty;
    public string DepartementNom { get; set; } = string.Empty;
}
