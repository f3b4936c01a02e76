namespace WelbeNix.Common.Dto.PfUtilisateur;

/// <summary>
/// Ligne de la liste des PF.
/// </summary>
public class PfUtilisateurListingDto
{
    public Guid PfUtilisateurUid { get; set; }
    public string PfUtilisateurCode { get; set; } = string.Empty;
    public string PfUtilisateurNom { get; set; } = string.Empty;
}
