// Stand-in for the WelbeNix API server: the in-memory data. Each area keeps its lists in its own
// Store.<Area>.cs part. At start only what no screen can create is made: the configuration parameters
// and one administrator account (from appsettings.json).
using System.Security.Cryptography;
using GaldeZa.Enums;
using GaldeZa.Models;
using WelbeNix.Api.Infrastructure;
using WelbeNix.Common.Dto.Config;
using WelbeNix.Common.Enums.Utilisateur;

namespace WelbeNix.Api.Data;

public partial class Store
{
    private int _lastValiditeId;

    public StandInOptions Options { get; }
    public List<Utilisateur> Utilisateurs { get; } = new();
    public List<UtilisateurConnexion> UtilisateurConnexions { get; } = new();
    public List<ConfigBoolEditDto> ConfigBools { get; } = new();
    public List<ConfigDecEditDto> ConfigDecs { get; } = new();
    public List<ConfigIntEditDto> ConfigInts { get; } = new();
    public List<ConfigStrEditDto> ConfigStrs { get; } = new();

    public Store(StandInOptions options)
    {
        Options = options;

        ConfigBools.Add(new ConfigBoolEditDto { ConfigBoolId = (byte)ConfigBoolEnum.NotUsed, ConfigBoolGroupeNom = "Général", ConfigBoolNom = "Paramètre booléen non utilisé" });
        ConfigDecs.Add(new ConfigDecEditDto { ConfigDecId = (byte)ConfigDecEnum.NotUsed, ConfigDecGroupeNom = "Général", ConfigDecNom = "Paramètre décimal non utilisé" });
        ConfigInts.Add(new ConfigIntEditDto { ConfigIntId = (byte)ConfigIntEnum.NotUsed, ConfigIntGroupeNom = "Général", ConfigIntNom = "Paramètre entier non utilisé" });
        ConfigStrs.Add(new ConfigStrEditDto { ConfigStrId = (byte)ConfigStrEnum.SupportOasis, ConfigStrGroupeNom = "Support", ConfigStrNom = "Support Oasis" });
        ConfigStrs.Add(new ConfigStrEditDto { ConfigStrId = (byte)ConfigStrEnum.SupportObvorio, ConfigStrGroupeNom = "Support", ConfigStrNom = "Support Obvorio" });
        ConfigStrs.Add(new ConfigStrEditDto { ConfigStrId = (byte)ConfigStrEnum.SupportChat, ConfigStrGroupeNom = "Support", ConfigStrNom = "Chat support" });

        var administrateur = new Utilisateur
        {
            UtilisateurUid = Guid.NewGuid(),
            ProfilUtilisateur = ProfilUtilisateur.ToGenericStringItem(ProfilUtilisateurEnum.Administrateur),
            StatutUtilisateurId = StatutUtilisateurEnum.Actif,
            Societe = new GenericStringItem(), SocieteAgence = new GenericStringItem(), PfUtilisateur = new GenericStringItem(),
            Departement = new GenericStringItem(), UtilisateurUtilisateurManager = new GenericStringItem(),
            UtilisateurMatriculeCode = "ADMIN",
            UtilisateurNom = options.AdministrateurNom,
            UtilisateurPrenom = options.AdministrateurPrenom,
            UtilisateurFonction = "Administrateur",
            UtilisateurMail = options.AdministrateurMail,
            UtilisateurTel = string.Empty,
            UtilisateurDebutDate = DateTime.Today,
            UtilisateurSetPasswordIs = true,
            UtilisateurValiditeId = NextValiditeId(),
        };
        SetPassword(administrateur, options.AdministrateurPassword);
        Utilisateurs.Add(administrateur);
    }

    /// <summary>Id of a new "Validité" record: above 0 means persisted.</summary>
    public int NextValiditeId() => ++_lastValiditeId;

    public Utilisateur? FindUtilisateur(Guid utilisateurUid) => Utilisateurs.Find(x => x.UtilisateurUid == utilisateurUid);

    public Utilisateur? FindUtilisateurByMail(string mail) =>
        Utilisateurs.Find(x => string.Equals(x.UtilisateurMail, mail?.Trim(), StringComparison.OrdinalIgnoreCase));

    /// <summary>User owning the token of an "Authorization: Bearer {token}" header, while the token is valid.</summary>
    public Utilisateur? FindUtilisateurByToken(string authorizationHeader)
    {
        const string prefix = "Bearer ";
        if (!authorizationHeader.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)) return null;
        if (!Guid.TryParse(authorizationHeader[prefix.Length..].Trim(), out var token) || token == Guid.Empty) return null;
        var now = DateTime.Now;
        return Utilisateurs.Find(x => x.UtilisateurWebTokenUid == token && x.UtilisateurWebTokenIdleExpirationDate > now && x.UtilisateurWebTokenAbsolutExpirationDate > now);
    }

    public static void SetPassword(Utilisateur utilisateur, string password)
    {
        var salt = RandomNumberGenerator.GetBytes(16);
        utilisateur.UtilisateurPasswordSalt = Convert.ToBase64String(salt);
        utilisateur.UtilisateurPasswordHash = HashPassword(password, salt);
    }

    public static bool CheckPassword(Utilisateur utilisateur, string password)
    {
        if (string.IsNullOrEmpty(utilisateur.UtilisateurPasswordHash) || string.IsNullOrEmpty(utilisateur.UtilisateurPasswordSalt)) return false;
        var hash = HashPassword(password ?? string.Empty, Convert.FromBase64String(utilisateur.UtilisateurPasswordSalt));
        return CryptographicOperations.FixedTimeEquals(Convert.FromBase64String(hash), Convert.FromBase64String(utilisateur.UtilisateurPasswordHash));
    }

    private static string HashPassword(string password, byte[] salt) =>
        Convert.ToBase64String(Rfc2898DeriveBytes.Pbkdf2(password, salt, 100_000, HashAlgorithmName.SHA256, 32));
}
