/*
 * Flat row of the user list. Profile, status and manager arrive already resolved to display text,
 * and the row carries no keys other than UtilisateurUid.
 */
namespace WelbeNix.Common.Dto.Utilisateur;

/// <summary>
/// Ligne de la liste des utilisateurs.
/// </summary>
public class UtilisateurGetDto
{
    public Guid UtilisateurUid { get; set; }
    public string UtilisateurMatriculeCode { get; set; } = string.Empty;
    public string UtilisateurNom { get; set; } = string.Empty;
    public string UtilisateurPrenom { get; set; } = string.Empty;
    public string UtilisateurMail { get; set; } = string.Empty;
    public string ProfilUtilisateurNom { get; set; } = string.Empty;
    public string StatutUtilisateurNom { get; set; } = string.Empty;
    public string UtilisateurManagerNomComplet { get; set; } = string.Empty;
    /// <summary>
    /// Both dates are nullable, so a row may have no start date, no end date, or neither.
    /// </summary>
    public DateTime? UtilisateurDebutDate { get; set; }
    public DateTime? UtilisateurFinDate { get; set; }
}
