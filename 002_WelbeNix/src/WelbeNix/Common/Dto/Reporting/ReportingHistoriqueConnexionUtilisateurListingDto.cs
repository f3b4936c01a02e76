namespace WelbeNix.Common.Dto.Reporting;

/// <summary>
/// Utilisateur et son nombre de connexions sur la période.
/// </summary>
public class ReportingHistoriqueConnexionUtilisateurListingDto
{
    public Guid UtilisateurUid { get; set; }
    public string UtilisateurMatriculeCode { get; set; } = string.Empty;
    public string UtilisateurNom { get; set; } = string.Empty;
    public string UtilisateurPrenom { get; set; } = string.Empty;
    public string ProfilUtilisateurNom { get; set; } = string.Empty;
    public int UtilisateurConnexionTotal { get; set; }
}
