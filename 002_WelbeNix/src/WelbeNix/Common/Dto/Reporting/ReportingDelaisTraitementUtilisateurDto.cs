/*
 * Row of the processing-time report: the user's identity and profile, their company, branch and
 * department as display names, the application environment concerned, and the delay.
 */
namespace WelbeNix.Common.Dto.Reporting;

/// <summary>
/// Demande d'accès traitée et son délais de traitement en heures.
/// </summary>
public class ReportingDelaisTraitementUtilisateurDto
{
    public Guid UtilisateurUid { get; set; }
    public string UtilisateurMatriculeCode { get; set; } = string.Empty;
    public string UtilisateurNom { get; set; } = string.Empty;
    public string UtilisateurPrenom { get; set; } = string.Empty;
    public string ProfilUtilisateurNom { get; set; } = string.Empty;
    public string SocieteNom { get; set; } = string.Empty;
    public string SocieteAgenceNom { get; set; } = string.Empty;
    public string DepartementNom { get; set; } = string.Empty;
    public string EnvironnementApplicationNom { get; set; } = string.Empty;
    /// <summary>
    /// An int, so only whole units are carried and any fraction is lost before it reaches the
    /// client.
    /// </summary>
    public int DelaisTraitement { get; set; }
}
