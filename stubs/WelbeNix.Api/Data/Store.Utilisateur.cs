// Stand-in for the WelbeNix API server: what the user screens keep besides the users themselves (the
// one-time secrets mailed to them) and the lookups they share.
using GaldeZa.Models;
using WelbeNix.Api.Infrastructure;
using WelbeNix.Common.Enums.Utilisateur;

namespace WelbeNix.Api.Data;

public partial class Store
{
    public List<OneTimeSecret> OneTimeSecrets { get; } = new();

    /// <summary>"Nom Prénom" of a user, empty when there is none.</summary>
    public string NomComplet(string? utilisateurUid) =>
        Utilisateurs.Find(x => x.UtilisateurUid.ToString() == utilisateurUid) is { } utilisateur ? utilisateur.UtilisateurNomComplet : string.Empty;

    /// <summary>The user's associated manager, if any.</summary>
    public Utilisateur? ManagerOf(Utilisateur utilisateur) => Utilisateurs.Find(x => x.UtilisateurUid.ToString() == utilisateur.UtilisateurUtilisateurManager?.Id);

    /// <summary>Administrators act on every user; a manager only on the users whose associated manager he is.</summary>
    public bool MayManage(Utilisateur current, Utilisateur utilisateur) =>
        current.ProfilUtilisateurId == ProfilUtilisateurEnum.Administrateur
        || current.ProfilUtilisateurId == ProfilUtilisateurEnum.Manager && utilisateur.UtilisateurUtilisateurManager?.Id == current.UtilisateurUid.ToString();

    /// <summary>Mails of the chosen users, joined by "; "; null when one of them is not a user.</summary>
    public string? Mails(IEnumerable<GenericStringItem?> items)
    {
        var mails = new List<string>();
        foreach (var item in items)
        {
            if (Utilisateurs.Find(x => x.UtilisateurUid.ToString() == item?.Id) is not { } utilisateur) return null;
            mails.Add(utilisateur.UtilisateurMail);
        }
        return string.Join("; ", mails);
    }

    /// <summary>Keeps a secret readable once by its recipient; returns the mail paragraph with its link (/secret/avertissement/{uid}).</summary>
    public string OneTimeSecretParagraph(MailOutbox mailOutbox, Guid utilisateurUid, string content)
    {
        var secret = new OneTimeSecret { UtilisateurUid = utilisateurUid, OneTimeSecretContent = content.Trim() };
        OneTimeSecrets.Add(secret);
        var link = mailOutbox.Link($"secret/avertissement/{secret.OneTimeSecretUid}");
        return $"<p>Un secret vous a été transmis. Il n'est consultable qu'une seule fois, une fois connecté au portail :</p><p><a href=\"{link}\">{link}</a></p>";
    }
}

/// <summary>A secret sent to a user; once read its content is erased and its view date kept.</summary>
public class OneTimeSecret
{
    public Guid OneTimeSecretUid { get; set; } = Guid.NewGuid();
    public Guid UtilisateurUid { get; set; }
    public string? OneTimeSecretContent { get; set; }
    public DateTime OneTimeSecretCreationDate { get; set; } = DateTime.Now;
    public DateTime? OneTimeSecretViewDate { get; set; }
}
