// Stand-in for the WelbeNix API server: a stored user. The server-side fields (password, tokens) are those
// of UtilisateurAddDto; the rest are kept only by the stand-in.
using WelbeNix.Common.Dto.Utilisateur;
using WelbeNix.Common.Enums.Utilisateur;

namespace WelbeNix.Api.Data;

public class Utilisateur : UtilisateurAddDto
{
    public ProfilUtilisateurEnum ProfilUtilisateurId => byte.TryParse(ProfilUtilisateur?.Id, out var id) ? (ProfilUtilisateurEnum)id : 0;
    public string? UtilisateurCommentaireRefus { get; set; }
    public DateTime UtilisateurCreationDate { get; set; } = DateTime.Now;
    /// <summary>"Nom Prénom", as every list, report and mail shows a user.</summary>
    public string UtilisateurNomComplet => $"{UtilisateurNom} {UtilisateurPrenom}";

    public UtilisateurSessionDto ToUtilisateurSessionDto() => new()
    {
        UtilisateurUid = UtilisateurUid,
        ProfilUtilisateur = ProfilUtilisateur,
        UtilisateurMatriculeCode = UtilisateurMatriculeCode,
        UtilisateurNom = UtilisateurNom,
        UtilisateurPrenom = UtilisateurPrenom,
        UtilisateurMail = UtilisateurMail,
        UtilisateurValiditeId = UtilisateurValiditeId,
    };
}

/// <summary>One sign-in (read by the login-history report).</summary>
public record UtilisateurConnexion(Guid UtilisateurUid, DateTime UtilisateurConnexionDate);
